/*
 * Runs the result screen after an endless run. OnShow pauses the game, computes the day reached,
 * the rewards and a new-record flag, saves, and plays the content tween from zeroed labels.
 * OnAnimationOver then plays a TweenValue whose value, read each frame, scales every label from 0
 * to its final number. End_LabelAnimation writes the exact numbers and stores a new best day, and
 * isHandleOver, set there or by End_NewRecordAnimation, gates the retry, back, next and upgrade
 * buttons. OnClose hides the panel and resumes play.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndlessResultManagerPanel : MonoBehaviour {

	public UILabel highest_Label;
	public UILabel cur_Label;
	public UILabel gem_Label;
	public UILabel coin_Label;
	public UISprite newRecord_UISprite;
	public UIPlayTween uiPlayTween_Content;

	private TweenValue tv;
	/// <summary>
	/// Stays false from OnShow until the results finish animating; the four button handlers ignore
	/// clicks while it is false.
	/// </summary>
	public bool isHandleOver = false;
	
	private bool isShowing = false;
	
	private int highestDay;
	private int curDay;
	private int coinNum;
	private int gemNum;
	
	private bool isNeedAnimation = false;
	private bool newRecord = false;
	private int playTime = 0;
	
	private bool labelAnimation = false;
	
	private List<DelayEvent> delayEvents = new List<DelayEvent>();
	
	private void Init()
	{
		DelayEvent.Instance();
		// tv must sit on this GameObject, because the label animation reads and restarts it.
		tv = GetComponent<TweenValue>();
	}
	
	// Use this for initialization
	void Awake () {
		Init();
	}
	
	void Start () {
	}
	
	void Update()
	{	
		UpdateDelayEvent();
		UpdateUI_Label();
	}
	
	public void OnClose()
	{
		gameObject.SetActiveRecursively(false);
		
		GameInstance.Instance().Resume();
		if (MainPanelManager.Instance() != null)
		{
			MainPanelManager.Instance().SetPackBagIcon(true);
		}
		isShowing = false;
	}
	
	public bool IsShowing
	{
		get
		{
			return isShowing;
		}
	}
	
	public void OnShow()
	{
		SoundManager.Instance().PlaySound2D(23);
		
		isHandleOver = false;
		isShowing = true;
		gameObject.SetActiveRecursively(true);
		
		GameInstance.Instance().Pause();
		GameInstance.Instance().PauseMusic();
		
		if (MainPanelManager.Instance() != null)
		{
			MainPanelManager.Instance().SetPackBagIcon(false);
		}
		
		// Labels start at zero, with the record sprite hidden until End_LabelAnimation.
		labelAnimation = false;
		M3DUtil.SetItemVisible(newRecord_UISprite, false, true);
		ShowResult();
		// Clears the in-progress flag and the saved record's needLoad, then saves.
		GameInstance.Instance().IsPlayEndlessing = false;
		
		GameData.Instance().depotData.GetEndlessRecord().needLoad = false;
		GameData.Instance().Save();	
	}
	
	private void ShowResult()
	{
		Statistics();
		UpdateUI_Label_Init();	
		uiPlayTween_Content.tweenGroup = 0;
		uiPlayTween_Content.Play(true);	
	}
	
	public void OnAnimationOver()
	{ 
		Start_LabelAnimation();
	}
	
	private void Statistics()
	{
		PermanentData permanentData = GameData.Instance().permanentData;
		
		highestDay = GameData.Instance().permanentData.highestDay;
		curDay = GameInstance.Instance().EndlessPlayDay + 1;
		// Compared before highestDay is raised: a best of 5 and curDay 7 give newRecord true and
		// highestDay 7. permanentData keeps 5 until End_LabelAnimation.
		newRecord = (curDay > highestDay);
		if (curDay > highestDay)
		{
			highestDay = curDay;
		}
		
		gemNum = GameData.Instance().gRunningData.getGemInEndless;
		coinNum = GameData.Instance().gRunningData.getCoinInEndless;
		
		// curDay 3, LevelDayTimes 5 and playDayTime 2.7 give a playTime of 17, which is later
		// passed to GameInterrupt.
		playTime = curDay * GameData.LevelDayTimes + (int)GameData.Instance().gRunningData.playDayTime;
		
		GameData.Instance().Save();
		Platform.FlurryLogEvent(Platform.LEVEL_ENDLESS_SURVIVEDAY, curDay);
		
		DebuggerUtil.LogInfo(" endless statistics : curDay=" + curDay + " coinNum=" + coinNum + " gemNum=" + gemNum + "");
	}
	
	private void UpdateUI_Label()
	{
		if (labelAnimation)
		{
			float pro = tv.value;
			// Values are scaled by the tween value and truncated, so curDay 7 at value 0.5 shows 3
			// DAYS.
			SetLabelValue((int)(highestDay * pro), (int)(curDay * pro), (int)(gemNum * pro), (int)(coinNum * pro));
		}
	}
	
	private void SetLabelValue(int highestDay, int curDay, int gemNum, int coinNum)
	{	
		highest_Label.text = "" + highestDay + "  DAYS";
		cur_Label.text = "" + curDay + "  DAYS";
		gem_Label.text = "X" + gemNum;
		coin_Label.text = "X" + coinNum;
	}
	
	private void UpdateUI_Label_Init()
	{
		SetLabelValue(0, 0, 0, 0);
	}
	
	private void Start_LabelAnimation()
	{
		SoundManager.Instance().PlaySound2D(6);
		labelAnimation = true;
		
		tv.ResetToBeginning();
		tv.PlayForward();
	}
	
	public void End_LabelAnimation()
	{
		SetLabelValue(highestDay, curDay, gemNum, coinNum);
		labelAnimation = false;
		
		// With a new record, the buttons stay blocked until End_NewRecordAnimation sets
		// isHandleOver.
		if (newRecord)
		{
			PermanentData permanentData = GameData.Instance().permanentData;
			permanentData.highestDay = curDay;
			M3DUtil.SetItemVisible(newRecord_UISprite, true, true);
		}
		else
		{
			isHandleOver = true;
		}
		
		MainPanelManager.Instance().CorrectionNum();
	}
	
 	public void End_NewRecordAnimation()
	{
		isHandleOver = true;
	}
	
	private void UpdateDelayEvent()
	{
		// Removing an event shifts the later ones down, so i steps back to visit the one that
		// moved into this slot. Finished events go back to the pool.
		for (int i = 0; i < delayEvents.Count; i++)
		{
			DelayEvent de = delayEvents[i];
			if (de.Update())
			{
				delayEvents.Remove(de);
				DelayEvent.Instance().pools.Free(de);
				i--;
			}
		}
	}
	
	private string GetBoundsIconName(int partId)
	{
		if (partId == GameData.GEM_ID)
		{
			return "gem_icon";
		}
		
		return "weapon_parts" + partId;
	}
	
	/// <summary>
	/// Only gems make a reward entry. With none, the buttons are released and GameInterrupt runs at
	/// once; otherwise both happen in OnRewardEffectFinished when the reward dialog ends.
	/// </summary>
	private void RewardEffect()
	{
		List<RewardDlgData> reward = new List<RewardDlgData>();
		
		if (gemNum > 0)
		{
			RewardDlgData bonus = RewardDlgData.Instance().pool.Obtain();
			bonus.name = "gem_icon";
			bonus.num = gemNum;
			reward.Add(bonus);
		}
		
		if (reward.Count > 0)
		{
			MainPanelManager.Instance().rewardDlgMgr.StartShowRewardData(reward);
			MainPanelManager.Instance().rewardDlgMgr.OnFinished = OnRewardEffectFinished;
		}
		else
		{
			isHandleOver = true;
			GameInstance.Instance().GameInterrupt(playTime);
			Debug.Log(" rewrad effect no   -------");
		}
		
		
		
	}
	
	private void OnRewardEffectFinished()
	{
		isHandleOver = true;
		GameInstance.Instance().GameInterrupt(playTime);
	}
	
	/// <summary>
	/// Flies the gem effect from the UI camera position to the main panel's gem target and adds the
	/// gems to permanent data.
	/// </summary>
	private void RewardGem()
	{
		DBData dbData = DynamicBonusEffect.Instance().pool_DBData.Obtain();
		dbData.num = gemNum;
		dbData.startPot = UICamera.mainCamera.transform.position;
		dbData.endPot = MainPanelManager.Instance().GetDynamicEffectEndPot(DynamicEffectType.GEM);
		dbData.startScale = Vector3.one;
		dbData.endScale = Vector3.one;
		dbData.type = DynamicEffectType.GEM;
		DynamicBonusEffect.Instance().StartAnimation(dbData);
		
		GameData.Instance().permanentData.AddGemNum(gemNum);
	}
	
	public void OnRetry()
	{
		if (!isHandleOver)
		{
			return;
		}
		GameInstance.Instance().PlayBtnSound();
		GameInstance.Instance().OnRestart();
		Platform.HideFeatureView();
		
	}
	
	public void OnBack()
	{
		Debug.Log(" endless on back, isHandleOver=" + isHandleOver);
		if (!isHandleOver)
		{
			return;
		}
		GameInstance.Instance().PlayBtnSound();
		GameInstance.Instance().Resume();
		GameInstance.Instance().OnMenu();
		Platform.HideFeatureView();
	}
	
	public void OnNext()
	{
		if (!isHandleOver)
		{
			return;
		}
		GameInstance.Instance().PlayBtnSound();
		// Advances lastPlayDiaryId by one before restarting.
		GameData.Instance().depotData.lastPlayDiaryId++;
		GameInstance.Instance().OnRestart();
		Platform.HideFeatureView();
	}
	
	public void OnUpgrade()
	{
		if (!isHandleOver)
		{
			return;
		}
		GameInstance.Instance().PlayBtnSound();
		
		Platform.HideFeatureView();
		GameInstance.Instance().OnDepotShow();
		GameInstance.Instance().BackpackPanelMgr.OpenOnFailedPanel = true;
	}
}
