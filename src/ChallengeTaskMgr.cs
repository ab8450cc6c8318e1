/*
 * The challenge task of a play: one at a time, drawn at random from the table. Game events call
 * CheckTaskProgress with the id of the task they count for; a task that reaches its target is
 * counted, announced and rewarded, and the task panel then draws the next one (GetRandomTask).
 */
using UnityEngine;

public class ChallengeTaskMgr
{
	public class ChallengeTask
	{
		// Winning a round against the fighting bull.
		public const int default_challenge = 14;
	}
	
	private MTask[] tasks;
	private MTask curTask;
	
	public ChallengeTaskMgr()
	{
		tasks = new MTask[TaskData.challengeTaskDatas.Length];
		for (int i = 0; i < tasks.Length; i++)
		{
			tasks[i] = new MTask(TaskData.challengeTaskDatas[i], new TaskRecord(i, 0));
		}
	}
	
	public MTask CurTask
	{
		get{ return curTask; }
	}
	
	// A new play starts with a new task.
	public void Init()
	{
		GetRandomTask();
	}
	
	// Any task but the current one, from the start.
	public void GetRandomTask()
	{
		int id;
		do
		{
			id = Random.Range(0, tasks.Length);
		} while (curTask != null && id == curTask.m_Id);
		curTask = tasks[id];
		curTask.Init();
		StartBossHunt();
	}
	
	public void CheckTaskProgress(int id, int num = 1)
	{
		if (curTask == null || curTask.m_Id != id || curTask.IsCompleted)
		{
			return;
		}
		curTask.M_Record.m_Num += num;
		if (curTask.IsCompleted)
		{
			GameData.Instance().gRunningData.finishedTaskNum++;
			SimulatorWorldController.instance.IHM.OnInteract(string.Empty, InteractAction.COMPLETED_TASK);
			SimulatorWorldController.instance.BPC.Reward(curTask, 1f);
		}
		PlayPanel.Instance().UpdateUI_Task();
	}
	
	// A copy, so the saved record keeps the count of the moment.
	public TaskRecord GetCurTaskRecord()
	{
		return new TaskRecord(curTask.m_Id, curTask.CurNum);
	}
	
	public void LoadLastNotCompletedTask(TaskRecord record)
	{
		curTask = tasks[record.m_Id];
		curTask.Init();
		curTask.M_Record.m_Num = record.m_Num;
		if (curTask.IsCompleted)
		{
			GetRandomTask();
		}
		else
		{
			StartBossHunt();
		}
	}
	
	// The boss hunt lets the level's boss show (LvMgr), on a level that has one.
	private void StartBossHunt()
	{
		LvMgr lvMgr = GameInstance.Instance().lvMgr;
		if (curTask.m_Id == 16 && lvMgr.bossEC != null)
		{
			lvMgr.StartAssassination();
		}
	}
}
