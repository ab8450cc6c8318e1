/*
 * Rotates through the tips: the saved loadingTipId is post-incremented on each call and wrapped by
 * TIP_NUM, so id 25 shows tip 1.
 */
using UnityEngine;

public class LoadingTipManager {

	public const int TIP_NUM = 24;

	public static string GetTip()
	{
		SettingData settingData = GameData.Instance().settingData;
		int tipid = (settingData.loadingTipId++) % TIP_NUM;

	    return "Tips: " +  LoadingTipData.GetLoadingTipData(tipid).m_Dsp;
	}

}
