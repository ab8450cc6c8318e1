/*
 * Base for explosive objects. An explosion fires on a collision that sharply slows the rigidbody,
 * checked in CheckExplosion, or on a hit from a fast _bowling_ball. Explosion runs at most once
 * until the flag is cleared: Exp damages the surroundings, then the virtual _Explosion hides or
 * removes the object. AttackObject, the IInteract override, scales force and damage by distance
 * and routes them by target kind.
 */
using UnityEngine;
using System.Collections.Generic;

public class BombController : IInteract
{
	
	private bool isExplosioned = false;
	private bool isCollision = false;
	private Vector3 oldVelocity = Vector3.zero;
	private Vector3 curVelocity = Vector3.zero;
	public float damage = 10;
	public float radius = 5;
	protected float strength = 1;
	public float exposion_Threshold_Vec = 6;
	private List<GameObject> onceAttackedObjects = new List<GameObject>();

    private Vector3 dir;
    private float factor;
    
	public void IReset()
	{
		isExplosioned = false;
	}

	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{

		CheckExplosion ();
	}

	public void CheckExplosion()
	{
		// A check runs only on frames after a collision. The drop in squared speed is compared
		// with the squared threshold: with threshold 6, going from speed 8 (64) to 5 (25) gives
		// -39 < -36, so the bomb explodes. isCollision is cleared after every check.
		if (isExplosioned)
		{
			return;
		}
		if (rigidbody == null)
		{
			return;
		}
		curVelocity = rigidbody.velocity;
		if (isCollision)
		{
			float delta = curVelocity.sqrMagnitude - oldVelocity.sqrMagnitude;
			if (delta < -(this.exposion_Threshold_Vec * this.exposion_Threshold_Vec))
			{
				Explosion();
			}
		}
		if (this != null)
		{
			oldVelocity = rigidbody.velocity;
		}
		isCollision = false;
	}

	
	void OnCollisionEnter(Collision collision)
	{
		isCollision = true;
		if (collision.rigidbody != null && collision.transform.name == "_bowling_ball")
		{
			// A squared speed above 4 means the ball is moving faster than 2 units per second.
			if (collision.rigidbody.velocity.sqrMagnitude > 4)
			{
				Explosion();
			}
		}
	}

	
	public void Explosion()
	{
		if (isExplosioned)
		{
			return;
		}
		// The flag is set before Exp, so reentrant calls during the blast return early.
		isExplosioned = true;
		Exp();
		_Explosion();
	}

	public virtual void _Explosion()
	{
		gameObject.SetActiveRecursively (false);

		// Bombs under _gas_station are hidden and reappear after 5 seconds through
		// OnGasStationDelayResume, which clears both flags. Other bombs are handed to the hide
		// manager.
		if (TALSALIOUtil.IsTheChildOfParent(transform,"_gas_station"))
		{
			DelayEvent delayEvent = DelayEvent.Instance().pools.Obtain();
			delayEvent.delayTime = 5;
			delayEvent.OnDelay = OnGasStationDelayResume;
			
			SimulatorWorldController.instance.SceneDelayEventMgr.AddDelayEvent(delayEvent);
			
			SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(8);
		}
		else
		{
			SimulatorWorldController.instance.hideManager.DestoryGameObject_ByHideType(gameObject ,HideType.DYNAMIC_HIDENODE0);
		}
	}
	
	private void OnGasStationDelayResume()
	{
		gameObject.SetActiveRecursively(true);
		isCollision = false;
		isExplosioned = false;
	}

	public void Exp()
	{
		// The list is cleared before and after, so it only tracks targets hit by this one blast.
		onceAttackedObjects.Clear();
		_Exp ();
		onceAttackedObjects.Clear();

		if (TALSALIOUtil.IsTheChildOfParent(transform,"_gas_station"))
		{
			GameInstance.Instance().TaskMgr.challengeTaskMgr.CheckTaskProgress(3,1);
		}
	}

	public virtual void _Exp()
	{
		SimulatorWorldController.instance.IHM.Explosion(this,transform,radius,strength,damage,ExplosionEffectType.BOMB);
	}

	public override void AttackObject(MainInteractObjectType objectType,Transform target,float strength,float damage)
	{
		dir = target.collider.bounds.center - collider.bounds.center;
		// Clamp(value 0, min 1-d/r, max 1) yields 1-d/r inside the radius and 0 beyond it. With
		// radius 5, distance 2 gives 0.6 and distance 7 gives 0.
		factor = Mathf.Clamp(0,1.0f-dir.magnitude/radius,1);
		dir.Normalize();

        // These are the parameters, which shadow the strength field; the field itself is
        // untouched.
        strength = strength * factor;
        damage = damage * factor;
		
		switch(objectType)
		{
		
			case MainInteractObjectType.PEOPLE:
				SimulatorWorldController.instance.IHM.AttackComplexObject("People",transform,target,dir,strength,damage,AttackEffect.BOMB_UP,onceAttackedObjects);
				break;
			case MainInteractObjectType.ENEMY:
				SimulatorWorldController.instance.IHM.AttackComplexObject("Enemy",transform,target,dir,strength,damage,AttackEffect.BOMB_UP,onceAttackedObjects);
				break;
			case MainInteractObjectType.BULL:
				string trueName = TALSALIOUtil.GetTrueName(name);
				bool isWeaponShell = trueName == "MissileShell" || trueName =="BeerShell" || trueName =="AtomaicTankShell";
				// Weapon shells deal a tenth of their scaled damage to the Bull; for example, 30
				// becomes 3.
				damage = isWeaponShell ? damage / 10 : damage;
				SimulatorWorldController.instance.IHM.AttackComplexObject("Bull",transform,target,dir,strength,damage,AttackEffect.BOMB_UP,onceAttackedObjects);
				break;
			case MainInteractObjectType.FIGHTBULL:
				SimulatorWorldController.instance.IHM.AttackComplexObject("FightBull",transform,target,dir,strength,damage,AttackEffect.BOMB_UP,onceAttackedObjects);
				break;
			case MainInteractObjectType.CAR:
				SimulatorWorldController.instance.IHM.AttackBomb(target,dir,strength);
				break;
			case MainInteractObjectType.GASBUCKET:
				SimulatorWorldController.instance.IHM.AttackBomb(target,dir,strength);
				break;
			case MainInteractObjectType.BOMB:
				SimulatorWorldController.instance.IHM.AttackBomb(target,dir,strength);
				break;
			case MainInteractObjectType.OTHER:
				SimulatorWorldController.instance.IHM.AttackSimpleObject(target,dir,strength);
				break;
			
		}
	}            
}
