/*
 * What is kept of a task between plays: its id, the count reached and whether its reward was
 * claimed. DepotData saves the daily tasks' records with LitJson, hence the empty constructor.
 */
public class TaskRecord
{
	public int m_Id;
	public int m_Num;
	public bool m_Reward;
	
	public TaskRecord()
	{
	}
	
	public TaskRecord(int id, int num)
	{
		m_Id = id;
		m_Num = num;
		m_Reward = false;
	}
}
