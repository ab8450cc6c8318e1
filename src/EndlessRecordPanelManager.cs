/*
 * Shows the endless-mode best day and the day a saved run would resume at, and sends cancel and
 * start to the game.
 */
using UnityEngine;

public class EndlessRecordPanelManager : AnimationPanel {

	public UILabel highestDay_UILabel;
	public UILabel curDay_UILabel;
	
	public void OnCancle()
	{
		GameInstance.Instance().OnBack();
	}
	
	public void OnStart()
	{
		GameInstance.Instance().OnEndless();
	}
	
	#region override
	public override void _UpdateUI()
	{
		int highestDay = GameData.Instance().permanentData.highestDay;

		
		highestDay_UILabel.text = highestDay + "  DAYS";
		
		int curDay = 0;
		
		if (GameInstance.Instance().NeedLoadEndlessRecord())
		{
			EndlessRecord endlessData = GameData.Instance().depotData.GetEndlessRecord();
			
			int fiveDaysCount = endlessData.fiveDaysCount;
			int dayTimes = endlessData.dayTimes;
			
			// With fiveDaysCount 2, dayTimes 3 and LevelDayTimes 5, curDay is 8 and the label
			// reads 9 DAYS; with nothing to load it reads 1 DAYS.
			curDay = (fiveDaysCount - 1) * GameData.LevelDayTimes + dayTimes;
		}
		curDay_UILabel.text = (curDay + 1) + "  DAYS";
	}
	
	
	#endregion
}
