/*
 * The equip button on a weapon row: clicks go back to its WeaponItem, and UpdateUI swaps the
 * equipped and unequipped sprites.
 */
using UnityEngine;

public class WeaponEquipBtn : DynamicBtn
{
    public WeaponItem weaponItem;

    public UISprite equipSprite;
    public UISprite equipedNameSprite;
    public UISprite markOffSprite;
    public UISprite markOnSprite;
	// Use this for initialization
	void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void OnClick()
    {
        // WeaponItem sets enabled from weapon ownership, so clicks on an unowned weapon are
        // ignored.
        if (!enabled)
        {
            return;
        }
        weaponItem.OnEquip();
    }

    public void UpdateUI(bool isEquip)
    {
        M3DUtil.SetItemVisible(equipedNameSprite, isEquip);
        M3DUtil.SetItemVisible(markOnSprite, isEquip);
        M3DUtil.SetItemVisible(equipSprite, !isEquip);
        M3DUtil.SetItemVisible(markOffSprite, !isEquip);
        

        highLightSprite.gameObject.SetActiveRecursively(isEquip);
        // Relies on enabled having been set before this call, as WeaponItem.UpdateUI_Equip does;
        // unowned weapons get a gray equip sprite.
        if (enabled)
        {
            equipSprite.color = Color.white;
        }
        else
        {
            equipSprite.color = Color.gray;
        }
    }
}
