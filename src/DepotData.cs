/*
 * Holds the persistent player depot: achievements, weapons, parts, role level and bull ownership,
 * diaries, daily tasks, the equipped weapon and an endless-mode snapshot, saved as JSON to
 * PlayerPrefs through RWData. Each GetData_ lookup scans its list by id and, on a miss, creates
 * and appends a default record, so it never returns null and the list grows with each new id asked
 * for. SaveLevelRecord and EndlessRecord copy the running session from GameData and the player
 * transform, and EndlessRecord.Load writes that state back and repositions the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class DepotData : RWData
{
	public List<DepotData_Ach> dataAchs;
	public List<DepotData_Weapon> dataWeapons;
	public List<DepotData_Parts> dataPartss;
	
	public DepotData_Role dataRole;
	public List<DepotData_Diary> dataDiarys;
	public List<TaskRecord> dataDailyTasks;
	/// <summary>
	/// Compared with maxCanPlayDiaryId in Update_MaxCanPlayDiaryId to decide whether the unlocked
	/// frontier moves.
	/// </summary>
	public int lastPlayDiaryId;
	/// <summary>
	/// Highest diary id the player may start; Diary.IsCanPlayDiary allows every id up to and
	/// including it.
	/// </summary>
	public int maxCanPlayDiaryId;
	
	/// <summary>
	/// -1 is the "nothing equipped" value that IsEquipedWeapon and UnEquipedWeapon use.
	/// </summary>
	public int equipedWeaponId = -1;
	public int lastSelectedBullId;
	
	public EndlessRecord endlessRecord;
	
	public DepotData()
	{
		dataAchs = new List<DepotData_Ach>();
		dataWeapons = new List<DepotData_Weapon>();
		dataPartss = new List<DepotData_Parts>();
		dataRole = new DepotData_Role();
		dataDiarys = new List<DepotData_Diary>();
		dataDailyTasks = new List<TaskRecord>();
		endlessRecord = new EndlessRecord();
		Debug.Log (" construct depot data");
	}
	
	/// <summary>
	/// Key under which RWData.Save stores this object's JSON; pass it to Save and to
	/// Load&lt;DepotData&gt;.
	/// </summary>
	public static string prefsKey = "DepotData";
	
	public DepotData_Ach GetData_Ach(int id)
	{
		for (int i = 0; i < dataAchs.Count; i++) {
			if(dataAchs[i].id == id)
			{
				return dataAchs[i];
			}
		}

		// A missing id gets a zeroed, locked record that is stored in the list, so it is written
		// out on the next save.
		DepotData_Ach dataAch = new DepotData_Ach(id);
		dataAchs.Add(dataAch);
		Debug.Log("data ach is null, create id=" + id);
		return dataAch;
	}
	
	public DepotData_Weapon GetData_Weapon(int id)
	{
		for (int i = 0; i < dataWeapons.Count; i++) {
			if(dataWeapons[i].id == id)
			{
				return dataWeapons[i];
			}
		}
		
		// Same create-on-miss pattern: the new weapon record has level 0, no bullets and is not
		// owned.
		DepotData_Weapon dataWeapon = new DepotData_Weapon(id);
		dataWeapons.Add(dataWeapon);
		
		return dataWeapon;
	}
	
	public DepotData_Parts GetData_Parts(int id)
	{
		for (int i = 0; i < dataPartss.Count; i++) {
			if(dataPartss[i].id == id)
			{
				return dataPartss[i];
			}
		}
		
		DepotData_Parts dataParts = new DepotData_Parts(id);
		dataPartss.Add(dataParts);
		return dataParts;
	}
	
	public void Add_Parts(int[] partsNums)
	{
		// The whole array is ignored unless it has exactly GameData.PARTSNUM entries.
		if(partsNums.Length != GameData.PARTSNUM)
		{
			Debug.Log(" PartsNums is invalidate!");
			return;
		}
		
		// Element i is added to parts id i; for example {2,0,1,...} adds 2 to parts 0 and 1 to
		// parts 2.
		for (int i = 0; i < partsNums.Length; i++) {
			Add_Parts_Num(i, partsNums[i]);
		}
	}
	
	public void Add_Parts_Num(int partsId,int partsNum)
	{
		// Creates the parts record on first use, so adding to an unseen id starts counting from 0.
		GetData_Parts(partsId).num += partsNum;
	}
	
	public bool IsEquipedWeapon()
	{
		return (equipedWeaponId != -1);
	}
	
	public void UnEquipedWeapon()
	{
		equipedWeaponId = -1;
	}
	
	public DepotData_Weapon GetCurEquipedWeaponData()
	{
		// When nothing is equipped this asks for id -1, and because GetData_Weapon creates on a
		// miss, a record with id -1 is returned and added to the list.
		return GetData_Weapon(equipedWeaponId);
	}
	
	public DepotData_Diary GetData_Diary(int id)
	{
		for (int i = 0; i < dataDiarys.Count; i++) {
			if (dataDiarys[i].id == id) {
				return dataDiarys[i];
			}
		}
		
		DepotData_Diary dataDiary = new DepotData_Diary(id);
		dataDiarys.Add(dataDiary);
		return dataDiary;
	}
	
	public void Update_MaxCanPlayDiaryId()
	{
		// The frontier advances only when the diary last played is the current maximum, capped at
		// DIARY_NUM - 1. Example: last 4 and max 4 give max 5; at 49 it stays 49.
		if (lastPlayDiaryId == maxCanPlayDiaryId) {
			maxCanPlayDiaryId = Mathf.Clamp (maxCanPlayDiaryId + 1, 0, DiaryManager.DIARY_NUM - 1);
		}
		// The diary at the frontier is marked unlocked whether or not the frontier moved.
		GetData_Diary(maxCanPlayDiaryId).unlock = true;
	}
	
	public TaskRecord GetData_DailyTask(int id)
	{
		for (int i = 0; i < dataDailyTasks.Count; i++) {
			if(dataDailyTasks[i].m_Id == id)
			{
				return dataDailyTasks[i];
			}
		}
		
		// New daily-task records are built with 0 as the second argument and stored, so later
		// calls return the same instance.
		TaskRecord task = new TaskRecord(id,0);
		dataDailyTasks.Add(task);
		
		return task;
	}
	
	public EndlessRecord GetEndlessRecord()
	{
		// Recreates the record when the field is null, so callers always get an instance.
		if(endlessRecord == null)
		{
			endlessRecord = new EndlessRecord();
		}
		return endlessRecord;
	}
}




public class DepotData_Ach
{
	public int id;
	
	public int level;
	public int curNum;
	public bool unlock;
	public bool reward;
	
	/// <summary>
	/// The empty constructor lets the JSON mapper create instances when loading.
	/// </summary>
	public DepotData_Ach()
	{
		
	}
	
	public DepotData_Ach(int id)
	{
		this.id = id;
		level = 0;
		curNum = 0;
		unlock = false;
		reward = false;
	}
}

public class DepotData_Role
{
	public int lv;
	public int exp;
	
	/// <summary>
	/// Three slots, of which only slot 0 starts as owned.
	/// </summary>
	public bool[] hasBull;
	
	public DepotData_Role()
	{
		lv = 0;
		exp = 0;
		
		hasBull = new bool[3];
		hasBull[0] = true;
		hasBull[1] = false;
		hasBull[2] = false;
	}
	
	private bool IsMaxLv()
	{
		// Level 59 is the cap; AddExp, CheckUpgrade, Upgrade's clamp and GetLvProgress all rely on
		// it.
		return lv >= 59;
	}
	
	/// <summary>
	/// Returns true only if at least one level was gained; at the cap the exp is dropped and false
	/// is returned.
	/// </summary>
	public bool AddExp(int exp)
	{
		if(IsMaxLv())
		{
			return false;
		}
		
		this.exp += exp;
		int prelv = lv;
		CheckUpgrade();
		
		return prelv != lv;
	}
	
	/// <summary>
	/// Recurses while progress reaches 1, so one large gain can cross several levels. Example: if
	/// level 0 needs 100 and level 1 needs 150, exp 300 becomes 200 at level 1, then 50 at level 2,
	/// where progress is below 1 and it stops.
	/// </summary>
	public void CheckUpgrade()
	{
		if(IsMaxLv())
		{
			return;
		}
		
		if(GetLvProgress() == 1)
		{
			Upgrade();
			CheckUpgrade();
		}
	}
	
	void Upgrade()
	{
		// Subtracts the requirement of the level being left before incrementing, carrying surplus
		// exp into the next level.
		exp -= BullPlayerData.GetData(lv).m_Exp;
		lv ++;
		lv = Mathf.Clamp(lv,0,59);
	}
	
	public float GetLvProgress()
	{
		if(IsMaxLv())
		{
			// At the cap this zeroes exp as a side effect and reports full progress.
			exp = 0;
			return 1f;
		}
		
		float needExp = BullPlayerData.GetData(lv).m_Exp;
		
		// needExp is a float, so the division is not integer: exp 50 of 200 gives 0.25, and
		// anything above the need clamps to 1.
		return Mathf.Clamp(exp/needExp,0f,1f);
	}
}

public class DepotData_Weapon
{
	public int id;
	
	public int level;
	public int bullet;
	public bool own;
	
	public DepotData_Weapon()
	{
		
	}
	
	public DepotData_Weapon(int id)
	{
		this.id = id;
		level = 0;
		bullet = 0;
		own = false;
	}
}

public class DepotData_Parts
{
	public int id;
	public int num;
	
	public DepotData_Parts()
	{
		
	}
	
	public DepotData_Parts(int id)
	{
		this.id = id;
		num = 0;
	}
}

public class DepotData_Diary
{
	public int id;
	
	public int score;
	public int killAlineNum;
	public int finishTaskNum;
	public int hurt;
	public int starNum;
	public int timeLeft;
	public int playTimes;
	public bool unlock;
	
	public DepotData_Diary()
	{
		
	}
	
	public DepotData_Diary(int id)
	{
		this.id = id;
		
		score = 0;
		killAlineNum = 0;
		finishTaskNum = 0;
		hurt = 0;
		starNum = 0;
		timeLeft = 0;
		playTimes = 0;
		unlock = false;
	}
}

public class SaveLevelRecord
{
	/// <summary>
	/// Set by Save to mark that a snapshot exists; Load here only clears it.
	/// </summary>
	public bool needLoad = false;
	
	public int dayTimes;
	public float playDayTime;
	public int finishedTaskNum;
	public int killAlienNum;
	public int hurt;
	public int score;
	public float hpPercent = 1f;
	
	public float hungerPercent = 1f;
	
	public CPlayer player;
	
	public TaskRecord taskRecord;

	public void Save(Transform playerTf)
	{
		needLoad = true;
		dayTimes = GameData.Instance().gRunningData.dayTimes;
		playDayTime = GameData.Instance().gRunningData.playDayTime;
		finishedTaskNum = GameData.Instance().gRunningData.finishedTaskNum;
		killAlienNum = GameData.Instance().gRunningData.killAlienNum;
		hurt = GameData.Instance().gRunningData.hurt;
		score = GameData.Instance().gRunningData.score;
		hpPercent = GameData.Instance().gRunningData.hpPercent;
		hungerPercent = GameData.Instance().gRunningData.hungerPercent;


		player = new CPlayer();

        // Position, scale and rotation are taken in local space, relative to the transform's
        // parent.
        Vector3 pos = playerTf.localPosition;
        player.position.SetVector3(pos);
        player.scale.SetVector3(playerTf.localScale);
        Vector3 er = playerTf.localEulerAngles;
        player.rotate.SetVector3(er);

		// Keeps the challenge task in progress at save time.
		taskRecord = GameInstance.Instance().TaskMgr.challengeTaskMgr.GetCurTaskRecord();
	}

	public void Load()
	{
		needLoad = false;
	}
}

public class EndlessRecord
{
	public bool needLoad = false;
	
	public int dayTimes;
	/// <summary>
	/// Stored as double and cast back to float in Load.
	/// </summary>
	public double playDayTime;
	public int score;
	public double hpPercent = 1d;
	
	public double hungerPercent = 1d;
	
	public CPlayer player;
	
	public TaskRecord taskRecord;

    public int getCoinInEndless;
    public int getGemInEndless;

    public int reviveTimes;

    /// <summary>
    /// Both start at 1 and are refreshed from GameInstance on Save; Load does not write them back.
    /// </summary>
    public int endlessPlayLv = 1;
    public int fiveDaysCount = 1;
	
	public EndlessRecord()
	{
		needLoad = false;
	}
	
	public void Save(Transform playerTf)
	{
		needLoad = true;

        endlessPlayLv = GameInstance.Instance().EndlessPlayLv;
        fiveDaysCount = GameInstance.Instance().FiveDaysCount;

		dayTimes = GameData.Instance().gRunningData.dayTimes;
		playDayTime = GameData.Instance().gRunningData.playDayTime;
		score = GameData.Instance().gRunningData.score;
		hpPercent = GameData.Instance().gRunningData.hpPercent;
		hungerPercent = GameData.Instance().gRunningData.hungerPercent;
        getCoinInEndless = GameData.Instance().gRunningData.getCoinInEndless;
        getGemInEndless = GameData.Instance().gRunningData.getGemInEndless;
        reviveTimes = GameData.Instance().gRunningData.reviveTimes;
		
		player = new CPlayer();

        Vector3 pos = playerTf.localPosition;
        player.position.SetVector3(pos);
        player.scale.SetVector3(playerTf.localScale);
        Vector3 er = playerTf.localEulerAngles;
        player.rotate.SetVector3(er);
		
		taskRecord = GameInstance.Instance().TaskMgr.challengeTaskMgr.GetCurTaskRecord();

        Debug.Log(" save endless record");
	}
	
	/// <summary>
	/// Clears needLoad, then restores in order: running stats into GameData, the player transform,
	/// the unfinished challenge task and finally the score display.
	/// </summary>
	public void Load()
	{
		needLoad = false;
		
		GameData.Instance().gRunningData.dayTimes = dayTimes;
		GameData.Instance().gRunningData.playDayTime = (float)playDayTime;
		GameData.Instance().gRunningData.score = score;
		GameData.Instance().gRunningData.hpPercent = (float)hpPercent;
		GameData.Instance().gRunningData.hungerPercent = (float)hungerPercent;
        GameData.Instance().gRunningData.getCoinInEndless = getCoinInEndless;
        GameData.Instance().gRunningData.getGemInEndless = getGemInEndless;
        GameData.Instance().gRunningData.reviveTimes = reviveTimes;

        SimulatorWorldController.instance.BPC.ApplyEndlessPosition(player.Position(), player.Scale(), player.Rotate());

        GameInstance.Instance().TaskMgr.challengeTaskMgr.LoadLastNotCompletedTask(taskRecord);
        SimulatorWorldController.instance.InfPanelManager.LoadRecord(score);

        Debug.Log(" load endless record");
	}
}


/// <summary>
/// Base for JSON-persisted data: the whole object is serialized with LitJson's JsonMapper into one
/// PlayerPrefs string.
/// </summary>
public class RWData
{
	public RWData()
	{
	}
	
	public string ToJsonString()
	{
		return LitJson.JsonMapper.ToJson(this);
	}
	
	public void Save(string prefsKey)
	{
		PlayerPrefs.SetString(prefsKey,ToJsonString ());
	}
	
	public static T Load<T>(string prefsKey) where T : new()
	{
		// PlayerPrefs.GetString returns an empty string for a missing key, which takes the
		// fallback below.
		string jsons = PlayerPrefs.GetString(prefsKey);
		if (!string.IsNullOrEmpty (jsons)) {
			return LitJson.JsonMapper.ToObject<T> (jsons);
		}
		// With nothing stored, reference types get a new T(); for example, on first launch
		// Load<DepotData> returns a constructor-built depot with empty lists.
		return default (T) == null ? new T () : default(T);
	}
}
