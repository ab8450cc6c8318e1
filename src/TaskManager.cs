/*
 * Holds the three kinds of task: the challenge tasks of a play, the level task of a story play and
 * the daily tasks of the menu. GameInstance makes one and reaches it through TaskMgr.
 */
public class TaskManager
{
	public ChallengeTaskMgr challengeTaskMgr;
	public LvTaskMgr lvTaskMgr;
	public DailyTaskManager dailyTaskMgr;
	
	public TaskManager()
	{
		challengeTaskMgr = new ChallengeTaskMgr();
		lvTaskMgr = new LvTaskMgr();
		dailyTaskMgr = new DailyTaskManager();
	}
	
	// An endless play starts: its first challenge task.
	public void StartTask()
	{
		challengeTaskMgr.Init();
	}
}
