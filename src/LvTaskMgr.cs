/*
 * The level task of a story play. StartLvTask takes the level's task and target (DiaryData), and
 * CheckLvTaskCompleted counts the events of that task while it is started, answering true once:
 * when the count reaches the level's target. Endless plays have no level task (EndLvTask).
 */
public class LvTaskMgr
{
	private MTask[] tasks;
	private MTask curTask;
	
	public LvTaskMgr()
	{
		tasks = new MTask[TaskData.lvTaskDatas.Length];
		for (int i = 0; i < tasks.Length; i++)
		{
			TaskData data = TaskData.lvTaskDatas[i];
			tasks[i] = new MTask(data, new TaskRecord(data.m_Id, 0));
		}
	}
	
	public MTask CurTask
	{
		get{ return curTask; }
	}
	
	// The tutorial holds the count off until its task step.
	public bool IsStarting { get; set; }
	
	public MTask GetTask(int id)
	{
		for (int i = 0; i < tasks.Length; i++)
		{
			if (tasks[i].m_Id == id)
			{
				return tasks[i];
			}
		}
		return null;
	}
	
	public void StartLvTask(int id, int num)
	{
		curTask = GetTask(id);
		curTask.Init();
		curTask.lv_TargetNum = num;
		IsStarting = true;
		// The boss hunt: the level's boss may show from now on (LvMgr).
		if (id == 1)
		{
			GameInstance.Instance().lvMgr.StartAssassination();
		}
	}
	
	public void EndLvTask()
	{
		curTask = null;
		IsStarting = false;
	}
	
	public bool CheckLvTaskCompleted(int id, int num)
	{
		if (!IsStarting || curTask == null || curTask.m_Id != id || curTask.CurNum >= curTask.lv_TargetNum)
		{
			return false;
		}
		curTask.M_Record.m_Num += num;
		return curTask.CurNum >= curTask.lv_TargetNum;
	}
}
