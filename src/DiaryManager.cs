/*
 * Creates one Diary for each id from 0 to DIARY_NUM - 1, then applies the low-end device task
 * changes to the shared diary table.
 */
using UnityEngine;

public class DiaryManager
{
	public Diary[] diarys;
	public static int DIARY_NUM = 50;
	public DiaryManager()
	{
		InitDiary();
	}	
	
	void InitDiary()
	{
		diarys = new Diary[DIARY_NUM];
		for (int i = 0; i < DIARY_NUM; i++) {
			diarys[i] = new Diary(i);
		}
		
		DiaryData.HandLowQualityDevicesTask();
	}
	
	public Diary GetDiary(int id)
	{
		return diarys[id];
	}
}
