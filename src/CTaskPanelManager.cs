/*
 * Shows the current mission card and slides its background sprite sideways. While moving, each
 * frame copies a tween's value into the sprite's left and right anchor offsets. UpdateUI fills the
 * labels from the passed task in endless mode, or in story mode from the level task manager's
 * current task and the last played diary. StartMove_Hide and StartMove_Show set up the same tween
 * in opposite directions. MoveFinished, which the tween's finish must call, chains a hide into
 * drawing a new random challenge task and sliding back in, except in tutorial levels or after game
 * over.
 */
using UnityEngine;

public class CTaskPanelManager : MonoBehaviour {
	
	public UILabel titleLabel;
	public UILabel dspLabel;
	public UILabel hpLabel;
	public UILabel hungerLabel;
	
	//ui 背景
	public UISprite bg;
	
	public TweenValue tweenMoveX;

	//ui 当前的相对左边位置
	
	private float relative_Left = -250f - 24f;
	private float relative_Right = 0f;
	
	private bool moving = false;
	private bool hide = false;
	
	
	// Use this for initialization
	void Start () {
		moving = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (moving) {
			relative_Left = tweenMoveX.value;
			// The right edge stays 274 units past the left edge, so the card keeps a fixed width;
			// for example, a tween value of -274 gives left -274 and right 0.
			relative_Right = (250f+24f) + tweenMoveX.value;
			bg.leftAnchor.absolute = (int)relative_Left;
			bg.rightAnchor.absolute = (int)relative_Right;
		}
	}
	
	private void SetAchorTarget()
	{
		bg.leftAnchor.target = this.transform;
		bg.rightAnchor.target = this.transform;
		bg.bottomAnchor.target = this.transform;
		bg.topAnchor.target = this.transform;
	}
	
	public void UpdateUI(MTask task)
	{
		switch(GameState.Instance().M_SceneState){
			case SceneState.ENDLESS:
				int targetNum = task.TargetNum;
				int curNum = task.CurNum;
				titleLabel.text = task.Title;
				// The [num] placeholder becomes a colored progress count; for example, cur 3 and
				// target 10 give "[99ff00]3/10[-]".
				string dsp = task.Dsp.Replace("[num]", "[99ff00]" + curNum + "/" + targetNum + "[-]");
				
				if(task.m_Id==15){
					dsp = GetDefense_BaseDsp(dsp);
				}
				
				dspLabel.text = dsp;
				
				hpLabel.text = "+" + task.AddHP + "%";
				hungerLabel.text = "+" + task.AddHunger + "%";
			break;
			
			case SceneState.STORY:
				int diaryId = GameData.Instance().depotData.lastPlayDiaryId;
				Diary diary = GameInstance.Instance().DiaryMgr.GetDiary(diaryId);
				// Story mode ignores the task argument and reads the level task manager's current
				// task instead.
				task = GameInstance.Instance().TaskMgr.lvTaskMgr.CurTask;
				targetNum = task.lv_TargetNum;
				curNum = task.CurNum;
				
				int time = diary.TaskTime;

				// Diary 0 shows only the count; other diaries add the rounded play time against
				// the diary's task time.
				if (diaryId == 0) {
					dsp = task.Dsp.Replace ("[num]", "[99ff00]" + curNum + "/" + targetNum + "[-]");
				} else {
					int playedTime = Mathf.RoundToInt(GameData.Instance().gRunningData.playTime);
					dsp = task.Dsp.Replace ("[num]", "[99ff00]" + curNum + "/" + targetNum + "[-]") + " or survival " + "[99ff00]" + playedTime + "/" + time + " s[-]";
				}
				
				if (diary.TaskId == 7) {
					dsp = GetDefense_BaseDsp(dsp);
				}
				
				dspLabel.text = dsp;
				titleLabel.text = "Mission";
			break;
		}
	}
	
	private string GetDefense_BaseDsp(string dsp){
		string curNum = " " + SimulatorWorldController.instance.barnController.GetKillEnemyNum() + "/3";
		return dsp.Replace("Kill aliens", "Kill aliens" + "[99ff00]" + curNum + "[-]");
	}
	
	public void StartMove_Hide()
	{
		moving = true;
		hide = true;
		tweenMoveX.from = -274f;
		tweenMoveX.to = 10;
		tweenMoveX.delay = 0f;
		tweenMoveX.ResetToBeginning();
		tweenMoveX.PlayForward();
	}
	
	public void StartMove_Show()
	{
		moving = true;
		hide = false;
		tweenMoveX.from = 10f;
		tweenMoveX.to = -274f;
		tweenMoveX.delay = 1f;
		tweenMoveX.ResetToBeginning();
		tweenMoveX.PlayForward();
	}
	
	public void MoveFinished()
	{
		moving = false;
		if (hide) {
			if (GameInstance.Instance().IsTutorialLv() || GameData.Instance().gRunningData.gameOver) {
				return;
			}
			GameInstance.Instance().TaskMgr.challengeTaskMgr.GetRandomTask();
			PlayPanel.Instance().UpdateUI_Task();
			StartMove_Show();
		}
	}
	
	public void Hide()
	{
		relative_Left = 10f;
		relative_Right = 284f;
		bg.leftAnchor.absolute = (int)relative_Left;
		bg.rightAnchor.absolute = (int)relative_Right;
	}
	
	public void Show()
	{
		
	}
}
