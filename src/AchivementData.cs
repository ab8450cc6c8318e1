/*
 * Holds the static table of achievement targets and rewards, with one row per achievement per
 * level. The table is loaded once from the AchievementData text resource and read through
 * GetAchivementData.
 */
using UnityEngine;

public class AchivementData
{
	static AchivementData[] achDatas;
	public int m_ID;
	public string m_Name;
	public string m_Dsp;
	public int m_TargetNum;
	public int m_RTypeID;
	public int m_RNum;
	public int m_BoxNum;
	public int m_RIntenalTypeID;
	public int m_RIntenalNum;

	public static void LoadData()
	{
		int num = AchivementManager.NUM * AchivementManager.LV_NUM;
		achDatas = new AchivementData[ num];
		
		string[] row = TxtReadUtil.ReadFromFileInResources("Datas/AchievementData");
		AchivementData achivementData = new AchivementData();
		
		object[] array = ParseData.ParseObjects(achivementData.GetType(), row, 0, num);
		for (int i = 0; i < array.Length; i++)
		{
			AchivementData achData = (AchivementData)array[i];
			// The table holds '#' where a comma is meant, and the comma is restored here for
			// display.
			achData.m_Dsp = achData.m_Dsp.Replace("#", ",");
			achDatas[i] = achData;
		}
	}
	public static AchivementData GetAchivementData( int id, int lv)
	{
		// Rows are grouped by level, so id 3 at level 2 is entry 3 + 2 × 20 = 43.
		return achDatas[id + lv * AchivementManager.NUM ];
	}

}
