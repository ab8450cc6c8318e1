/*
 * Live state of one run: HP and hunger kept as fractions from 0 to 1, the day clock, kills, tasks,
 * score and endless-mode earnings. Absolute amounts are turned into fractions through TotalHp,
 * which comes from the role level and any equipped weapon, or through a fixed hunger maximum of
 * 100. Init resets every field; Init_EndlessMode leaves HP, hunger, coins, gems and revives
 * untouched.
 */
using UnityEngine;

public class GRunningData
{
	public bool gameOver;
	public float hpPercent = 1f;
	
	public float hungerPercent = 1f;
	public float playDayTime;
	public int dayTimes;
	
	public int finishedTaskNum;
	public int killAlienNum;
	public int hurt;
	public int score;
	public float playTime;
	public float playLeftTime;

    public int getCoinInEndless;
    public int getGemInEndless;

    public int reviveTimes;

	/// <summary>
	/// Base HP for the role level plus the equipped weapon's m_SHP; with no weapon equipped, only
	/// the base.
	/// </summary>
	public float TotalHp
	{
		get{
			int lv = GameData.Instance().depotData.dataRole.lv;
			float weaponHp = 0;
			if(GameData.Instance().depotData.IsEquipedWeapon())
			{
				weaponHp = Weapon.GetWeaponData(GameData.Instance().depotData.equipedWeaponId).m_SHP;
			}
			return BullPlayerData.GetData(lv).m_HP + weaponHp;
		}
	}
	
	public float TotalHunger
	{
		get
		{
			return 100f;
		}
	}
	
	public void Init()
	{
		hpPercent = 1f;
		hungerPercent = 1f;
		playDayTime = 0f;
		dayTimes = 0;
		finishedTaskNum = 0;
		killAlienNum = 0;
		hurt = 0;
		score = 0;
		
		gameOver = false;
		playTime = 0;
		playLeftTime = 0;
        getCoinInEndless = 0;
        getGemInEndless = 0;
        reviveTimes = 0;
	}

    public void Init_EndlessMode()
    {
        playDayTime = 0f;
        dayTimes = 0;
        finishedTaskNum = 0;
        killAlienNum = 0;
        hurt = 0;
        score = 0;
        gameOver = false;
        playTime = 0;
        playLeftTime = 0;
    }
	
	public void ReduceHp_ByPercent(float percent)
	{
		hpPercent = Mathf.Clamp(hpPercent - percent,0f,1f);
	}
	
	/// <summary>
	/// Converts an absolute amount into a fraction of TotalHp capped at 1; for example, 30 damage
	/// with TotalHp 120 removes 0.25.
	/// </summary>
	public void ReduceHp(float hp)
	{
		float percent = Mathf.Clamp(hp/TotalHp,0f,1f);
		ReduceHp_ByPercent (percent);
	}
	
	public void AddHp_ByPercent(float percent)
	{
		hpPercent = Mathf.Clamp(hpPercent + percent,0f,1f);
	}
	
	public float GetHp_ByPercent(float percent)
	{
		return  TotalHp * percent;
	}
	
	public void AddHp(float hp)
	{
		float percent = Mathf.Clamp(hp/TotalHp,0f,1f);
		AddHp_ByPercent(percent);
	}
	
	public void ReduceHunger_ByPercent(float percent)
	{
		hungerPercent = Mathf.Clamp(hungerPercent - percent,0f,1f);
	}
	
	public void ReduceHunger(float hunger)
	{
		// The same conversion with a maximum of 100, so 25 hunger is 0.25.
		float percent = Mathf.Clamp(hunger/TotalHunger,0f,1f);
		ReduceHunger_ByPercent(percent);
	}
	
	public void AddHunger_ByPercent(float percent)
	{
		hungerPercent = Mathf.Clamp(hungerPercent + percent,0f,1f);
	}
	
	public void AddHunger(float hunger)
	{
		float percent = Mathf.Clamp(hunger/TotalHunger,0f,1f);
		AddHunger_ByPercent(percent);
	}
	
	public float GetHunger_ByPercent(float percent)
	{
		return  TotalHunger * percent;
	}
	
	/// <summary>
	/// Fraction of the current day elapsed, held at 1 once playDayTime passes GameData.OneDayTime.
	/// </summary>
	public float GetOneDayPlayPrecent()
	{
		return Mathf.Clamp(playDayTime / GameData.OneDayTime,0f,1f);
	}
}
