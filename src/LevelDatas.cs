/*
 * Data container for one level that is written to JSON and read back by LvEditor.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * 关卡数据类，关卡为游戏基本组成部分，主要包括
 * 1.敌人信息列表
 * 2.敌人区域信息列表
 * 3.刺杀目标与主角位置信息
 * 4.食物管理器ID
 * 5.关卡物体信息列表
 */
public class LevelDatas {

	public List<Enemy> enemys = new List<Enemy>();
	public List<int> enemyRegionIds = new List<int>();
	public Enemy assassinateBoss;
	public Enemy bullPlayer;
	
	public int foodManagerId;
	public List<MObject> lvObjects = new List<MObject>();
	
	/// <summary>
	/// Only the three lists are emptied; the boss, bull player and food manager id keep their old
	/// values.
	/// </summary>
	public void Clear() {
		enemys.Clear();
		enemyRegionIds.Clear();
		lvObjects.Clear();
	}
	
}
