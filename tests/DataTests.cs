// The game's data: a table read into its data class, and a level file built into the play scene.
using UnityEngine;
using Xunit;

/// <summary>
/// The achievement test reads the table directly. The level tests first load the Survival_01 scene
/// into a freshly reset host, since the level editor is reached through the scene's
/// SimulatorWorldController. They then load a level and check the objects it placed.
/// </summary>
public class DataTests
{
	[Fact]
	public void AchievementRowsAreFoundByIdAndLevel()
	{
		AchivementData.LoadData();

		// Level index 1 is the achievement's second level, hence the name ending in II.
		AchivementData alienHunter = AchivementData.GetAchivementData(AchVisitId.KILL_ALIEN_NUM, 1);
		Assert.Equal("Alien Hunter II", alienHunter.m_Name);
		Assert.Equal(200, alienHunter.m_TargetNum);
		// A claimed level moves on to the next one, whose target must lie further ahead.
		for (int id = 0; id < AchivementManager.NUM; id++)
		{
			// For every achievement id, the targets of levels 0, 1 and 2 must strictly increase.
			Assert.True(AchivementData.GetAchivementData(id, 0).m_TargetNum < AchivementData.GetAchivementData(id, 1).m_TargetNum);
			Assert.True(AchivementData.GetAchivementData(id, 1).m_TargetNum < AchivementData.GetAchivementData(id, 2).m_TargetNum);
		}
	}

	[Fact]
	public void LevelFileBuildsItsEnemiesAndObjects()
	{
		EngineHost.Reset();
		EngineHost.LoadScene("Survival_01");
		LvEditor editor = SimulatorWorldController.instance.lvEditor;

		LevelDatas level = editor.LoadLevel(13);

		LvObjectNodeMgr nodes = editor.lvObjectNodeMgr;
		Assert.Equal(level.enemys.Count, editor.enemyEnitys.Count);
		foreach (EnemyController enemy in editor.enemyEnitys)
		{
			// Each enemy is a grandchild of its region's enemysTf, not a direct child.
			Assert.Same(enemy.enemyRegion.enemysTf, enemy.transform.parent.parent);
		}
		Assert.NotNull(editor.bossGO);
		// The level's food manager is the single child under foodManagers_Tf.
		Assert.Equal(1, nodes.foodManagers_Tf.childCount);
		foreach (MObject obj in level.lvObjects)
		{
			Transform parent = nodes.GetParentOfChildByName(LvResourceMgr.GetLvObjectsData(obj.id).m_ParentName);
			bool placed = false;
			// A level object counts as placed if any direct child of the parent named in its data
			// bears the object's name.
			for (int i = 0; i < parent.childCount; i++)
			{
				placed |= parent.GetChild(i).name == LvResourceMgr.GetLvObjectNameById(obj.id);
			}
			Assert.True(placed);
		}
	}

	[Fact]
	public void CannonAndCoinLevelsHoldWhatTheirTasksNeed()
	{
		DiaryData.LoadData();
		for (int lv = 0; lv < DiaryManager.DIARY_NUM; lv++)
		{
			DiaryData diary = DiaryData.GetDiaryData(lv);
			// Only diaries whose task id is 5 or 11 are checked, and each such level is loaded
			// into a freshly reset host and scene.
			if (diary.m_TaskId != 5 && diary.m_TaskId != 11) continue;
			EngineHost.Reset();
			EngineHost.LoadScene("Survival_01");
			SimulatorWorldController.instance.lvEditor.LoadLevel(lv);
			if (diary.m_TaskId == 5)
			{
				// "Get fired from the cannon": an ejector inside a cannon.
				Assert.Contains(Object.FindObjectsOfType(typeof(Ejector)), e => M3DUtil.IsTheChildOfParent(((Ejector)e).transform, "Cannon"));
			}
			else
			{
				// Each coin level must hold at least as many coins as its task asks for, and the
				// message names the failing level.
				Assert.True(Object.FindObjectsOfType(typeof(CoinContoller)).Length >= diary.m_TaskNum, "level " + lv);
			}
		}
	}
}
