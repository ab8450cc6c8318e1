/*
 * Provides one shared GameData, created on the first Instance call. It loads saved settings,
 * lifetime statistics and inventory, then every read-only table, and applies first-play defaults.
 * Other code reaches player data through its fields; for example, the achievements write counters
 * into permanentData and read their records from depotData. Save writes the three saved objects
 * under their keys and then flushes PlayerPrefs. It also holds game tuning constants and the
 * endless-mode reward formulas.
 */
using UnityEngine;
public class GameData
{
	
	public readonly static int MAX_NUM = 100000000;

	public const int GEM_ID = 100;
	public const int COIN_ID = 101;
	public const int HUMBARG_ID = 200;
	public const int WEAPON_ID = 300;

	public const int LIMITED_WEAPON_ID = 2;


	/** 生存时间*/
	public static float OneDayTime = 60;
	public static readonly int LevelDayTimes = 5;


	public static readonly int PARTSNUM = 14;


	//每秒损失生命量
	public static float PER_SECOND_LOSS_HP = 0.024999999f;
	//每秒损失饥饿量
	public static float PER_SECOND_LOSS_HUNGER = 0.0051999995f;
	//汉堡增加的生命
	public static readonly float HAMBURGER_ADD_HP = 100;
	//汉堡增加的饥饿
	public static readonly float HAMBURGER_ADD_HUNGER = 25;
	//汉堡花费
	public static readonly int HAMBUR_GEM_COST = 20;

	//Bull
	public static readonly string BullPlayerName = "Bull";
	public static readonly int BULL_PRICE_1 = 2999;
	public static readonly int BULL_PRICE_2 = 1000;
	
	//Money
	public static readonly int PLAY_SLOT_COST = 20;
	public static readonly int PLAY_SLOT_COST_COIN = 8000;

	public static readonly long MAX_LIMITEDTIME = 172800;
	//无尽模式
	public static int PLAYENDLESSLV = 2;
	//操控摇杆的操控 敏感度
	public static float MOVECONTROLLER_SENSETIVITY = 1.7f;

    private static GameData g_Instance;

	public static int RewardEndlessCoinNum(int day)
	{
		// Integer arithmetic holds until the multiplier. Day 8 gives 8 × 70000 × 60 / 3600 = 9333,
		// times (1 × 0.1 + 0.1) = 0.2, which truncates to 1866. The multiplier rises by 0.1 every
		// eight days.
		return (int)(day * 70000 * 60 / 3600 * (day / 8 * 0.1f + 0.1f));
	}
	public static int RewardEndlessGemNum(int day)
	{
		// Integer division gives one gem per full five days, so day 12 gives 2.
		return (day / 5);
	}
    
    private GameData()
    {
		// InitData reads permanentData and depotData, so it must come after LoadData.
		LoadData();
		InitData();
    }

    public SettingData settingData;
    public PermanentData permanentData;
	public DepotData depotData;
	public GRunningData gRunningData;

    /// <summary>
    /// The current level is stored as the last played diary id in the saved depot data.
    /// </summary>
    public int CurLv
    {
        get
        {
            return depotData.lastPlayDiaryId;
        }
        set
        {
            depotData.lastPlayDiaryId = value;
        }
    }
    public bool HasSeletedBull
    {
        get
        {
            // Indexes hasBull by lastSelectedBullId, so that id must be within the array.
            return depotData.dataRole.hasBull[depotData.lastSelectedBullId];
        }
        set
        {
        	 depotData.dataRole.hasBull[depotData.lastSelectedBullId] = value;
        }
    }
    public bool HasEnoughGem(int gem)
    {
        return permanentData.gemNum >= gem;
    }
    public bool HasEnoughCoin(int coin)
    {
        return permanentData.coinNum >= coin;
    }
    public bool IsSlotFree()
    {
        // A free slot play needs both an online login and the daily free flag, which
        // PermanentData.Online sets on a new day.
        return permanentData.isOnline && permanentData.freeSlot;
    }
    public bool IsLimitedValid()
    {
        // Stays valid while limited time remains and the limited weapon is not yet owned.
        return !permanentData.isOverLimitedTime && !depotData.GetData_Weapon(LIMITED_WEAPON_ID).own;
    }

    public bool isLoadOver = false;
    public static GameData Instance()
    {
        if (g_Instance == null)
        {
            // The constructor loads all data before the instance is stored, so later calls get a
            // fully loaded object.
            g_Instance = new GameData();
        }
        return g_Instance;
    }
    public static void Load()
    {
        GameData.Instance();
    }
    public void Save()
    {
		settingData.Save (SettingData.prefsKey);
		permanentData.Save( PermanentData.prefsKey);
		depotData.Save( DepotData.prefsKey);
		// PlayerPrefs is flushed once, after all three objects are written.
		SaveFlush();
		DebuggerUtil.LogInfo("*****save data *****");
    }
	/// <summary>
	/// A startGameTimes of 0 marks a first run. The starting coins and the unlock of the first
	/// diary apply only then.
	/// </summary>
	void InitData()
	{
		//是第一次玩的话
		if( permanentData.startGameTimes == 0)
		{
			permanentData.coinNum = 520000;
			depotData.maxCanPlayDiaryId = 1;
			depotData.GetData_Diary(0).unlock = true;
			depotData.GetData_Diary(0).starNum = 0;
			depotData.lastPlayDiaryId = 1;
		}
	}
	void TestData()
	{
		permanentData.gemNum = 1000000;
		settingData.tutorial_Play_Over = true;
		settingData.tutorial_Weapon_Over = true;

		depotData.maxCanPlayDiaryId = 30;
		for( int i = 0; i < depotData.maxCanPlayDiaryId; i++)
		{
			DepotData_Diary item = depotData.GetData_Diary(i);
			depotData.dataDiarys[i].unlock = true;
			depotData.dataDiarys[i].starNum = (i % 3) +1;
		}
		depotData.dataRole.lv = 10;

	}
	private void LoadData()
	{
		settingData = RWData.Load<SettingData>( SettingData.prefsKey);
		permanentData = RWData.Load<PermanentData>( PermanentData.prefsKey);
		depotData = RWData.Load<DepotData>( DepotData.prefsKey);

		// Read-only tables load after the saved data, and isLoadOver is set only once both are
		// done.
		LoadROData();

		gRunningData = new GRunningData();
		isLoadOver = true;
	}
	void LoadROData()
	{
		AchivementData.LoadData();
		InteractData.LoadData();
		WeaponData.LoadData();
		EnemyData.LoadData();
		EnemyDropRateData.LoadData();
		TaskData.LoadData();
		BullPlayerData.LoadData();
		DiaryData.LoadData();
		SlotData.LoadData();
		
		LvObjectData.LoadData();

		LoadingTipData.LoadData();
		CTalkingData.LoadData();
	}
	/** PlayerPrefs.Save()不能保证立刻写到硬盘*/
	void SaveFlush()
	{
		PlayerPrefs.Save();
	}
    /// <summary>
    /// gRunningData is created in LoadData, so both init methods can be used once Instance has
    /// returned.
    /// </summary>
    public void InitRunningData()
    {
		gRunningData.Init();
    }
	public void InitRunningData_EndlessMode() 
	{
		gRunningData.Init_EndlessMode();
	}
}
