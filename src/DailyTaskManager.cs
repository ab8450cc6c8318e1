/*
 * The daily tasks of the menu's daily panel. Their records live in DepotData, so counts and claims
 * are saved with the game; InitRecord starts them all over on a new day. A completed task whose
 * reward is not claimed yet is what the menu's tip shows (HaveRewardTaskItem).
 */
using System.Collections.Generic;

public class DailyTaskManager
{
	// Back at the farm, aliens killed, slot machine plays, points scored.
	public static int[] validDailyTaskId = { 0, 3, (int)TargetType.TYPE_CLICK_SLOT, 8 };
	
	public Dictionary<int, MTask> tasks;
	
	public DailyTaskManager()
	{
		tasks = new Dictionary<int, MTask>();
		for (int i = 0; i < TaskData.dailyTaskDatas.Length; i++)
		{
			TaskData data = TaskData.dailyTaskDatas[i];
			tasks.Add(data.m_Id, new MTask(data, GameData.Instance().depotData.GetData_DailyTask(data.m_Id)));
		}
	}
	
	public void InitRecord()
	{
		foreach (MTask task in tasks.Values)
		{
			task.Init();
		}
	}
	
	public void CheckTaskProgress(int id, int num)
	{
		MTask task;
		if (tasks.TryGetValue(id, out task) && !task.IsCompleted)
		{
			task.M_Record.m_Num += num;
		}
	}
	
	public bool HaveRewardTaskItem()
	{
		foreach (MTask task in tasks.Values)
		{
			if (task.IsCompleted && !task.IsReward)
			{
				return true;
			}
		}
		return false;
	}
}
