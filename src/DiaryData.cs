/*
 * Static table of diary rows parsed from the Datas/DiaryData resource text and indexed by diary
 * id. LoadData fills it and adjusts descriptions and task counts; the low-end device pass can
 * later rewrite tasks in place.
 */
using System;
using UnityEngine;

public class DiaryData
{
	private static DiaryData[] datas;

	public int    m_Id;
	public string m_Name;
	public int    m_Cost;
	public int    m_Exp;
	public float  m_ExpMult;
	public int    m_Coin;
	public float  m_CoinMult;
	public int    m_Diamond;
	public float  m_DiamondProb;
	public int    m_Parts1Id;
	public int    m_Parts1Count;
	public int    m_Parts2Id;
	public int    m_Parts2Count;
	public int    m_Parts3Id;
	public int    m_Parts3Count;
	public string m_Intro;
	public string m_Des;
	public int    m_TaskId;
	public int    m_TaskNum;
	public int    m_TaskTime;
	
	public static void LoadData()
	{
		int nNum = DiaryManager.DIARY_NUM;
		
		datas = new DiaryData[nNum];
		
		string[] txts = TxtReadUtil.ReadFromFileInResources("Datas/DiaryData");
		DiaryData data = new DiaryData();
		object[] objs = ParseData.ParseObjects(data.GetType(),txts,0,nNum);
		for (int i = 0; i < objs.Length; i++) {
			datas[i] = (DiaryData)objs[i];
			// Description text uses # wherever a comma should appear.
			datas[i].m_Des = datas[i].m_Des.Replace("#", ",");
			// Task types 1 and 7 always need exactly one completion, whatever the table says.
			if(datas[i].m_TaskId == 1 || datas[i].m_TaskId == 7)
			{
				datas[i].m_TaskNum = 1;
			}
		}
	}
	
	public static DiaryData GetDiaryData(int id)
	{
		return datas[id];
	}
	
	public static void HandLowQualityDevicesTask()
	{
		for (int i = 0; i < datas.Length; i++) {
			SetLowQualityDevicesTask(datas[i],i);
		}
	}
	
	public static void SetLowQualityDevicesTask(DiaryData data,int i)
	{
		int taskId = data.m_TaskId;
		int taskNumMult = 100;
		// On the lowest performance tier, task types 1, 2, 3, 4 and 7 become type 8 with a count
		// of index times a multiplier: 200 below index 10, 400 below 30, else 500. Example: index
		// 12 gives 4800, index 0 gives 0.
		if(PerformanceUtil.IsWorstConfigure)
		{
			if(taskId == 2 || taskId == 4 || taskId == 7 || taskId == 3 || taskId == 1)
			{
				data.m_TaskId = 8;
				if(i < 10)
				{
					taskNumMult = 200;
				}
				else if(i < 30)
				{
					taskNumMult = 400;
				}
				else
				{
					taskNumMult = 500;
				}
				
				data.m_TaskNum = Mathf.Clamp(i*taskNumMult,0,100000);
			}
		}
	}
}
