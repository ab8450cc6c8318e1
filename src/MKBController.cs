/*
 * A melee weapon. Attack plays the animation and opens the attack box. The box forwards touched
 * colliders to AttackObject(Transform), and Update closes the box when the animation stops. The
 * box's IsValidate flag also marks the weapon as busy, so a new attack is refused while it is
 * open. onceAttackedObjects is cleared at each start and end.
 */
using UnityEngine;
using System.Collections.Generic;

public class MKBController : WeaponController
{
    public Animation pAnimation;
    private MKBAttackBox attackBox;
    public Transform powerPointTf;

    private bool lastIsPlaying;
    Vector3 dir;

    private List<GameObject> onceAttackedObjects = new List<GameObject>();
    float strength = 2;


    // Use this for initialization
    void Start()
    {
        pAnimation.Stop();

        attackBox = GetComponentInChildren<MKBAttackBox>();
    }

    // Update is called once per frame
    void Update()
    {
        // This detects the frame the animation stops. Since lastIsPlaying becomes false here,
        // EndAttack runs once per attack.
        if (lastIsPlaying && !pAnimation.isPlaying)
        {
            EndAttack();
            lastIsPlaying = pAnimation.isPlaying;
        }

    }

    public override void Equip(GameObject source)
    {
        if (source.name == "Bull")
        {
            BullPlayerController bc = source.GetComponent<BullPlayerController>();

            this.transform.parent = bc.RagdollRigidbody.transform;
            this.transform.localPosition = new Vector3(-0.6600418f, 1.095457f, 0);
            this.transform.localRotation = Quaternion.Euler(0, 270f, 180);

            gameObject.SetActiveRecursively(true);

            damage = Weapon.GetWeaponData(WeaponType.MBK).m_ATK;
        }
    }

    public override void UnEquip(GameObject source)
    {
        gameObject.SetActiveRecursively(false);
    }

    public override bool Attack(GameObject source, GameObject target)
    {
        // Attacks are refused while the box is still open from the previous swing.
        if (attackBox.IsValidate)
            return false;

        pAnimation.Play();

        StartAttack();

        return true;
    }

    public override bool Reload(GameObject source)
    {
        return false;
    }

    void ClearAttackRecords()
    {
        onceAttackedObjects.Clear();
    }

    public void StartAttack()
    {
        attackBox.IsValidate = true;

        ClearAttackRecords();

        // This arms the stop check in Update.
        lastIsPlaying = true;
    }

    public void EndAttack()
    {
        attackBox.IsValidate = false;

        ClearAttackRecords();

    }

    public void AttackObject(Transform target)
    {
         // Damage is refreshed from the MBK entry on every hit.
         damage = Weapon.GetWeaponData(WeaponType.MBK).m_ATK;

        SimulatorWorldController.instance.IHM.Attack(this, this.transform, target, strength,damage);

        // The dialog message runs on every call, so once per trigger event.
        SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(22);
    }

    public override void AttackObject(MainInteractObjectType objectType, Transform target, float strength, float damage)
    {
        // The push starts from the power point, not the weapon origin. Downward components are
        // zeroed.
        dir = target.position - powerPointTf.position;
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
                // The bull is skipped. Unlisted types are ignored.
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
