/*
 * Handles the main menu buttons: each handler plays the button sound and then hands off to
 * GameInstance, Platform or ShowBullManager. The bull selection carousel is driven from
 * MenuDragHandler through the OnBullSelectPanel_ methods. The price button and the achievement,
 * daily task, more-games and slot badges are recomputed from GameData and the managers by
 * UpdateUI, first in Start and then by the individual refresh methods after actions that change
 * them.
 */
using UnityEngine;

public class MenuPanelManager : MonoBehaviour , IPanel{
	private static MenuPanelManager g_Instance;

	public UIWidget			priceBtn;
	public UILabel 			priceLabel;
	
	public UISprite			limitedTimeBtn;	
	public UILabel			leftLimitedTime_UILabel;
	
	public ExitPanelManager	exitPanelMgr;
	public S_SettingPanelManager	settingPanelMgr;
	
	public UIWidget			preBuyBullBtn;
	public UIWidget			nextBuyBullBtn;
	
	public UISprite			achTip_UISprite;
	public UISprite			dailyTaskTip_UISprite;
	public UISprite			moreGameTip_UISprite;
	public UISprite			slotTip_UISprite;
	
	public NewDiaryPanelManager	newDiaryPanelMgr;
	public EndlessRecordPanelManager	endlessRecordPanelMgr;
	
	
	private bool test = false;
	
	public void IOnShow(){
		
	}
	
	/// <summary>
	/// Always allows back navigation from the menu.
	/// </summary>
	public bool IOnBack(){
		return true;
	}
	
	public void IOnClose(){
		
	}
	
	public static MenuPanelManager Instance(){
		return g_Instance;	
	}

	void Awake () {
		g_Instance = this;
	}
	
	void Start () {
		UpdateUI();
	}
	
	void Update () {
	}
	
	public void OnFreeMode(){
		GameInstance.Instance().PlayBtnSound();
		// When survival cannot start, the ask dialog explains that the bull must be bought;
		// clearing delegate_OK keeps a callback left by an earlier use of the shared dialog from
		// running.
		if(GameInstance.Instance().CheckSurvivalCanStart() == false){
			MainPanelManager.Instance().askDlgMgr.OnShow("The bull you choose needs to be purchased.", false);
			MainPanelManager.Instance().askDlgMgr.delegate_OK = null;
			return;
		}
		GameInstance.Instance().OnEndlessBtn();
	}
	
	public void OnSurvialMode(){
		GameInstance.Instance().PlayBtnSound();

		// Until the play tutorial is finished, the level picker is skipped and level 0 starts
		// straight away.
		if(!GameData.Instance().settingData.tutorial_Play_Over) {
			GameData.Instance().depotData.lastPlayDiaryId = 0;
			GameInstance.Instance().OnRestart();
			return;
		}
			
		GameInstance.Instance().OnDiaryShow(newDiaryPanelMgr);
	}
	
	public void OnAchivement(){
		GameInstance.Instance().PlayBtnSound();
		// Opens the achievement screen on the first achievement that has a reward waiting.
		int achId = GameInstance.Instance().AchMgr.GetFirstRewardAchId();
		
		GameInstance.Instance().OnAchivement(achId);
	}
	
	public void OnMoreGame(){
		GameInstance.Instance().PlayBtnSound();
		Platform.ShowMoreGames();
		// Once the more-games page has been opened, this flag keeps its badge hidden.
		GameData.Instance().settingData.isShowMoreGame = true;
		
		UpdateUI_MoreGameTip();
	}
	
	public void OnDailyTask(){
		GameInstance.Instance().PlayBtnSound();	
		GameInstance.Instance().OnDailyTaskShow(-1);
	}
	
	public void OnDailyBouns(){
		GameInstance.Instance().PlayBtnSound();	
		GameInstance.Instance().OnDailyBonusShow();		
	}
	
	public void OnLimitedTime(){
		GameInstance.Instance().PlayBtnSound();
		
		GameInstance.Instance().OnLimitedTimeShow();
	}
	
	public void OnSetting(){
		GameInstance.Instance().PlayBtnSound();
		
		GameInstance.Instance().OnSettingPanelShow(settingPanelMgr); 
	}
	
	public void OnSlot(){
		GameInstance.Instance().PlayBtnSound();
			
		GameInstance.Instance().OnSlotShow();
		
		UpdateUI_SlotTip();
	}
	
	public void OnNext(){
		GameInstance.Instance().PlayBtnSound();
		ShowBullManager.Instance().OnNext();
	}
	
	public void OnPre(){
		GameInstance.Instance().PlayBtnSound();
		ShowBullManager.Instance().OnPre();
	}
	
	public void OnBullSelectPanel_Drag(Vector2 delta){
		// The drag is reversed and halved for the carousel: a 20 pixel drag to the right moves it
		// by -10.
		ShowBullManager.Instance().OnDrage(-delta.x * 0.5f);
	}
	
	public void OnBullSelectPanel_TouchDown(){
		ShowBullManager.Instance().StopMoveAnimation();
	}
	
	public void OnBullSelectPanel_TouchUp(){
		// On release the carousel first picks the bull to settle on and then animates to it.
		ShowBullManager.Instance().ComputeTargetId();
		ShowBullManager.Instance().StartMoveAnimation();
		GameInstance.Instance().Tutorial_BuyBullStepOver();
	}
	
	public void UpdateUI(){
		UpdateUI_BullPrice();	
		UpdateUI_AchTip();
		UpdateUI_DailyTip();
		UpdateUI_MoreGameTip();
		UpdateUI_SlotTip();
	}
	
	public void UpdateUI_BullPrice(){
		// The price button is only shown while HasSeletedBull is false.
		if(GameData.Instance().HasSeletedBull){
			TALSALIOUtil.SetItemVisible(priceBtn, false, true);
		}else{
			TALSALIOUtil.SetItemVisible(priceBtn, true, true);
			priceLabel.text = string.Empty + GetBullPrice();
		}
	}
	
	public void ShowBuyBullSelectBtn(){
		TALSALIOUtil.SetItemVisible(preBuyBullBtn, true, true);
		TALSALIOUtil.SetItemVisible(nextBuyBullBtn, true, true);
	}
	
	public void UpdateUI_LimitedTime(string leftTime){
		leftLimitedTime_UILabel.text = leftTime;
		bool visible = GameData.Instance().IsLimitedValid();
		TALSALIOUtil.SetItemVisible(limitedTimeBtn, visible, true);
	}
	
	private int GetBullPrice(){
		int bullId = GameData.Instance().depotData.lastSelectedBullId;
		// Bull id 1 costs BULL_PRICE_1; every other id costs BULL_PRICE_2.
		return (bullId == 1? GameData.BULL_PRICE_1: GameData.BULL_PRICE_2);
	}
	
	public void OnBuyBull(){
		GameInstance.Instance().PlayBtnSound();	
		BuyBull();
	}
	
	private void BuyBull(){
		int price = GetBullPrice();
		if(GameData.Instance().permanentData.gemNum >= price){
			GameData.Instance().permanentData.gemNum -= price;
			// After the purchase the top HUD is resynced from permanentData and the price button
			// is hidden.
			GameData.Instance().HasSeletedBull = true;
			MainPanelManager.Instance().CorrectionNum();
			UpdateUI_BullPrice();
		}else{
			// The other branch opens the gem shop and logs that the visit came from buying a bull.
			GameInstance.Instance().OnShopShow_Gem();
			Platform.BUYGEMFROM = Platform.BUYGEMFROM_BUYBULL;
			Platform.FlurryLogEvent (Platform.PAYMOTIVATION_BUYGEMFROM, Platform.BUYGEMFROM);
		}
	}
	
	private void OnBullBull_SuccessOK(){
	}
	
	private void OnBullBull_OK(){
		MainPanelManager.Instance().askDlgMgr.delegate_YES = null;
	}
	
	public void OnExitPanelMgrShow(){
		GameInstance.Instance().OnExitPanelShow(exitPanelMgr); 
	}
	
	public void UpdateUI_AchTip(){
		bool visible = GameInstance.Instance().AchMgr.HaveRewardAchItem();
		TALSALIOUtil.SetItemVisible(achTip_UISprite, visible, true);
	}
	
	public void UpdateUI_DailyTip(){
		bool visible = GameInstance.Instance().TaskMgr.dailyTaskMgr.HaveRewardTaskItem();
		TALSALIOUtil.SetItemVisible(dailyTaskTip_UISprite, visible, true);
	}
	
	public void UpdateUI_MoreGameTip() {
		bool isShowMoreGame = GameData.Instance().settingData.isShowMoreGame;
		bool isFirstStart = GameInstance.Instance().IsFirstStartGame();
		bool isOnline = GameData.Instance().permanentData.isOnline;
		// The badge needs all three: more games not yet opened, not the first start of the game,
		// and online.
		bool visible = !isShowMoreGame && !isFirstStart && isOnline;
		TALSALIOUtil.SetItemVisible(moreGameTip_UISprite, visible, true);
	}
	
	public void UpdateUI_SlotTip(){
		bool slotFree = GameData.Instance().IsSlotFree();
		// The slot badge is held back only when this is both the first start and the first menu
		// showing.
		bool isNotFirstTip = !GameInstance.Instance().IsFirstStartGame() || !GameInstance.Instance().IsFirstShowMenu();
		TALSALIOUtil.SetItemVisible(slotTip_UISprite, slotFree & isNotFirstTip, true);
	}
	
	public void OnTest(){
		// Each call flips between the two OneDayTime values, resets PLAYENDLESSLV and adds 1000
		// gems, then resyncs the HUD.
		test = !test;
		GameData.OneDayTime = test? 5:60;
		GameData.PLAYENDLESSLV = 0;
		GameData.Instance().permanentData.AddGemNum(1000);
		MainPanelManager.Instance().CorrectionNum();
	}

}
