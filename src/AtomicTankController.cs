/*
 * Weapon that fires pooled shells in a timed volley. Start builds the delay manager and the shell
 * pool, and scales the attack clip. Attack switches to the attack state and queues three delayed
 * callbacks, each firing two shells from paired muzzle transforms. Update runs the attack timer
 * back to idle and ticks the delay manager. Shells put themselves back into the public shells list
 * after exploding.
 */
using UnityEngine;
using System.Collections.Generic;

public class AtomicTankController : WeaponController
{
	string idle = "static";
	string attack = "attack";

	public float attack_Duration = 1;
	float attackAnimationLength;
	
	public GameObject moveShell;
	
	/// <summary>
	/// Free shells; GetShell takes from the end, and exploded shells add themselves back.
	/// </summary>
	public List<AtomaicTankShell> shells = new List<AtomaicTankShell>();
	public Animation pAnimation;
	
	private const int state_idle = 0;
	private const int state_attack = 1;
	
	private int state = state_idle;
	
	DelayEventManager delayEventManager;
	
	
	public const int SHELL_NUM = 6;	
	
	float time;
	
	int shellId;
	public Transform[] shellPotTfs;
	
	private void Init()
	{
		delayEventManager = new DelayEventManager();
		InitShells();
		InitAnimationTime();     
	}
	
	private void InitShells()
	{
		for (int i = 0; i<SHELL_NUM; i++)
		{
			GameObject go = (GameObject)GameObject.Instantiate(moveShell);
			go.SetActiveRecursively(false);
			shells.Add (go.GetComponent<AtomaicTankShell>());
		}
	}
	
	private AtomaicTankShell GetShell()
	{
		if (shells.Count > 0)
		{
			AtomaicTankShell aTS = shells[shells.Count - 1];
			shells.Remove(aTS);
			return aTS;
		}
		else
		{
			// An empty pool is refilled with six new shells and the call retries, so the pool
			// grows rather than failing.
			InitShells();
			return GetShell();
		}
	}
	
	private void InitAnimationTime()
	{
		// Speed scales the clip to last attack_Duration seconds: a 2 s clip with duration 1 plays
		// at speed 2. The stored length then becomes the duration that Attack_Execute times
		// against.
		attackAnimationLength = pAnimation[attack].length;
		pAnimation[attack].speed = attackAnimationLength / attack_Duration;
		attackAnimationLength = attack_Duration;
	}
	
	// Use this for initialization
	void Start () 
	{
		Init();
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch (state)
		{
		
		case state_idle:
			break;
		case state_attack:
			Attack_Execute();
			break;
		}
		
		if (delayEventManager != null)
		{
			delayEventManager.Update ();
		}
	}
	
	void OnAttack()
	{
		state = state_attack;
		Attack_Enter();
		
		// Three callbacks with delays of 0.3, 0.6 and 0.75 seconds, each firing two shells.
		DelayEvent delayEvent = DelayEvent.Instance().pools.Obtain();
		delayEvent.delayTime = 0.3f;
		delayEvent.OnDelay = OnDelay;
		delayEventManager.AddDelayEvent(delayEvent);
		
		
		delayEvent = DelayEvent.Instance().pools.Obtain();
		delayEvent.delayTime = 0.6f;
		delayEvent.OnDelay = OnDelay;
		delayEventManager.AddDelayEvent(delayEvent);
		
		
		
		delayEvent = DelayEvent.Instance().pools.Obtain();
		delayEvent.delayTime = 0.75f;
		delayEvent.OnDelay = OnDelay;
		delayEventManager.AddDelayEvent(delayEvent);
		
		
		
		SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(28);
	}
	
	void OnDelay()
	{
		// Shells leave from points shellId and shellId+3. Attack resets shellId to 0, so the three
		// callbacks use points 0 and 3, 1 and 4, then 2 and 5; shellPotTfs therefore needs six
		// entries.
		Shot (shellId, GetShell());
		Shot (shellId + 3,GetShell());
		shellId++;
	}
	
	
	void OnIdle()
	{
		state = state_idle;
		
		Idle_Enter();
	}
	
	private void Attack_Execute()
	{
		// Once time reaches the scaled clip length, the weapon returns to idle, which lets Attack
		// start again.
		if (time < attackAnimationLength)
		{
			time += Time.deltaTime;
		}
		else
		{
			OnIdle();
		}
	}
	
	private void Attack_Enter()
	{
		pAnimation.CrossFade(attack,0.1f);
		time = 0;
	}
	
	private void Idle_Enter()
	{
		pAnimation.CrossFade(idle,0.1f);
	}
	
	
	public override void Equip(GameObject  source)
	{
		if (source.name == "Bull")
		{
			BullPlayerController bpc = source.GetComponent<BullPlayerController>();
			transform.parent = bpc.RagdollRigidbody.transform;
			
			transform.localPosition = new Vector3(-0.6600428f, 1.09545f, 0);
			transform.localRotation = Quaternion.Euler(0, -90, -180);
			
			gameObject.SetActiveRecursively(true);
			
			damage = Weapon.GetWeaponData (WeaponType.ATOMICTANK).m_ATK;
		}
		
		OnIdle();
	}
	
	public override void UnEquip(GameObject  source)
	{
		gameObject.SetActiveRecursively(false);
	}
	
	public override bool Attack(GameObject  source,GameObject target)
	{
		// A new attack is refused while one is running.
		if (state== state_attack)
		{
			return false;
		}
		
		damage = Weapon.GetWeaponData (WeaponType.ATOMICTANK).m_ATK;

		shellId = 0;
		OnAttack();
		
		return true;
	}
	
	public override bool Reload(GameObject  source)
	{          
		return false;
	}
	
	void Shot(int shellId,AtomaicTankShell shell)
	{
		shell.transform.parent = null;
		shell.transform.position = shellPotTfs[shellId].position;
		shell.transform.rotation = shellPotTfs[shellId].rotation;
		// Damage is copied at launch, so later changes to the weapon's damage do not reach shells
		// in flight.
		shell.damage = damage;
		shell.Shot(this);
	}
}
