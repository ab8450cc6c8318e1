/*
 * Drives the top HUD shared across scenes: coin and gem counters, the bag icon with its new-item
 * badge, and the targets that collect animations fly toward. The counters are local display
 * copies; AddCoinNum and AddGemNum only shift them, while CorrectionNum reloads them from
 * permanentData on the first Update and whenever callers need a resync. GetDynamicEffectEndPot
 * supplies the flight end point, and StartTweenScale pulses the matching icon when it arrives.
 * ChangeSceneStart detaches and hides the panel so it survives a scene change, and ChangeScene
 * reattaches it under the object named "Camera" and shows it again.
 */
using UnityEngine;

public class MainPanelManager : MonoBehaviour {

	private static MainPanelManager g_Instance;

	public UILabel			coinLabel;
	public UILabel			gemLabel;

	public Transform		coinIconTf;
	public Transform		gemIconTf;
	public Transform		depotTf;
	public Transform		centerTf;

	public UIWidget			topWidget;
	public UIWidget			topBar;

	public RewardDlgManager	rewardDlgMgr;
	public AskDlgManager	askDlgMgr;
	public TipWidgetManager	tipWidgetManager;
	public DynamicTipWidget	dynamicTipWidget;
	public LvUpDlgManager	lvUpDlgMgr;

	public UIWidget			bagTip_UIWidget;
	
	private int coinNum = 0;
	private int gemNum = 0;
	
	private bool firstUpdate = true;
	
	public static MainPanelManager Instance(){
		return g_Instance;
	}
	
	/// <summary>
	/// BOX effects fly to the screen center, and PROP and PARTS fly to the bag icon; any other type
	/// yields Vector3.zero.
	/// </summary>
	public Vector3 GetDynamicEffectEndPot(DynamicEffectType type){
		Vector3 pot = Vector3.zero;
		switch(type){
		case DynamicEffectType.BOX:
			pot = centerTf.position;
			break;
		case DynamicEffectType.COIN:
			pot = coinIconTf.position;
			break;
		case DynamicEffectType.GEM:
			pot = gemIconTf.position;
			break;
		case DynamicEffectType.PARTS:
			pot = depotTf.position;
			break;
		case DynamicEffectType.PROP:
			pot = depotTf.position;
			break;
		}
		return pot;
	}
	
	public void StartTweenScale(DynamicEffectType type){
		TweenScale tS = null;
		switch(type){
		case  DynamicEffectType.GEM:
			tS = gemIconTf.GetComponent<TweenScale>();
			SoundManager.Instance().PlaySound2D(SoundName.HUD_MoneyIncrease);
			break;
		case  DynamicEffectType.COIN:
			tS = coinIconTf.GetComponent<TweenScale>();
			SoundManager.Instance().PlaySound2D(SoundName.HUD_MoneyIncrease);
			break;
		case  DynamicEffectType.PROP:
		case  DynamicEffectType.PARTS:
			tS = depotTf.GetComponent<TweenScale>();
			SoundManager.Instance().PlaySound2D(SoundName.HUD_Item);
			GameInstance.Instance().Tutorial_OnPickUpOver();
			CheckShowBagTip();
			break;
		}
		
		// A type without a case, such as BOX, leaves tS null, so there is no pulse and no sound.
		if(tS == null){
			return;	
		}
		
		// An enabled tween is still playing, so a second pickup does not restart the pulse midway.
		if(tS.enabled){
			return;
		}

		tS.enabled = true;
		tS.ResetToBeginning();
		tS.PlayForward();
	}
	
	public void SetPackBagIcon(bool visible){
		depotTf.gameObject.SetActiveRecursively(visible);
		
		CheckShowBagTip();
	}
	
	/// <summary>
	/// The badge is only refreshed while the bag icon is active; while it is hidden the badge keeps
	/// its last state.
	/// </summary>
	public void CheckShowBagTip (){
		if(depotTf.gameObject.active){
			UpdateBagTip();
		}
	}
	
	public void UpdateBagTip(){
		// The new-item badge needs all three: a new item in the backpack, the weapon tutorial
		// finished, and a level that is not the tutorial one.
		bool visible = GameInstance.Instance().BackpackMgr.NeedTipNew() && GameData.Instance().settingData.tutorial_Weapon_Over && !GameInstance.Instance().IsTutorialLv();
		TALSALIOUtil.SetItemVisible(bagTip_UIWidget, visible);
	}
	
	public void SetPackBgIcon_EnableSate(bool enable){
		depotTf.gameObject.GetComponent<UISprite>().color = enable? Color.white: Color.black;
	}
	
	public bool IsPackBagShowing(){
		return depotTf.gameObject.active;
	}
	
	void Awake(){
		g_Instance = this;
	}
	
	// Use this for initialization
	void Start () {
		UpdateUI();
	}
	
	// Update is called once per frame
	void Update () {
		// Start shows whatever the fields hold (zero at first); the first frame then reloads the
		// saved totals.
		if(firstUpdate){
			firstUpdate = false;
			CorrectionNum();
		}
		dynamicTipWidget.HandleTips();
	}
	
	public void AddCoinNum(int coinNum){
		this.coinNum += coinNum;
		UpdateUI();
	}
	
	public void AddGemNum(int gemNum){
		this.gemNum += gemNum;
		UpdateUI();
	}
	
	public void CorrectionNum(){
		coinNum = GameData.Instance().permanentData.coinNum;
		gemNum = GameData.Instance().permanentData.gemNum;
		UpdateUI();
	}
	
	public void UpdateUI(){
		coinLabel.text = coinNum + string.Empty;
		gemLabel.text = gemNum + string.Empty;
	}
	
	public void ChangeScene(){
		GameObject cameraGo = GameObject.Find("Camera");
		SetParent(cameraGo.transform);
		
		UpdateUI();
		
		gameObject.SetActiveRecursively(true);
	}
	
	void SetParent(Transform parent){
		transform.parent = parent;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		transform.localRotation = Quaternion.identity;
	}
	
	public void ChangeSceneStart(){
		SetParent(null);		
		
		gameObject.SetActiveRecursively(false);
	}
	
	public void OnBack(){
		GameInstance.Instance().PlayBtnSound();
		GameInstance.Instance().OnBack();
	}
	
	public void ShowTop(){
		HideTop();
		TALSALIOUtil.SetItemVisible(topWidget, true, true);
	}
	
	public void HideTop(){
		TALSALIOUtil.SetItemVisible(topWidget, false, true);
	}
	
	public void ShowTop_CoinGem(){
		ShowTop();
		TALSALIOUtil.SetItemVisible(topBar, false, true);
	}
	
	public void OnShop() {
		GameInstance.Instance().OnShopShow();
		Platform.HideFeatureView();
		
		// The feature view is hidden while the shop is open; when the shop was opened over a
		// victory or endless result screen without the backpack, it is shown again once the shop
		// finishes hiding.
		SimulatorWorldController swc = SimulatorWorldController.instance;
		if(swc != null){
			bool isChest = swc.victoryPanelMgr.IsShowing || swc.endlessResultPanelMgr.IsShowing;
			bool isBag = GameInstance.Instance().BackpackPanelMgr.IsShowing;
			if(isChest && !isBag){
				GameInstance.Instance().ShopPanelMgr.onHideOver_Delegate = Platform.ShowFeatureView;
			}
		}
	}
	
}
