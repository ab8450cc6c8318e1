/*
 * The task table, read from the TaskData resource: first the level tasks, then the challenge tasks
 * (row i is challenge task i), then the daily tasks. A description shows the target where it says
 * [num]; HP and hunger rewards are percents.
 */
public class TaskData
{
	public const int LV_TASK_NUM = 11;
	public const int CHALLENGE_TASK_NUM = 20;
	
	public static TaskData[] lvTaskDatas;
	public static TaskData[] challengeTaskDatas;
	public static TaskData[] dailyTaskDatas;
	
	public int m_Id;
	public string m_Title;
	public string m_Dsp;
	public int m_TargetNum;
	public int m_AddCoin;
	public int m_AddExp;
	public int m_AddHP;
	public int m_AddHunger;
	
	public static void LoadData()
	{
		int dailyNum = DailyTaskManager.validDailyTaskId.Length;
		lvTaskDatas = new TaskData[LV_TASK_NUM];
		challengeTaskDatas = new TaskData[CHALLENGE_TASK_NUM];
		dailyTaskDatas = new TaskData[dailyNum];
		
		string[] rows = TxtReadUtil.ReadFromFileInResources("Datas/TaskData");
		TaskData taskData = new TaskData();
		object[] array = ParseData.ParseObjects(taskData.GetType(), rows, 0, LV_TASK_NUM + CHALLENGE_TASK_NUM + dailyNum);
		for (int i = 0; i < array.Length; i++)
		{
			TaskData data = (TaskData)array[i];
			if (i < LV_TASK_NUM)
			{
				lvTaskDatas[i] = data;
			}
			else if (i < LV_TASK_NUM + CHALLENGE_TASK_NUM)
			{
				challengeTaskDatas[i - LV_TASK_NUM] = data;
			}
			else
			{
				dailyTaskDatas[i - LV_TASK_NUM - CHALLENGE_TASK_NUM] = data;
			}
		}
	}
}
