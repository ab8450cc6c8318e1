/*
 * Tracks twenty achievements, each with three levels numbered 0 to MAX_LV, on top of saved
 * per-achievement records and a static table of targets and rewards.
 * AchivementManager.CheckNewUnlock is the entry point: it bumps the matching lifetime counter in
 * permanentData, copies the new total into the achievement, and lets Achivement.CheckNewUnlock
 * raise the unlock flag once that level's target is met. Claiming a reward goes through
 * GetRewardOver, which advances the level and re-checks it, so a single claim can unlock the next
 * level straight away. AchVisitId values serve both as switch labels and as indexes into achs.
 */
using UnityEngine;

public class Achivement
{
	/// <summary>
	/// Highest level index. With levels 0, 1 and 2, this matches AchivementManager.LV_NUM of 3.
	/// </summary>
	public  const int MAX_LV = 2;

	AchivementData data;
	DepotData_Ach depotData;
	int id;

	public Achivement( int id)
	{
		this.id = id;

		// Level, progress count and the unlock and reward flags all come from this saved record
		// rather than from fields of this class.
		depotData = GameData.Instance().depotData.GetData_Ach( id);
	}
	public int Id
	{
		get
		{
			return id;
		}
	}
	public AchivementData M_Data
	{
		get
		{
			// Looked up again on every access, so Name, the target and the reward values always
			// follow the current level.
			return AchivementData.GetAchivementData( id, Lv);
		}
	}
	public string Name
	{
		get
		{
			return M_Data.m_Name;
		}
	}
	public string Dsp
	{
		get
		{
			return M_Data.m_Dsp;
		}
	}
	public int Lv
	{
		get
		{
			return depotData.level;
		}
	}
	public int CurNum
	{
		get
		{
			return depotData.curNum;
		}
	}
	public int NextUnlockNum
	{
		get
		{
			return M_Data.m_TargetNum;
		}
	}
	public int RewardId
	{
		get
		{
			return M_Data.m_RTypeID;
		}
	}
	public int RewardNum
	{
		get
		{
			return M_Data.m_RNum;
		}
	}
	public int BoxNum
	{
		get
		{
			return M_Data.m_BoxNum;
		}
	}
	public int RewardInternalId
	{
		get
		{
			return M_Data.m_RIntenalTypeID;
		}
	}
	public int RewardInternalNum
	{
		get
		{
			return M_Data.m_RIntenalNum;
		}
	}
	public bool RewardBox
	{
		get
		{
			return BoxNum > 0;
		}
	}
	public bool IsRewarded
	{
		get
		{
			return depotData.reward;
		}
	}
	public bool IsUnlock
	{
		get
		{
			return depotData.unlock;
		}
	}
	bool IsMaxLv()
	{
		return Lv >= MAX_LV;
	}
	public void AddCurNum( int num)
	{
		depotData.curNum += num;
	}
	/// <summary>
	/// Replaces the count outright; the manager passes running totals from permanentData here
	/// rather than increments.
	/// </summary>
	public void SetCurNum( int num)
	{
		depotData.curNum = num;
	}
	public bool CheckNewUnlock()
	{
		// An achievement that is both at max level and unlocked is final, so there is nothing more
		// to unlock.
		if ( IsMaxLv() && depotData.unlock)
		{
			DebuggerUtil.LogInfo( " *** ach max lv ****");
			return false;
		}
		// Unlocks once per level: the !IsUnlock test stops repeated tips while the reward is
		// unclaimed. Clearing reward makes IsCanGetReward true.
		if ( CurNum >= NextUnlockNum && !IsUnlock)
		{
			depotData.unlock = true;
			depotData.reward = false;
			MainPanelManager mp = MainPanelManager.Instance();
			if( mp != null)
			{
				// MainPanelManager may not exist yet, so the tip is only queued when an instance
				// is returned.
				mp.tipWidgetManager.AddTip( "m_achievement_btn", "Unlock New Ach : " + Name);
			}
			DebuggerUtil.LogInfo( " *** unlock new ach:" + Name);
			return true;
		}
		return false;

	}
	public bool IsCompleted()
	{
		// Completed once the last level's reward is claimed.
		return IsMaxLv() && IsRewarded;
	}
	public bool IsCanGetReward()
	{
		return IsUnlock && !IsRewarded;
	}
	public void GetRewardOver()
	{
		// Example: at level 2 the increment gives 3, which is clamped back to 2 with both flags
		// set; that is the completed state CheckNewUnlock, GetPercent and GetPercentStr recognise.
		// At level 0 it gives 1, clears both flags and re-checks, so a count already past level
		// 1's target unlocks at once.
		depotData.level++;
		if ( depotData.level > MAX_LV)
		{
			depotData.unlock = true;
			depotData.reward = true;
			depotData.level = MAX_LV;
		}
		else
		{
			depotData.unlock = false;
			depotData.reward = false;
			CheckNewUnlock();
		}
	}
	public float GetPercent()
	{
		if ( IsMaxLv() && IsUnlock)
		{
			return 1;
		}
		// For example, 30 of a 50 target gives 0.6. The ratio goes above 1 when the count has
		// passed the target.
		return (float)CurNum / NextUnlockNum;
	}
	public string GetPercentStr()
	{
		if ( IsMaxLv() && IsUnlock)
		{
			return "Completed";
		}
		return CurNum + "/" + NextUnlockNum;
	}
}

public class AchivementManager
{
	/// <summary>
	/// NUM achievements times LV_NUM levels gives the 60 rows that AchivementData loads.
	/// </summary>
	public const int NUM = 20;
	public const int LV_NUM = 3;

	public Achivement[] achs;
	public AchivementManager()
	{
		achs = new Achivement[ NUM];
		for ( int i = 0; i < NUM; i++)
		{
			// The array index doubles as the achievement id, matching the AchVisitId values.
			achs[i] = new Achivement( i);
		}
	}
	void Test()
	{
		for ( int i = 0; i < NUM; i++)
		{
			if ( i == 19)
			{
				achs[i].SetCurNum( 300);
				achs[i].CheckNewUnlock();
			}
		}
	}
	public Achivement GetAch( int visitId)
	{
		// visitId must be 0 to NUM-1; any other value throws IndexOutOfRangeException.
		return achs[visitId];
	}
	public bool CheckNewUnlock( int visitId, int addNum = 1)
	{
		Achivement ach = GetAch( visitId);
		switch ( visitId)
		{
		case AchVisitId.SCORE:
		{
			// The compound assignment updates the saved counter and yields the new total, which
			// becomes the achievement's count. For example, a score of 120 plus an addNum of 30
			// stores and shows 150.
			int num = GameData.Instance().permanentData.score += addNum;
			ach.SetCurNum( num);
		}
			break;
		case AchVisitId.WIN_SELF:
		{
			int num = GameData.Instance().permanentData.fightWinNum += addNum;
			ach.SetCurNum( num);
		}
			break;
		case AchVisitId.WEAPON_NUM:
		{
			int num = GameData.Instance().permanentData.ownWeaponNum += addNum;
			ach.SetCurNum( num);
		}
			break;
		case AchVisitId.WEAPON_UPGRADE_TIMES:
		{
			int num = GameData.Instance().permanentData.upgradeWeaponTimes += addNum;
			ach.SetCurNum( num);
		}
			break;
		case AchVisitId.DIE_TIMES:
		{
			int num = GameData.Instance().permanentData.dieTimes += addNum;
			ach.SetCurNum( num);
		}
			break;
		case AchVisitId.KILL_ALIEN_NUM:
		{
			int num = GameData.Instance().permanentData.killAlienNum += addNum;
			ach.SetCurNum( num);
		}
			break;
		case AchVisitId.SHOOT_BALL_SCUCCESS_TIMES:
		{
			int num = GameData.Instance().permanentData.shotBallSuccessTimes += addNum;
			ach.SetCurNum( num);
		}
			break;
		case AchVisitId.TRIGGER_CANNON_TIMES:
		{
			int num = GameData.Instance().permanentData.triggerCannonTimes += addNum;
			ach.SetCurNum( num);
		}
			break;
		case AchVisitId.CAR_EXPLOSION_TIMES:
		{
			int num = GameData.Instance().permanentData.carExplosionTimes += addNum;
			ach.SetCurNum( num);
		}
			break;
		case AchVisitId.DEFEND_BASE_SUCCUESS_TIMES:
		{
			int num = GameData.Instance().permanentData.defendBaseSuccessTimes += addNum;
			ach.SetCurNum( num);
		}
			break;
		case AchVisitId.JUMPOVER_TURNJUMPER_TIMES:
		{
			int num = GameData.Instance().permanentData.jumpOverTurnJumperTimes += addNum;
			ach.SetCurNum( num);
		}
			break;
		case AchVisitId.LIVE_DAY_TIMES:
		{
			int num = GameData.Instance().permanentData.liveDayTimes += addNum;
			ach.SetCurNum( num);
		}
			break;
		case AchVisitId.JUMP_MATTRESS_TIMES:
		{
			int num = GameData.Instance().permanentData.jumpMattressTimes += addNum;
			ach.SetCurNum( num);
		}
			break;
		case AchVisitId.COIN_NUM:
		{
			// The coin and gem cases ignore addNum and copy the current balance, which
			// PermanentData.AddCoinNum and AddGemNum have already changed before they call here
			// with 0.
			int num = GameData.Instance().permanentData.coinNum;
			ach.SetCurNum( num);
		}
			break;
		case AchVisitId.BLAST_BY_BOMB_TIMES:
		{
			int num = GameData.Instance().permanentData.blastByBombTimes += addNum;
			ach.SetCurNum( num);
		}
			break;
		case AchVisitId.BOWLING_HOMER_TIMES:
		{
			int num = GameData.Instance().permanentData.bowlingHomerTimes += addNum;
			ach.SetCurNum( num);
		}
			break;
		case AchVisitId.STOP_ASSASSINATE_TIMES:
		{
			int num = GameData.Instance().permanentData.stopAssassinateTimes += addNum;
			ach.SetCurNum( num);
		}
			break;
		case AchVisitId.ON_TREADMILL_TIMES:
		{
			int num = GameData.Instance().permanentData.onTreadmillTimes += addNum;
			ach.SetCurNum( num);
		}
			break;
		case AchVisitId.GEM_NUM:
		{
			int num = GameData.Instance().permanentData.gemNum;
			ach.SetCurNum( num);
		}
			break;
		case AchVisitId.INTERACT_PEOPLE_TIMES:
		{
			int num = GameData.Instance().permanentData.interactPeopleTimes += addNum;
			ach.SetCurNum( num);
		}
			break;
		}
		// Runs for every visitId, so a call with addNum 0 simply re-checks the unlock against the
		// current count.
		return ach.CheckNewUnlock();
	}
	public bool HaveRewardAchItem()
	{
		for ( int i = 0; i < achs.Length; i++)
		{
			Achivement ach = achs[i];
			// Same test as IsCanGetReward; it stops at the first pending reward.
			if ( ach.IsUnlock && !ach.IsRewarded)
			{
				return true;
			}
		}
		return false;
	}
	public int GetFirstRewardAchId()
	{
		for ( int i = 0; i < achs.Length; i++)
		{
			Achivement ach = achs[i];
			if ( ach.IsUnlock && !ach.IsRewarded)
			{
				return i;
			}
		}
		// Returns -1 when no achievement has a reward waiting.
		return -1;
	}
}

/// <summary>
/// Ids follow the order of the achievements in achs and within each level block of the data table.
/// </summary>
public class AchVisitId
{
	/**得分*/
	public const int SCORE = 0;

	/** 战胜自己的次数*/
	public const int WIN_SELF = 1;

	/**已拥有武器件数*/
	public const int WEAPON_NUM = 2;

	/**武器升级次数*/
	public const int WEAPON_UPGRADE_TIMES = 3;

	/**死亡次数（包括爆炸死亡和其他死亡）*/
	public const int DIE_TIMES = 4;

	/** 击杀外星人数*/
	public const int KILL_ALIEN_NUM = 5;

	/** 投中篮球次数*/
	public const int SHOOT_BALL_SCUCCESS_TIMES = 6;

	/**  炸响大炮的次数*/
	public const int TRIGGER_CANNON_TIMES = 7;

	/** 车辆爆炸次数*/
	public const int CAR_EXPLOSION_TIMES = 8;

	/** 成功防御基地次数*/
	public const int DEFEND_BASE_SUCCUESS_TIMES = 9;

	/** 跳过翻滚的boss的次数*/
	public const int JUMPOVER_TURNJUMPER_TIMES = 10;

	/** 当日顺利撑过一小时次数*/
	public const int LIVE_DAY_TIMES = 11;

	/** 跳过弹簧垫的次数*/
	public const int JUMP_MATTRESS_TIMES = 12;

	/**获得钞票数量*/
	public const int COIN_NUM = 13;

	/** 被炸弹炸死次数（被绿色炸弹炸死的外星人不算在内）*/
	public const int BLAST_BY_BOMB_TIMES = 14;

	/** 把大Boss从屏幕左边缘送出的次数*/
	public const int BOWLING_HOMER_TIMES = 15;

	/** 中断刺杀次数*/
	public const int STOP_ASSASSINATE_TIMES = 16;

	/** 踩在跑步机次数*/
	public const int ON_TREADMILL_TIMES = 17;

	/** 获得宝石数量*/
	public const int GEM_NUM = 18;

	/** 与人交流次数*/
	public const int INTERACT_PEOPLE_TIMES = 19;


}
