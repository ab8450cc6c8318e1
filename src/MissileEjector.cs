/*
 * A launcher that spawns a new shell from the moveShell prefab on every Attack. There is no busy
 * check, and Attack always returns true. The shell is placed in this weapon's local space, given
 * velocity and spin, detached, and handed the damage loaded at equip time. The prefab decides the
 * shell type: with MissileShell it gets one dialog message, otherwise it must carry BeerShell and
 * gets another.
 */
using UnityEngine;

public class MissileEjector : WeaponController
{

    public GameObject moveShell;
    public GameObject showShell;
    public Animation pAnimation;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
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

            damage = Weapon.GetWeaponData(WeaponType.MISSILE_EJECTOR).m_ATK;

        }
    }

    public override void UnEquip(GameObject source)
    {
        gameObject.SetActiveRecursively(false);
    }

    public override bool Attack(GameObject source, GameObject target)
    {
        GameObject go = Instantiate(moveShell) as GameObject;
        // The shell is parented briefly so the local pose below is relative to this weapon.
        go.transform.parent = this.transform;

        go.transform.localPosition = new Vector3(0, 1.491163f, 0.2118439f);
        go.transform.localRotation = Quaternion.Euler(352, 0, 0);

        // VelocityChange ignores mass: 10 m/s forward plus 2 m/s up, with a spin of 1 rad/s about
        // the shell's right axis.
        go.rigidbody.AddForce(go.transform.forward * 10 + Vector3.up * 2, ForceMode.VelocityChange);
        go.rigidbody.angularVelocity = go.transform.right;

        go.transform.parent = null;


        if (go.GetComponent<MissileShell>() != null)
        {
            go.GetComponent<MissileShell>().damage = damage;
            SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(27);
        }
        else
        {
            // This branch assumes a BeerShell component, since the result is used without a null
            // check.
            go.GetComponent<BeerShell>().damage = damage;
            SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(23);
        }

        // The animation plays after the shell is spawned and is not needed for the launch.
        pAnimation.Play();

        return true;
    }

    public override bool Reload(GameObject source)
    {
        return false;
    }
}
