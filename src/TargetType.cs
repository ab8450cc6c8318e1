// What a daily task counts; the value is the daily task's id (DailyTaskManager.validDailyTaskId).
public enum TargetType
{
	TYPE_CLICK_SLOT = 5,
}
