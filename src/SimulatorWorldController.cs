/*
 * Runs a play scene. Awake registers the static instance, gathers the player's controller and
 * joystick, builds the interaction and delayed-event managers and both timers, then loads game
 * data and level resources. Each frame, unless paused or loading, it drives either endless mode (a
 * day cycle with rewards) or story mode (a level time limit), plus shared hunger, health and death
 * checks. Death leads to a gem-priced revive offer, and declining ends the run as an endless
 * result or a story failure. UI buttons call the public On... handlers, which forward to the
 * player controller and tutorial steps. The gameOver flag in GameData's running data gates most of
 * these updates.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimulatorWorldController : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake; methods here also reach members through it, such as instance.BPC and
    /// instance.InfPanelManager.
    /// </summary>
    public static SimulatorWorldController instance;
    public static PlayerSetting playerSetting;
	public GameObject player;
	
	BullPlayer bullPlayer;
	BullPlayerController bullPlayerController;
	
	public BarnController barnController;

    //JoyStick
    JoystickHandler joystickHandler;

    public BasketballFrame BasketballFrame;
    //场景控制器
	InteractHandlerMananger interactHandlerManager;

    //信息面板
    public GameObject InfPanel;
    S_InfPanelManager infPanelManager;

    //存储面板
    [System.NonSerialized]
    public BackpackPanelManager backpackPanelManager;

    public LvEditor lvEditor;
    [System.NonSerialized]
    public HideManager hideManager;

    public PausePanelManager pausePanelMgr;
    public S_VictoryPanelManager victoryPanelMgr;
    public EndlessResultManagerPanel endlessResultPanelMgr;
    public PlaySceneMusicManager playSceneMusicMgr;
    public HelpPanelManager helpPanelMgr;

    DelayEventManager sceneDelayEventMgr;

    public UnityEngine.Transform UIRoot3DTf;

    public LvTaskPanelManager lvTaskPanelMgr;

    public LvTargetViewTracker lvTargetViewTracker;

	#region 公共属性

    public BullPlayer BullPlayer
    {
        get {return bullPlayer;}
        set { bullPlayer = value; }
    }

    public BullPlayerController BPC
    {
        get { return bullPlayerController; }
        set { bullPlayerController = value; }
    }
    public InteractHandlerMananger IHM{
		get{return interactHandlerManager;}
	}
	
	public S_InfPanelManager InfPanelManager{
		get{return infPanelManager;}
	}
	
	public DelayEventManager SceneDelayEventMgr{
		get{return sceneDelayEventMgr;}
	}
	#endregion
	#region 初始化
	
	/// <summary>
	/// Each manager is created only once, but Init runs on it every call. InfPanel must carry an
	/// S_InfPanelManager.
	/// </summary>
	private void Init()
	{
        if (interactHandlerManager == null)
        {
            interactHandlerManager = new InteractHandlerMananger(this);
        }
		interactHandlerManager.Init();
		
		if(sceneDelayEventMgr == null)
		{
			sceneDelayEventMgr = new DelayEventManager();
		}
		sceneDelayEventMgr.Init();
		
		infPanelManager =InfPanel.GetComponent<S_InfPanelManager>();
		infPanelManager.Init();
		
		hideManager = gameObject.GetComponent<HideManager>();
		
		InitEndlessTimer();
		InitStoryTimer();
	}

    private void LoadData()
    {
        GameData.Load();
        ResourceMgr.Instance().LoadDynamicResource();
    }

    private void LoadPrefabe()
    {
        LvResourceMgr.Load();
    }
	
	/// <summary>
	/// Create runs first so the player controller and BullPlayer exist before the managers are set
	/// up. Data and level resources load last.
	/// </summary>
	private void Awake()
	{
        Debug.Log("simulate world controller awake");
        instance = this;
		Create();
		Init();

        LoadData();
        LoadPrefabe();
        Debug.Log(" end simulate world controller awake");
	}

    private void Start()
    {

    }
	
    #endregion
	
	void Update()
	{
		// While paused or loading, nothing advances, including hunger and both timers. Scenes
		// other than ENDLESS and STORY do nothing here.
		if(GameState.Instance().M_PlayState == PlayState.PAUSE || GameInstance.Instance().IsLoading)
        {
			return;
		}
		
		switch(GameState.Instance().M_SceneState)
		{
            case SceneState.ENDLESS:
                Update_EndlessMode();
                break;
        case SceneState.STORY:
				Update_StoryMode();
				break;
		}
	}
	
	/// <summary>
	/// Created once and restarted with Restart(false) on every Init call. Its OnTime handler is
	/// empty, so ticking it has no effect here.
	/// </summary>
	MTime endlessModeTimer;
	void InitEndlessTimer()
	{
		if(endlessModeTimer == null)
		{
			endlessModeTimer = new MTime(60);
			endlessModeTimer.OnTime +=OnEndlessModeTime;
			endlessModeTimer.Init();
		}
		endlessModeTimer.Restart(false);
	}
	void OnEndlessModeTime(){
		
	}
	
	/// <summary>
	/// Runs the timers and delayed events before the player. Day time, hunger and health then
	/// update, and the death check runs last so it sees this frame's health.
	/// </summary>
	void Update_EndlessMode()
	{
		endlessModeTimer.Update();
		sceneDelayEventMgr.Update();
		bullPlayer.Update();
		UpdatePlayDayTime();
		UpdateHpAndHunger();
		CheckDie();
	}

    /// <summary>
    /// Subtracts one day's length rather than resetting, so leftover time carries into the next
    /// day. For example, if OneDayTime is 60 and playDayTime reached 60.02, the new day starts at
    /// 0.02. In endless mode, the reward dialog is queued with delay 1 on the game-wide delay
    /// manager, not on sceneDelayEventMgr.
    /// </summary>
    private void OnNewDay()
    {
        IHM.OnInteract(string.Empty, InteractAction.NEWDAY);


        GameInstance.Instance().AchMgr.CheckNewUnlock(11, 1);


        GameData.Instance().gRunningData.dayTimes++;


        GameState gameState = GameState.Instance();
        if (gameState.M_SceneState == SceneState.ENDLESS)
        {
            DelayEvent dEvent = DelayEvent.Instance().pools.Obtain();
            dEvent.delayTime = 1;
            dEvent.OnDelay = OnNewDayDelay;
            GameInstance.Instance().DelayEventMgr.AddDelayEvent(dEvent);
        }
        GameData.Instance().gRunningData.playDayTime -= GameData.OneDayTime;
    }
    /// <summary>
    /// 寻找下一个天的提示
    /// </summary>
    private void OnNewDayDelay()
    {
        // The reward is based on GameInstance's EndlessPlayDay, not on dayTimes directly.
        int playDayTime = GameInstance.Instance().EndlessPlayDay;
        ShowNewDayReward(playDayTime);
    }

    /// <summary>
    /// 显示新的一天的奖励
    /// </summary>
    private void ShowNewDayReward(int dayTime)
    {
        GameInstance.Instance().Pause();
        string iconPath;
        int num = 0;

        // Rewards cycle every 5 days: mod 0 and 2 give gems, and mod 1, 3 and 4 give coins. For
        // example, day 7 gives mod 2 and level 1, so gems = 1 * 2 + 1 = 3. Day 10 gives 4 gems.
        // Day 3 gives (int)(3 * 100 * (0 * 0.05 + 1)) = 300 coins. Each further block of 5 days
        // adds 5% to coins.
        int mod = dayTime % 5;
        int level = dayTime / 5;

        if (mod == 0 || mod == 2)
        {
            iconPath = "gem_icon";
            num = mod== 0 ? level * 2 : level * 2 + 1 ;
            GameData.Instance().permanentData.AddGemNum(num);
            GameData.Instance().gRunningData.getGemInEndless += num;
        }
        else
        {
            iconPath = "Coins_icon";
            num = (int)(mod * 100 * (dayTime / 5 * 0.05f + 1f));
            GameData.Instance().permanentData.AddCoinNum(num);
            
           
            GameData.Instance().gRunningData.getCoinInEndless += num;
        }
        List<RewardDlgData> datas = new List<RewardDlgData>();
        RewardDlgData data = RewardDlgData.Instance().pool.Obtain();
        data.name = iconPath;
        data.num = num;
        datas.Add(data);

        MainPanelManager.Instance().rewardDlgMgr.StartShowRewardData(datas, "New day's gift!");
        MainPanelManager.Instance().rewardDlgMgr.OnFinished = OnShowNewDayRewardFinished;
       

        // Days with mod 2, 4 or 0 also call GameInterrupt, on top of the pause already applied
        // above.
        if (mod == 2 || mod == 4 || mod == 0 )
        {
            GameInstance.Instance().GameInterrupt(60);
        }
    }

    /// <summary>
    /// The game stays paused from ShowNewDayReward. On the final level day, the next-tip dialog
    /// opens instead of resuming.
    /// </summary>
    private void OnShowNewDayRewardFinished()
    {
        if (GameData.Instance().gRunningData.dayTimes == GameData.LevelDayTimes)
        {
            GameInstance.Instance().OnEndlessNextTipDlg();
        }
        else
        {
            GameInstance.Instance().Resume();
        }
    }

    private void UpdatePlayDayTime()
    {
        if (GameData.Instance().gRunningData.gameOver)
            return;

        // The day clock stops once dayTimes reaches LevelDayTimes, but the day labels keep
        // refreshing every frame.
        if (GameData.Instance().gRunningData.dayTimes != GameData.LevelDayTimes)
            GameData.Instance().gRunningData.playDayTime += Time.deltaTime;

        // At most one new day can start per frame, because OnNewDay subtracts exactly one day's
        // length.
        float leftTime = GameData.OneDayTime - GameData.Instance().gRunningData.playDayTime;
        if (leftTime <= 0f)
        {
            OnNewDay();
        }

        PlayPanel.Instance().UpdateUI_DayTimes(GameData.Instance().gRunningData.dayTimes);
        PlayPanel.Instance().UpdateDayUI_TimesProgress(GameData.Instance().gRunningData.GetOneDayPlayPrecent());
    }
	
	/// <summary>
	/// Same as the endless update but without the endless timer and day cycle. Level time is
	/// counted instead.
	/// </summary>
	void Update_StoryMode()
	{
        sceneDelayEventMgr.Update();
		bullPlayer.Update();
		UpdatePlayTime();
		UpdateHpAndHunger();
		CheckDie();

        
	}
    /// <summary>
    /// Defaults to 5 until set through LvLimitedTime. It is compared with playTime, which grows by
    /// Time.deltaTime.
    /// </summary>
    int lvLimitedTime = 5;
    public int LvLimitedTime
    {
        get { return lvLimitedTime; }
        set { lvLimitedTime = value; }
    }
    /// <summary>
    /// While less time than this remains, each one-step tick of the story timer plays a warning
    /// sound.
    /// </summary>
    float timeTipTime = 30;
    /// <summary>
    /// Tutorial levels and finished runs have no time limit. Remaining time is recomputed from
    /// scratch each frame: with lvLimitedTime 300 and playTime 299.99, 0.01 remains.
    /// </summary>
    public void UpdatePlayTime()
	{
		if(GameData.Instance().gRunningData.gameOver || GameInstance.Instance().IsTutorialLv())
			return;
        storyMode_LimitedTime_Timer.Update();
      
        GRunningData gRunningData = GameData.Instance().gRunningData;
        gRunningData.playTime +=Time.deltaTime;
        gRunningData.playLeftTime = lvLimitedTime - gRunningData.playTime;

        // Setting gameOver makes this run once. Running out of time ends the level through
        // ShowVictory, the same path as OnVictory, after a delay of 2.
        if (gRunningData.playLeftTime <= 0)
        {
            OnTimeOut();
            GameData.Instance().gRunningData.gameOver = true;
        }
	}

    private void OnTimeOut()
    {
       
        IHM.OnInteract(string.Empty, InteractAction.COMPLETED_TASK);
        OnTimeOutDelay(2.0f);
         storyMode_LimitedTime_Timer.Pause();
    }

    private void OnTimeOutDelay(float delayTime)
    {
        DelayEvent dEvent = DelayEvent.Instance().pools.Obtain();
        dEvent.delayTime = delayTime;
        dEvent.OnDelay = ShowVictory;
        GameInstance.Instance().DelayEventMgr.AddDelayEvent(dEvent);
    }

    /// <summary>
    /// Ticks with 1. Each tick refreshes the time label and task UI, and the timer is paused when
    /// time runs out.
    /// </summary>
    MTime storyMode_LimitedTime_Timer;
    void InitStoryTimer()
    {
        if (storyMode_LimitedTime_Timer == null)
        {
            storyMode_LimitedTime_Timer = new MTime(1);
            storyMode_LimitedTime_Timer.OnTime += OnStoryMode_LimitedTime;
            storyMode_LimitedTime_Timer.Init();
        }
        storyMode_LimitedTime_Timer.Restart(false);
    }
    /// <summary>
    /// Remaining time is clamped at 0 before it is formatted, so the label never shows a negative
    /// value.
    /// </summary>
    void OnStoryMode_LimitedTime()
    {

        float time = lvLimitedTime - GameData.Instance().gRunningData.playTime;
        if (time < 0)
            time = 0;

        if (time < timeTipTime)
        {
            SoundManager.Instance().PlaySound2D(22,1);
            Debug.Log(" left time tip ....");
        }

        string timeStr = MathUtil.GetTimeString_ms(time);
        PlayPanel.Instance().UpdateUI_TimeLabel(timeStr);
        
        PlayPanel.Instance().UpdateUI_Task();

        
    }

    void UpdateTaskTimeLabel()
    {
        OnStoryMode_LimitedTime();
    }
	
	/// <summary>
	/// Refreshes the time label immediately instead of waiting for the first tick, shows the task
	/// panel, then runs the story-mode tutorial once the panel finishes showing.
	/// </summary>
	public void OnLoadingFnishied_StoryMode()
	{
		UpdateTaskTimeLabel();
		GameInstance.Instance().OnLvTaskPanelShow(lvTaskPanelMgr,false);
		lvTaskPanelMgr.OnShowOver_Delegate =GameInstance.Instance().Tutorial_StoryMode;
		
	}

    /// <summary>
    /// Level and progress are read before and after AddExp so the panel can animate between them.
    /// Returns AddExp's result.
    /// </summary>
    public bool /*角色加经验*/RoleAddExp(int exp)
    {

        int oldLv = GameData.Instance().depotData.dataRole.lv;
        float oldProgress = GameData.Instance().depotData.dataRole.GetLvProgress();

        bool addLv = GameData.Instance().depotData.dataRole.AddExp(exp);

        int newLv = GameData.Instance().depotData.dataRole.lv;
        float newProgress = GameData.Instance().depotData.dataRole.GetLvProgress();

        PlayPanel.Instance().Start_Lv_Animation(oldProgress, newProgress, oldLv, newLv);

        return addLv;
    }

    /// <summary>
    /// The gameOver guard turns repeat calls into no-ops, and only the story scene reacts. Tutorial
    /// levels use delay 2 and hide the tutorial text; other levels use delay 4 and show a talking
    /// dialog.
    /// </summary>
    public void /*故事模式过关*/OnVictory()
	{
		if(GameData.Instance().gRunningData.gameOver)
		{
			return;
		}
		
		if(GameState.Instance().M_SceneState == SceneState.STORY)
		{
            IHM.OnInteract(string.Empty, InteractAction.MISSION_COMPLETED);

			GameData.Instance().gRunningData.gameOver = true;
			if(GameInstance.Instance().IsTutorialLv())
			{				
				OnVictoryDelay(2f);
				TutorialPanelManager.Instance().HidDsp();
			}else
			{
				OnVictoryDelay(4f);
				instance.InfPanelManager.talkingDlgMgr.ShowOuter(20);
			}
		}
	}
    /// <summary>
    /// 延时显示过关奖励
    /// </summary>
    private void OnVictoryDelay(float delayTime)
    {
        DelayEvent dEvent =DelayEvent.Instance().pools.Obtain();
        dEvent.delayTime = delayTime;
        dEvent.OnDelay = ShowVictory;
        GameInstance.Instance().DelayEventMgr.AddDelayEvent(dEvent);
    }
	
	/// <summary>
	/// Reached by both a story victory and a story time-out; tutorial levels also finish their task
	/// step first.
	/// </summary>
	void ShowVictory()
	{
		if(GameInstance.Instance().IsTutorialLv())
		{
            GameInstance.Instance().Tutorial_OnTaskCompeltedStepOver();
		}
		GameState.Instance().M_GameResultState = GameResultState.VICTORY;
		OnGameResult(GameResultState.VICTORY, 0);
	}
	
	void OnGameResult(GameResultState state, int failType)
	{
		GameInstance.Instance().OnGameResult(state, failType);
	}
	
	/// <summary>
	/// Death never fails the run directly; the player is always offered a revive first.
	/// </summary>
	public void /*公牛杀掉*/OnBullDied()
	{
		AskRevive();
	}	
	
	/// <summary>
	/// Endless mode hands the result to GameInstance, and story mode records FAILED with the died
	/// fail type. Other scenes do nothing.
	/// </summary>
	private void OnFail()
	{
		GameState gameState = GameState.Instance();
		if(gameState.M_SceneState == SceneState.ENDLESS)
		{
			GameInstance.Instance().OnEndlessGameResult();
		}else if(gameState.M_SceneState == SceneState.STORY)
		{
			GameState.Instance().M_GameResultState = GameResultState.FAILED;
			OnGameResult(GameResultState.FAILED, S_VictoryPanelManager.FAILTYPE_DIED);
		}
	}
	
	
	/// <summary>
	/// The cost grows by 20 gems per earlier revive: 20, then 40, then 60. The game stays paused
	/// until an answer arrives.
	/// </summary>
	private void AskRevive()
	{
		GameInstance.Instance().Pause();
		int gemNum = 20 * (GameData.Instance().gRunningData.reviveTimes + 1);
		string tips ="Revive: [num] #gem#".Replace("[num]", gemNum + "");
		
		MainPanelManager mainPanelMgr = MainPanelManager.Instance();
		mainPanelMgr.askDlgMgr.OnShow(tips);
		mainPanelMgr.askDlgMgr.delegate_NO = AskReviveNO;
		mainPanelMgr.askDlgMgr.delegate_YES = AskReviveYES;
	}
    /// <summary>
    /// With enough gems, the player is restored to full health and gameOver is cleared so the
    /// per-frame updates run again. Otherwise the gem shop opens while the game stays paused, and
    /// closing the shop asks again.
    /// </summary>
    private void AskReviveYES()
    {
        int gemNum = 20 * (GameData.Instance().gRunningData.reviveTimes + 1);
        if (GameData.Instance().HasEnoughGem(gemNum))
        {
            GameData.Instance().permanentData.CostGem(gemNum);
            MainPanelManager.Instance().CorrectionNum();

            instance.BPC.OnRevive();
            GameData.Instance().gRunningData.hpPercent = 1;
            GameData.Instance().gRunningData.reviveTimes++;
            GameData.Instance().gRunningData.gameOver = false;
            GameInstance.Instance().Resume();
        }
        else
        {
            GameInstance.Instance().OnShopShow_Gem();

            GameInstance.Instance().ShopPanelMgr.onHideOver_Delegate = OnAskRevive_ShopBack;
        }
    }

    private void OnAskRevive_ShopBack()
    {
        AskRevive();
    }
	
	/// <summary>
	/// Resumes before reporting the failure, so the result flow starts from an unpaused state.
	/// </summary>
	private void AskReviveNO()
	{
		GameInstance.Instance().Resume();
		OnFail();		
	}
	
	/// <summary>
	/// Triggers only when hpPercent is exactly 0 and the run is not over yet. Setting gameOver
	/// keeps OnDie from repeating every frame. Tutorial levels skip this check.
	/// </summary>
	private void CheckDie()
	{
		if(GameInstance.Instance().IsTutorialLv())
			return;
		 
		if(GameData.Instance().gRunningData.hpPercent == 0 && !GameData.Instance().gRunningData.gameOver)
		{			
			BPC.OnDie();
			GameData.Instance().gRunningData.gameOver = true;
        }
    }

	/// <summary>
	/// Warnings compare old and new values, so each fires once per threshold crossing. A frame that
	/// drops hunger from above 0.5 to below 0.2 shows only the 0.2 warning because of the else-if.
	/// Health drains only while hunger is exactly 0.
	/// </summary>
	private void UpdateHpAndHunger()
	{
		GRunningData gRunningData = GameData.Instance().gRunningData;
        float old_hungerP = gRunningData.hungerPercent;
        float old_hp = gRunningData.hpPercent;

        gRunningData.ReduceHunger_ByPercent(Time.deltaTime * GameData.PER_SECOND_LOSS_HUNGER);

        float hungerP = gRunningData.hungerPercent;

        if(hungerP < 0.2f && old_hungerP >= 0.2f)
        {
            instance.InfPanelManager.talkingDlgMgr.ShowOuter(35);
        }
        else if (hungerP < 0.5f && old_hungerP >= 0.5f)
        {
            instance.InfPanelManager.talkingDlgMgr.ShowOuter(34);
        }



        if (hungerP == 0)
        {
            GameData.Instance().gRunningData.ReduceHp_ByPercent(Time.deltaTime * GameData.PER_SECOND_LOSS_HP);
        }

        float hp = gRunningData.hpPercent;
        if (hp < 0.2f && old_hp >= 0.2f)
        {
            instance.InfPanelManager.talkingDlgMgr.ShowOuter(33);
        }
		
		// Only the local copy is raised to 0.1, for the check below; the stored health is
		// unchanged.
		if(GameInstance.Instance().IsTutorialLv() && hp < 0.1f )
		{
			hp = 0.1f;
		}
		
        PlayPanel.Instance().UpdateUI_HpAndHunger();
		// Requests the hamburger tutorial on every frame that health stays below 0.3 during a live
		// run.
		if(hp < 0.3f && !GameData.Instance().gRunningData.gameOver)
		{
			GameInstance.Instance().Tutorial_Hamburger();
		}
}


    #region 初始化组件
    /// <summary>
    /// The player must have a BullPlayerController and a JoystickHandler among its children, and
    /// the joystick is wired to that controller.
    /// </summary>
    void InitComponet()
    {
        playerSetting = gameObject.GetComponent<PlayerSetting>();
        bullPlayerController = player.GetComponentInChildren<BullPlayerController>();

        joystickHandler = player.GetComponentInChildren<JoystickHandler>();
        joystickHandler.SetBullPlayerController(bullPlayerController);
    }

    void Create()
    {
        InitComponet();
        bullPlayer = new BullPlayer(this);
    }
    #endregion

    #region 场景事件
    /// <summary>
    /// Button handlers share a pattern: play the click sound, forward the action to the player
    /// controller, then report the matching tutorial step as done.
    /// </summary>
    public void /*游戏场景的事件从这里开始*/OnAttack()
    {
        GameInstance.Instance().PlayBtnSound();
        bullPlayerController.OnAttack();
        GameInstance.Instance().Tutorail_OnAttackBtnOver();
    }
    public void OnJump()
    {
        GameInstance.Instance().PlayBtnSound();
        bullPlayerController.OnJump();
        GameInstance.Instance().Tutorial_OnJumpStepOver();
    }
    public void OnTongue()
    {
        GameInstance.Instance().PlayBtnSound();
        bullPlayerController.OnTongue();
        GameInstance.Instance().Tutorial_OnTongueStepOver();
    }
    /// <summary>
    /// Ignored once the run is over. It opens the depot with the tip id chosen by the backpack
    /// manager.
    /// </summary>
    public void OnBag()
    {
        if (GameData.Instance().gRunningData.gameOver)
            return;
        GameInstance.Instance().PlayBtnSound();

        int tipId = GameInstance.Instance().BackpackMgr.GetPerfectTipId();
        GameInstance.Instance().OnDepotShow(tipId);
        GameInstance.Instance().Tutorial_OnBagStepOver();
    }
    public void /*游戏界面暂停游戏*/OnPuase()
	{	
        if(GameData.Instance().gRunningData.gameOver)
		    return;
		GameInstance.Instance().PlayBtnSound();

        GameInstance.Instance().OnPausePanelShow(pausePanelMgr);
	}
    public void OnPower()
    {
        GameInstance.Instance().PlayBtnSound();
        bullPlayerController.OnWeapAttack();

        GameInstance.Instance().Tutorial_OnUseWeaponStepOver();

    }
    /// <summary>
    /// Unlike the other buttons, this one plays no click sound.
    /// </summary>
    public void OnFood()
    {
        bullPlayerController.OnFood();
		GameInstance.Instance().Tutorial_EatHamburgerStepOver();
    }
    public void OnShop_Food()
    {
        GameInstance.Instance().PlayBtnSound();
        //跳到商店集市界面,集市界面默认play, 则退出集市界面找到之前退出的地方
        GameInstance.Instance().OnShopShow_Hamburger();
    }
    /// <summary>
    /// 伸舌头
    /// </summary>
    public void OnTounge()
    {
        GameInstance.Instance().PlayBtnSound();
        bullPlayerController.OnTongue();
    }
    /// <summary>
    /// 打开任务信息列表
    /// </summary>
    public void OnLvTaskShow()
    {
        GameInstance.Instance().PlayBtnSound();
        GameInstance.Instance().OnLvTaskPanelShow(lvTaskPanelMgr,true);
    }

    /// <summary>
    /// 调试时复位位置
    /// </summary>
    public void OnResetPosition()
    {
        GameInstance.Instance().PlayBtnSound();
        GameInstance.Instance().OnBack();

        bullPlayerController.OnResetPosition();
    }

    /// <summary>
    /// Closing the help panel calls Platform.ShowFeatureView.
    /// </summary>
    public void OnHelp()
    {
        GameInstance.Instance().PlayBtnSound();
        helpPanelMgr.OnShow();
        helpPanelMgr.delegate_Hide = OnHelpPanelHide;
    }
    private void OnHelpPanelHide()
    {
        Platform.ShowFeatureView();
    }

    public void OnBackTest()
    {
        GameInstance.Instance().OnBack();

    }

	#endregion

    /// <summary>
    /// Both this object and the level editor's object must have a HideManager.
    /// </summary>
    public void InitHideManager()
    {
        gameObject.GetComponent<HideManager>().Init();
        lvEditor.gameObject.GetComponent<HideManager>().Init();
    }

}
