/*
 * Lazily created singleton that boots the game and routes UI, scene changes and tutorial steps.
 * The constructor runs Init once: saved data, static resources, prefabs, managers, then effects.
 * Panels that open are pushed onto one of three stacks, picked by the current SceneState, and
 * OnBack pops and closes the top one. A scene change sets SceneState and NextScene, calls
 * gC.StartLoadingToNextScene and raises isLoading. OnFinishLoading must then run to clear the
 * stacks, set up the new scene and lower isLoading. Update must be called each frame to drive
 * effects, delayed events, the level manager and the menu countdown.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏实例
/// 游戏入口管理器
/// </summary>
public class GameInstance{
	
	/// <summary>
	/// Set only by Instance(), and only after the constructor has returned.
	/// </summary>
	private static GameInstance g_Instance = null;
	
	/// <summary>
	/// Read when gC.StartLoadingToNextScene runs, so each scene-change method assigns it first.
	/// </summary>
	public static string NextScene = null; //下个场景
	
	//场景名
	public static string simulatorSceneName = "FreeScene";
	/// <summary>
	/// survivalSceneName and menuSceneName go through NextScene and the loader. raceSceneName is
	/// opened directly by OnRace.
	/// </summary>
	public static string raceSceneName = "RaceScene";
	public static string menuSceneName = "MenuScene";
	public static string survivalSceneName = "Survival_01";
	public static string survialSceneName_Simple = "Survival_Simple";
	public static string loadingSceneName = "LoadingScene";
	
	//控制器
	public GameController gC;
	
	//prefab
	GameObject achGO_Prefab;
	/// <summary>
	/// Loaded by Init_Prefab_And_GlobalObject. The coin and box icons also seed the
	/// DynamicBonusEffect pool in Init_Effect, so that method must run after loading.
	/// </summary>
	GameObject achItem_Prefab;
	GameObject iconCoin_Prefab;
	GameObject iconBox_Prefab;
	GameObject mainPanel_Prefab;
	
	/// <summary>
	/// Loaded from the Equip resource folder by LoadWeapon_Prefab and exposed read-only below. Each
	/// is null if its resource is missing, because of the "as GameObject" cast.
	/// </summary>
	GameObject missileEjector_Prefab;
	GameObject atomicTank_Prefab;
	GameObject chargeEquip_Prefab;
    GameObject mKB_Prefab;
	GameObject catapult_Prefab;
	GameObject bigClamp_Prefab;
	GameObject beerShellEjector_Prefab;
	
	public GameObject AtomicTank_Prefab{get{return atomicTank_Prefab;}}
	public GameObject MissileEjector_Prefab{get{return missileEjector_Prefab;}}
	public GameObject ChargeEquip_Prefab{get{return chargeEquip_Prefab;}}
	public GameObject MKB_Prefab{get{return mKB_Prefab;}}
	public GameObject Catapult_Prefab{get{return catapult_Prefab;}}
	public GameObject BigClamp_Prefab{get{return bigClamp_Prefab;}}
	public GameObject BeerShellEjector_Prefab{get{return beerShellEjector_Prefab;}}
	
	public GameObject IconCoin_Prefab{get {return iconCoin_Prefab;}}
	public GameObject IconBox_Prefab{get{return iconBox_Prefab;}}
	
	//GameObject
	GameObject mainPanelGO;
	/// <summary>
	/// The single instantiated achievement panel object. It is kept inactive and marked
	/// DontDestroyOnLoad, so it survives every scene load.
	/// </summary>
	GameObject achGO;
	//panel manager
	MainPanelManager mainPanelMgr;
	public MainPanelManager MainPanelMgr{get{return mainPanelMgr;}}
	
	AchivementPanelManager achPanelMgr;
	public AchivementPanelManager AchPanelMgr{get {return achPanelMgr;}}
	
	AchivementManager achMgr;
	public AchivementManager AchMgr{get {return achMgr;}}
	
	public LvMgr lvMgr;
	
	BackpackManager backpackMgr;
	public BackpackManager BackpackMgr{get{return backpackMgr;}}
	
	BackpackPanelManager backpackPanelMgr;
	public BackpackPanelManager BackpackPanelMgr{get{return backpackPanelMgr;}}
	
	TaskManager taskMgr;
	public TaskManager TaskMgr{get {return taskMgr;}}
	
	DailyTaskPanelManager dailyPanelMgr;
	
	DiaryManager diaryMgr;
	public DiaryManager DiaryMgr{get{return diaryMgr;}}
	DiaryPanelManager diaryPanelMgr;
	
	SlotManager slotMgr;
	SlotPanelManager slotPanelMgr;
	
	ShopManager shopMgr;
	
	ShopPanelManager shopPanelMgr;
	public ShopPanelManager ShopPanelMgr{get{return shopPanelMgr;}}
	
	DailyBonusPanelManager dailyBonusPanelMgr;
	LimitedTimePanelManager limitedTimePanelMgr;
	
	/// <summary>
	/// Per-state panel stacks, with the last element as the top. ENDLESS uses playFreePanels, STORY
	/// uses playSurvivalPanels and MENUSCENE uses menuPanels. Any other SceneState is neither
	/// pushed nor popped.
	/// </summary>
	List<IPanel> menuPanels = new List<IPanel>();
	List<IPanel> playSurvivalPanels= new List<IPanel>();
	List<IPanel> playFreePanels = new List<IPanel>();
	
	DelayEventManager delayEventMgr;
	public DelayEventManager DelayEventMgr{get{return delayEventMgr;}}
	
	/// <summary>
	/// Raised by every scene change that goes through the loader and lowered near the end of
	/// OnFinishLoading. While it is true, IsCanBack returns false, so back presses are ignored
	/// during loading.
	/// </summary>
	bool isLoading = false;
	public bool IsLoading{get{return isLoading;}}
	
	public bool IsEndlessMode(){ return GameState.Instance().M_SceneState == SceneState.ENDLESS; }
	
	/// <summary>
	/// Set true by OnEndlessStart and otherwise changed only through IsPlayEndlessing.
	/// </summary>
	bool isPlayEndlessing = false;
	
	/// <summary>
	/// Counts the endless cycles, starting at 1. OnEndlessNext increments it with no upper bound,
	/// OnEndless restores it from a saved record, and otherwise it is reset to 1.
	/// </summary>
	int fiveDaysCount = 1;
	public int FiveDaysCount{
		get{return fiveDaysCount;}
		set{fiveDaysCount = value;}
	}
	/// <summary>
	/// Level id loaded in endless play. OnEndlessNext keeps it within 1 to
	/// DiaryManager.DIARY_NUM-1.
	/// </summary>
	int endlessPlayLv = 1;
	public int EndlessPlayLv{
		get{return endlessPlayLv;}
		set{endlessPlayLv = value;}
	}
	
	/// <summary>
	/// Total day across cycles. For example, fiveDaysCount 3 and dayTimes 2 give
	/// 2*GameData.LevelDayTimes+2.
	/// </summary>
	public int EndlessPlayDay{
		get{
			return (fiveDaysCount - 1) * GameData.LevelDayTimes + GameData.Instance().gRunningData.dayTimes;
		}
	}
	
	public bool IsPlayEndlessing{
		get{return isPlayEndlessing;}
		set{isPlayEndlessing = value;}
	}
	
	/// <summary>
	/// True only when the current endless load came from OnEndlessNext. StartEndlessPlay then skips
	/// loading the saved record, so the record cannot overwrite the new cycle.
	/// </summary>
	bool isOnEndlessNext = false;
	
	/// <summary>
	/// Counts arrivals in the menu scene during this run. The first arrival drives the one-time
	/// startup work.
	/// </summary>
	int showMenuTimes = 0;//菜单场景显示次数（从游戏开始到退出）
	
	/// <summary>
	/// Private, so the only way in is Instance(). Code reached from Init must not call Instance(),
	/// because g_Instance is still null then and a second instance would be built.
	/// </summary>
	private GameInstance(){      
		Init();
	}
	
	/// <summary>
	/// 实例化
	/// </summary>
	public static void Instantiate(){
		// Forces creation, and with it the whole Init sequence, without using the result.
		Instance();
	}
	
	/// <summary>
	/// 实例
	/// </summary>
	/// <returns>The instance.</returns>
	public static GameInstance Instance(){
		// Creation is lazy and has no locking. It assumes Unity's main thread is the only caller.
		if(g_Instance == null){
			Debug.Log(" GameInstance is NULL, Instantiate");
			g_Instance = new GameInstance();
		}
		return g_Instance;
	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	private void Init(){
		// Order matters. Saved data loads before state and managers. ResourceMgr static resources
		// load before Init_Mgr reads its panel objects and item prefabs. Prefabs load before
		// Init_Mgr (achGO, achItem) and before Init_Effect (the icons).
		DeviceUtil.Init();
		GameData.Load();
		GameState.Init();
		
		ResourceMgr.Instance().LoadStaticResource();
		
		Init_Prefab_And_GlobalObject();
		
		Init_Mgr();
		
		Init_Effect();
	}
	
	//初始化预设
	private void Init_Prefab_And_GlobalObject(){
		// The loaded prefab is instantiated once here. All later achievement UI goes through this
		// one copy.
		achGO_Prefab = Resources.Load("UI/AchivementPanel") as GameObject;
		achGO = GameObject.Instantiate(achGO_Prefab) as GameObject;
		//设为非激活
		achGO.SetActiveRecursively(false);
		
		GameObject.DontDestroyOnLoad(achGO);
		
		// Not instantiated here. It is passed to the achievement panel, which builds its items
		// from it.
		achItem_Prefab = Resources.Load("UI/AchItem") as GameObject;
		
		iconCoin_Prefab = Resources.Load("UI/Icon_Coin") as GameObject;
		iconBox_Prefab = Resources.Load("UI/Icon_Box") as GameObject;
		
		LoadWeapon_Prefab();
	}
	
	//load 武器
	private void LoadWeapon_Prefab(){
		// Each call is a separate Resources.Load. None of these prefabs is instantiated in this
		// class.
		atomicTank_Prefab = Resources.Load("Equip/AtomicTank") as GameObject;
		missileEjector_Prefab = Resources.Load("Equip/MissileEjector") as GameObject;
		chargeEquip_Prefab = Resources.Load("Equip/ChargeEquip") as GameObject;
		mKB_Prefab = Resources.Load("Equip/MKB") as GameObject;
		catapult_Prefab = Resources.Load("Equip/Catapult") as GameObject;
		bigClamp_Prefab = Resources.Load("Equip/BigClamp") as GameObject;
		beerShellEjector_Prefab = Resources.Load("Equip/BeerShellEjector") as GameObject;
	}
	
	//初始化管理器
	private void Init_Mgr(){
		
		// Each panel is taken from an object that already exists and is handed its data manager
		// and item prefab. The data manager is created first, and taskMgr must exist before
		// dailyPanelMgr is given taskMgr.dailyTaskMgr.
		achPanelMgr = achGO.GetComponent<AchivementPanelManager>();
		
		achMgr = new AchivementManager();
		achPanelMgr.InitAch(achMgr,achItem_Prefab);

		lvMgr = new LvMgr();
		
		backpackPanelMgr = ResourceMgr.Instance().backpackPanel_GameObject.GetComponent<BackpackPanelManager>();
		
		backpackMgr = new BackpackManager();
		backpackPanelMgr.InitWeapon(backpackMgr,ResourceMgr.Instance().weaponItem_Prefab);
		
		taskMgr = new TaskManager();
		
		dailyPanelMgr = ResourceMgr.Instance().dailyTaskPanel_GameObject.GetComponent<DailyTaskPanelManager>();
		dailyPanelMgr.InitItems(taskMgr.dailyTaskMgr,ResourceMgr.Instance().dailyTaskItem_Prefab);
		
		diaryMgr = new DiaryManager();
		diaryPanelMgr = ResourceMgr.Instance().diaryPanel_GameObject.GetComponent<DiaryPanelManager>();
		diaryPanelMgr.InitDiary(diaryMgr,ResourceMgr.Instance().diaryItem_Prefab);
		
		slotMgr = new SlotManager();
		slotPanelMgr = ResourceMgr.Instance().slotPanel_GameObject.GetComponent<SlotPanelManager>(); 
		slotPanelMgr.InitItems(slotMgr,ResourceMgr.Instance().slotItem_Prefab);
		
		shopMgr = new ShopManager();
		shopPanelMgr = ResourceMgr.Instance().shopPanel_GameObject.GetComponent<ShopPanelManager>();
		shopPanelMgr.InitItems(shopMgr,ResourceMgr.Instance().shopItem_Prefab);
		
		dailyBonusPanelMgr = ResourceMgr.Instance().dailyBonusPanel_GameObject.GetComponent<DailyBonusPanelManager>();
		limitedTimePanelMgr = ResourceMgr.Instance().limitedTimePanel_GameObject.GetComponent<LimitedTimePanelManager>();
		
		delayEventMgr = new DelayEventManager();
		delayEventMgr.Init();
	}
	
	//初始化效果
	private void Init_Effect(){
		// Init must run before Instance(), because the pool is built on that instance.
		DynamicBonusEffect.Init();
		DynamicBonusEffect.Instance().InitPool(iconCoin_Prefab,iconBox_Prefab);
	}
	
	#region clickX button
	/// <summary>
	/// A negative id opens the default view. Any other id is clamped, so 25 becomes 19 and 0 stays
	/// 0. The panel is pushed whatever OnShow does, unlike depot or shop, which push only when
	/// OnShow returns true.
	/// </summary>
	public void OnAchivement(int id){
		if(id<0){
			achPanelMgr.OnShow();	
		}else{
			id = Mathf.Clamp(id, 0, 19);
			achPanelMgr.OnShow(id);
		}
		AddPanelToQueue(achPanelMgr);
		
		MainPanelManager.Instance().ShowTop();
	}
	
	public void OnAchivementClose(){
		achPanelMgr.OnHide();
	}
	
	public void OnDepotShow(){
		// Pushes and shows the top bar only when OnShow reports that the panel opened. A refused
		// open leaves the stack unchanged.
		if(backpackPanelMgr.OnShow())
		{
			AddPanelToQueue(backpackPanelMgr);
			MainPanelManager.Instance().ShowTop();
			DebuggerUtil.Log(" show depot ");
		}
	}
	
	public void OnDepotShow(int weaponId){
		if(weaponId<0){
			OnDepotShow();
		}else{
			// Clamped to a valid weapon index. With WEAPON_NUM of n, an id of n+3 becomes n-1.
			weaponId = Mathf.Clamp(weaponId,0,BackpackManager.WEAPON_NUM-1);
			if(backpackPanelMgr.OnShow(weaponId))
			{
				AddPanelToQueue(backpackPanelMgr);
				MainPanelManager.Instance().ShowTop();
				DebuggerUtil.Log(" show depot ");
			}
		}
	}
	
	/// <summary>
	/// Closes through IOnBack instead of OnHide and takes the panel out of both play stacks
	/// whatever the state. Remove does nothing when the panel is absent.
	/// </summary>
	public void OnDepotClose_Tutorial(){
		backpackPanelMgr.IOnBack();
		playSurvivalPanels.Remove(backpackPanelMgr);
		playFreePanels.Remove(backpackPanelMgr);
		
		//弹起顶部,但不显示对话框和dailybonus
		if(playSurvivalPanels.Count == 0 && playFreePanels.Count == 0){
			// Only the coin and gem bar comes back, and only once both play stacks are empty.
			MainPanelManager.Instance().ShowTop_CoinGem();
		}
	}
	
	public void OnDepotClose(){
		backpackPanelMgr.OnHide();
	}
	
	public void OnDailyTaskShow(int id){
		if(id<0){
			dailyPanelMgr.OnShow();	
		}else{
			// The same clamp pattern as achievements: 9 becomes 6, and a negative id takes the
			// OnShow() path.
			id = Mathf.Clamp(id,0,6);
			dailyPanelMgr.OnShow(id);
		}
		AddPanelToQueue(dailyPanelMgr);
		MainPanelManager.Instance().ShowTop();
		DebuggerUtil.Log(" show OnDailyTaskShow ");
	}
	
	public void OnDiaryShow(){
		
		// Without a selected bull the diary panel does not open. Clearing delegate_OK stops an
		// earlier dialog's callback from running when this message is confirmed.
		if(!CheckSurvivalCanStart())
		{
			MainPanelManager.Instance().askDlgMgr.OnShow("The bull you choose needs to be purchased.",false);
			MainPanelManager.Instance().askDlgMgr.delegate_OK = null;
			return;
		}
		
		diaryPanelMgr.OnShow();
		AddPanelToQueue(diaryPanelMgr);
		MainPanelManager.Instance().ShowTop();
	}
	
	public void OnDiaryShow(NewDiaryPanelManager newDiaryPanelMgr){
		if(!CheckSurvivalCanStart())
		{
			MainPanelManager.Instance().askDlgMgr.OnShow("The bull you choose needs to be purchased.",false);
			MainPanelManager.Instance().askDlgMgr.delegate_OK = null;
			return;
		}
		newDiaryPanelMgr.OnShow();
		AddPanelToQueue(newDiaryPanelMgr);
		MainPanelManager.Instance().ShowTop();
	}
	
	public void OnSlotShow(){
		if(slotPanelMgr.OnShow()){
			AddPanelToQueue(slotPanelMgr);
			MainPanelManager.Instance().ShowTop();
		}
	}
	
	public void OnShopShow(){
		
		if(shopPanelMgr.OnShow()){
			
			AddPanelToQueue(shopPanelMgr);
			MainPanelManager.Instance().ShowTop();
		}
	}
	
	public void OnShopShow_Hamburger(){
		// The page is set before OnShow, so the panel opens already on that page.
		shopPanelMgr.SetPage(ShopElementType.HAMBURGER);
		OnShopShow();
	}
	
	public void OnShopShow_Coin(){
		shopPanelMgr.SetPage(ShopElementType.COIN);
		OnShopShow();
	}
	
	public void OnShopShow_Gem(){
		shopPanelMgr.SetPage(ShopElementType.GEM);
		OnShopShow();
	}

	public void OnDailyBonusShow(){
		// The flag comes from CheckOnLine. HandleNewDay calls ShowDailyBonus directly and skips
		// this check.
		bool isOnline = GameData.Instance().permanentData.isOnline;
		if(!isOnline){
			string content = "Connect networks to get daily bonus.";
			MainPanelManager.Instance().askDlgMgr.OnShow(content,false);
			return;
		}
		ShowDailyBonus();
	}
	
	private void ShowDailyBonus(){
		if(dailyBonusPanelMgr.OnShow()){
			AddPanelToQueue(dailyBonusPanelMgr);
			MainPanelManager.Instance().ShowTop();
		}
	}
	
	public void OnLimitedTimeShow(){
		if(limitedTimePanelMgr.OnShow()){
			AddPanelToQueue(limitedTimePanelMgr);
			MainPanelManager.Instance().ShowTop();
		}
	}
	
	///<summary>
	/// 显示设置面板
	/// </summary>
	public void OnSettingPanelShow(S_SettingPanelManager settingPanelMgr){
		// The settings, pause and exit panels are pushed so that OnBack can close them, but unlike
		// the menu panels they do not call ShowTop.
		if(settingPanelMgr.OnShow()){
			AddPanelToQueue(settingPanelMgr);
		}
	}

	public void OnPausePanelShow(PausePanelManager pausePanelMgr){
		if(pausePanelMgr.OnShow()){
			AddPanelToQueue(pausePanelMgr);
		}
	}
	
	public void OnExitPanelShow(ExitPanelManager exitPanelMgr){
		// The exit panel receives whether Platform has a small full-screen view ready.
		if(exitPanelMgr.OnShow(Platform.IsFullScreenSmallReady())){
			AddPanelToQueue(exitPanelMgr);
		}
	}
	
	public void OnLvTaskPanelShow(LvTaskPanelManager lvTaskPanelMgr,bool isAnimation){	
		// The level-task panel is never pushed, so OnBack does not close it. OnBack_Play_Story
		// instead checks that it is showing before offering pause.
		if(lvTaskPanelMgr.OnShow(isAnimation)){
		}
	}
	
	public void ExitGame(){

		// Saving comes before Quit so the current data is written first.
		GameData.Instance().Save();
		Application.Quit();
		Debug.Log(" quit");
	}
	
	
	#endregion
	
	#region back
	
	//清空panel栈（在场景加载结束后调用）
	private void ClearPanels(){
		// Runs first in OnFinishLoading so entries from the previous scene are gone. It only
		// forgets the entries and hides no panel.
		menuPanels.Clear();
		playSurvivalPanels.Clear();
		playFreePanels.Clear();
	}
	
	/// <summary>
	/// 返回
	/// 退出的判断
	/// </summary>
	public void OnBack(){
		// Stops when a dialog, a tutorial lock, loading or the help panel is active. Otherwise it
		// dispatches by scene state, and states outside the three do nothing.
		if(!IsCanBack()){
			return ;
		}
		SceneState state = GameState.Instance().M_SceneState;
		switch(state){
		case SceneState.ENDLESS:
			OnBack_Play_Endless();
			break;
		case SceneState.MENUSCENE:
			OnBack_Menu();
			break;
		case SceneState.STORY:
			OnBack_Play_Story();
			break;
		}
	}
	
	//是否可以返回
	private bool IsCanBack(){
		// Each singleton is null-checked, so this also works in scenes where MainPanelManager,
		// TutorialPanelManager or SimulatorWorldController.instance is absent.
		MainPanelManager mainMgr = MainPanelManager.Instance();
		//如果有弹框显示，则不可返回
		bool isShowDlg = mainMgr!=null && (mainMgr.rewardDlgMgr.IsShowing || mainMgr.askDlgMgr.IsShowing || mainMgr.lvUpDlgMgr.IsShowing); 
		
		TutorialPanelManager tMgr = TutorialPanelManager.Instance();
		bool isTutorialLockBack = tMgr!=null && tMgr.IsLockBack;
		//helpPanelMgr
		SimulatorWorldController worldCtrl = SimulatorWorldController.instance;
		bool isShowHelpPanelMgr = worldCtrl!=null && worldCtrl.helpPanelMgr.Showing;
		return !isShowDlg && !isTutorialLockBack && !isLoading && !isShowHelpPanelMgr;
	}
	
	//是否可以显示暂停页面
	private bool IsCanShowPause(){
		// Unlike IsCanBack, this reads SimulatorWorldController.instance without a null check. It
		// is only reached from the play-scene back handlers.
		TutorialPanelManager tMgr = TutorialPanelManager.Instance();
		bool isTutorialing = tMgr!=null && tMgr.IsTutorialing;
		bool isShowHelpPanelMgr = SimulatorWorldController.instance.helpPanelMgr.Showing;
		return !isTutorialing && !isShowHelpPanelMgr;
	}
	
	//从面板（队列）中会不留下前次打开的面板
	private IPanel RemovePanelInQueue(){
		// Pops the top of the current state's stack, or returns null when the stack is empty.
		// Remove deletes the first equal entry, so if one panel was pushed twice, the earlier copy
		// is the one taken out.
		IPanel rPanel = null;
		SceneState sceneState = GameState.Instance().M_SceneState;
		switch(sceneState){
			case SceneState.ENDLESS:
				if(playFreePanels.Count > 0){
					rPanel = playFreePanels[playFreePanels.Count-1];
					playFreePanels.Remove(rPanel);
				}
				break;
			case SceneState.MENUSCENE:
				if(menuPanels.Count > 0){
					rPanel = menuPanels[menuPanels.Count-1];
					menuPanels.Remove(rPanel);
				}
				break;
			case SceneState.STORY:
				if(playSurvivalPanels.Count > 0){
					rPanel = playSurvivalPanels[playSurvivalPanels.Count-1];
					playSurvivalPanels.Remove(rPanel);
				}
				break;
		}	
		return rPanel;
	}
	
	/// <summary>
	/// Pushes onto the stack for the current SceneState. In any other state the panel is not
	/// tracked.
	/// </summary>
	private void AddPanelToQueue(IPanel panel){
		SceneState sceneState = GameState.Instance().M_SceneState;
		switch(sceneState){
			case SceneState.ENDLESS:
				playFreePanels.Add(panel);
				break;
			case SceneState.MENUSCENE:
				menuPanels.Add(panel);
				break;
			case SceneState.STORY:
				playSurvivalPanels.Add(panel);
				break;
		}	
	}
	
	//ESC back--菜单界面
	private void OnBack_Menu(){
		// IOnBack returning true means the panel closed. Returning false means it refused, and it
		// is pushed back on top. Once the menu stack empties, the top bar hides and play resumes.
		// An empty stack at the start offers the exit panel instead.
		IPanel rPanel = RemovePanelInQueue();
		if( rPanel!=null ){
			if(rPanel.IOnBack()){
				//面板关闭操作
				if(menuPanels.Count == 0){
					MainPanelManager.Instance().HideTop();
					Resume();
				}
			}else{
				AddPanelToQueue(rPanel);
			}
			
		}else{
			//显示更多游戏对话框
			if(canShowExitPanel()){
				MenuPanelManager.Instance().OnExitPanelMgrShow();
			}
		}
	}
	
	private bool canShowExitPanel(){
		// The exit panel is held back while the buy-bull tutorial is running.
		return !TutorialPanelManager.Instance().IsBuyBullTutorialing();
	}
	
	//ESC back--story
	private void OnBack_Play_Story(){
		// Same pop-and-close rule as the menu. When nothing was open, the pause screen opens only
		// if neither the victory panel nor the level-task panel is showing and IsCanShowPause
		// agrees.
		IPanel rPanel = RemovePanelInQueue();
		if( rPanel!=null){
			if(!rPanel.IOnBack()){
				AddPanelToQueue(rPanel);
				return;
			}
			//面板关闭操作
			if(playSurvivalPanels.Count == 0){
				// Closing the last story panel restores only the coin and gem bar and resets time
				// scale through Resume.
				MainPanelManager.Instance().ShowTop_CoinGem();
				Resume();
			}
		}else{
			//显示pause页面
			Debug.Log(" lvtask panel mgr showing="+SimulatorWorldController.instance.lvTaskPanelMgr.Showing);
			if(!SimulatorWorldController.instance.victoryPanelMgr.IsShowing && 
				!SimulatorWorldController.instance.lvTaskPanelMgr.Showing && 
				IsCanShowPause()){
				SimulatorWorldController.instance.OnPuase();
			}
		}
	}	
	
	//ESC back--ENDLESS
	private void OnBack_Play_Endless(){
		// The endless version of the story handler. The endless result panel, instead of the
		// victory and level-task panels, blocks the pause screen.
		IPanel rPanel = RemovePanelInQueue();
		if( rPanel!=null){
			if(!rPanel.IOnBack()){
				AddPanelToQueue(rPanel);
				return;
			}
			//面板关闭操作
			if(playFreePanels.Count == 0){
				MainPanelManager.Instance().ShowTop_CoinGem();
				Resume();
			}
		}else{
			//显示pause页面
			if(!SimulatorWorldController.instance.endlessResultPanelMgr.IsShowing &&
				IsCanShowPause()){
			    SimulatorWorldController.instance.OnPuase();
			}
		}
	}
	
	#endregion
	
	#region endless play
	
	//是否需要加载endless记录
	public bool NeedLoadEndlessRecord(){
		// True only when a record exists and its needLoad flag is set.
		EndlessRecord record = GameData.Instance().depotData.GetEndlessRecord();
		if(record!=null && record.needLoad){
			return true;
		}
		return false;
	}
	
	private void OnLoadEndlessRecordTipDlg(){
		// The day is shown 1-based. With EndlessPlayDay 7 the text reads 8 day.
		string content = "Continue last record, current: "+(EndlessPlayDay+1)+" day";
		MainPanelManager.Instance().askDlgMgr.OnShow(content,false,false);	
		// OnEndlessStart runs only when the player confirms.
		MainPanelManager.Instance().askDlgMgr.delegate_OK = OnEndlessStart;	
	}
	
	private void OnEndlessStart(){
		GameData.Instance().InitRunningData();
		// The state must be set before loading, because OnFinishLoading and AddPanelToQueue both
		// branch on it.
		GameState.Instance().M_SceneState = SceneState.ENDLESS;
		NextScene = survivalSceneName;
		gC.StartLoadingToNextScene();
		isLoading = true;
		isPlayEndlessing = true;
		// Cleared so that StartEndlessPlay may apply a saved record after this load.
		isOnEndlessNext = false;
	}
	
	public void OnEndless(){
		bool needLoad = NeedLoadEndlessRecord();
		if(needLoad){
			//set level
			EndlessRecord record = GameData.Instance().depotData.GetEndlessRecord();
			// Resumes at the saved level and cycle, and StartEndlessPlay later applies the rest of
			// the record.
			endlessPlayLv = record.endlessPlayLv;
			fiveDaysCount = record.fiveDaysCount;
		}else{
			// A fresh run starts at level 1 in cycle 1, and that level is logged through Platform.
			endlessPlayLv = 1;
			fiveDaysCount = 1;
			Platform.FlurryLogEvent(Platform.LEVEL_ENDLESS_PLAY_LV,endlessPlayLv);
		}
		OnEndlessStart();
	}
	
	public void OnEndlessBtn(){
		// A failed level check shows its own message and leaves the record panel closed.
		bool isEnough = CheckLvEnough();
		if(!isEnough){
			return ;
		}
		ShowEndlessRecord();
	}
	
	//显示endless 记录
	private void ShowEndlessRecord(){
		// The record panel belongs to the menu scene's MenuPanelManager, so this only works in the
		// menu.
		EndlessRecordPanelManager endlessRecordPanelMgr = MenuPanelManager.Instance().endlessRecordPanelMgr;
		if(endlessRecordPanelMgr.OnShow()){
			AddPanelToQueue(endlessRecordPanelMgr);
		}
	}
	
	//下一关（ENDLESS PLAY 模式）
	public void OnEndlessNext(){
		// Uses the endless-mode running-data reset instead of InitRunningData. The level rises by
		// one, clamped, so at DIARY_NUM-1 it stays there while fiveDaysCount still increments.
		GameData.Instance().InitRunningData_EndlessMode();
		GameState.Instance().M_SceneState = SceneState.ENDLESS;
		NextScene = survivalSceneName;
		gC.StartLoadingToNextScene();
		isLoading = true;
		endlessPlayLv = Mathf.Clamp((endlessPlayLv+1),1,DiaryManager.DIARY_NUM-1);
		fiveDaysCount ++;
		// Set so that StartEndlessPlay, after this load, does not reload the saved record over the
		// new cycle.
		isOnEndlessNext = true;
		//---flurry log
		Platform.FlurryLogEvent(Platform.LEVEL_ENDLESS_PLAY_LV,endlessPlayLv);
	}
	
	public void OnEndlessNextTipDlg(){
		string content = "A new five-day, new things coming.";
		MainPanelManager.Instance().askDlgMgr.OnShow(content,false,false);	
		MainPanelManager.Instance().askDlgMgr.delegate_OK = OnEndlessNext;	
	}
	#endregion
	
	#region play scene
	
	///<summary>
	/// 下一关（PLAY 模式）
	/// </summary>
	public void OnSurvival(){
		
		// Resets running data and starts loading the survival scene in STORY state. The last
		// played diary's play count is raised before arrival.
		GameData.Instance().InitRunningData();
		GameState.Instance().M_SceneState = SceneState.STORY;
		NextScene = survivalSceneName;
		gC.StartLoadingToNextScene();
		isLoading = true;
		
		//记录当前播放次数
		int diaryId = GameData.Instance().depotData.lastPlayDiaryId;
		// GetDiary's result is used without a null check, so lastPlayDiaryId must name an existing
		// diary.
		Diary diary = diaryMgr.GetDiary(diaryId);
		diary.PlayTimes++;
		Platform.FlurryLogEvent(Platform.LEVEL_PLAY,diaryId);
		// The first-play event is logged only when the count reaches exactly 1.
		if(diary.PlayTimes == 1){
			Platform.FlurryLogEvent(Platform.LEVEL_FIRSTPLAY,diaryId);
		}
		
		Debug.Log(" on Survival id="+diaryId+" playtimes="+diary.PlayTimes);
	}
	
	///<summary>
	/// 开始游戏前检查是否可以开始
	/// </summary>
	public bool CheckSurvivalCanStart(){
		return GameData.Instance().HasSeletedBull;
	}
	
	///<summary>
	/// 重玩
	/// </summary>
	public void OnRestart(){
		if(GameState.Instance().M_SceneState == SceneState.ENDLESS){
			//更新challenge task
			taskMgr.challengeTaskMgr.Init();
			OnEndless();
		}else{
			//更新challenge task
			taskMgr.challengeTaskMgr.Init();
			OnSurvival();
		}
	}
	
	///<summary>
	/// 开始游戏
	/// </summary>	
	public void OnStart(){
		OnRestart();
	}

	void TestLoad(){
		lvMgr.LoadLevel(1);
	}
	#endregion
	
	#region race scene
	public void OnRace(){
		// Loads the scene directly, skipping NextScene, gC, isLoading and SceneState. Nothing here
		// then calls OnFinishLoading for it.
		Application.LoadLevel(raceSceneName);
	}
	#endregion
	
	#region menu scene
	///<summary>
	/// 菜单按钮
	/// </summary>
	public void OnMenu(){
		// The menu goes through the loader like the play modes, so OnFinishLoading later runs
		// OnLoadingFinished_MENUSCENE.
		GameState.Instance().M_SceneState = SceneState.MENUSCENE;
		NextScene = menuSceneName;
		gC.StartLoadingToNextScene();
		isLoading = true;
	}
	
	#endregion
	
	
	///<summary>
	/// 场景加载结束时调用（处理UI）
	/// </summary>
	public void OnFinishLoading(){
		Debug.Log(" ***** on finish loading *****");
		
		// Order: clear the stacks, run the per-state setup, start music, lower isLoading, then set
		// the camera clip planes.
		ClearPanels();
		
		switch(GameState.Instance().M_SceneState){
			case SceneState.ENDLESS:
				OnLoadingFinished_ENDLESS();
				break;
			case SceneState.STORY:
				OnLoadingFinished_STORY();
				break;
			case SceneState.MENUSCENE:
				OnLoadingFinished_MENUSCENE();
				break;
		}
		
		PlayMusic();
		
		// Lowered only after setup and music have run, so back presses stay blocked until then.
		isLoading = false;
		
		// Requires a main camera in the newly loaded scene.
		Camera.mainCamera.nearClipPlane = PerformanceUtil.cam_ClippingPlane_Near;
		Camera.mainCamera.farClipPlane = PerformanceUtil.cam_ClippingPlane_Far;
		Debug.Log(" ***** on finish loading hand over *****");
	}

	/// <summary>
	/// 当ENDLESS场景加载结束
	/// </summary>
	private void OnLoadingFinished_ENDLESS(){
		//playmusic
		Resume(PlayState.PLAY);
		
		// Resume(PLAY) comes first so a scene left while paused starts at time scale 1. The scene
		// UI is set up before the level and tutorial.
		InitPlayScene();
		StartEndlessPlay();
		Tutorial_EndlessMode();
	}
	
	//开始游戏（endless）
	private void StartEndlessPlay(){
		// Loads level endlessPlayLv and starts tasks, then ends the level task, so endless play
		// runs without the story level task.
		int lvId = endlessPlayLv;
        lvMgr.LoadLevel(lvId);
		Instance().taskMgr.StartTask();
        taskMgr.lvTaskMgr.EndLvTask();
		EndlessRecord record = GameData.Instance().depotData.GetEndlessRecord();
		// The saved record is applied only when continuing, not after OnEndlessNext.
		if(record!=null && record.needLoad && !isOnEndlessNext){
			record.Load();
		}
		//更新ui
		PlayPanel.Instance().UpdateUI();		
		//摄像机角度
		Camera.main.GetComponent<CameraSmoothFollow>().SetInitCameraDir();
		// Runs after the level and the optional record are loaded, so the UI and camera reflect
		// them.
		DebuggerUtil.Log(" endless mode : load lv Id="+lvId);
	}
	
	//是否已到达限制lv
	private bool CheckLvEnough(){
		// Compares the next level to the threshold. For example, dataRole.lv 4 gives 5, which
		// passes if PLAYENDLESSLV is 5 or less.
		int lv = GameData.Instance().depotData.dataRole.lv + 1;
		if(lv >= GameData.PLAYENDLESSLV){
			return true;
		}
		// [num2] is replaced with the required level.
		string content = "The mode will be unlocked after Lv[num2].";
		content = content.Replace("[num2]",string.Empty+GameData.PLAYENDLESSLV);
		content = content.Replace("[num1]",lv+string.Empty);
		MainPanelManager.Instance().askDlgMgr.OnShow(content,false);	
		MainPanelManager.Instance().askDlgMgr.delegate_OK = null;
		return false;
	}
	
	/// <summary>
	/// 当STORY场景（PLAY SCENE）加载结束
	/// </summary>
	private void OnLoadingFinished_STORY(){
		
		// Scene UI setup and story level loading follow a Resume(PLAY), matching the endless path.
		Resume(PlayState.PLAY); 
		
		InitPlayScene();
		
		//初始化任务
		StartStoryPlay();
		
		Tutorial_StoryMode();
	}
	

	public void ViewTarget(){
		//决定看boss还是牛棚
		Vector3 startPos = SimulatorWorldController.instance.BPC.transform.position;
		// The start point is 20 above the BPC. For example, BPC y 5 gives 25, but barn y 10 raises
		// it to 30, so the view always starts at least 20 above both.
		startPos.y += 20;
		
		Vector3 barnClampPos = SimulatorWorldController.instance.barnController.transform.position;
		//保持最大
		if(barnClampPos.y+20 > startPos.y){
			startPos.y = barnClampPos.y+20;
		}
		
		SimulatorWorldController.instance.lvTargetViewTracker.StartView(startPos,barnClampPos,20);
	}
	
	private void ViewTargetOver(){
	}
	
	//开始游戏（story）
	private void StartStoryPlay(){
		//载入所要关
		int lastDiaryId = GameData.Instance().depotData.lastPlayDiaryId;
		// The level and task come from the last played diary. The task id, count and time limit
		// all come from that Diary.
		lvMgr.LoadLevel(lastDiaryId);
		
		Diary diary = diaryMgr.GetDiary(lastDiaryId);
		taskMgr.lvTaskMgr.StartLvTask(diary.TaskId,diary.TaskNum);
		SimulatorWorldController.instance.LvLimitedTime = diary.TaskTime;
		// Diary 0, which IsTutorialLv treats as the tutorial level, only hides the challenge
		// panel. Other diaries also run the world controller's story hook and refresh the UI.
		if(lastDiaryId != 0){
			PlayPanel.Instance().cTaskPanelMgr.Hide();
			SimulatorWorldController.instance.OnLoadingFnishied_StoryMode();						
			//update ui
			PlayPanel.Instance().UpdateUI();
			
			//Tutorial:1st diary（barn enemy）
			if(diary.TaskId == 0){
				// Enemy marks are switched on only when the diary's TaskId is 0.
				SimulatorWorldController.instance.lvEditor.SetEnemyMark(true);
			}
		}else{
			PlayPanel.Instance().cTaskPanelMgr.Hide();
		}
		//摄像机角度
		Camera.main.GetComponent<CameraSmoothFollow>().SetInitCameraDir();
	}
	
	private void InitPlayScene(){
		PlayPanel.Instance().InitUIShow();
		MainPanelManager.Instance().ShowTop_CoinGem();
		//检查武器提示
		MainPanelManager.Instance().CheckShowBagTip();
		// Appearance and hide manager setup need SimulatorWorldController.instance. The barn
		// controller is optional and is initialised only if present.
		SimulatorWorldController.instance.BPC.Init_Appearance();
		SimulatorWorldController.instance.InitHideManager();
		//bossinvasion 初始化
		if(SimulatorWorldController.instance.barnController!=null){
			SimulatorWorldController.instance.barnController.Init();
		}
	}
	
	///<summary>
	/// 当MENUSCENE场景加载结束
	/// </summary>
	private void OnLoadingFinished_MENUSCENE(){
		
		// startGameTimes rises only on the first menu arrival of a run. IsFirstStartGame compares
		// it to 1, so it is true only in the run where it first became 1.
		showMenuTimes++;
		
		if(showMenuTimes == 1){
			GameData.Instance().permanentData.startGameTimes++;
		}
		
		Resume(PlayState.PLAY);
		
		// Order matters. CheckOnLine may open the daily bonus, and ShowLimitedTime and
		// Tutorial_MenuScene both check dailyBonusPanelMgr.Showing, so they must come after it.
		MainPanelManager.Instance().HideTop();
		
		CheckOnLine();
        FirstShowMenu_StartGame();
		OnUpdate_LimitedTimeUI();
		
		Tutorial_MenuScene();
		
		
		
		UpdateBuyBullUI();
		
		//Show LimitedTime
		ShowLimitedTime();
		
		//每天任务获得的完成系统奖励
		CheckDailyTask();
		
		//菜单面板UI更新
		UpdateMenuPanelUI();
	}
	
	//每天任务获得的完成系统奖励
	private void CheckDailyTask(){
		if(backpackMgr.IsAllWeaponUpgrade()){
		}
		// Each menu arrival reports progress (0, 1) to the daily task manager.
		Instance().taskMgr.dailyTaskMgr.CheckTaskProgress(0,1);
	}
	
	private void UpdateMenuPanelUI(){
		MenuPanelManager mMenuPanelMgr = MenuPanelManager.Instance();
		if(mMenuPanelMgr != null){
			mMenuPanelMgr.UpdateUI();
		}
	}
	
	private void ShowLimitedTime(){
		// The limited-time panel opens by itself at most once. The setting flag is set right after
		// it opens.
		if( PreConditionShowLimited() &&
			!GameData.Instance().settingData.isTipLimitedTime){
			OnLimitedTimeShow();
			GameData.Instance().settingData.isTipLimitedTime = true;
		}
	}
	
	private bool PreConditionShowLimited(){
		bool isShowingDailBonus = dailyBonusPanelMgr.Showing;
		bool isTutorialing = TutorialPanelManager.Instance().IsTutorialing;
		int level = GameData.Instance().CurLv;
		// Requires level 3 or higher, a valid limited offer, no daily bonus on screen and no
		// tutorial running.
		return level>=3 && GameData.Instance().IsLimitedValid() && !isShowingDailBonus && !isTutorialing;
	}
	
	//更新买牛UI
	private void UpdateBuyBullUI(){
		// The buy-bull button appears only after both tutorials are finished and on devices that
		// are not the lowest tier.
		if(GameData.Instance().settingData.tutorial_Play_Over &&
			GameData.Instance().settingData.tutorial_BuyBullOver &&
			!PerformanceUtil.IsWorstConfigure){
			//把买牛按钮显示出来
			MenuPanelManager.Instance().ShowBuyBullSelectBtn();
			ShowBullManager.Instance().IsValidate = true;
		}		
	}
	
	//处理每日
	private void HandleNewDay(){
		//新一天登录
		if(!IsFirstStartGame()){
			// The bonus panel is skipped on the very first launch, but the daily task record is
			// refreshed on every new day.
			ShowDailyBonus();
		}
		taskMgr.dailyTaskMgr.InitRecord();//刷新每日任务
	}
	
	///<summary>
	///限时相关
	///处理第一次进菜单
	///</summary>	
	private void CheckLimitedTime(){
		PermanentData dataP = GameData.Instance().permanentData;
		// The first launch starts a window of MAX_LIMITEDTIME seconds from now.
		if(IsFirstStartGame()){
			dataP.endTimeLimitedTime = MathUtil.GetCurSecondTime() + GameData.MAX_LIMITEDTIME;
			dataP.isOverLimitedTime = false;
		}else{
				long leftTime = dataP.endTimeLimitedTime - MathUtil.GetCurSecondTime(); 
				// An expired window is marked over and the label refreshed once.
				if(leftTime <= 0){
					dataP.isOverLimitedTime = true;
					OnUpdate_LimitedTimeUI();
				}else if(leftTime > GameData.MAX_LIMITEDTIME){
					// When the stored end lies further ahead than the maximum window, it is
					// rebuilt from the saved remaining seconds. For example, 100 saved seconds
					// gives an end of now+100.
					dataP.endTimeLimitedTime = MathUtil.GetCurSecondTime() + dataP.leftTimeLimitedTime;
				}
		}
	}
	
	///<summary>
	/// 是否第一次进菜单
	/// </summary>
	public bool IsFirstShowMenu(){
		// True only during the first menu arrival of this run.
		return showMenuTimes == 1;
	}
	
	///<summary>
	/// 是否第一次启动
	/// </summary>
	public bool IsFirstStartGame(){
		// Reads the persisted launch counter that OnLoadingFinished_MENUSCENE raises.
		return GameData.Instance().permanentData.startGameTimes == 1;
	}
	
	///<summary>
	/// 初进菜单，开始游戏
	/// </summary>
	private void FirstShowMenu_StartGame(){
		// Everything below runs once per run, on the first menu arrival.
		if(!IsFirstShowMenu()){
			return ;
		}
		CheckLimitedTime();
		
		Platform.ShowFullScreenSmall();
		Platform.cancleAllNotification();
		
		// On the first launch on a lowest-tier device, background music is switched off.
		if(GameData.Instance().permanentData.startGameTimes == 1 && //第一次启动
			PerformanceUtil.IsWorstConfigure){ //低端机
				GameData.Instance().settingData.musicOn = false; //关闭背景音乐
		}
		
		DebuggerUtil.Log(" show menu Times="+showMenuTimes+" daily rewarded=" + GameData.Instance().permanentData.isDailyBonused);
	}
	
	///<summary>
	/// 检查是否online
	/// </summary>
	public void CheckOnLine(){
		// The online state is reset first and marked online only when Platform confirms it.
		// Platform's online time, converted from seconds to ticks, goes to Online.
		GameData.Instance().permanentData.InitOnline();
		
		bool isOnline = Platform.IsOnline();
		long onlineTicks = MathUtil.GetTicksBySecond(Platform.GetOnlineTime());
		//Default is offline,除非接口确认其在线
		if(isOnline){
			GameData.Instance().permanentData.Online(onlineTicks);
			Debug.Log(" ******** unity online time=" + onlineTicks);
		}
		
		//新一天
		if(GameData.Instance().permanentData.isNewDay){
			// isNewDay is read after the online update, and HandleNewDay runs only when it is set.
			HandleNewDay();//新一天处理
		}
	}
	#region update
	
	///<summary>
	/// 更新UI
	/// </summary>
	private void Update_UI(){
		// DynamicBonusEffect and the delay events advance here, so delayed tutorial steps depend
		// on Update being called.
		DynamicBonusEffect.Instance().Update();
		delayEventMgr.Update();
	}
	
	private void Update_Mgr(){
		lvMgr.Update();
	}
	
	/// <summary>
	/// Must be called once per frame by the owner. Nothing in this class schedules it.
	/// </summary>
	public void Update(){
		
		Update_UI();
		
		Update_Mgr();
		
		Update_LimitedTime();
	}
	
	///<summary>
	///限时倒数
	/// </summary>
	private void Update_LimitedTime(){
		// Counts down only in the menu scene and only after the first arrival there, and stops
		// once isOverLimitedTime is set.
		if(GameState.Instance().M_SceneState == SceneState.MENUSCENE && showMenuTimes > 0){
			PermanentData dataP = GameData.Instance().permanentData;
			if(dataP == null){
				return;
			}
			if(dataP.isOverLimitedTime){
				return;
			}
			dataP.leftTimeLimitedTime = dataP.endTimeLimitedTime - MathUtil.GetCurSecondTime(); 
			// The remaining seconds clamp to 0 and the over flag is set, so this branch runs once.
			if(dataP.leftTimeLimitedTime <= 0){
				dataP.leftTimeLimitedTime = 0;
				dataP.isOverLimitedTime = true;
				Debug.Log(" limited time over ");
				OnUpdate_LimitedTimeUI();
			}
			Update_LimitedTimeUI();
		}
	}
	
	/// <summary>
	/// Created lazily on first use, with its OnTime handler attached once, so the label refreshes
	/// through OnTime instead of every frame.
	/// </summary>
	MTime limitedTime_Timer;
	private void Update_LimitedTimeUI(){
		//控制更新频率
		if(limitedTime_Timer == null){
			limitedTime_Timer = new MTime(1f,true);
			limitedTime_Timer.Restart(true);
			limitedTime_Timer.OnTime += new MTime.OnTimeDelegate(OnUpdate_LimitedTimeUI);
		}
		limitedTime_Timer.Update();
	}
	
	private void OnUpdate_LimitedTimeUI(){
		// Formats the stored remaining seconds and pushes the same string to the menu label and
		// the limited-time panel.
		string leftTimeString = MathUtil.GetTimeString_hms(GameData.Instance().permanentData.leftTimeLimitedTime);
		MenuPanelManager.Instance().UpdateUI_LimitedTime(leftTimeString);
		limitedTimePanelMgr.UpdateUI_LeftTime(leftTimeString);
	}

	#endregion
	
	public void Pause(){
		// Setting timeScale to 0 freezes scaled time as well as setting the flag.
		// Pause_NoScaleTime sets only the flag.
		Time.timeScale = 0;
		GameState.Instance().M_PlayState = PlayState.PAUSE;
	}
	
	public void Pause_NoScaleTime(){
		GameState.Instance().M_PlayState = PlayState.PAUSE;
	}
	
	public void Resume(){
		Resume(PlayState.PLAY);
	}
	
	public void Resume(PlayState state){
		// Each Resume call resets timeScale to 1, even after Pause_NoScaleTime.
		Time.timeScale = 1;
		GameState.Instance().M_PlayState = state;
	}
	
	public bool IsPause(){
		return GameState.Instance().M_PlayState == PlayState.PAUSE;
	}
	//获取当前游戏关id
	public int GetPlayLv(){
		// Returns 0 in the menu or any other state, the endless level in ENDLESS, and
		// GameData.CurLv in STORY.
		int id = 0;
		SceneState state = GameState.Instance().M_SceneState;
		switch(state){
		case SceneState.ENDLESS:
			id = endlessPlayLv;
			break;
		case SceneState.MENUSCENE:
			//nothing
			break;
		case SceneState.STORY:
			id = GameData.Instance().CurLv;
			break;
		}
		return id;
	}		
	
	//游戏结束
	public void OnGameResult(GameResultState state,int failType){
		// Shows the result panel and then a full-screen view through Platform.
		SimulatorWorldController.instance.victoryPanelMgr.OnShow(state,failType);
		Platform.ShowFeatureView();//全屏游戏
	}
	
	public void OnEndlessGameResult(){
		SimulatorWorldController.instance.endlessResultPanelMgr.OnShow();
		Platform.ShowFeatureView();//全屏游戏
	}
	
	#region sound and music
	public void PlayBtnSound(){
		SoundManager.Instance().PlaySound2D(SoundName.Cozy_Fire_BigButton_Click,1);//按钮声
	}
	
	public void PlayMusic(){
		switch(GameState.Instance().M_SceneState){
			case SceneState.ENDLESS:
			case SceneState.STORY:
				// Both play modes use the world controller's music manager. The menu looks for its
				// manager under the main camera.
				SimulatorWorldController.instance.playSceneMusicMgr.PlayMusic();
				break;
			case SceneState.MENUSCENE:
				Camera.mainCamera.GetComponentInChildren<MenuSceneMusicManager>().PlayMusic();
				break;
		}
	}
	
	public void ResumeMusic(){
		switch(GameState.Instance().M_SceneState){
			case SceneState.ENDLESS:
			case SceneState.STORY:
				SimulatorWorldController.instance.playSceneMusicMgr.ResumeMusic();
				break;
			case SceneState.MENUSCENE:
				Camera.mainCamera.GetComponentInChildren<MenuSceneMusicManager>().ResumeMusic();
				break;
		}		
	}
	
	public void PauseMusic(){
		switch(GameState.Instance().M_SceneState){
			case SceneState.ENDLESS:
			case SceneState.STORY:
				SimulatorWorldController.instance.playSceneMusicMgr.PauseMusic();
				break;
			case SceneState.MENUSCENE:
				Camera.mainCamera.GetComponentInChildren<MenuSceneMusicManager>().PauseMusic();
				break;
		}
	}	
	#endregion
	#region free pool
	void FreePool(){
		delayEventMgr.Init();
		DelayEvent.Instance().pools.FreeAll();
		PlaySoundData.Instance().pools.FreeAll();
	}
	#endregion
	
	#region 临时方案，游戏中断次数控制
	//以游戏中断间隔时间进行计数
	int maxGameInterruptTimes = 2;
	/// <summary>
	/// Short interruptions, under 60 seconds, are counted, and the second one triggers the
	/// full-screen view. A longer one triggers it at once.
	/// </summary>
	int gameInterruptTime = 60;
	//menuscene接口调用
	public bool GameInterrupt(int time){
		//time是秒数
		bool isValidate = false;
		if(time < gameInterruptTime){
			PermanentData pData = GameData.Instance().permanentData;
			// The count persists in permanentData. For example, two 30-second interruptions give
			// counts 1 then 2, and the second returns true.
			if(++pData.gameInterruptTimes >= maxGameInterruptTimes){
				isValidate = true;
			}
		}else{
			isValidate = true;
		}
		
		// Showing the view resets the counter, so the next short interruption starts again from 1.
		if(isValidate){
			//调用
			GameData.Instance().permanentData.gameInterruptTimes = 0;
			Platform.ShowFullScreenSmall();
			Debug.Log(" Game interrupt : show full screen ");
		}
		
		return isValidate;
	}
	
	//游戏外中断
	public void GameInterrupt(){
		// Outside interruptions add to the same counter without showing anything.
		GameData.Instance().permanentData.gameInterruptTimes++;
	}
	
	#endregion
	//-----------tutorial start-------
	#region lvTask tutorial
	///<summary>
	/// 是否可用教程的关
	/// </summary>
	public bool IsTutorialLv(){
		// A tutorial level is STORY state with diary 0 as the last played.
		if(GameState.Instance().M_SceneState != SceneState.STORY){
			return false;
		}
		int lastDiary = GameData.Instance().depotData.lastPlayDiaryId;
		if(lastDiary != 0){
			return false;
		}
		return true;
	}
	
	///<summary>
	/// 拖动屏幕教程
	/// </summary>
	public void OnDrageScreen(){
		if(!IsTutorialLv()){
			return ;
		}
		// Each play-tutorial hook advances TutorialPanelManager with its own step argument, only
		// on the tutorial level.
		TutorialPanelManager.Instance().OnTutorialPlay_NextStep(1);	
	}
	
	///<summary>
	/// 摇杆移动教程
	/// </summary>
	public void OnJoystickOver(){
		if(!IsTutorialLv()){
			return ;
		}
		//摇杆移动完成
		TutorialPanelManager.Instance().OnTutorialPlay_NextStep(2);	
	}
	
	///<summary>
	/// 吃完食物后显示carrot
	/// </summary>
	public void OnEatFoodOver(){
		if(!IsTutorialLv()){
			return ;
		}
		//拾起武器
		DelayEvent evt = DelayEvent.Instance().pools.Obtain();
		evt.delayTime = 2;
		evt.OnDelay = OnEatFoodOverDealy;
		delayEventMgr.AddDelayEvent(evt);
	}
	
	private void OnEatFoodOverDealy(){
		//拾起武器
		TutorialPanelManager.Instance().OnTutorialPlay_NextStep(4,7);
	}
	
	///<summary>
	/// 帮助步骤完成（uodate base hp位置）
	/// </summary>
	public void Tutorial_OnHelpStepOver(){
		if(!IsTutorialLv()){
			return ;
		}
		TutorialPanelManager.Instance().OnTutorialPlay_NextStep(0);	
	}

	///<summary>
	/// 跳跃教程完毕
	/// </summary>
	public void Tutorial_OnJumpStepOver(){
		if(!IsTutorialLv()){
			return ;
		}
	}
	
	///<summary>
	/// 舌头教程完毕
	/// </summary>
	public void Tutorial_OnTongueStepOver(){
		if(!IsTutorialLv()){
			return ;
		}
	}
	
	///<summary>
	/// 点击攻击按钮
	/// </summary>
	public void Tutorail_OnAttackBtnOver(){
		if(!IsTutorialLv()){
			return ;
		}
	}
	
	///<summary>
	/// 杀死敌人，结束本教程
	/// </summary>
	public void Tutorial_OnKillEnemy(){
		if(!IsTutorialLv()){
			return ;
		}
		TutorialPanelManager.Instance().OnTutorialPlay_NextStep(6);
	}
	
	///<summary>
	/// 任务完成
	/// </summary>
	public void Tutorial_OnTaskCompeltedStepOver(){
		if(!IsTutorialLv()){
			return ;
		}
		TutorialPanelManager.Instance().OnTutorialPlay_NextStep(8);	
	}
	
	public void Tutorial_OnTaskCompeltedStepOver_Dealy(){
		// Same step as Tutorial_OnTaskCompeltedStepOver but without the tutorial-level check.
		TutorialPanelManager.Instance().OnTutorialPlay_NextStep(8);
	}

	#endregion
	
	#region weapon tutorial
	
	///<summary>
	/// pickup over
	/// </summary>
	public void Tutorial_OnPickUpOver(){
		Debug.Log("*****  pick up over ");
		
		// The weapon tutorial starts only outside the tutorial level and only while it is
		// unfinished, weapon 0 is not owned and the game is not over.
		if(IsTutorialLv()){
			return ;			
		}
		
		if(GameData.Instance().settingData.tutorial_Weapon_Over){
			return ;
		}
		if(GameData.Instance().depotData.GetData_Weapon(0).own){//如果已拥有了，则不教学
			return ;
		}
		if(GameData.Instance().gRunningData.gameOver){
			return ;
		}
		TutorialPanelManager.Instance().Start_WeaponTutorial();
	}
	
	///<summary>
	/// 包包教程
	/// </summary>
	public void Tutorial_OnBagStepOver(){
		if(IsTutorialLv()){
			return ;			
		}
		
		// Each weapon hook advances only while the weapon tutorial is unfinished and outside the
		// tutorial level.
		if(!GameData.Instance().settingData.tutorial_Weapon_Over){
			//点击背包图标
			TutorialPanelManager.Instance().OnWeaponTutorial_NextStep(1);
		}
	}
	
	public void Tutorial_OnComposeWeaponStepOver(){
		if(IsTutorialLv()){
			return ;			
		}
		
		if(!GameData.Instance().settingData.tutorial_Weapon_Over){
			//合成武器组件
			TutorialPanelManager.Instance().OnWeaponTutorial_NextStep(2);
		}
	}
	
	public void Tutorial_OnEquipWeaponStepOver(){
		if(IsTutorialLv()){
			return ;			
		}
		
		if(!GameData.Instance().settingData.tutorial_Weapon_Over){
			//装备武器组件
			TutorialPanelManager.Instance().OnWeaponTutorial_NextStep(3);
		}
	}
	
	public void Tutorial_Weapon_UI_Region(){
		if(IsTutorialLv()){
			return ;			
		}
		
		// Repositions the compose-weapon hint under the same guard as the other weapon hooks.
		if(!GameData.Instance().settingData.tutorial_Weapon_Over){
			//武器提示位置--会自动判断完成
			TutorialPanelManager.Instance().Update_ComposeWeapon_Region();
		}
	}
	
	///<summary>
	/// 使用教程
	/// </summary>
	public void Tutorial_OnUseWeaponStepOver(){
		if(IsTutorialLv()){
			return ;			
		}
		
		if(!GameData.Instance().settingData.tutorial_Weapon_Over){
			TutorialPanelManager.Instance().End_WeaponTutorial();
		}
	}
	#endregion
	
	#region Hamburger tutorial
	///<summary>
	/// 汉堡包教程
	/// </summary>
	public void Tutorial_Hamburger(){
		if(IsTutorialLv()){
			return ;			
		}
		
		// Starts only when the hamburger tutorial is unfinished and hpPercent is below 0.3, for
		// example at 0.25.
		if(!GameData.Instance().settingData.tutorial_Hamburger_Over &&
			GameData.Instance().gRunningData.hpPercent < 0.3f){
			TutorialPanelManager.Instance().Start_HamburgerTutorial();
		}
	}
	
	///<summary>
	/// 吃汉堡后
	/// </summary>
	public void Tutorial_EatHamburgerStepOver(){
		//如果吃完完结教程
		if(!GameData.Instance().settingData.tutorial_Hamburger_Over){
			// Ends the tutorial only if it is still marked unfinished, whether or not it is on the
			// tutorial level.
			TutorialPanelManager.Instance().End_HamburgerTutorial();
		}
	}
	#endregion
	
	#region day tutorial
	public void Tutoiral_Day(){
		if(GameData.Instance().settingData.tutorial_Day_Over){
			return ;
		}
		// Starts only outside the tutorial level, after its done flag has been checked.
		if(!IsTutorialLv()){
			TutorialPanelManager.Instance().Start_DayTutorial();
		}
	}
	#endregion
	
	#region BuyBull tutorial
	///<summary>
	/// 买牛教程
	/// </summary>
	public void Tutorial_BuyBullStepOver(){
		//买牛教程end
		if(GameData.Instance().settingData.tutorial_BuyBullOver){
			return ;
		}
		TutorialPanelManager.Instance().End_BuyBullTutorial();
	}
	#endregion
	
	#region Reload weapon
	///<summary>
	/// 弹药教程
	/// </summary>
	public void Tutorial_ReloadWeapon(int weaponId){
		// Each reload hook does nothing once tutorial_ReloadWeapon_Over is set.
		if(GameData.Instance().settingData.tutorial_ReloadWeapon_Over){
			return ;
		}
		TutorialPanelManager.Instance().Start_ReloadTutorial(weaponId);
	}
	
	///<summary>
	/// 弹药教程位置--会自动判断结束
	/// </summary>
	public void Tutorial_ReloadWeapon_UI_Update(){
		if(GameData.Instance().settingData.tutorial_ReloadWeapon_Over){
			return ;
		}
		TutorialPanelManager.Instance().Update_ReloadTip_Region();
	}
	
	///<summary>
	/// 弹药完成
	/// </summary>
	public void Tutorial_ReloadWeaponStepOver(){
		if(GameData.Instance().settingData.tutorial_ReloadWeapon_Over){
			return ;
		}
		TutorialPanelManager.Instance().End_ReloadTutorial();
	}
	#endregion
	
	///<summary>
	/// Story Mode 教程
	/// </summary>
	public void Tutorial_StoryMode(){
		// The tutorial panel is reset on every story load, before the done flag and tutorial level
		// are checked.
		TutorialPanelManager.Instance().Init();
		if(GameData.Instance().settingData.tutorial_LvTask_Over){
			return ;
		}
		if(!IsTutorialLv()){
			TutorialPanelManager.Instance().Start_LvTaskTutorial();
		}
	}
	
	///<summary>
	/// Endless模式教程
	/// </summary>
	public void Tutorial_EndlessMode(){
		TutorialPanelManager.Instance().Init();
		Tutoiral_Day();
	}
	
	///<summary>
	/// menuscene模式
	/// </summary>
	public void Tutorial_MenuScene(){
		//passed play story
		if(!GameData.Instance().settingData.tutorial_Play_Over ||
			GameData.Instance().settingData.tutorial_BuyBullOver){
			// Continues only when the play tutorial is done and the buy-bull tutorial is not.
			return ;
		}
		//if showing dailybonus panel, return
		if( dailyBonusPanelMgr.Showing ){
			// Waits while the daily bonus panel is open, so the check is repeated on a later menu
			// arrival.
			return ;
		}
		//buy bull
		if(!PerformanceUtil.IsWorstConfigure){
			// The same device gate and button setup as UpdateBuyBullUI, plus starting the tutorial
			// itself.
			TutorialPanelManager.Instance().Start_BuyBullTutorial();
			MenuPanelManager.Instance().ShowBuyBullSelectBtn();
			ShowBullManager.Instance().IsValidate = true;
		}
	}
	//-----------tutorial end-------
	
	///<summary>
	/// 更新汉堡包ui
	/// </summary>
	public void UpdateUI_Hamburg(){
		// The play panel is refreshed only in the two play states, so calls made from the menu do
		// nothing.
		if(GameState.Instance().M_SceneState == SceneState.ENDLESS ||
			GameState.Instance().M_SceneState == SceneState.STORY){
			PlayPanel.Instance().UpdateUI_Btn();
		}
	}
}
