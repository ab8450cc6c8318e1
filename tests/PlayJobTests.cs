// The play jobs (J18-J33), each run as a player runs it: the game started from LoadingScene, the menu reached,
// a level played through the game's own handlers, and the effect checked.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

// A fresh start of the game for each test: the engine emptied, the game's singletons dropped (a new process
// would not have them), a new PlayerPrefs file, then LoadingScene up to the menu.
static class Boot
{
	// A new run of the game on that PlayerPrefs file (a fresh one when null): the engine emptied, the game's
	// singletons dropped (a new process would not have them), then LoadingScene.
	public static void Launch(string prefs)
	{
		EngineHost.Reset();
		foreach (Type t in typeof(GameInstance).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (f.FieldType == t && t.IsClass && !f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
		GameInstance.NextScene = null;
		if (prefs == null)
		{
			prefs = Path.GetTempFileName();
			File.Delete(prefs);
		}
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		EngineHost.LoadScene("LoadingScene");
	}

	public static void Menu()
	{
		Launch(null);
		// Up once the loading screen has handed over to the menu (GameInstance.OnFinishLoading).
		Until(() => MenuPanelManager.Instance() != null && !LoadingSceneController._instacne.gameObject.active, 400);
	}

	// The story level diaryId started from the menu and run until the level is up, by a player past the
	// tutorials who has reached that level.
	public static void Story(int diaryId)
	{
		Menu();
		StartStory(diaryId);
		Until(() => SimulatorWorldController.instance != null && !GameInstance.Instance().IsLoading, 400);
		EngineHost.Frames(2);
	}

	public static void StartStory(int diaryId)
	{
		SettingData setting = GameData.Instance().settingData;
		setting.tutorial_Play_Over = setting.tutorial_Hamburger_Over = setting.tutorial_LvTask_Over = true;
		setting.tutorial_Weapon_Over = setting.tutorial_ReloadWeapon_Over = setting.tutorial_Day_Over = setting.tutorial_BuyBullOver = true;
		DepotData depot = GameData.Instance().depotData;
		depot.maxCanPlayDiaryId = Math.Max(depot.maxCanPlayDiaryId, diaryId);
		// The story button opens the diary, the player turns to the level and taps its Start.
		MenuPanelManager.Instance().OnSurvialMode();
		MenuPanelManager.Instance().newDiaryPanelMgr.UpdateDiaryItemContent(diaryId);
		Object.FindObjectOfType<DiaryItemContent>().OnStart();
	}

	// Endless mode entered from the menu as the player does once at level 2: the mode's button, then Start.
	public static void Endless()
	{
		Menu();
		EnterEndless();
	}

	public static void EnterEndless()
	{
		SettingData setting = GameData.Instance().settingData;
		setting.tutorial_Play_Over = setting.tutorial_Hamburger_Over = setting.tutorial_Day_Over = true;
		GameData.Instance().depotData.dataRole.lv = 1;
		GameInstance.Instance().OnEndlessBtn();
		MenuPanelManager.Instance().endlessRecordPanelMgr.OnStart();
		Until(() => SimulatorWorldController.instance != null && !GameInstance.Instance().IsLoading, 400);
		EngineHost.Frames(2);
	}

	// Endless mode entered from the menu on a saved game: level lv, its challenge taskId with num done, the
	// bull as a save keeps it (scale one).
	public static void SavedEndless(int lv, int taskId, int num)
	{
		EndlessRecord record = GameData.Instance().depotData.GetEndlessRecord();
		record.needLoad = true;
		record.endlessPlayLv = lv;
		record.player = new CPlayer();
		record.player.scale.SetVector3(Vector3.one);
		record.taskRecord = new TaskRecord(taskId, num);
		EnterEndless();
	}

	// The bull walks up to the thing, as the host's goto puts it: beside it, facing it; the engine then reports
	// the contact.
	public static void WalkUpTo(Transform thing)
	{
		BullPlayerController bull = SimulatorWorldController.instance.BPC;
		Vector3 at = thing.position - bull.transform.forward;
		at.y = bull.transform.position.y;
		bull.transform.position = at;
		EngineHost.Frames(2);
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
	public void J18_TheBossHuntShowsTheBossNearTheBullAndItsDeathWinsTheLevel()
	{
		Boot.Story(13);
		SimulatorWorldController world = SimulatorWorldController.instance;
		world.lvTaskPanelMgr.OnOK();
		EnemyController boss = GameInstance.Instance().lvMgr.bossEC;
		EngineHost.Frames(10);
		Assert.False(boss.gameObject.active);

		// The bull comes beside the boss: it shows; the bull's kicks kill it, which completes the level task.
		world.BPC.transform.position = boss.transform.position + new Vector3(3f, 0f, 0f);
		EngineHost.Frames(2);
		Assert.True(boss.gameObject.active);
		boss.OnAttacked(world.BPC.transform, Vector3.forward, 1f, 100000f, AttackEffect.KNOCK_DOWN);
		Boot.Until(() => GameInstance.Instance().TaskMgr.lvTaskMgr.CurTask.CurNum == 1, 300);
		Assert.False(boss.gameObject.active);
		Boot.Until(() => world.victoryPanelMgr.IsShowing, 200);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J18_OnTheWeakestDevicesTheSimpleSceneRunsTheLevelWithoutItsBoss()
	{
		string scene = GameInstance.survivalSceneName;
		PerformanceUtil.Configure tier = PerformanceUtil.configure;
		try
		{
			// What PerformanceUtil sets for the worst devices (worked out at the start, not again).
			PerformanceUtil.isInited = true;
			PerformanceUtil.configure = PerformanceUtil.Configure.WORST;
			GameInstance.survivalSceneName = GameInstance.survialSceneName_Simple;
			Boot.Story(13);
			Assert.Null(Object.FindObjectOfType<TerrainMtlManager>());
			LvEditor editor = SimulatorWorldController.instance.lvEditor;
			Assert.Equal(13, editor.lvId);
			Assert.NotNull(GameInstance.Instance().lvMgr.levelDatas.assassinateBoss);
			Assert.Null(editor.bossGO);
			Assert.Equal(0, EngineHost.Exceptions);
		}
		finally
		{
			PerformanceUtil.configure = tier;
			GameInstance.survivalSceneName = scene;
		}
	}

	[Fact]
	public void J18_TheCoinLevelIsWonByPickingUpTheCoinsItHolds()
	{
		Boot.Story(14);
		SimulatorWorldController world = SimulatorWorldController.instance;
		world.lvTaskPanelMgr.OnOK();
		MTask task = GameInstance.Instance().TaskMgr.lvTaskMgr.CurTask;
		Assert.Equal(7, task.lv_TargetNum);
		foreach (Object coin in Object.FindObjectsOfType(typeof(CoinContoller)))
			((CoinContoller)coin).SendMessage("OnTriggerEnter", world.BPC.collider);
		Assert.Equal(7, task.CurNum);
		Boot.Until(() => world.victoryPanelMgr.IsShowing, 200);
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
		Boot.Until(() => ask.IsShowing, 300);
		ask.OnYES();
		Assert.Equal(10, GameData.Instance().permanentData.gemNum);
		Assert.True(GameInstance.Instance().ShopPanelMgr.Showing);
		Assert.Equal("Gems_title", GameInstance.Instance().ShopPanelMgr.title_Sprite.spriteName);
		// Back from the shop: the revive is asked again.
		Boot.Until(() => !ask.IsShowing, 60);
		MainPanelManager.Instance().OnBack();
		Boot.Until(() => ask.IsShowing, 60);
		Assert.False(GameInstance.Instance().ShopPanelMgr.Showing);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J21_EndlessGivesADailyGiftAndMovesOnAfterFiveDays()
	{
		Boot.Endless();
		Assert.True(GameInstance.Instance().IsEndlessMode());
		Assert.Equal(1, SimulatorWorldController.instance.lvEditor.lvId);
		Assert.NotNull(GameInstance.Instance().TaskMgr.challengeTaskMgr.CurTask);
		Assert.False(PlayPanel.Instance().lvTaskBtn.gameObject.active);
		GRunningData run = GameData.Instance().gRunningData;
		RewardDlgManager reward = MainPanelManager.Instance().rewardDlgMgr;
		int coins = GameData.Instance().permanentData.coinNum;

		// A day is 60 s of play; then the gift of day 1: 100 coins.
		Boot.Until(() => reward.IsShowing, 1900);
		Assert.Equal(1, run.dayTimes);
		Assert.Equal(100, run.getCoinInEndless);
		Assert.True(GameData.Instance().permanentData.coinNum >= coins + 100);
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

	[Fact]
	public void J22_JoystickDrivesTheBullAndTheButtonsAttackAndLick()
	{
		Boot.Story(1);
		SimulatorWorldController world = SimulatorWorldController.instance;
		world.lvTaskPanelMgr.OnOK();
		BullPlayerController bull = world.BPC;

		// The joystick pushed up: the drive force speeds the bull forward.
		Vector2 pad = new Vector2(Screen.width * 0.2f, Screen.height * 0.2f);
		EngineHost.SetTouch(pad);
		EngineHost.Frame();
		EngineHost.SetTouch(pad + new Vector2(0f, 100f));
		EngineHost.Frames(20);
		Assert.True(Vector3.Dot(bull.rigidbody.velocity, bull.transform.forward) > 5f);
		EngineHost.SetTouch(null);
		EngineHost.Frames(30);

		world.OnAttack();
		Assert.True(bull.Player.IsState(BullPlayer.g_Attack_State));
		EngineHost.Frames(60);
		Assert.False(bull.Player.IsState(BullPlayer.g_Attack_State));

		// The tongue catches the bomb in front and the bull pulls it along as it walks; a second tap lets go.
		Transform bomb = Object.FindObjectOfType<BombController>().transform;
		Boot.WalkUpTo(bomb);
		world.OnTongue();
		Assert.True(bull.Player.IsTongueing);
		Assert.True(bull.animationComponent[bull.Player.animationNames.tongue].enabled);
		EngineHost.Frames(40);
		Assert.False(bull.Player.IsTongueing);
		Vector3 from = bomb.position;
		EngineHost.SetTouch(pad);
		EngineHost.Frame();
		EngineHost.SetTouch(pad + new Vector2(0f, 100f));
		EngineHost.Frames(30);
		EngineHost.SetTouch(null);
		Assert.True((bomb.position - from).magnitude > 5f);
		Assert.True((bomb.position - bull.RagdollRigidbody.position).magnitude < 0.5f);
		world.OnTongue();
		EngineHost.Frames(30);
		Assert.True(bomb.position.y < 1f);

		// Dragging the screen turns the camera round the bull.
		DragPanelHandler drag = Object.FindObjectOfType<DragPanelHandler>();
		float yaw = Camera.main.transform.eulerAngles.y;
		drag.OnPress(true);
		drag.OnDrag(new Vector2(100f, 0f));
		EngineHost.Frame();
		drag.OnPress(false);
		Assert.NotEqual(yaw, Camera.main.transform.eulerAngles.y);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J23_LandingOnAnAirConditionerScoresAndCompletesTheChallenge()
	{
		Boot.Menu();
		// An endless game saved on level 1, its challenge (jump on two air conditioners) one short.
		Boot.SavedEndless(1, 17, 1);
		SimulatorWorldController world = SimulatorWorldController.instance;
		ChallengeTaskMgr challenge = GameInstance.Instance().TaskMgr.challengeTaskMgr;
		Assert.Equal(17, challenge.CurTask.m_Id);
		GRunningData run = GameData.Instance().gRunningData;
		int coins = GameData.Instance().permanentData.coinNum;

		// The bull walks into the air stream: it counts, and the air lifts the bull.
		Boot.WalkUpTo(Object.FindObjectOfType<AirConditionController>().transform);
		Assert.Equal(1, run.finishedTaskNum);
		Boot.Until(() => world.BPC.rigidbody.velocity.y > 0.2f, 30);
		Boot.Until(() => run.score == 40, 400);
		Assert.Contains(Object.FindObjectsOfType(typeof(UILabel)), l => ((UILabel)l).text == "SCORE: 40");
		// The challenge pays 300 (other coins may come in meanwhile).
		Assert.True(GameData.Instance().permanentData.coinNum - coins >= 300);

		// The tongue drags the bomb into the air stream, and the missile ejector blows it up there: the stream
		// goes on without it.
		GameInstance.Instance().BackpackMgr.GetWeaponById(5).Obtained();
		world.OnBag();
		BackpackPanelManager backpack = GameInstance.Instance().BackpackPanelMgr;
		backpack.GetWeaponItem(5).equipBtn.OnClick();
		backpack.IOnBack();
		Boot.Until(() => !backpack.IsShowing && !GameInstance.Instance().IsPause(), 100);
		BombController bomb = Object.FindObjectOfType<BombController>();
		Boot.WalkUpTo(bomb.transform);
		world.OnTongue();
		EngineHost.Frames(40);
		Boot.WalkUpTo(Object.FindObjectOfType<AirConditionController>().transform);
		world.OnTongue();
		EngineHost.Frames(30);
		Boot.WalkUpTo(bomb.transform);
		world.OnPower();
		Boot.Until(() => bomb == null, 60);
		EngineHost.Frames(5);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J23_TheBossHuntChallengeShowsTheBossOfAnEndlessLevel()
	{
		Boot.Menu();
		// An endless game saved on level 13 (it has a boss), its challenge the boss hunt.
		Boot.SavedEndless(13, 16, 0);
		SimulatorWorldController world = SimulatorWorldController.instance;
		Assert.Equal(16, GameInstance.Instance().TaskMgr.challengeTaskMgr.CurTask.m_Id);
		EnemyController boss = GameInstance.Instance().lvMgr.bossEC;
		Assert.False(boss.gameObject.active);
		world.BPC.transform.position = boss.transform.position + new Vector3(3f, 0f, 0f);
		EngineHost.Frames(2);
		Assert.True(boss.gameObject.active);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J23_OnlyARealFlightCountsForTheFlyingChallengeAndTheMattressGivesOne()
	{
		Boot.Menu();
		// An endless game saved on level 2 (it has a mattress), its challenge: stay in the air for 3 s.
		Boot.SavedEndless(2, 11, 0);
		SimulatorWorldController world = SimulatorWorldController.instance;
		BullPlayerController bull = world.BPC;
		ChallengeTaskMgr challenge = GameInstance.Instance().TaskMgr.challengeTaskMgr;
		GRunningData run = GameData.Instance().gRunningData;
		Assert.Equal(11, challenge.CurTask.m_Id);

		// Standing is no flight; a jump leaves the ground and lands, too soon to count.
		EngineHost.Frames(150);
		Assert.True(bull.IsGrounded);
		Assert.Equal(0, challenge.CurTask.CurNum);
		float ground = bull.transform.position.y;
		world.OnJump();
		Boot.Until(() => bull.transform.position.y > ground + 1.5f, 30);
		Boot.Until(() => bull.IsGrounded, 60);
		Assert.Equal(ground, bull.transform.position.y, 2);
		Assert.Equal(0, challenge.CurTask.CurNum);

		// A jump on the mattress bounces the bull high: 3 s in the air pay the challenge; the bounce scores.
		Boot.WalkUpTo(Object.FindObjectOfType<MattressController>().transform);
		world.OnJump();
		Boot.Until(() => bull.rigidbody.velocity.y > 20f, 60);
		Boot.Until(() => run.finishedTaskNum == 1, 150);
		Boot.Until(() => run.score > 0, 400);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J23_ThreeAliensAttackTheBarnAndKillingThemSavesIt()
	{
		Boot.Story(12);
		SimulatorWorldController world = SimulatorWorldController.instance;
		world.lvTaskPanelMgr.OnOK();
		EngineHost.Frames(2);
		EnemyController[] attackers = Object.FindObjectsOfType(typeof(EnemyController)).Cast<EnemyController>().Where(e => e.isAttackBarn).ToArray();
		Assert.Equal(3, attackers.Length);
		// They come from their refresh points round the barn and walk up to it.
		Collider barn = world.barnController.collider;
		float[] far = attackers.Select(e => (barn.ClosestPointOnBounds(e.transform.position) - e.transform.position).magnitude).ToArray();
		Assert.All(far, d => Assert.True(d > 15f));
		EngineHost.Frames(300);
		Assert.All(attackers, e => Assert.True((barn.ClosestPointOnBounds(e.transform.position) - e.transform.position).magnitude < far[Array.IndexOf(attackers, e)] - 2f));

		foreach (EnemyController enemy in attackers)
			enemy.OnAttacked(world.BPC.transform, Vector3.forward, 1f, 100000f, AttackEffect.KNOCK_DOWN);
		Boot.Until(() => world.barnController.GetKillEnemyNum() == 3, 300);
		Assert.Equal(1, GameInstance.Instance().TaskMgr.lvTaskMgr.CurTask.CurNum);
		Boot.Until(() => world.victoryPanelMgr.IsShowing, 200);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J23_CrashingIntoACarCountsForTheChallengeAndScores()
	{
		Boot.Menu();
		// An endless game saved on level 9 (it has a car), its challenge: crash into cars.
		Boot.SavedEndless(9, 7, 0);
		Boot.WalkUpTo(Object.FindObjectOfType<CarController>().transform);
		Assert.Equal(1, GameInstance.Instance().TaskMgr.challengeTaskMgr.CurTask.CurNum);
		Assert.True(SimulatorWorldController.instance.BPC.Player.IsRagdollState);
		// The crash score, counted into the total when the combo ends.
		Boot.Until(() => GameData.Instance().gRunningData.score > 0, 400);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J23_QuickRepeatsInTheQueueScoreTheFirstTimeAndTheRepeat()
	{
		Boot.Story(1);
		SimulatorWorldController world = SimulatorWorldController.instance;
		world.lvTaskPanelMgr.OnOK();
		// A kick at a car, then two quick kicks at people (they wait in the queue): the first at people earns the
		// first-time 15, the second the repeat 3, and each kick raises the multiplier.
		world.InfPanelManager.HandleInteract(InteractAction.ATTACK, "Car");
		world.InfPanelManager.HandleInteract(InteractAction.ATTACK, "People");
		world.InfPanelManager.HandleInteract(InteractAction.ATTACK, "People");
		Boot.Until(() => GameData.Instance().gRunningData.score > 0, 400);
		Assert.Equal((30 + 15 + 3) * 3, GameData.Instance().gRunningData.score);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J24_KilledAliensDropFoodAndCoinsArePickedUp()
	{
		Boot.Story(1);
		SimulatorWorldController world = SimulatorWorldController.instance;
		world.lvTaskPanelMgr.OnOK();
		GRunningData run = GameData.Instance().gRunningData;
		run.ReduceHunger_ByPercent(0.5f);

		// The bull walks up to each alien of the level (task: kill 3) and its kick lands.
		foreach (EnemyController enemy in world.lvEditor.enemyEnitys)
		{
			Boot.WalkUpTo(enemy.transform);
			enemy.OnAttacked(world.BPC.transform, Vector3.forward, 1f, 1000f, AttackEffect.KNOCK_DOWN);
		}
		Boot.Until(() => run.killAlienNum == 2, 300);
		Assert.Equal(2, GameInstance.Instance().TaskMgr.lvTaskMgr.CurTask.CurNum);
		Assert.All(world.lvEditor.enemyEnitys, e => Assert.False(e.gameObject.active));

		Vector3 at = world.lvEditor.enemyEnitys[0].transform.position;
		FoodController food = Object.FindObjectsOfType(typeof(FoodController)).Cast<FoodController>().OrderBy(f => (f.transform.position - at).sqrMagnitude).First();
		// Walked into, the food is eaten once.
		float hunger = run.hungerPercent;
		Boot.WalkUpTo(food.transform);
		Assert.InRange(run.hungerPercent - hunger, food.addHunger / 100f - 0.01f, food.addHunger / 100f);

		int coins = GameData.Instance().permanentData.coinNum;
		CoinContoller coin = Object.FindObjectOfType<CoinContoller>();
		Boot.WalkUpTo(coin.transform);
		Assert.Equal(coins + coin.addCoin, GameData.Instance().permanentData.coinNum);
		Assert.False(coin.gameObject.active);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J24_WokenAliensTurnToTheBullAmongThemAndShootIt()
	{
		Boot.Story(1);
		SimulatorWorldController world = SimulatorWorldController.instance;
		world.lvTaskPanelMgr.OnOK();
		BullPlayerController bull = world.BPC;
		// The level's two aliens face the same way; the bull stands in their region between them, behind one.
		EnemyController[] aliens = world.lvEditor.enemyEnitys.ToArray();
		Vector3 between = (aliens[0].transform.position + aliens[1].transform.position) * 0.5f + Vector3.right * 1.5f;
		bull.transform.position = new Vector3(between.x, bull.transform.position.y, between.z);
		int behind = Array.FindIndex(aliens, a => !M3DUtil.IsInViewFeild(a.transform.forward, bull.ActualCenter - a.ActualCenter, 100));
		Vector3 heading = aliens[behind].transform.forward;
		bool[] shot = new bool[aliens.Length];
		for (int i = 0; i < 300; i++)
		{
			EngineHost.Frame();
			for (int a = 0; a < aliens.Length; a++)
				shot[a] |= aliens[a].pAnimation.IsPlaying("magic attack") && M3DUtil.IsInViewFeild(aliens[a].transform.forward, bull.ActualCenter - aliens[a].ActualCenter, 100);
		}
		// Each shot the bull in front of it; the one it stood behind turned round to.
		Assert.All(shot, Assert.True);
		Assert.True(Vector3.Angle(heading, aliens[behind].transform.forward) > 90f);
		Assert.True(GameData.Instance().gRunningData.hpPercent < 1f);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J25_AHamburgerIsEatenAndWithNoneLeftTheShopOpens()
	{
		Boot.Story(1);
		SimulatorWorldController world = SimulatorWorldController.instance;
		world.lvTaskPanelMgr.OnOK();
		GRunningData run = GameData.Instance().gRunningData;
		run.ReduceHp_ByPercent(0.5f);
		PermanentData data = GameData.Instance().permanentData;
		int hamburgers = data.hamburger;
		Assert.True(hamburgers > 0);

		world.OnFood();
		Assert.Equal(hamburgers - 1, data.hamburger);
		Assert.Equal(1f, run.hpPercent);
		Assert.Equal((hamburgers - 1).ToString(), PlayPanel.Instance().foodNumLabel.text);

		data.hamburger = 0;
		world.OnFood();
		Assert.True(GameInstance.Instance().ShopPanelMgr.Showing);
		Assert.Equal("Food_title", GameInstance.Instance().ShopPanelMgr.title_Sprite.spriteName);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J26_MissingPartsAreBoughtWithGemsWhenComposingAndUpgrading()
	{
		Boot.Menu();
		Weapon weapon = GameInstance.Instance().BackpackMgr.GetWeaponById(0);
		PermanentData saved = GameData.Instance().permanentData;
		saved.gemNum = 10000;
		int compose = (int)weapon.GetGem_BuyLeftParts();
		Assert.True(compose > 0);
		weapon.Buy();
		Assert.True(weapon.IsOwn());
		Assert.Equal(10000 - compose, saved.gemNum);
		int upgrade = (int)weapon.GetGem_BuyLeftParts();
		weapon.Upgrade();
		Assert.Equal(1, weapon.Level);
		Assert.Equal(10000 - compose - upgrade, saved.gemNum);
	}

	[Fact]
	public void J26_PartsComposeAWeaponThatIsEquippedAndUpgraded()
	{
		Boot.Story(1);
		SimulatorWorldController world = SimulatorWorldController.instance;
		world.lvTaskPanelMgr.OnOK();
		Weapon weapon = GameInstance.Instance().BackpackMgr.GetWeaponById(0);
		DepotData depot = GameData.Instance().depotData;
		int gems = GameData.Instance().permanentData.gemNum;
		// The parts the chests brought.
		depot.Add_Parts_Num(weapon.Part1Id, weapon.Parts1Num);
		depot.Add_Parts_Num(weapon.Part2Id, weapon.Parts2Num);

		world.OnBag();
		BackpackPanelManager backpack = GameInstance.Instance().BackpackPanelMgr;
		Assert.True(backpack.IsShowing);
		WeaponItem item = backpack.GetWeaponItem(0);
		item.upgradeBtn.OnClick();
		Assert.True(weapon.IsOwn());
		Assert.Equal(0, weapon.HasParts1Num);
		Assert.Equal(weapon.BulletNum, weapon.HasBulletNum);
		Assert.Equal(gems, GameData.Instance().permanentData.gemNum);

		item.equipBtn.OnClick();
		Assert.Equal(0, depot.equipedWeaponId);
		Component equipped = (Component)Object.FindObjectOfType(typeof(MKBController));
		Assert.Same(world.BPC.RagdollRigidbody.transform, equipped.transform.parent);

		depot.Add_Parts_Num(weapon.Part1Id, weapon.Parts1Num);
		depot.Add_Parts_Num(weapon.Part2Id, weapon.Parts2Num);
		item.upgradeBtn.OnClick();
		Assert.Equal(1, weapon.Level);
		Assert.Equal("LEVEL 2", item.LV_Label.text);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J27_FiringTheWeaponUsesABulletAndTheDepotReloadsIt()
	{
		Boot.Story(1);
		SimulatorWorldController world = SimulatorWorldController.instance;
		world.lvTaskPanelMgr.OnOK();
		Weapon weapon = GameInstance.Instance().BackpackMgr.GetWeaponById(0);
		weapon.Obtained();
		world.OnBag();
		BackpackPanelManager backpack = GameInstance.Instance().BackpackPanelMgr;
		WeaponItem item = backpack.GetWeaponItem(0);
		item.equipBtn.OnClick();
		backpack.IOnBack();
		Boot.Until(() => !backpack.IsShowing && !GameInstance.Instance().IsPause(), 100);

		int bullets = weapon.HasBulletNum;
		world.OnPower();
		Boot.Until(() => weapon.HasBulletNum == bullets - 1, 60);
		Assert.Equal((bullets - 1).ToString(), PlayPanel.Instance().bulletNumLabel.text);

		// Out of bullets, the fire button opens the depot; Reload fills the magazine for coins.
		weapon.HasBulletNum = 0;
		EngineHost.Frames(60);
		world.OnPower();
		Assert.True(backpack.IsShowing);
		int coins = GameData.Instance().permanentData.coinNum, price = weapon.GetLoadBulletPrice();
		Assert.True(price > 0);
		item.reloadBtn.OnClick();
		Assert.Equal(weapon.BulletNum, weapon.HasBulletNum);
		Assert.Equal(coins - price, GameData.Instance().permanentData.coinNum);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J28_TheLevelTaskPanelShowsTheTaskAndItsProgress()
	{
		Boot.Story(1);
		SimulatorWorldController world = SimulatorWorldController.instance;
		LvTaskPanelManager panel = world.lvTaskPanelMgr;
		panel.OnOK();
		Boot.Until(() => !panel.Showing && !GameInstance.Instance().IsPause(), 60);

		// The level-task button, shown in a story level, opens the panel.
		Assert.True(PlayPanel.Instance().lvTaskBtn.gameObject.active);
		world.OnLvTaskShow();
		Assert.True(panel.Showing);
		Assert.True(GameInstance.Instance().IsPause());
		string dsp = panel.taskDiaryItem.dsp_Label.text;
		Assert.Contains("0/3", dsp);
		Assert.Contains("122 s", dsp);
		panel.OnOK();
		Boot.Until(() => !panel.Showing && !GameInstance.Instance().IsPause(), 60);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J29_PauseStopsTimeAndResumesRestartsOrGoesToTheMenu()
	{
		Boot.Story(1);
		SimulatorWorldController world = SimulatorWorldController.instance;
		world.lvTaskPanelMgr.OnOK();
		EngineHost.Frames(30);
		PausePanelManager pause = world.pausePanelMgr;

		world.OnPuase();
		Assert.True(pause.Showing);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(PlayState.PAUSE, GameState.Instance().M_PlayState);
		float played = GameData.Instance().gRunningData.playTime;
		EngineHost.Frames(30);
		Assert.Equal(played, GameData.Instance().gRunningData.playTime);
		bool music = GameData.Instance().settingData.musicOn;
		pause.OnMusic();
		Assert.NotEqual(music, GameData.Instance().settingData.musicOn);

		// The back key resumes.
		EngineHost.SetKey(KeyCode.Escape, true);
		EngineHost.Frame();
		EngineHost.SetKey(KeyCode.Escape, false);
		Boot.Until(() => !pause.Showing, 60);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(PlayState.PLAY, GameState.Instance().M_PlayState);

		world.OnPuase();
		pause.OnRestart();
		Boot.Until(() => SimulatorWorldController.instance != world && !GameInstance.Instance().IsLoading, 400);
		Assert.Equal(1, SimulatorWorldController.instance.lvEditor.lvId);
		Assert.True(GameData.Instance().gRunningData.playTime < played);

		SimulatorWorldController.instance.OnPuase();
		SimulatorWorldController.instance.pausePanelMgr.OnMenu();
		Boot.Until(() => MenuPanelManager.Instance() != null && !GameInstance.Instance().IsLoading, 400);
		Assert.Equal(SceneState.MENUSCENE, GameState.Instance().M_SceneState);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J30_TheHelpScreenOpensPausesBackAndClosesOnContinue()
	{
		Boot.Story(1);
		SimulatorWorldController world = SimulatorWorldController.instance;
		world.lvTaskPanelMgr.OnOK();
		world.OnHelp();
		Assert.True(world.helpPanelMgr.Showing);
		Assert.True(world.helpPanelMgr.gameObject.active);
		MainPanelManager.Instance().OnBack();
		Assert.True(world.helpPanelMgr.Showing);
		world.helpPanelMgr.OnTapContinue();
		Assert.False(world.helpPanelMgr.gameObject.active);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J31_TheFirstLevelTeachesStepByStepToTheEnd()
	{
		Boot.Menu();
		MenuPanelManager.Instance().OnSurvialMode();
		Boot.Until(() => SimulatorWorldController.instance != null && !GameInstance.Instance().IsLoading, 400);
		EngineHost.Frames(2);
		SimulatorWorldController world = SimulatorWorldController.instance;
		TutorialPanelManager tutorial = TutorialPanelManager.Instance();
		Assert.Equal(0, world.lvEditor.lvId);
		Assert.False(PlayPanel.Instance().lvTaskBtn.gameObject.active);
		Assert.True(tutorial.IsTutorialing);
		Assert.True(world.helpPanelMgr.Showing);

		world.helpPanelMgr.OnTapContinue();
		Assert.Equal(TutorialPanelManager.STEP_DragScreen, tutorial.tutorialStep);
		DragPanelHandler drag = Object.FindObjectOfType<DragPanelHandler>();
		drag.OnPress(true);
		drag.OnDrag(new Vector2(50f, 0f));
		drag.OnPress(false);
		Assert.Equal(TutorialPanelManager.STEP_MoveBtn, tutorial.tutorialStep);
		Vector2 pad = new Vector2(Screen.width * 0.2f, Screen.height * 0.2f);
		Vector3 start = world.BPC.transform.position;
		EngineHost.SetTouch(pad);
		EngineHost.Frame();
		EngineHost.SetTouch(pad + new Vector2(0f, 80f));
		EngineHost.Frames(10);
		EngineHost.SetTouch(null);
		EngineHost.Frame();
		Assert.True((world.BPC.transform.position - start).magnitude > 1f);
		Assert.Equal(TutorialPanelManager.STEP_TipEatFood, tutorial.tutorialStep);
		tutorial.OnClickEvent();
		Assert.Equal(TutorialPanelManager.STEP_EatFood, tutorial.tutorialStep);

		Boot.WalkUpTo(Object.FindObjectOfType<FoodController>().transform);
		Boot.Until(() => tutorial.tutorialStep == TutorialPanelManager.STEP_TipTask, 120);
		tutorial.OnClickEvent();
		// The bull walks up to the aliens and kicks until the task is done.
		foreach (EnemyController enemy in world.lvEditor.enemyEnitys)
			for (int i = 0; i < 20 && !enemy.IsDied() && tutorial.IsTutorialing; i++)
			{
				Boot.WalkUpTo(enemy.transform);
				world.OnAttack();
				EngineHost.Frames(40);
			}
		// The first alien of the teaching level drops a chest of weapon parts: walked into, it is opened.
		ChestController chest = Object.FindObjectOfType<ChestController>();
		Boot.WalkUpTo(chest.transform);
		Assert.False(chest.gameObject.active);
		Boot.Until(() => !tutorial.IsTutorialing, 300);
		Assert.True(GameData.Instance().settingData.tutorial_Play_Over);
		Assert.True(world.victoryPanelMgr.IsShowing);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J31_TheFirstChestStartsTheWeaponTutorialUpToEquipping()
	{
		Boot.Menu();
		Boot.StartStory(1);
		// A player past the first level who has not had the weapon tutorial yet.
		GameData.Instance().settingData.tutorial_Weapon_Over = false;
		Boot.Until(() => SimulatorWorldController.instance != null && !GameInstance.Instance().IsLoading, 400);
		EngineHost.Frames(2);
		SimulatorWorldController world = SimulatorWorldController.instance;
		world.lvTaskPanelMgr.OnOK();
		TutorialPanelManager tutorial = TutorialPanelManager.Instance();

		Boot.WalkUpTo(world.lvEditor.enemyEnitys[0].transform);
		world.lvEditor.enemyEnitys[0].OnAttacked(world.BPC.transform, Vector3.forward, 1f, 100000f, AttackEffect.KNOCK_DOWN);
		ChestController chest = null;
		Boot.Until(() => (chest = Object.FindObjectOfType<ChestController>()) != null, 300);
		Boot.WalkUpTo(chest.transform);
		Boot.Until(() => tutorial.IsTutorialing, 300);
		// The player taps the bag once the parts have all flown in (each landing starts the tutorial).
		EngineHost.Frames(90);
		Assert.Equal(TutorialPanelManager.STEP_Bag, tutorial.tutorialStep);

		world.OnBag();
		Assert.Equal(TutorialPanelManager.STEP_ComposeWeapon, tutorial.tutorialStep);
		EngineHost.Frames(30);
		GameInstance.Instance().BackpackPanelMgr.GetFirstWeaponItem().upgradeBtn.OnClick();
		Assert.Equal(TutorialPanelManager.STEP_EquipWeapon, tutorial.tutorialStep);
		Assert.Equal(TutorialPanelManager.WEAPON_TUTORIAL_DSP[TutorialPanelManager.STEP_EquipWeapon], tutorial.dsp_Label.text);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J32_ExperienceRaisesTheLevelShownOnThePanelAndInTheDialog()
	{
		Boot.Story(1);
		SimulatorWorldController world = SimulatorWorldController.instance;
		world.lvTaskPanelMgr.OnOK();
		Assert.Equal("1", PlayPanel.Instance().lv_Label.text);

		Assert.False(world.RoleAddExp(10));
		Assert.True(world.RoleAddExp(BullPlayerData.GetData(0).m_Exp));
		Assert.Equal(1, GameData.Instance().depotData.dataRole.lv);
		Boot.Until(() => PlayPanel.Instance().lv_Label.text == "2", 60);

		LvUpDlgManager dlg = MainPanelManager.Instance().lvUpDlgMgr;
		dlg.OnShow();
		Assert.Equal("+" + (BullPlayerData.GetData(1).m_ATK - BullPlayerData.GetData(0).m_ATK), dlg.ATK_Label.text);
		Assert.Equal("+" + (BullPlayerData.GetData(1).m_HP - BullPlayerData.GetData(0).m_HP), dlg.HP_Label.text);
		Assert.True(GameInstance.Instance().IsPause());
		dlg.OnOK();
		Boot.Until(() => !dlg.IsShowing, 60);
		Assert.False(GameInstance.Instance().IsPause());
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J33_HungerBringsATalkAndTheHungerTipAndLoadingShowsATip()
	{
		Boot.Menu();
		int tipId = GameData.Instance().settingData.loadingTipId;
		Boot.StartStory(1);
		EngineHost.Frames(10);
		// The loading screen shows the next of the tips in turn.
		Assert.Equal("Tips: " + LoadingTipData.GetLoadingTipData(tipId % LoadingTipManager.TIP_NUM).m_Dsp, LoadingSceneController._instacne.tips_UILabel.text);
		Boot.Until(() => SimulatorWorldController.instance != null && !GameInstance.Instance().IsLoading, 400);
		EngineHost.Frames(2);
		SimulatorWorldController world = SimulatorWorldController.instance;
		world.lvTaskPanelMgr.OnOK();
		TalkingDlgManager talk = world.InfPanelManager.talkingDlgMgr;
		HpHungerTipHandler hungerTip = PlayPanel.Instance().hpHungerTipHandler;
		Assert.False(hungerTip.gameObject.active);
		// Talks come at most one per 10 s of the game.
		Boot.Until(() => Time.time > talk.outerTimeSpan, 300);

		// Hunger drains on to below half: the bull says so.
		GRunningData run = GameData.Instance().gRunningData;
		run.ReduceHunger_ByPercent(run.hungerPercent - 0.501f);
		Boot.Until(() => run.hungerPercent < 0.5f, 30);
		Assert.Equal(TalkingManager.GetOuterTalking(34), talk.dsp_UILabel.text);
		run.ReduceHunger_ByPercent(0.35f);
		EngineHost.Frame();
		Assert.True(hungerTip.gameObject.active);
		Assert.Equal("hungry_mask", hungerTip.bg_Sprite.spriteName);
		Assert.Equal(0, EngineHost.Exceptions);
	}
}
