/*
 * Renders one weapon row in the backpack: stats with next-level gains, part counts, level, bullets
 * and three buttons. UpdateUI stores the Weapon and the panel, then refreshes each section in
 * turn. The buttons call OnUpgrade, OnReload or OnEquip. These change the weapon, redraw the play
 * panel and report the step to the tutorial.
 */
using UnityEngine;

public class WeaponItem : MonoBehaviour
{
    public UISprite highLight_Sprite;

    public UISprite weaponIcon_Sprite;
    public UILabel  ATK_Label;
    public UILabel  HP_Label;
    public UILabel  Bullet_Label;

    public UISprite parts0Icon_Sprite;
    public UILabel  parts0Num_NeedNum;

    public UISprite parts1Icon_Sprite;
    public UILabel parts1Num_NeedNum;


    public UILabel LV_Label;
    public UILabel Bullet_Load_Num;

    public WeaponUpBtn upgradeBtn;
    public WeaponReloadBtn reloadBtn;
    public WeaponEquipBtn equipBtn;
    /// <summary>
    /// weapon and backpackPanelMgr are set only by UpdateUI, which must run before any button
    /// callback.
    /// </summary>
    Weapon weapon;
    BackpackPanelManager backpackPanelMgr;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void UpdateUI(Weapon weapon,BackpackPanelManager backpackPanelMgr)
    {
        this.weapon = weapon;
        this.backpackPanelMgr = backpackPanelMgr;
        UpdateUI_Property();
        UpdateUI_Parts();
        UpdateUI_Upgrade();
        UpdateUI_Reload();
        UpdateUI_Equip();
    }


    void UpdateUI_Property()
    {
        bool isMaxLevel = weapon.IsMaxLevel();
        weaponIcon_Sprite.spriteName = "weapon_icon" + weapon.Id;
        // Shows the current value plus the gain at the next level, e.g. ATK 10 with NextLvATK 14
        // gives "10[99ff00]+4"; at max level only the number is shown.
        ATK_Label.text       = weapon.ATK.ToString()       +                       (isMaxLevel ? string.Empty : "[99ff00]+" + (weapon.NextLvATK       -weapon.ATK));
        HP_Label.text        = weapon.SHP.ToString()       +                       (isMaxLevel ? string.Empty : "[99ff00]+" + (weapon.NextLvSHP       -weapon.SHP));
        Bullet_Label.text    = weapon.BulletNum.ToString() +                       (isMaxLevel ? string.Empty : "[99ff00]+" + (weapon.NextLvBulletNum - weapon.BulletNum));
        
    }

    void UpdateUI_Parts()
    {
        bool hasEnoughParts1Num = weapon.HasParts1Num >= weapon.Parts1Num;
        parts0Icon_Sprite.spriteName = "weapon_parts" + weapon.Part1Id;
        // Green when owned parts cover the need, red otherwise; [-] ends the color, so 3 of 5
        // renders as "[ff0000]3[-]/5".
        parts0Num_NeedNum.text = "" + (hasEnoughParts1Num ? "[99ff00]" : "[ff0000]") + weapon.HasParts1Num + "[-]/" + weapon.Parts1Num;
        

        bool hasEnoughParts2Num = weapon.HasParts2Num >= weapon.Parts2Num;
        parts1Icon_Sprite.spriteName = "weapon_parts" + weapon.Part2Id;
        parts1Num_NeedNum.text = "" + (hasEnoughParts2Num ? "[99ff00]" : "[ff0000]") + weapon.HasParts2Num + "[-]/" + weapon.Parts2Num;
    }
    void UpdateUI_Upgrade()
    {
        if (!weapon.IsOwn())
        {
            LV_Label.color = Color.gray;
            LV_Label.text = "LEVEL0";
        }
        else if (weapon.IsMaxLevel())
        {
            LV_Label.color = Color.green;
            LV_Label.text = "MAX";
        }
        else
        {
            LV_Label.color = Color.white;
            // An owned weapon below max shows Level + 1, so Level 2 reads "LEVEL 3".
            LV_Label.text = "LEVEL " + (weapon.Level + 1);
        }

        upgradeBtn.UpdateUI(weapon);
    }
    void UpdateUI_Reload()
    {
        if (!weapon.IsOwn())
        {
            Bullet_Load_Num.color = Color.gray;
        }
        else
        {
            Bullet_Load_Num.color = Color.white;
        }
        // HasBulletNum over BulletNum, e.g. "7/30".
        Bullet_Load_Num.text =weapon.HasBulletNum+"/"+weapon.BulletNum;

        reloadBtn.UpdateUI(weapon);

    }
    void UpdateUI_Equip()
    {
        bool isEquip = GameData.Instance().depotData.equipedWeaponId == weapon.Id;
        highLight_Sprite.gameObject.SetActiveRecursively(isEquip);
        // enabled must be set before equipBtn.UpdateUI, which reads it to pick the equip sprite
        // color.
        equipBtn.enabled = weapon.IsOwn();
        equipBtn.UpdateUI(isEquip);
    }


    public void OnUpgrade()
    {
     	GameInstance.Instance().PlayBtnSound();
        weapon.Upgrade();
        // Redraws the row with the same weapon and panel so the new level, costs and button states
        // appear.
        UpdateUI(weapon,backpackPanelMgr);

        PlayPanel.Instance().UpdateUI();

        GameInstance.Instance().Tutorial_OnComposeWeaponStepOver();
    }

    public void OnReload()
    {
        GameInstance.Instance().PlayBtnSound();
        weapon.LoadBullet();
        UpdateUI(weapon,backpackPanelMgr);
        PlayPanel.Instance().UpdateUI();

        GameInstance.Instance().Tutorial_ReloadWeaponStepOver();
    }
    public void OnEquip()
    {
        SoundManager.Instance().PlaySound2D(4,1f);
        
        // Unlike upgrade and reload, this handler does not redraw the row itself.
        backpackPanelMgr.EquipWeapon(weapon);
        PlayPanel.Instance().UpdateUI();

        GameInstance.Instance().Tutorial_OnEquipWeaponStepOver();
    }
    
}
