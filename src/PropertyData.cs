/*
 * Holds one set of per-level tuning values for an animal and loads them from two text tables in
 * Resources, one for AI and one for players. LoadPropertyData must run before either getter,
 * because until then the static arrays hold only null entries. Each table row becomes one instance
 * whose float properties are set by reflection from the header row's names. The public fields
 * below the table-driven properties are fields, not properties, so the table cannot set them and
 * they keep their coded defaults.
 */
using UnityEngine;
using System;

public class PropertyData
{
	#region 需要配置成AB表的属性
	public float health { get; set; }

	// 声明成自动实现的属性,c#3.0特性，非常棒.当set、get不做任何操作时使用.
	
	public float speed { get; set; }
	public float attackPower { get; set; }
	public float attackInterval { get; set; }
	
	public float collidePower { get; set; }
	public float collideInterval { get; set; }
	
	public float slowdownInterval { get; set; }
	public float skillSlowdownDuration { get; set; }
	
	public float reboundInterval { get; set; }
	public float reboundDuration { get; set; }
	
	public float faintDuration { get; set; }
	public float probability_avoidRake{get; set;}
	public float missilePower { get; set; }
	
	public float speedUpDuration { get; set; }
	public float unbeatableDuration { get; set; }
	#endregion
	
	public int maxJumpTimes = 1;
	public float walkVelocityThreshold = 2;
	//转向平稳系数
	public float turningSmoothing = 0.3f;
	
	public float walkingSpeed = 5;
	public float walkingSnappyness = 0.4f;
	//冲撞速度
	public float collideVelocity = 50;
	public float collideSnappyness = 20;
	
	public float ufoSlowdownDuration = 5;
	public float speedUpPower = 10;
	public float speedUpInterval = 10;
	
	
	public float unbeatableTimeSpan = 10;
	
	#region 读表模块
	/// <summary>
	/// Each table needs at least this many data rows after its header; any rows past that count are
	/// ignored.
	/// </summary>
	private static int PlayLvNum = 20;
	private static PropertyData[] PlayerDatas = new PropertyData[PlayLvNum];
	private static int AILvNum = 20;
	private static PropertyData[] AIDatas = new PropertyData[AILvNum];
	/// <summary>
	/// With StartCol 1 the loops read columns 1 to 15 of each row, which is fifteen values, one per
	/// table-driven property; column 0 is skipped.
	/// </summary>
	private static int ColNum = 16;
	private static int StartRow = 1;
	private static int StartCol = 1;
	
	public static void LoadPropertyData()
	{
		LoadAIPropertyData();
		LoadPlayerPropertyData();
	}
	
	private static void LoadAIPropertyData()
	{
		
		string[] lines = TxtReadUtil.ReadFromFileInResources("Datas/AIPropertyDatas");
		string[] propertyNames = lines[0].Split(',');
		for(int i = StartRow; i < AILvNum + StartRow; i ++)
		{
			PropertyData pd = new PropertyData();
			string[] propertyValues = lines[i].Split(',');
			for(int j = StartCol; j < ColNum; j ++)
			{
				float value = float.Parse(propertyValues[j]);
				// Header names must match a property name exactly, because GetProperty returns
				// null for an unknown name and SetValue then throws; float.Parse throws on text
				// that is not a number.
				pd.GetType().GetProperty(propertyNames[j]).SetValue(pd, value, null);
			}
			AIDatas[i - StartRow] = pd;
		}
	}
	
	
	private static void LoadPlayerPropertyData()
	{
		
		string[] lines = TxtReadUtil.ReadFromFileInResources("Datas/PlayerPropertyDatas");
		string[] propertyNames = lines[0].Split(',');
		for(int i = StartRow; i < PlayLvNum + StartRow; i ++)
		{
			PropertyData pd = new PropertyData();
			string[] propertyValues = lines[i].Split(',');
			for(int j = StartCol; j < ColNum; j ++)
			{
				float value = float.Parse(propertyValues[j]);
				pd.GetType().GetProperty(propertyNames[j]).SetValue(pd, value, null);
			}
			PlayerDatas[i - StartRow] = pd;
		}
	}
	#endregion
	
	public static PropertyData GetPropertyData_Player(int lv)
	{
		
		
		// lv is 0-based, so row 1 of the table is level 0; any value outside 0 to 19 throws.
		return PlayerDatas[lv];
	}
	
	public static PropertyData GetPropertyData_AI(int lv)
	{
		return AIDatas[lv];
	}
}
