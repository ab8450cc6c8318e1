/*
 * Holds lifetime statistics, currency and login state, saved under the PermanentData key; the
 * statistic fields are the counters AchivementManager advances. Online updates the login counters
 * and, once per new day, grants the free slot and a daily bonus day. Currency gains re-run the
 * coin or gem achievement check, while costs only subtract.
 */
using UnityEngine;


public class PermanentData:RWData
{

	public static string prefsKey = "PermanentData";

	public int score;
	public int fightWinNum;
	public int triggerCannonTimes;
	public int carExplosionTimes;
	public int jumpOverTurnJumperTimes;
	public int jumpMattressTimes;
	public int blastByBombTimes;
	public int bowlingHomerTimes;
	public int onTreadmillTimes;
	public int interactPeopleTimes;
	public int ownWeaponNum;
	public int upgradeWeaponTimes;
	public int dieTimes;
	public int killAlienNum;
	public int shotBallSuccessTimes;
	public int defendBaseSuccessTimes;
	public int liveDayTimes;
	public int stopAssassinateTimes;
	public int coinNum;
	public int gemNum;
	public long lastLoginTime;
	public long curLoginTime;
	public int loginTimes;
	public int loginDayTimes;
	public int dailyBonusTimes;
	public int dailyBonusDays;
	/// <summary>
	/// Starts true so that the first new day counts a bonus day.
	/// </summary>
	public bool isDailyBonused = true;

	public bool isOnline;
	public bool isNewDay;
	public long endTimeLimitedTime;
	public long leftTimeLimitedTime;
	public bool isOverLimitedTime;


	public int startGameTimes;
	public bool freeSlot;
	public int highestDay;
	//玩slot花宝石次数(默认20宝石)
	public int playSlotTimes_UseGem;
	public int playSlotTimes_UseCoin;
	//因中断而失败的次数
	public int gameInterruptTimes;
	//汉堡
	public int hamburger = 5;
	
	public void InitOnline()
	{
		/*是否是在线登录*/
		isOnline = false;
		/*是否是新的一天*/
		isNewDay = false;
	}

	public void Online(long curLoginTime)
	{
		isOnline = true;
		this.curLoginTime =  curLoginTime;

		loginTimes ++;
		// lastLoginTime moves forward only inside this branch, so every later login on the same
		// day compares against that day's first login.
		if (MathUtil.CheckNewDay(this.curLoginTime,lastLoginTime))
        {
            //statistics start a new day
            loginDayTimes ++;//register
            // A bonus day is added only if the previous one was marked claimed. The flag is then
            // cleared until something sets it again.
            if( isDailyBonused)
            {
                dailyBonusDays++;//bonus
                isDailyBonused = false;
            }
			
			isNewDay = true;

			freeSlot = true;

			lastLoginTime = curLoginTime;

			Debug.Log(" **** new day ****");
        }
	}

	public void AddCoinNum(int num)
	{
		coinNum += num;
		// Passes 0 because the COIN_NUM case copies the balance instead of adding to it.
		GameInstance.Instance().AchMgr.CheckNewUnlock(AchVisitId.COIN_NUM, 0);
	}

	public void AddGemNum(int num)
	{
		gemNum += num;
        GameInstance.Instance().AchMgr.CheckNewUnlock(AchVisitId.GEM_NUM, 0);
	}
	public void CostGem( int num)
	{
		// There is no balance check here; GameData.HasEnoughGem and HasEnoughCoin do the
		// comparison. Spending does not re-run the gem or coin achievement check.
		gemNum -= num;
	}
	public void CostCoin( int num)
	{
		coinNum -= num;
	}
	
}
