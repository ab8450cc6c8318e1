/*
 * Player preferences and one-time flags (tutorial steps, rating prompts, first purchase) saved as
 * JSON to PlayerPrefs under "SettingData" through RWData. The field initializers are the defaults
 * a fresh install gets, since Load falls back to a new instance.
 */
using UnityEngine;

public class SettingData : RWData
{
	public bool musicOn = true;
	public bool soundOn = true;
	public bool notification = true;
	
    public bool useAcceleration = false;
    public bool tutorial_Play_Over = false;
    public bool tutorial_BuyBullOver = false;
    public bool tutorial_Weapon_Over= false;
    public bool tutorial_ReloadWeapon_Over = false;
    public bool tutorial_Hamburger_Over = false;
    public bool tutorial_Day_Over = false;
    public bool tutorial_LvTask_Over = false;

    public bool isRate = false;
    public bool isRateTip = false;

    public int targetWholeTurns = 2;

    public int loadingTipId;
    public int talkingId;
    public bool isTipLimitedTime = false;
    public bool isShowMoreGame;
    public bool firstPay = false;

	public static string prefsKey = "SettingData";
	
	public SettingData()
	{
	}
}
