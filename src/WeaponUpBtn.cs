/*
 * The upgrade button on a weapon row. UpdateUI picks the upgrade or get sprite by ownership and
 * shows the gem price, or 0 at max level. It also shows a tip when the weapon can be composed or
 * upgraded. Clicks call WeaponItem.OnUpgrade.
 */
using UnityEngine;

public class WeaponUpBtn : DynamicBtn
{

    public WeaponItem weaponItem;

    public UILabel numLabel;
    public UISprite upgradeSprite;
    public UISprite getSprite;

    public UISprite tipSprite;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


   public void OnClick()
    {
        weaponItem.OnUpgrade();
    }

   public void UpdateUI(Weapon weapon)
   {
       M3DUtil.SetItemVisible(upgradeSprite, weapon.IsOwn(), false);
       M3DUtil.SetItemVisible(getSprite,!weapon.IsOwn() , false);

       // At max level the button is disabled and grayed, with a price of 0.
       if (weapon.IsMaxLevel())
       {
            numLabel.text ="0";
            enabled = false;
            upgradeSprite.color = Color.gray;
            numLabel.color = Color.gray;
       }
       else
       {
           numLabel.text = "" + weapon.GetGem_BuyLeftParts();
       }
      
       M3DUtil.SetItemVisible(highLightSprite, false, false);

       bool hasTip = weapon.CanCompose() || weapon.CanUpgrade();
       M3DUtil.SetItemVisible(tipSprite, hasTip, true);
   }
}
