// The task system: a level task won by its own events, a daily task counted, claimed, saved and
// started over, a challenge task drawn, completed and replaced.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class TaskTests
{
	[Fact]
	public void LevelTaskCompletesOnceItsTargetIsReached()
	{
		EngineHost.Reset();
		LvTaskMgr lvTaskMgr = GameInstance.Instance().TaskMgr.lvTaskMgr;
		DiaryManager diaryMgr = GameInstance.Instance().DiaryMgr;
		// Every diary's TaskId must resolve to a level task.
		for (int i = 0; i < DiaryManager.DIARY_NUM; i++)
		{
			Assert.NotNull(lvTaskMgr.GetTask(diaryMgr.GetDiary(i).TaskId));
		}

		Diary diary = diaryMgr.GetDiary(1);
		lvTaskMgr.StartLvTask(diary.TaskId, diary.TaskNum);
		// Progress reported for id 8, even with a large amount, must not count as completing the
		// started task.
		Assert.False(lvTaskMgr.CheckLvTaskCompleted(8, 100000));
		// With a TaskNum of 3, two single steps return false and the third returns true; one more
		// step returns false again, so completion is reported only once.
		for (int i = 1; i < diary.TaskNum; i++)
		{
			Assert.False(lvTaskMgr.CheckLvTaskCompleted(diary.TaskId, 1));
		}
		Assert.True(lvTaskMgr.CheckLvTaskCompleted(diary.TaskId, 1));
		Assert.False(lvTaskMgr.CheckLvTaskCompleted(diary.TaskId, 1));
	}

	[Fact]
	public void DailyTaskCountsUpIsClaimableAndItsRecordIsSaved()
	{
		// The prefs point at a temporary file for this run; the finally block clears the variable
		// and deletes the file.
		string prefsFile = Path.GetTempFileName();
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		try
		{
			EngineHost.Reset();
			DailyTaskManager dailyTaskMgr = GameInstance.Instance().TaskMgr.dailyTaskMgr;
			dailyTaskMgr.InitRecord();
			MTask kills = dailyTaskMgr.tasks[3];
			// Stopping one step short of TargetNum means no reward may be claimable yet, and the
			// next step reaches the target.
			for (int i = 1; i < kills.TargetNum; i++)
			{
				dailyTaskMgr.CheckTaskProgress(3, 1);
			}
			Assert.False(dailyTaskMgr.HaveRewardTaskItem());
			dailyTaskMgr.CheckTaskProgress(3, 1);
			Assert.True(kills.IsCompleted);
			Assert.True(dailyTaskMgr.HaveRewardTaskItem());

			// What DailyTaskItem.OnBouns does once the reward is paid.
			kills.M_Record.m_Reward = true;
			Assert.False(dailyTaskMgr.HaveRewardTaskItem());
			// Saving, resetting and then loading shows that the count and the reward flag come
			// back from the prefs and not from memory.
			GameData.Instance().Save();
			EngineHost.Reset();
			TaskRecord saved = RWData.Load<DepotData>(DepotData.prefsKey).GetData_DailyTask(3);
			Assert.Equal(kills.TargetNum, saved.m_Num);
			Assert.True(saved.m_Reward);

			// InitRecord on the same manager starts the day over: the count goes back to zero and
			// the reward flag is cleared.
			dailyTaskMgr.InitRecord();
			Assert.Equal(0, kills.CurNum);
			Assert.False(kills.IsReward);
		}
		finally
		{
			Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", null);
			File.Delete(prefsFile);
		}
	}

	[Fact]
	public void ChallengeTaskIsDrawnProgressesAndIsReplaced()
	{
		EngineHost.Reset();
		// The scene and the endless state are set before StartTask draws the current challenge
		// task.
		EngineHost.LoadScene("Survival_01");
		GameState.Instance().M_SceneState = SceneState.ENDLESS;
		TaskManager taskMgr = GameInstance.Instance().TaskMgr;
		taskMgr.StartTask();
		MTask task = taskMgr.challengeTaskMgr.CurTask;
		int finishedTaskNum = GameData.Instance().gRunningData.finishedTaskNum;

		// The id (m_Id + 1) % CHALLENGE_TASK_NUM always differs from m_Id; with 5 tasks, id 4
		// gives 0. Its 1000 must leave the current task untouched.
		taskMgr.challengeTaskMgr.CheckTaskProgress((task.m_Id + 1) % TaskData.CHALLENGE_TASK_NUM, 1000);
		taskMgr.challengeTaskMgr.CheckTaskProgress(task.m_Id, task.TargetNum - 1);
		Assert.Equal(task.TargetNum - 1, task.CurNum);
		// The call without an amount must add the final step, which completes the task and raises
		// finishedTaskNum by one.
		taskMgr.challengeTaskMgr.CheckTaskProgress(task.m_Id);
		Assert.True(task.IsCompleted);
		Assert.Equal(finishedTaskNum + 1, GameData.Instance().gRunningData.finishedTaskNum);

		// A new draw must pick a different task, starting at zero.
		taskMgr.challengeTaskMgr.GetRandomTask();
		Assert.NotEqual(task.m_Id, taskMgr.challengeTaskMgr.CurTask.m_Id);
		Assert.Equal(0, taskMgr.challengeTaskMgr.CurTask.CurNum);
	}
}
