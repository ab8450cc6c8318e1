/*
 * The reload button on a weapon row. UpdateUI enables it only for owned weapons, shows the reload
 * price and grays the label and name when disabled. Enabled clicks call WeaponItem.OnReload.
 */
using UnityEngine;

public class WeaponReloadBtn : DynamicBtn
{
    public WeaponItem weaponItem;

    public UILabel numLabel;
    public UISprite nameSprite;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClick()
    {
        // Skips clicks while disabled, i.e. for weapons not owned.
        if (!enabled)
        {
            return;
        }
        weaponItem.OnReload();
    }

    public void UpdateUI(Weapon weapon)
    {
       enabled = weapon.IsOwn();
       numLabel.text = weapon.GetLoadBulletPrice()+"";
       M3DUtil.SetItemVisible(highLightSprite, false, false);


       if (!enabled)
       {
           numLabel.color = Color.gray;
           nameSprite.color = Color.gray;
       }
       else
       {
           numLabel.color = Color.white;
           nameSprite.color = Color.white;
       }
    }
}
