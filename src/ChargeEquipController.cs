/*
 * Gear mounted on the bull's head bone. Equip only places it and loads its damage. Attack and
 * Reload always return false, so it never starts an attack by itself.
 */
using UnityEngine;

public class ChargeEquipController : WeaponController
{

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public override void Equip(GameObject source)
    {
        // Only a source named "Bull" mounts it. The pose is fixed relative to the head bone.
        if (source.name == "Bull")
        {
            BullPlayerController bc = source.GetComponent<BullPlayerController>();

            this.transform.parent = bc.headBoneTf;
            this.transform.localPosition = new Vector3(-0.2363752f, -0.1980488f, 0);
            this.transform.localRotation = Quaternion.Euler(15.53471f, 270f, 180);

            gameObject.SetActiveRecursively(true);

            // Damage is read from the CHARGE entry of the weapon data at equip time.
            damage = Weapon.GetWeaponData(WeaponType.CHARGE).m_ATK;

        }
    }

    public override void UnEquip(GameObject source)
    {
        gameObject.SetActiveRecursively(false);
    }

    public override bool Attack(GameObject source, GameObject target)
    {
        return false;
    }

    public override bool Reload(GameObject source)
    {
        return false;
    }
}
