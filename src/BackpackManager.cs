/*
 * Builds seven Weapon objects with ids 0 to 6 at construction and answers questions across them:
 * lookup by id, whether every weapon is at max level, and which weapon should get a "new" tip. The
 * tip lookup tries the equipped weapon from the depot data first, then falls back to array order.
 */
using UnityEngine;

public class BackpackManager
{
	public Weapon[] weapons;
	public static int WEAPON_NUM = 7;
	
	public BackpackManager()
	{
		InitWeapon();
	}
	
	void InitWeapon()
	{
		weapons = new Weapon[WEAPON_NUM];
		int[] weaponIds = new int[]{0,1,2,3,4,5,6};
		for (int i = 0; i < weaponIds.Length; i++) {
			weapons[i] = new Weapon(weaponIds[i]);
		}
	}
	
	public Weapon GetWeaponById(int id)
	{
		for (int i = 0; i < weapons.Length; i++) {
			if(weapons[i].Id == id)
			{
				return weapons[i];
			}
		}
		return null;
	}
	
	public bool IsAllWeaponUpgrade()
	{
		for (int i = 0; i < weapons.Length; i++) {
			if(!weapons[i].IsMaxLevel())
			{
				return false;
			}
		}
		
		return true;
	}
	
	public bool NeedTipNew()
	{
		for (int i = 0; i < weapons.Length; i++) {
			Weapon data = weapons[i];
			if(data.CanCompose() || data.CanUpgrade())
			{
				return true;
			}
		}
		return false;
	}
	
	public int GetTipId()
	{
		for (int i = 0; i < weapons.Length; i++) {
			Weapon data = weapons[i];
			if(data.CanCompose() || data.CanUpgrade())
			{
				// Returns the array index; it equals the weapon id only because InitWeapon fills
				// ids 0 to 6 in order.
				return i; 
			}
		}
		return -1;
	}
	
	public int GetPerfectTipId()
	{
		int tipId = GameData.Instance().depotData.GetCurEquipedWeaponData().id;
		Weapon data = GetWeaponById(tipId);
		if(data != null)
		{
			if(data.CanCompose() || data.CanUpgrade())
			{
				return tipId;
			}
		}
		return GetTipId();
	}
}
