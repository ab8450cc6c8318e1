/*
 * A task as the game plays it: its row of the task table (title, description, target, rewards)
 * joined with its record (count so far, reward claimed). A level task's target comes from the
 * level instead (lv_TargetNum, set by LvTaskMgr.StartLvTask).
 */
using UnityEngine;

public class MTask
{
	private TaskData data;
	private TaskRecord record;
	
	public int lv_TargetNum;
	
	public MTask(TaskData data, TaskRecord record)
	{
		this.data = data;
		this.record = record;
	}
	
	public int m_Id
	{
		get{ return data.m_Id; }
	}
	public string Title
	{
		get{ return data.m_Title; }
	}
	public string Dsp
	{
		get{ return data.m_Dsp; }
	}
	public int CurNum
	{
		get{ return record.m_Num; }
	}
	public int TargetNum
	{
		get{ return data.m_TargetNum; }
	}
	public float Progress
	{
		get{ return Mathf.Clamp01((float)CurNum / TargetNum); }
	}
	public bool IsCompleted
	{
		get{ return CurNum >= TargetNum; }
	}
	public bool IsReward
	{
		get{ return record.m_Reward; }
	}
	public int AddCoin
	{
		get{ return data.m_AddCoin; }
	}
	public int AddExp
	{
		get{ return data.m_AddExp; }
	}
	public int AddHP
	{
		get{ return data.m_AddHP; }
	}
	public int AddHunger
	{
		get{ return data.m_AddHunger; }
	}
	public TaskRecord M_Record
	{
		get{ return record; }
	}
	
	// Starts the task over: no count, no reward claimed.
	public void Init()
	{
		record.m_Num = 0;
		record.m_Reward = false;
	}
}
