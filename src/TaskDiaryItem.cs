/*
 * Fills a diary entry with the current run's stats and the active level task, plus up to three
 * part rewards unlocked by the diary's star count. The first part is always shown as earned, the
 * second needs more than one star and the third more than two. Parts that are not earned show a
 * question mark and have their count hidden.
 */
using UnityEngine;

public class TaskDiaryItem : MonoBehaviour {

	public UILabel dsp_Label;

	public UILabel score_Label;
	public UILabel killAilen_Label;
	public UILabel task_Label;
	public UILabel hurt_Label;

	public UISprite parts1_Sprite;
	public UISprite parts1_Get_Sprite;
	public UILabel  parts1_Label;

	public UISprite parts2_Sprite;
	public UISprite parts2_Get_Sprite;
	public UILabel  parts2_Label;

	public UISprite parts3_Sprite;
	public UISprite parts3_Get_Sprite;
	public UILabel  parts3_Label;

	private Diary diary;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void UpdateUI(Diary diary)
	{
		this.diary = diary;
		Update_Mode_Retry();
	}

	private void Update_Mode_Retry()
	{
		GRunningData runningData = GameData.Instance().gRunningData;
		score_Label.text = runningData.score + "";
		killAilen_Label.text = runningData.killAlienNum + "";
		// The task label shows the remaining play time from the running data.
		task_Label.text =  runningData.playLeftTime + "";
		hurt_Label.text = runningData.hurt + "";

		MTask curTask = GameInstance.Instance().TaskMgr.lvTaskMgr.CurTask;

		int targetNum = curTask.lv_TargetNum;
		int curNum = curTask.CurNum;
		int taskTime = diary.TaskTime;
		// The "[num]" placeholder in the task text is replaced with a colored "current/target"
		// pair, and a survival time is appended, using NGUI color tags. For example, with 3 of 10
		// done and a task time of 60, the text reads "... 3/10 ... or survival 60 s".
		dsp_Label.text = "[000001]" + curTask.Dsp.Replace("[num]","[-]" + "[ff0000]"
		                                                  + curNum + "/" + targetNum + "[-][000001]"
		                                                    ) + " or survival [-]" + "[ff0000]" + taskTime + " s[-]"; 

		parts1_Sprite.spriteName = GetBoundsIconName(diary.Parts1Id, true);
  		M3DUtil.SetItemVisible(parts1_Get_Sprite, true, false);
		parts1_Label.text = "x" + diary.Parts1IdNum;

		// Star thresholds: 2 or more stars reveal part 2 and 3 or more reveal part 3.
		bool isGet = diary.StarNum > 1;
		parts2_Sprite.spriteName = GetBoundsIconName(diary.Parts2Id, isGet);
		M3DUtil.SetItemVisible(parts2_Get_Sprite, isGet, false);
		parts2_Label.text = "x" + diary.Parts2IdNum;
		M3DUtil.SetItemVisible(parts2_Label, isGet, false);

		isGet = diary.StarNum > 2;
		parts3_Sprite.spriteName = GetBoundsIconName(diary.Parts3Id, isGet);
		M3DUtil.SetItemVisible(parts3_Get_Sprite, isGet, false);
		parts3_Label.text = "x" + diary.Parts3IdNum;
		M3DUtil.SetItemVisible(parts3_Label, isGet, false);

		// After filling, the parent objects of all three part sprites are hidden.
		M3DUtil.SetItemVisible(parts1_Sprite.parent, false, true);
		M3DUtil.SetItemVisible(parts2_Sprite.parent, false, true);
		M3DUtil.SetItemVisible(parts3_Sprite.parent, false, true);
	}
	
	/// <summary>
	/// Not earned gives a question mark; part id 100 is shown as a gem and any other id as
	/// "weapon_parts" plus the id.
	/// </summary>
	private string GetBoundsIconName(int partId, bool isGet)
	{
		if (isGet == false)
		{
			return ("question_mark");
		}

		if (partId == 100)
		{
			return ("gem_icon");
		}

		return ("weapon_parts" + partId);
	}

	public void OnRetry()
	{
		GameInstance.Instance().PlayBtnSound();

	}
}
