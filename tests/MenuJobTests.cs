// The start and the menu jobs (J1-J17): each test starts the game as the player does (LoadingScene up to the
// menu), presses the handlers the menu's buttons call, and checks what the game did.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test and calls Dispose after it, so every test gets its own
/// prefs path and the cleanup below runs once per test.
/// </summary>
public class MenuJobTests : IDisposable
{
	/// <summary>
	/// A Guid makes the path unique, so no two tests share a save. Launch hands it to Boot.Launch,
	/// which points PLAYERPREFS_FILE at it. J3, J9, J14 and J17 then read this file back.
	/// </summary>
	readonly string prefs = Path.Combine(Path.GetTempPath(), "menu-" + Guid.NewGuid() + ".txt");

	public void Dispose()
	{
		// Boot.Launch sets this process-wide variable on every launch; clearing it here stops it
		// from naming a file that is about to be deleted.
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", null);
		// File.Delete does not throw when the file is missing, so a test that never saved cleans
		// up the same way.
		File.Delete(prefs);
	}

	/// <summary>
	/// These are looked up on every use and never stored. Boot.Launch nulls the static fields that
	/// hold an instance of their own class, so a reference kept across a relaunch (J6 and J17 start
	/// twice) could point at the previous run.
	/// </summary>
	GameData Data { get { return GameData.Instance(); } }
	PermanentData Saved { get { return GameData.Instance().permanentData; } }
	MenuPanelManager Menu { get { return MenuPanelManager.Instance(); } }
	MainPanelManager Top { get { return MainPanelManager.Instance(); } }

	// A new run of the game on this test's PlayerPrefs file.
	void Launch() { Boot.Launch(prefs); }

	/// <summary>
	/// Boot.Until steps one frame at a time until done holds, for at most 400 frames, then asserts
	/// done with a "not reached" message.
	/// </summary>
	static void Until(Func<bool> done) { Boot.Until(done, 400); }

	static void UntilMenu()
	{
		// The menu counts as up only when all three hold: its manager exists, GameInstance has
		// stopped loading, and the loading screen's object is inactive.
		Until(() => MenuPanelManager.Instance() != null && !GameInstance.Instance().IsLoading && !LoadingSceneController._instacne.gameObject.activeSelf);
		// The menu gets one more frame past the handover before any test reads its labels or
		// presses its handlers.
		EngineHost.Frame();
	}

	void Start()
	{
		Launch();
		UntilMenu();
	}

	// Back at the menu after the tutorial level (whose victory sets tutorial_Play_Over): the bull choice opens.
	void StartPastTutorial()
	{
		Start();
		// The flag is set directly instead of playing the tutorial level. OnMenu then rebuilds the
		// menu with it, which is why J4 sees ShowBullManager valid while J1 does not.
		Data.settingData.tutorial_Play_Over = true;
		GameInstance.Instance().OnMenu();
		UntilMenu();
	}

	/// <summary>
	/// FindObjectOfType returns null when no active object of that type is loaded, so J11 can
	/// assert that no bonus panel was created.
	/// </summary>
	static T Active<T>() where T : Object { return (T)Object.FindObjectOfType(typeof(T)); }

	/// <summary>
	/// activeInHierarchy is false when the object or any parent is inactive, so a button under a
	/// hidden panel counts as not shown.
	/// </summary>
	static bool Shown(Component c) { return c.gameObject.activeInHierarchy; }

	/// <summary>
	/// The gem page is told apart by its title sprite. The play tests check "Food_title" on the
	/// same panel for the food page.
	/// </summary>
	void AssertGemShopOpened()
	{
		ShopPanelManager shop = GameInstance.Instance().ShopPanelMgr;
		Assert.True(shop.Showing);
		Assert.Equal("Gems_title", shop.title_Sprite.spriteName);
	}

	[Fact]
	public void J1_FirstStartShowsTheLoadingScreenThenTheMenuWithFirstRunData()
	{
		// As in a new process, the performance tier is not worked out yet: the start does it, once.
		PerformanceUtil.isInited = false;
		// The log hook is swapped for a collector and restored once the menu is up, so every line
		// logged during startup is captured.
		string logged = "";
		Action<string> log = EngineHost.Log;
		EngineHost.Log = s => logged += s + "\n";
		Launch();
		// Two frames in, the loading screen has put up a tip and its progress bar is still below
		// 1.
		EngineHost.Frames(2);
		LoadingSceneController loading = LoadingSceneController._instacne;
		Assert.StartsWith("Tips: ", loading.tips_UILabel.text);
		Assert.True(loading.progress_Slider.value < 1f);
		UntilMenu();
		EngineHost.Log = log;
		// Split leaves a trailing empty string, which never matches. Single therefore proves the
		// performance setup ran exactly once in the whole startup.
		Assert.Single(logged.Split('\n'), l => l.Contains("performance configure init"));
		Assert.Equal(1f, loading.progress_Slider.value);
		Assert.Equal(SceneState.MENUSCENE, GameState.Instance().M_SceneState);
		// On a first run startGameTimes is 1. J17 expects 2 after a second run on the same file.
		Assert.Equal(1, Saved.startGameTimes);
		Assert.True(GameInstance.Instance().IsFirstStartGame());
		Assert.True(Saved.isOnline);
		// A first run starts with 520000 coins and no gems. J10 to J14 work out their coin totals
		// from this figure.
		Assert.Equal("520000", Top.coinLabel.text);
		Assert.Equal("0", Top.gemLabel.text);
		// The pattern accepts 47 or 48 before the colon, so the countdown may have ticked down
		// during startup. J14 checks the offer panel the same way.
		Assert.Matches("^4[78]:", Menu.leftLimitedTime_UILabel.text);
		Assert.False(Shown(Menu.priceBtn));
		Assert.False(ShowBullManager.Instance().IsValidate);
		// This start already counted once on the first daily task. J10 completes it with two more
		// menu entries, and J17 sees 2 after a relaunch.
		Assert.Equal(1, GameInstance.Instance().TaskMgr.dailyTaskMgr.tasks[0].CurNum);
		Assert.NotNull(ResourceMgr.Instance().shopPanel_GameObject.GetComponent<ShopPanelManager>());
		// DIARY_NUM - 1 is the last diary index, so this checks that the diary data loaded through
		// to the end.
		Assert.NotNull(DiaryData.GetDiaryData(DiaryManager.DIARY_NUM - 1));
	}

	static void BackKey()
	{
		// Escape is held for exactly one frame and then released, so later frames in the test do
		// not see it still down.
		EngineHost.SetKey(KeyCode.Escape, true);
		EngineHost.Frame();
		EngineHost.SetKey(KeyCode.Escape, false);
	}

	[Fact]
	public void J2_BackClosesTheTopPanelThenOpensTheExitDialog()
	{
		Start();
		Top.OnShop();
		Assert.True(GameInstance.Instance().ShopPanelMgr.Showing);
		BackKey();
		// The shop gets two frames to finish closing before Showing and the time scale are
		// checked.
		EngineHost.Frames(2);
		Assert.False(GameInstance.Instance().ShopPanelMgr.Showing);
		Assert.Equal(1f, Time.timeScale);
		// With no panel left open, back opens the exit dialog instead.
		BackKey();
		Assert.True(Menu.exitPanelMgr.Showing);
	}

	[Fact]
	public void J3_ExitDialogCancelsOrSavesAndQuits()
	{
		Start();
		Menu.OnExitPanelMgrShow();
		// The exit dialog stops time (scale 0), and Cancel puts it back to 1.
		Assert.Equal(0f, Time.timeScale);
		Menu.exitPanelMgr.OnCancel();
		Assert.False(Menu.exitPanelMgr.Showing);
		Assert.Equal(1f, Time.timeScale);
		Menu.OnExitPanelMgrShow();
		Menu.exitPanelMgr.OnMoreGame();
		Assert.True(Data.settingData.isShowMoreGame);
		Menu.exitPanelMgr.OnOk();
		// The save is read as raw JSON text, so the keys and values must match with no spaces.
		Assert.Contains("\"startGameTimes\":1", File.ReadAllText(prefs));
		Assert.Contains("\"isShowMoreGame\":true", File.ReadAllText(prefs));
	}

	[Fact]
	public void J4_NextPreAndDragChooseTheBull()
	{
		StartPastTutorial();
		Assert.True(ShowBullManager.Instance().IsValidate);
		Menu.OnNext();
		// Forty frames let the bull carousel settle after each move before the selected id and
		// price are read.
		EngineHost.Frames(40);
		Assert.Equal(2, Data.depotData.lastSelectedBullId);
		Assert.Equal("1000", Menu.priceLabel.text);
		Assert.True(Shown(Menu.priceLabel));
		Menu.OnPre();
		EngineHost.Frames(40);
		Assert.Equal(0, Data.depotData.lastSelectedBullId);
		Assert.False(Shown(Menu.priceBtn));
		MenuDragHandler drag = Active<MenuDragHandler>();
		// A screen drag is played through the handler as a touch would: press, move 240 to the
		// left, release.
		drag.OnPress(true);
		drag.OnDrag(new Vector2(-240f, 0f));
		drag.OnPress(false);
		EngineHost.Frames(40);
		Assert.Equal(1, Data.depotData.lastSelectedBullId);
		Assert.Equal("2999", Menu.priceLabel.text);
		// Choosing a bull by dragging also marks the buy-bull tutorial as done.
		Assert.True(Data.settingData.tutorial_BuyBullOver);
	}

	[Fact]
	public void J5_BuyingABullTakesItsPriceInGemsOrOpensTheGemShop()
	{
		StartPastTutorial();
		Menu.OnNext();
		EngineHost.Frames(40);
		// 999 gems is one short of the 1000 price shown in J4. The gem shop opens and nothing is
		// taken.
		Saved.gemNum = 999;
		Menu.OnBuyBull();
		AssertGemShopOpened();
		Assert.False(Data.HasSeletedBull);
		Assert.Equal(999, Saved.gemNum);
		// With 1500 gems the purchase goes through: 1500 - 1000 = 500, and the top label shows the
		// same.
		Saved.gemNum = 1500;
		Menu.OnBuyBull();
		Assert.True(Data.HasSeletedBull);
		Assert.Equal(500, Saved.gemNum);
		Assert.Equal("500", Top.gemLabel.text);
		Assert.False(Shown(Menu.priceBtn));
	}

	[Fact]
	public void J6_StoryModeOpensTheLevelPickerOnceTheTutorialIsPlayed()
	{
		Start();
		// On a first start, story mode loads the tutorial level (diary 0) directly instead of
		// opening the level picker.
		Menu.OnSurvialMode();
		Assert.Equal(SceneState.STORY, GameState.Instance().M_SceneState);
		Assert.Equal(0, Data.depotData.lastPlayDiaryId);
		Assert.True(GameInstance.Instance().IsLoading);

		StartPastTutorial();
		Data.depotData.lastPlayDiaryId = 1;
		Menu.OnSurvialMode();
		EngineHost.Frames(2);
		Assert.True(Menu.newDiaryPanelMgr.gameObject.activeSelf);
		// Cells show their id plus one: with lastPlayDiaryId 1 the first two show "2" and "3", and
		// in the check below DiaryId 5 shows "6".
		Assert.Equal("2", Menu.newDiaryPanelMgr.newDiaryItems[0].id_Label.text);
		Assert.Equal("3", Menu.newDiaryPanelMgr.newDiaryItems[1].id_Label.text);
		DiaryItemContent content = Menu.newDiaryPanelMgr.diaryItemContent;
		Assert.Equal(GameInstance.Instance().DiaryMgr.GetDiary(1).Dsp, content.dsp_Label.text);
		Assert.True(Shown(content.mode_Start_Widget));
		Top.OnBack();
		Assert.False(Menu.newDiaryPanelMgr.gameObject.activeSelf);

		// With ten levels open, turning the wheel one cell brings level 6 into view: it is drawn as level 6.
		Data.depotData.maxCanPlayDiaryId = 10;
		Menu.OnSurvialMode();
		EngineHost.Frames(2);
		// Moving the scroll view 100 up turns the wheel by one cell. The cells are then rebound,
		// so the one now holding DiaryId 5 is drawn unlocked, with no fixed label and no stars.
		Menu.newDiaryPanelMgr.uiScrollView.transform.localPosition += new Vector3(0f, 100f, 0f);
		EngineHost.Frames(2);
		NewDiaryItem cell = Menu.newDiaryPanelMgr.newDiaryItems.Single(i => i.DiaryId == 5);
		Assert.True(Shown(cell));
		Assert.Equal("6", cell.id_Label.text);
		Assert.False(Shown(cell.lockWdiget));
		Assert.False(Shown(cell.fixId_Label));
		Assert.DoesNotContain(cell.star_Sprites, Shown);
	}

	[Fact]
	public void J7_UnlockingALevelTakesItsGemsOrOpensTheGemShop()
	{
		StartPastTutorial();
		Data.depotData.lastPlayDiaryId = 1;
		Menu.OnSurvialMode();
		EngineHost.Frames(2);
		// The player drags the wheel up one cell: the next level, still locked, comes to the centre.
		Menu.newDiaryPanelMgr.uiScrollView.transform.localPosition += new Vector3(0f, 100f, 0f);
		EngineHost.Frames(2);
		DiaryItemContent content = Menu.newDiaryPanelMgr.diaryItemContent;
		Diary diary = GameInstance.Instance().DiaryMgr.GetDiary(2);
		Assert.Same(diary, content.diary);
		Assert.True(Shown(content.mode_Unlock_Widget));
		Assert.Equal(diary.GemCost + "", content.unlockCost_Label.text);
		// One gem below GemCost opens the gem shop and leaves the level locked.
		Saved.gemNum = diary.GemCost - 1;
		content.OnUnlock();
		AssertGemShopOpened();
		Assert.False(diary.Unlock);
		Top.OnBack();
		// Paying exactly GemCost leaves 0 gems, raises maxCanPlayDiaryId to 2 and switches the
		// panel to Start.
		Saved.gemNum = diary.GemCost;
		content.OnUnlock();
		Assert.True(diary.Unlock);
		Assert.Equal(0, Saved.gemNum);
		Assert.Equal(2, Data.depotData.maxCanPlayDiaryId);
		Assert.True(Shown(content.mode_Start_Widget));
	}

	[Fact]
	public void J8_EndlessModeOpensFromLevelTwoAndStartsTheRun()
	{
		Start();
		Menu.OnFreeMode();
		Assert.True(Top.askDlgMgr.IsShowing);
		Assert.False(Menu.endlessRecordPanelMgr.Showing);
		Top.askDlgMgr.OnOK();
		// On a first run the role is at lv 0, where endless mode only shows the ask dialog.
		// Boot.EnterEndless sets lv 1 the same way.
		Data.depotData.dataRole.lv = 1;
		Menu.OnFreeMode();
		Assert.True(Menu.endlessRecordPanelMgr.Showing);
		Assert.Equal("1  DAYS", Menu.endlessRecordPanelMgr.curDay_UILabel.text);
		Menu.endlessRecordPanelMgr.OnStart();
		Assert.Equal(SceneState.ENDLESS, GameState.Instance().M_SceneState);
		Assert.Equal(GameInstance.survivalSceneName, GameInstance.NextScene);
		Assert.True(GameInstance.Instance().IsLoading);
	}

	[Fact]
	public void J9_AnUnlockedAchievementIsShownAndClaimed()
	{
		Start();
		// A hundred gems make the gem achievement claimable. UpdateUI_AchTip is then called to
		// refresh the badge before it is checked.
		Saved.AddGemNum(100);
		Achivement gemKeeper = GameInstance.Instance().AchMgr.GetAch(AchVisitId.GEM_NUM);
		Assert.True(gemKeeper.IsCanGetReward());
		Menu.UpdateUI_AchTip();
		Assert.True(Shown(Menu.achTip_UISprite));
		Menu.OnAchivement();
		Assert.True(GameInstance.Instance().AchPanelMgr.IsShowing);
		AchItem item = Object.FindObjectsOfType(typeof(AchItem)).Cast<AchItem>().First(a => a.title.text == gemKeeper.Name);
		Assert.Equal(GameData.COIN_ID, gemKeeper.RewardId);
		// The expected total is taken before the claim: the current coins plus the reward.
		int coins = Saved.coinNum + gemKeeper.RewardNum;
		item.OnReward();
		Assert.Equal(coins, Saved.coinNum);
		Assert.Equal(1, gemKeeper.Lv);
		Assert.False(gemKeeper.IsCanGetReward());
		Assert.False(Shown(Menu.achTip_UISprite));
		Assert.Contains("\"coinNum\":" + coins, File.ReadAllText(prefs));
	}

	[Fact]
	public void J10_ACompletedDailyTaskIsClaimedForCoinsAndExp()
	{
		Start();
		// Start counted one visit on the first task (J1), and these two returns to the menu
		// complete it.
		GameInstance.Instance().OnMenu();
		UntilMenu();
		GameInstance.Instance().OnMenu();
		UntilMenu();
		MTask visits = GameInstance.Instance().TaskMgr.dailyTaskMgr.tasks[0];
		Assert.True(visits.IsCompleted);
		Assert.True(Shown(Menu.dailyTaskTip_UISprite));
		Menu.OnDailyTask();
		DailyTaskItem item = Object.FindObjectsOfType(typeof(DailyTaskItem)).Cast<DailyTaskItem>().First(d => d.title_Label.text == visits.Title);
		Assert.True(Shown(item.boundsBtn));
		item.OnBouns();
		// Coins start at 520000 and experience at 0, so the claim adds exactly AddCoin and AddExp.
		Assert.Equal(520000 + visits.AddCoin, Saved.coinNum);
		Assert.Equal(visits.AddExp, Data.depotData.dataRole.exp);
		Assert.True(visits.IsReward);
		Assert.Equal("COMPLETED", item.progress_Label.text);
		Assert.False(Shown(Menu.dailyTaskTip_UISprite));
	}

	[Fact]
	public void J11_DailyBonusIsClaimedOnceADayOnlineOnly()
	{
		Start();
		Assert.Equal(1, Saved.dailyBonusDays);
		Menu.OnDailyBouns();
		DailyBonusPanelManager bonus = Active<DailyBonusPanelManager>();
		Assert.True(bonus.Showing);
		// Back does not close the bonus panel while the claim is still open.
		Top.OnBack();
		Assert.True(bonus.Showing);
		bonus.OnClaim();
		Assert.True(Saved.isDailyBonused);
		Assert.Equal(521000, Saved.coinNum);
		// A second claim on the same day pays nothing: coins stay at 520000 + 1000.
		bonus.OnClaim();
		Assert.Equal(521000, Saved.coinNum);
		Top.OnBack();
		EngineHost.Frames(2);
		Assert.False(bonus.Showing);

		// The game is relaunched with GAME_OFFLINE set. The finally block clears it so later
		// launches run online.
		Environment.SetEnvironmentVariable("GAME_OFFLINE", "1");
		try
		{
			Start();
			Menu.OnDailyBouns();
			Assert.Equal("Connect networks to get daily bonus.", Top.askDlgMgr.dsp_Label.text);
			Assert.Null(Active<DailyBonusPanelManager>());
		}
		finally { Environment.SetEnvironmentVariable("GAME_OFFLINE", null); }
	}

	[Fact]
	public void J12_SlotMachineSpinsFreeThenForCoinsOrGemsAndPaysItsPrize()
	{
		Start();
		Menu.OnSlot();
		SlotPanelManager slot = Active<SlotPanelManager>();
		// The first spin is free: coins stay at 520000 and freeSlot turns false.
		Assert.Equal("FREE", slot.cost_Label.text);
		slot.OnPlayCoin();
		Assert.False(Saved.freeSlot);
		Assert.Equal(520000, Saved.coinNum);
		Until(() => Top.rewardDlgMgr.IsShowing);
		Assert.StartsWith("x", Top.rewardDlgMgr.num_Label.text);
		Top.rewardDlgMgr.OnOK();
		Until(() => !Top.rewardDlgMgr.IsShowing);
		int coins = Saved.coinNum;
		slot.OnPlayCoin();
		// The coins are read before the second spin, so the difference is exactly
		// PLAY_SLOT_COST_COIN.
		Assert.Equal(coins - GameData.PLAY_SLOT_COST_COIN, Saved.coinNum);
		Until(() => Top.rewardDlgMgr.IsShowing);
		Top.rewardDlgMgr.OnOK();
		Until(() => !Top.rewardDlgMgr.IsShowing);
		// The daily task for slot clicks is indexed by its TargetType and has counted both spins.
		Assert.Equal(2, GameInstance.Instance().TaskMgr.dailyTaskMgr.tasks[(int)TargetType.TYPE_CLICK_SLOT].CurNum);
		Saved.gemNum = 0;
		slot.OnPlayGem();
		AssertGemShopOpened();
	}

	[Fact]
	public void J13_ShopSellsHamburgersForGemsAndSendsPacksToTheStoreUnpaid()
	{
		Start();
		Top.OnShop();
		ShopPanelManager shop = GameInstance.Instance().ShopPanelMgr;
		shop.OnHamburgerPage();
		// Twenty gems buy exactly one hamburger and leave 0. With no gems left, the next buy adds
		// nothing and switches the shop to its gem page.
		Saved.gemNum = 20;
		int burgers = Saved.hamburger;
		Active<ShopItem>().OnBuy();
		Assert.Equal(burgers + 1, Saved.hamburger);
		Assert.Equal(0, Saved.gemNum);
		Assert.Equal("0", Top.gemLabel.text);
		Active<ShopItem>().OnBuy();
		Assert.Equal(burgers + 1, Saved.hamburger);
		Assert.Equal("Gems_title", shop.title_Sprite.spriteName);
		// Buying a gem pack and then a coin pack changes neither total.
		Active<ShopItem>().OnBuy();
		shop.OnCoinPage();
		Active<ShopItem>().OnBuy();
		Assert.Equal(0, Saved.gemNum);
		Assert.Equal(520000, Saved.coinNum);
	}

	[Fact]
	public void J14_LimitedOfferGrantsItsBundleForGemsOnce()
	{
		Start();
		Menu.OnLimitedTime();
		LimitedTimePanelManager offer = Active<LimitedTimePanelManager>();
		Assert.Matches("^TimeLeft: 4[78]:", offer.leftTime_Label.text);
		// 399 gems is one short of the 400 price. 400 gems buy the bundle: +20000 coins (from
		// 520000), +30 hamburgers and weapon 2 owned and equipped.
		Saved.gemNum = 399;
		offer.OnBuy();
		AssertGemShopOpened();
		Top.OnBack();
		Saved.gemNum = 400;
		int burgers = Saved.hamburger;
		offer.OnBuy();
		Assert.Equal(0, Saved.gemNum);
		Assert.Equal(540000, Saved.coinNum);
		Assert.Equal(burgers + 30, Saved.hamburger);
		Assert.Equal(2, Data.depotData.equipedWeaponId);
		Assert.True(Data.depotData.GetData_Weapon(2).own);
		Assert.True(Saved.isOverLimitedTime);
		Assert.False(Shown(Menu.limitedTimeBtn));
		Assert.True(Top.rewardDlgMgr.IsShowing);
		Assert.Contains("\"isOverLimitedTime\":true", File.ReadAllText(prefs));
	}

	[Fact]
	public void J15_SettingsToggleMusicSoundNotificationAndShowCredits()
	{
		Start();
		Menu.OnSetting();
		S_SettingPanelManager setting = Menu.settingPanelMgr;
		Assert.True(setting.Showing);
		// Music and sound start on, so one toggle of each turns them off.
		setting.OnMusic();
		setting.OnSound();
		Assert.False(Data.settingData.musicOn);
		Assert.False(Data.settingData.soundOn);
		Assert.True(Shown(setting.musicSwitchOff_Sprite));
		Assert.False(Shown(setting.soundSwitchOn_Sprite));
		// Notifications ask for confirmation first, and only YES turns them off.
		setting.OnNotification();
		Assert.Equal("Close notification?", Top.askDlgMgr.dsp_Label.text);
		Top.askDlgMgr.OnYES();
		Assert.False(Data.settingData.notification);
		Assert.True(Shown(setting.notificationOff_Sprite));
		setting.OnCredit();
		Assert.True(Shown(setting.creditContent));
		Assert.False(Shown(setting.soundContent));
	}

	[Fact]
	public void J16_MoreGamesOpensThePlatformPageAndClearsItsBadge()
	{
		Start();
		string logged = "";
		Action<string> log = EngineHost.Log;
		EngineHost.Log = s => logged += s + "\n";
		// The finally block restores the log hook even if the handler throws. The platform call is
		// seen only through its log line.
		try { Menu.OnMoreGame(); }
		finally { EngineHost.Log = log; }
		Assert.Contains("Platform.ShowMoreGames", logged);
		Assert.True(Data.settingData.isShowMoreGame);
		Assert.False(Shown(Menu.moreGameTip_UISprite));
	}

	[Fact]
	public void J17_ASecondRunStartsFromTheFirstRunsSave()
	{
		Start();
		Top.OnShop();
		GameInstance.Instance().ShopPanelMgr.OnHamburgerPage();
		// At 20 gems a hamburger (J13), 30 gems leave 10 after one purchase.
		Saved.gemNum = 30;
		Active<ShopItem>().OnBuy();
		int burgers = Saved.hamburger;
		Top.OnBack();
		// The first back closes the shop and the second opens the exit dialog, whose OK writes the
		// save (J3).
		Top.OnBack();
		Menu.exitPanelMgr.OnOk();

		// The second launch uses the same prefs field, so it starts from the save written above.
		Start();
		Assert.Equal(2, Saved.startGameTimes);
		Assert.False(GameInstance.Instance().IsFirstStartGame());
		Assert.Equal(burgers, Saved.hamburger);
		Assert.Equal(10, Saved.gemNum);
		Assert.Equal("10", Top.gemLabel.text);
		Assert.Equal(2, GameInstance.Instance().TaskMgr.dailyTaskMgr.tasks[0].CurNum);
		// Each of the two loading screens moved the tip id on by one.
		Assert.Equal(2, Data.settingData.loadingTipId);
	}
}
