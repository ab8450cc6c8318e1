/*
 * Wraps one weapon's saved state. The constructor fetches the depot records for the weapon and for
 * its two part kinds. Every stat is read fresh from WeaponData for the weapon id and its stored
 * Level, so a Level change shows at once. Buy and Upgrade consume the required parts, valuing any
 * shortfall in gems through GetGem_BuyLeftParts, and buying ends by refilling ammunition.
 * Ammunition refills cost coins and are all or nothing. The Can* checks only read state; Buy and
 * Upgrade never call them.
 */
using UnityEngine;

public class Weapon  
{
    /// <summary>
    /// These are compared with BuyBullet_CurrencyType, which is read from the weapon data table.
    /// </summary>
    public const    int  CURRENCYTYPE_COIN = 0;
    public const    int  CURRENCYTYPE_GEM = 1;

    private     int             id;
    private     WeaponType      type = WeaponType.EMPTY;

    private     DepotData_Weapon    depotData_Weapon;
    private     DepotData_Parts     depotData_Parts1;
    private     DepotData_Parts     depotData_Parts2;

    ///////
    public Weapon(int id)
    {
        // id must be set first, since GetWeaponType and the Part1Id/Part2Id lookups below all
        // derive from it.
        this.id = id;
        type = GetWeaponType();
        depotData_Weapon = GameData.Instance().depotData.GetData_Weapon(id);
        depotData_Parts1 = GameData.Instance().depotData.GetData_Parts(Part1Id);
        depotData_Parts2 = GameData.Instance().depotData.GetData_Parts(Part2Id);
    }
    
    public int Id { get { return id; } }

    public WeaponType Type { get { return type; } }

    /// <summary>
    /// Each weapon owns two consecutive part ids; for example, weapon 3 uses parts 6 and 7.
    /// </summary>
    public int Part1Id { get { return id*2; } }
    public int Part2Id { get { return id*2 + 1; } }

    /// <summary>
    /// Looked up on each access from the current stored Level, so no cached copy goes stale after
    /// an upgrade.
    /// </summary>
    public WeaponData M_WeaponData { get { return WeaponData.GetWeaponData(id, Level); } }
    public WeaponData M_NextLvWeaponData { get { return WeaponData.GetWeaponData(id, Level + 1); } }
    
    /// <summary>
    /// Accepts exactly the ids that GetWeaponType maps to a real type.
    /// </summary>
    public static bool IsValidateWeaponId(int id)
    {
        return id >= 0 && id <= 6;
    }

    public WeaponType GetWeaponType()
    {
        switch (id)
        {
            case 0:
                return WeaponType.MBK;
            case 1:
                return WeaponType.BEER_SHELL_EJECTOR;
            case 2:
                return WeaponType.BIG_CLAMP;
            case 3:
                return WeaponType.CHARGE;
            case 4:
                return WeaponType.CATAPULT;
            case 5:
                return WeaponType.MISSILE_EJECTOR;
            case 6:
                return WeaponType.ATOMICTANK;
            default:
                return WeaponType.EMPTY;
        }
    }

    /// <summary>
    /// Inverse of GetWeaponType; EMPTY or any unmapped type gives -1.
    /// </summary>
    public static int  GetWeaponIdByType(WeaponType type)
    {
        switch (type)
        {
            case WeaponType.MBK:
                return 0;
            case WeaponType.BEER_SHELL_EJECTOR:
                return 1;
            case WeaponType.BIG_CLAMP:
                return 2;
            case WeaponType.CHARGE:
                return 3;
            case WeaponType.CATAPULT:
                return 4;
            case WeaponType.MISSILE_EJECTOR:
                return 5;
            case WeaponType.ATOMICTANK:
                return 6;
            default:
                return -1;
        }
    }

    /// <summary>
    /// 根据武器的Type 得到武器的 data
    /// </summary>
    /// <param name="type">Type.</param>
    public static WeaponData  GetWeaponData(WeaponType type)
    {

        int weaponId = GetWeaponIdByType(type);
        return GetWeaponData(weaponId);
    }

    /// <summary>
    /// 根据武器id 得到武器的data
    /// </summary>
    /// <returns>The weapon data.</returns>
    /// <param name="weaponId">Weapon identifier.</param>
    public static WeaponData GetWeaponData(int weaponId)
    {
        // Reads the level straight from the depot, so it works without a Weapon instance.
        int weaponLevel = GameData.Instance().depotData.GetData_Weapon(weaponId).level;
        return WeaponData.GetWeaponData(weaponId, weaponLevel);
    }

	#region 		////////////////购买拥有＋基本数值的构成
    public bool IsOwn()
    {
        return depotData_Weapon.own;
    }

    /// <summary>
    /// 买武器时先判断是否要付费购买不足数
    /// </summary>
    public void Buy()
    {
       // When both part counts suffice they are simply deducted. Otherwise the gem value of the
       // shortfall is computed first, before the counts change, because GetGem_BuyLeftParts reads
       // the held amounts.
       if (IsPartsEnought())
        {        
            HasParts1Num -= Parts1Num;
            HasParts2Num -= Parts2Num;
        }
       else
        {
            int gemNum = (int)GetGem_BuyLeftParts();

            // The setters clamp at 0, so deducting more than is held leaves the count at 0 rather
            // than going negative.
            HasParts1Num -= Parts1Num;
            HasParts2Num -= Parts2Num;

            GameData.Instance().permanentData.gemNum -= gemNum;
            MainPanelManager.Instance().CorrectionNum();
            MainPanelManager.Instance().UpdateUI();
        }
        
        Platform.FlurryLogEvent(Platform.SHOP_GEMBUYWEAPON, id);

        // Runs while own is still false, so GetLoadBulletPrice returns 0 and the first full load
        // costs no coins; setting own first would charge for it.
        ReloadBulleted();
        depotData_Weapon.own = true;
        
        GameInstance.Instance().AchMgr.CheckNewUnlock(AchVisitId.WEAPON_NUM, 1);
        SoundManager.Instance().PlaySound2D(13, 1f);
    }

    public void Obtained()
    {
        // Same order as in Buy: the free first fill depends on own being set only afterwards.
        ReloadBulleted();
        depotData_Weapon.own = true;

        GameInstance.Instance().AchMgr.CheckNewUnlock(AchVisitId.WEAPON_NUM, 1);
    }

    public void Updgrade()
    {
    }
        
    /// <summary>
    /// 攻击力
    /// </summary>
    public float ATK{ get{ return M_WeaponData.m_ATK;  } }
    public float NextLvATK{ get{ return M_NextLvWeaponData.m_ATK;  } }
    /// <summary>
    /// 攻击范围
    /// </summary>
    public float ATKRange{ get{ return M_WeaponData.m_ATKRange;  } }
    public float NextLvATKRange{ get{ return M_NextLvWeaponData.m_ATKRange;  } }

    /// <summary>
    /// 武器携带者的承受伤害值
    /// </summary>
    public float SHP{ get{ return M_WeaponData.m_SHP;  } }
    public float NextLvSHP{ get{ return M_NextLvWeaponData.m_SHP;  } }

    /// <summary>
    /// 弹药数量
    /// </summary>
    public int BulletNum{ get{ return M_WeaponData.m_Bullet;  } }
    public int NextLvBulletNum{ get{ return M_NextLvWeaponData.m_Bullet;  } }

        
    #endregion

    #region    	   ////////////////升级
    /// <summary>
    /// 武器等级
    /// </summary>
    /// <value>The level.</value>
    public int Level
    {
        get
        {
            return depotData_Weapon.level;
        }
        set
        {
            depotData_Weapon.level = value;
        }
    }


    public int MaxLevel
    {
        get
        {
            // Levels are zero-based, so the top level is one less than the number of levels.
            return WeaponData.LEVEL_NUM - 1;
        }
    }


    public bool IsMaxLevel()
    {
        // Upgrade checks this before its single increment, so Level stops at MaxLevel.
        return Level == MaxLevel;
    }


    /// <summary>
    /// 升级
    /// </summary>
    public void Upgrade()
    {
        
        // Upgrading an unowned weapon buys it instead and leaves Level unchanged.
        if (!IsOwn())
        {
            Buy();
            return;
        }

        // At max level the method returns before any parts are spent.
        if (IsMaxLevel())
        {
            return;
        }

        if(IsPartsEnought())
        {
            HasParts1Num -= Parts1Num;
            HasParts2Num -= Parts2Num;
        }
        else
        {
            int gemNum = (int)GetGem_BuyLeftParts();

            HasParts1Num -= Parts1Num;
            HasParts2Num -= Parts2Num;
            
            GameData.Instance().permanentData.gemNum -= gemNum;
            MainPanelManager.Instance().CorrectionNum();
            MainPanelManager.Instance().UpdateUI();
        }
        
        // Logged before the increment, so the event carries the level being left; the event id is
        // offset by the weapon id.
        Platform.FlurryLogEvent(Platform.WEAPON_0_UPGRADE + id, Level);
        Level++;
        GameInstance.Instance().AchMgr.CheckNewUnlock(AchVisitId.WEAPON_UPGRADE_TIMES, 1);
        SoundManager.Instance().PlaySound2D(13, 1f);
    }   
    #endregion
    
    #region   ////////////////组件信息及功能
    /// <summary>
    /// 组件1需求数量
    /// </summary>
    public int Parts1Num{ get{ return M_WeaponData.m_Parts1Count;  } }
    /// <summary>
    /// 拥有的组件1数量
    /// </summary>
    public int HasParts1Num
    {
        get { return depotData_Parts1.num; }
        set
        {
            // Clamped to 0..100000 on every write, including the deductions in Buy and Upgrade.
            depotData_Parts1.num = Mathf.Clamp(value, 0 , 100000);
        }
    }
    /// 组件1拥有价值
    public float Parts1Value{ get{ return M_WeaponData.m_Parts1Value;  } }

    /// 组件2需求数量
    public int Parts2Num{ get{ return M_WeaponData.m_Parts2Count;  } }
    /// 拥有的组件2数量
    public int HasParts2Num
    {
        get { return depotData_Parts2.num; }
        set
        {
            depotData_Parts2.num = Mathf.Clamp(value, 0 , 100000);
        }
    }
    /// 组件2拥有价值
    public float Parts2Value{ get{ return M_WeaponData.m_Parts2Value;  } }
    
    /// <summary>
    /// 组件１拥有的数量是否足够
    /// </summary>
    /// <returns><c>true</c> if this instance is parts1 enough; otherwise, <c>false</c>.</returns>
    public bool IsParts1Enough()
    {
        return HasParts1Num >= Parts1Num;
    }
    /// <summary>
    /// 组件２M拥有的数量是否足够
    /// </summary>
    /// <returns><c>true</c> if this instance is parts2 enough; otherwise, <c>false</c>.</returns>
    public bool IsParts2Enough()
    {
        return HasParts2Num >= Parts2Num;
    }
    /// <summary>
    /// 组件１和２的拥有数量是否足够
    /// </summary>
    /// <returns><c>true</c> if this instance is partss for enought; otherwise, <c>false</c>.</returns>
    public bool IsPartsEnought()
    {
        return IsParts1Enough() && IsParts2Enough();
    }
    
    /// <summary>
    /// Each part kind's deficit is multiplied by its unit value and clamped at 0, so a surplus of
    /// one kind cannot offset a deficit in the other. Example: Parts1Value 2, need 10, hold 4 gives
    /// 12; part 2 held beyond need gives 0; the total is 12. Buy and Upgrade truncate the result to
    /// int.
    /// </summary>
    public float GetGem_BuyLeftParts()
    {
        float num1 = Mathf.Clamp(Parts1Value * (Parts1Num - HasParts1Num), 0 ,GameData.MAX_NUM);
        float num2 = Mathf.Clamp(Parts2Value * (Parts2Num - HasParts2Num), 0 ,GameData.MAX_NUM);
        
        return num1 + num2;
    }
    #endregion

    #region 	///////////////  弹药
    public int HasBulletNum
    {
        get { return depotData_Weapon.bullet; }
        set { depotData_Weapon.bullet = value; }
    }

    /// <summary>
    /// 是否需要装填子弹
    /// </summary>
    /// <returns></returns>
    public bool IsNeedLoadBullet()
    {
        return HasBulletNum < BulletNum;
    }
    
	/// <summary>
	/// 补充弹药时 价值的类型
	/// </summary>
    public int BuyBullet_CurrencyType { get{ return M_WeaponData.m_CType;	} }

    /// <summary>
    /// 子弹单价
    /// </summary>
    public int BulletPrice { get{ return M_WeaponData.m_CCount;	} }

    /// <summary>
    /// 补充弹药的总价
    /// </summary>
    /// <returns></returns>
    public int GetLoadBulletPrice()
    {
        //没有该武器时，返回0
        if (!IsOwn())
        {
            // Unowned weapons cost nothing to refill, which Buy and Obtained rely on for the first
            // fill.
            return 0;
        }
        // Missing rounds times the unit price; for example, capacity 30, holding 10 and price 5
        // gives 100. The result is clamped to 0..GameData.MAX_NUM.
        return Mathf.Clamp(   (BulletNum - HasBulletNum) * BulletPrice ,0 , GameData.MAX_NUM);
    }
    
    
    //仅针对武器界面弹药装填 
    //实际弹药装填控制在各自武器内
    /// <summary>
    /// 装填子弹
    /// </summary>
    public void LoadBullet()
    {
        // A full magazine returns early without touching coins.
        if(!IsNeedLoadBullet())
        {
            return;
        }
        
        // For the coin currency type the refill goes through ReloadBulleted.
        if (BuyBullet_CurrencyType == CURRENCYTYPE_COIN)
        {
            ReloadBulleted();
        }
        else if (BuyBullet_CurrencyType == CURRENCYTYPE_GEM)
        {

        }

    }
    
    private void ReloadBulleted()
    {
        int price = GetLoadBulletPrice();
        // All or nothing: ammo is filled to capacity and coins are deducted only when the whole
        // price is covered. Otherwise nothing changes and the coin shop opens.
        if (GameData.Instance().permanentData.coinNum >= price)
        {
            HasBulletNum = BulletNum;
            GameData.Instance().permanentData.coinNum -= price;
            
            MainPanelManager.Instance().CorrectionNum();
            MainPanelManager.Instance().UpdateUI();
        }
        else
        {
            Debug.Log(" Buy bullet coin not enough");
            
            GameInstance.Instance().OnShopShow_Coin();
        }
    }

    #endregion

    #region   ////////// 能否合成/升级 的判断
    public bool CanCompose()
    {

        // Composing applies only to weapons not yet owned.
        if (IsOwn())
        {
            return false;
        }

        return IsPartsEnought();

    }

    public bool CanUpgrade()
    {
        // Ownership is not checked here, only the level and the part counts.
        if (IsMaxLevel())
        {
            return false;
        }

        return IsPartsEnought();
    }
    #endregion

    
}
