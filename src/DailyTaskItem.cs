/*
 * One row of the daily task list. UpdateUI writes the title, the description with the target
 * count, the coin and experience rewards, and either a progress bar or a claim button. The button
 * appears only for a completed, unclaimed task. OnBouns grants the reward, marks the task record
 * rewarded, redraws the row, refreshes the menu's daily tip and saves.
 */
using UnityEngine;

public class DailyTaskItem : MonoBehaviour {
	
	public UILabel title_Label;
	public UILabel dsp_Label;
	public UILabel coin_Label;
	public UILabel exp_Label;
	public UISlider progress_Slider;
	public UILabel progress_Label;
	public UISprite progress_fg;
	
	public UIButton boundsBtn;
	
	private MTask task;
	
	void Start () {
	}
	
	void Update () {
	}
	
	public void UpdateUI(MTask task)
	{
		this.task = task;
		
		title_Label.text = task.Title;
		dsp_Label.text = task.Dsp.Replace("[num]", task.TargetNum + string.Empty);

		coin_Label.text = "X" + task.AddCoin;
		exp_Label.text = "X" + task.AddExp;
		
		// Completed but unclaimed shows the button instead of the slider; completed and claimed
		// shows a full bar labelled COMPLETED.
		bool isNotRewarded = task.IsCompleted && !task.IsReward;
		
		M3DUtil.SetItemVisible(progress_Slider, !isNotRewarded, true);
		M3DUtil.SetItemVisible(boundsBtn, isNotRewarded, true);
		
		if (task.IsCompleted) {
			if( task.IsReward ){
				progress_Slider.value = 1f;
				progress_Label.text = "COMPLETED";
			}
		} else {
			progress_Slider.value = task.Progress;
			
			progress_Label.text = task.CurNum + " / " + task.TargetNum;

			// The foreground sprite stays hidden while progress is zero.
			M3DUtil.SetItemVisible(progress_fg, task.Progress > 0f, true);
		}
	}
	
	//领奖
	public void OnBouns()
	{
		GameInstance.Instance().PlayBtnSound();
		Reward();
		task.M_Record.m_Reward = true;
		UpdateUI(task);
		
		MenuPanelManager.Instance().UpdateUI_DailyTip();
		
		GameData.Instance().Save();
	}
	
	private void Reward()
	{
		int coinNum = task.AddCoin;
		int expNum = task.AddExp;
		//经验升级？
		bool ifUpgrade = GameData.Instance().depotData.dataRole.AddExp(expNum);
		
		DBData data = DynamicBonusEffect.Instance().pool_DBData.Obtain();
		data.num = coinNum;
		data.startPot = coin_Label.transform.position;
		data.endPot = MainPanelManager.Instance().GetDynamicEffectEndPot(DynamicEffectType.COIN);
		data.startScale = Vector3.one;
		data.endScale = Vector3.one;
		data.type = DynamicEffectType.COIN;
		DynamicBonusEffect.Instance().StartAnimation(data);
		GameData.Instance().permanentData.AddCoinNum(coinNum);
		
		MainPanelManager mainPanel = MainPanelManager.Instance();
		if (mainPanel != null) {
			mainPanel.dynamicTipWidget.AddTip("exp_icon", "x"+expNum);
		}
		
		SoundManager.Instance().PlaySound2D((int)SoundType.COIN_ADD, 1f);
		SoundManager.Instance().PlaySound2D((int)SoundType.EXP_ADD, 1f);
		
		if (ifUpgrade) {
			MainPanelManager.Instance().lvUpDlgMgr.OnShow();
			// Clears any callback left from an earlier use of the dialog, so confirming it runs
			// nothing extra.
			MainPanelManager.Instance().lvUpDlgMgr.delegate_OK = null;
		}
	}
}
