// The play jobs (J18-J33), each run as a player runs it: the game started from LoadingScene, the menu reached,
// a level played through the game's own handlers, and the effect checked.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// A fresh start of the game for each test: the engine emptied, the game's singletons dropped (a new process
// would not have them), a new PlayerPrefs file, then LoadingScene up to the menu.
static class Boot
{
	public static void Menu()
	{
		EngineHost.Reset();
		foreach (Type t in typeof(GameInstance).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (f.FieldType == t && t.IsClass && !f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
		GameInstance.NextScene = null;
		string prefs = Path.GetTempFileName();
		File.Delete(prefs);
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		EngineHost.LoadScene("LoadingScene");
		Until(() => MenuPanelManager.Instance() != null && !GameInstance.Instance().IsLoading, 400);
	}

	// The story level diaryId, started as DiaryItemContent.OnStart starts it, run until the level is up, by a
	// player past the tutorials.
	public static void Story(int diaryId)
	{
		Menu();
		SettingData setting = GameData.Instance().settingData;
		setting.tutorial_Play_Over = setting.tutorial_Hamburger_Over = setting.tutorial_LvTask_Over = true;
		setting.tutorial_Weapon_Over = setting.tutorial_ReloadWeapon_Over = setting.tutorial_Day_Over = true;
		GameData.Instance().depotData.lastPlayDiaryId = diaryId;
		GameInstance.Instance().OnRestart();
		Until(() => SimulatorWorldController.instance != null && !GameInstance.Instance().IsLoading, 400);
	}

	// Endless mode entered from the menu as the player does once at level 2: the mode's button, then Start.
	public static void Endless()
	{
		Menu();
		SettingData setting = GameData.Instance().settingData;
		setting.tutorial_Play_Over = setting.tutorial_Hamburger_Over = setting.tutorial_Day_Over = true;
		GameData.Instance().depotData.dataRole.lv = 1;
		GameInstance.Instance().OnEndlessBtn();
		MenuPanelManager.Instance().endlessRecordPanelMgr.OnStart();
		Until(() => SimulatorWorldController.instance != null && !GameInstance.Instance().IsLoading, 400);
	}

	public static void Until(Func<bool> done, int maxFrames)
	{
		for (int i = 0; i < maxFrames && !done(); i++) EngineHost.Frame();
		Assert.True(done(), "not reached in " + maxFrames + " frames");
	}
}

public class PlayJobTests
{
	[Fact]
	public void J18_StoryLevelLoadsItsLevelTaskAndDrainsHunger()
	{
		Boot.Story(1);
		LvEditor editor = SimulatorWorldController.instance.lvEditor;
		Assert.Equal(1, editor.lvId);
		Assert.Equal(GameInstance.Instance().lvMgr.levelDatas.enemys.Count, editor.enemyEnitys.Count);
		Assert.True(SimulatorWorldController.instance.lvTaskPanelMgr.Showing);
		Diary diary = GameInstance.Instance().DiaryMgr.GetDiary(1);
		Assert.Equal(diary.TaskTime, SimulatorWorldController.instance.LvLimitedTime);
		Assert.NotNull(GameInstance.Instance().TaskMgr.lvTaskMgr.CurTask);

		SimulatorWorldController.instance.lvTaskPanelMgr.OnOK();
		EngineHost.Frames(60);
		GRunningData run = GameData.Instance().gRunningData;
		Assert.True(run.hungerPercent < 1f);
		Assert.True(run.playTime > 1f);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J19_WinningGivesStarsCoinsAndTheNextLevelSavedThenNextPlaysIt()
	{
		Boot.Story(1);
		SimulatorWorldController world = SimulatorWorldController.instance;
		world.lvTaskPanelMgr.OnOK();
		EngineHost.Frames(30);
		int coins = GameData.Instance().permanentData.coinNum;

		world.OnVictory();
		S_VictoryPanelManager victory = world.victoryPanelMgr;
		Boot.Until(() => victory.IsShowing, 200);
		Diary diary = GameInstance.Instance().DiaryMgr.GetDiary(1);
		Assert.Equal(3, diary.StarNum);
		Assert.True(GameData.Instance().permanentData.coinNum > coins);
		Assert.Equal(2, GameData.Instance().depotData.maxCanPlayDiaryId);
		DepotData saved = RWData.Load<DepotData>(DepotData.prefsKey);
		Assert.Equal(3, saved.GetData_Diary(1).starNum);
		Assert.Equal(2, saved.maxCanPlayDiaryId);

		// The reward and level-up dialogs tapped away, then Next plays level 2.
		MainPanelManager main = MainPanelManager.Instance();
		Boot.Until(() =>
		{
			if (main.rewardDlgMgr.IsShowing) main.rewardDlgMgr.OnOK();
			if (main.lvUpDlgMgr.IsShowing) main.lvUpDlgMgr.OnOK();
			return victory.isHandleOver;
		}, 900);
		victory.OnNext();
		Boot.Until(() => SimulatorWorldController.instance != world && !GameInstance.Instance().IsLoading, 400);
		Assert.Equal(2, SimulatorWorldController.instance.lvEditor.lvId);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J19_DyingWithoutReviveFailsTheLevelWithNoStars()
	{
		Boot.Story(1);
		SimulatorWorldController world = SimulatorWorldController.instance;
		world.lvTaskPanelMgr.OnOK();
		GameData.Instance().gRunningData.ReduceHp_ByPercent(1f);
		AskDlgManager ask = MainPanelManager.Instance().askDlgMgr;
		Boot.Until(() => ask.IsShowing, 300);
		ask.OnNO();
		Boot.Until(() => world.victoryPanelMgr.IsShowing, 100);
		Assert.Equal(GameResultState.FAILED, GameState.Instance().M_GameResultState);
		Assert.Equal(0, GameInstance.Instance().DiaryMgr.GetDiary(1).StarNum);
		Assert.Equal(1, GameData.Instance().depotData.maxCanPlayDiaryId);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J20_ReviveCostsGemsAndWithoutThemOpensTheGemShop()
	{
		Boot.Story(1);
		SimulatorWorldController world = SimulatorWorldController.instance;
		world.lvTaskPanelMgr.OnOK();
		GameData.Instance().permanentData.AddGemNum(30);
		GRunningData run = GameData.Instance().gRunningData;
		AskDlgManager ask = MainPanelManager.Instance().askDlgMgr;

		run.ReduceHp_ByPercent(1f);
		Boot.Until(() => ask.IsShowing, 300);
		Assert.True(GameInstance.Instance().IsPause());
		ask.OnYES();
		Assert.Equal(10, GameData.Instance().permanentData.gemNum);
		Assert.Equal(1f, run.hpPercent);
		Assert.False(run.gameOver);
		Assert.False(world.BPC.IsDied());

		// The second revive costs 40 gems: too few, so the gem shop opens.
		EngineHost.Frames(60);
		run.ReduceHp_ByPercent(1f);
		Boot.Until(() => ask.IsShowing && !world.BPC.IsSmoothRagdollToAnimationOver || ask.IsShowing, 300);
		ask.OnYES();
		Assert.Equal(10, GameData.Instance().permanentData.gemNum);
		Assert.True(GameInstance.Instance().ShopPanelMgr.Showing);
		Assert.Equal("Gems_title", GameInstance.Instance().ShopPanelMgr.title_Sprite.spriteName);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J21_EndlessGivesADailyGiftAndMovesOnAfterFiveDays()
	{
		Boot.Endless();
		Assert.True(GameInstance.Instance().IsEndlessMode());
		Assert.Equal(1, SimulatorWorldController.instance.lvEditor.lvId);
		Assert.NotNull(GameInstance.Instance().TaskMgr.challengeTaskMgr.CurTask);
		GRunningData run = GameData.Instance().gRunningData;
		RewardDlgManager reward = MainPanelManager.Instance().rewardDlgMgr;
		int coins = GameData.Instance().permanentData.coinNum;

		// A day is 60 s of play; then the gift of day 1: 100 coins.
		Boot.Until(() => reward.IsShowing, 1900);
		Assert.Equal(1, run.dayTimes);
		Assert.Equal(coins + 100, GameData.Instance().permanentData.coinNum);
		Assert.True(GameInstance.Instance().IsPause());
		reward.OnOK();
		Boot.Until(() => !GameInstance.Instance().IsPause(), 60);

		// Four days on, near the end of the fifth: its gift, then the next five days on the next level.
		run.dayTimes = 4;
		run.playDayTime = GameData.OneDayTime - 1f;
		Boot.Until(() => reward.IsShowing, 100);
		Assert.Equal(5, run.dayTimes);
		reward.OnOK();
		AskDlgManager ask = MainPanelManager.Instance().askDlgMgr;
		Boot.Until(() => ask.IsShowing, 60);
		ask.OnOK();
		SimulatorWorldController first = SimulatorWorldController.instance;
		Boot.Until(() => SimulatorWorldController.instance != first && !GameInstance.Instance().IsLoading, 400);
		Assert.Equal(2, SimulatorWorldController.instance.lvEditor.lvId);
		Assert.Equal(2, GameInstance.Instance().FiveDaysCount);
		Assert.Equal(6, GameInstance.Instance().EndlessPlayDay + 1);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J21_DyingInEndlessShowsTheResultAndKeepsTheRecord()
	{
		Boot.Endless();
		GameData.Instance().gRunningData.ReduceHp_ByPercent(1f);
		AskDlgManager ask = MainPanelManager.Instance().askDlgMgr;
		Boot.Until(() => ask.IsShowing, 300);
		ask.OnNO();
		EndlessResultManagerPanel result = SimulatorWorldController.instance.endlessResultPanelMgr;
		Boot.Until(() => result.IsShowing, 60);
		Boot.Until(() => GameData.Instance().permanentData.highestDay == 1, 200);
		Assert.False(RWData.Load<DepotData>(DepotData.prefsKey).GetEndlessRecord().needLoad);
		Assert.Equal(0, EngineHost.Exceptions);
	}
}
