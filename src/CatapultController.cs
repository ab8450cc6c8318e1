/*
 * A launcher that fires one shell per attack. Attack starts the animation and a timer. Update
 * spawns the shell once more than 0.56 s have passed, then ends the shot when the timer reaches
 * the length of the "Take 001" clip and shows the resting shell again. The spawned CatapultShell
 * gets this controller and the damage value, and reports each hit object to
 * AttackObject(Transform). The type-based AttackObject override pushes along a direction never
 * pointing down and shares onceAttackedObjects, which is cleared at each launch and each end.
 */
using UnityEngine;
using System.Collections.Generic;

public class CatapultController : WeaponController
{
    public GameObject moveShell;
    public GameObject showShell;
    public Animation pAnimation;

    private float shotAnimationLenth;
    private float time;
    private bool shoting;
    private bool shoted;

    Vector3 dir;
    /// <summary>
    /// This strength is what the Transform-only AttackObject passes on. The override uses its own
    /// parameter.
    /// </summary>
    float strength = 1;
    private List<GameObject> onceAttackedObjects = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
        pAnimation.Stop();

        // The clip length decides when a shot ends, and with it when Attack is accepted again.
        shotAnimationLenth = pAnimation["Take 001"].length;
    }

    // Update is called once per frame
    void Update()
    {
        if (!shoting)
            return;

        if (time > 0.56f)
        {
            // Shot is called every frame past 0.56 s, but its shoted guard spawns only one shell.
            Shot();

            // The end check sits inside the 0.56 s branch, so a clip shorter than that still ends
            // only after 0.56 s.
            if (time >= shotAnimationLenth)
            {
                EndShot();
            }
        }

        time += Time.deltaTime;


    }

    public override void Equip(GameObject source)
    {
        if (source.name == "Bull")
        {
            BullPlayerController bc = source.GetComponent<BullPlayerController>();

            this.transform.parent = bc.RagdollRigidbody.transform;
            this.transform.localPosition = new Vector3(-0.6600428f, 1.09545f, 0);
            this.transform.localRotation = Quaternion.Euler(0, -90f, 180);

            gameObject.SetActiveRecursively(true);

            damage = Weapon.GetWeaponData(WeaponType.CATAPULT).m_ATK;

        }
    }

    public override void UnEquip(GameObject source)
    {
        gameObject.SetActiveRecursively(false);
    }

    public override bool Attack(GameObject source, GameObject target)
    {
        // Attacks are refused until EndShot clears shoting.
        if (shoting)
            return false;

        StartShot();

        damage = Weapon.GetWeaponData(WeaponType.CATAPULT).m_ATK;

        SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(26);

        return true;
    }

    public override bool Reload(GameObject source)
    {
        return false;
    }

    void StartShot()
    {
        shoting = true;

        pAnimation.Play();
        time = 0;
        shoted = false;

    }



    void Shot()
    {
        if (shoted)
            return;

        GameObject go = Instantiate(moveShell) as GameObject;

        // The shell is parented briefly so that localRotation is read relative to this launcher.
        go.transform.parent = this.transform;

        go.transform.position = showShell.transform.position;
        go.transform.localRotation = showShell.transform.localRotation;

        // VelocityChange ignores mass: 15 m/s along the shell's forward plus 1 m/s up.
        go.rigidbody.AddForce(go.transform.forward * 15 + Vector3.up * 1, ForceMode.VelocityChange);
        go.rigidbody.angularVelocity = go.transform.right;

        // Detaching lets the shell fly on its own instead of moving with the bull.
        go.transform.parent = null;

        // The resting shell stays hidden until EndShot.
        showShell.SetActiveRecursively(false);

        shoted = true;
		
		CatapultShell cs=go.GetComponent<CatapultShell>();

       cs.Shoted(this);

       cs.damage = damage;

        ClearAttackRecords();


    }

    void EndShot()
    {
        shoting = false;
        shoted = false;

        showShell.SetActiveRecursively(true);

        ClearAttackRecords();

    }

    void ClearAttackRecords()
    {
        onceAttackedObjects.Clear();
    }

    public void AttackObject(Transform target)
    {
        SimulatorWorldController.instance.IHM.Attack(this, this.transform, target, strength, damage);
    }

    public override void AttackObject(MainInteractObjectType objectType, Transform target, float strength, float damage)
    {
        dir = target.position - this.transform.position;
        // A negative y is zeroed so pushes never point into the ground. For example, (3, -2, 0)
        // becomes (3, 0, 0).
        if (dir.y < 0)
            dir.y = 0;

        switch (objectType)
        {
            case MainInteractObjectType.PEOPLE:
                SimulatorWorldController.instance.IHM.AttackComplexObject("People", this.transform, target, dir, strength, damage, AttackEffect.KNOCK_DOWN, onceAttackedObjects);
                break;
            case MainInteractObjectType.ENEMY:
                SimulatorWorldController.instance.IHM.AttackComplexObject("Enemy", this.transform, target, dir, strength, damage, AttackEffect.KNOCK_DOWN, onceAttackedObjects);
                break;
            case MainInteractObjectType.BULL:
                break;
            case MainInteractObjectType.FIGHTBULL:
                SimulatorWorldController.instance.IHM.AttackComplexObject("FightBull", this.transform, target, dir, strength, damage, AttackEffect.KNOCK_DOWN, onceAttackedObjects);
                break;
            case MainInteractObjectType.CAR:
                SimulatorWorldController.instance.IHM.AttackBomb(target, dir, strength); break;
            case MainInteractObjectType.GASBUCKET:
                SimulatorWorldController.instance.IHM.AttackBomb(target, dir, strength); break;
            case MainInteractObjectType.BOMB:
                SimulatorWorldController.instance.IHM.AttackBomb(target, dir, strength); break;
            case MainInteractObjectType.OTHER:
                SimulatorWorldController.instance.IHM.AttackSimpleObject(target, dir, strength);
                break;

        }
    }

    public override void OnAttacked(Transform source, Vector3 dir, float strength, float damage, AttackEffect attackEffect)
    {
    }
}
