/*
 * Keeps static name-to-id maps and prefab arrays for enemies, enemy regions, food managers and
 * level objects, with each prefab array indexed by the id from its map or table. Maps are built
 * lazily on first use, and Load fills the arrays from Resources folders. Level-object prefabs need
 * LvObjectData.LoadData to have run. On the lowest performance setting only some enemies and no
 * level objects are preloaded.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * @brief 管理关卡中的资源
 * */
public class LvResourceMgr
{
    /**
     * 敌人资源：名称、模型
     * */
    public const string Bull0 = "Bull0";
    public const string Bull1 = "Bull1";
    public const string Bull2 = "Bull2";
    public const string Alien0 = "Alien0";
	public const string Alien1 = "Alien1";
	public const string Alien2 = "Alien2";
	public const string Alien3 = "Alien3";
	public const string Alien4 = "Alien4";
	public const string Alien5 = "Alien5";
	public const string Boss0 = "Boss0";
	
	// 食物管理
	public static readonly string[] foodManagers = { "FoodManager0", "FoodManager1","FoodManager2","FoodManager3",
	                                                "FoodManager4","FoodManager5","FoodManager6"};
	
	// 区域资源
	public const string Region0 = "EnemyRegion0";
	public const string Region1 = "EnemyRegion1";
	public const string Region2 = "EnemyRegion2";
	public const string Region3 = "EnemyRegion3";
	public const string Region4 = "EnemyRegion4";
	public const string Region5 = "EnemyRegion5";
	public const string Region6 = "EnemyRegion6";
	public const string Region7 = "EnemyRegion7";
	public const string Region8 = "EnemyRegion8";
	public const string Region9 = "EnemyRegion9";
	public const string Region10 = "EnemyRegion10";
	public const string Region11 = "EnemyRegion11";

	public static Dictionary<string, int> enemyNameMap;
	public static GameObject[] enemyGameObjects_Prefab;
	
	// 区域
	public static Dictionary<string, int> enemyRegionMap;
	public static GameObject[] enemyRegions_Prefab;
	
	// 食物管理
	public static Dictionary<string, int> foodManagerMap;
	public static GameObject[] foodManagers_Prefab;
	
	// 关卡对象
	public static GameObject[] lv_Object_Prefab;
	public static readonly int LV_OBJECT_NUM = 21;
	
	/**
	 * 游戏开始将关卡所需资源全部Load
	 * */
	public static void Load(){
		LoadEnemyGameObject();
		LoadEnemyRegions();
		LoadFoodManagers();
		Load_Lv_Object_Prefab();
	}
	
	#region 敌人管理
	
	/// 每种id随机生成
	public static int GetRandomEnemyId(){
		// The int overload of Random.Range excludes its upper bound, so index runs from 0 to
		// Count-2.
		LvResourceMgr.InitMap();
		List<string> keyList = new List<string>(enemyNameMap.Keys);
		int index = Random.Range(0,keyList.Count-1);
		return enemyNameMap[keyList[index]];
	}
	
	// 与GetRandomEnemyId配套的id
	public static int GetIdByName(string name){
		LvResourceMgr.InitMap();
		// An unknown name makes the Dictionary indexer throw KeyNotFoundException before the id is
		// checked.
		int id = enemyNameMap[name];
		if(id<0) Debug.LogError("The id is incorrect!");
		return id;
	}
	
	/**
	 * 敌人映射初始化
	 * */
	public static void InitMap(){
		// Built once and reused; its values 0 to 9 double as indexes into enemyGameObjects_Prefab.
		if(enemyNameMap==null){
			enemyNameMap = new Dictionary<string, int>();
			enemyNameMap.Add(Bull0,0);
			enemyNameMap.Add(Bull1,1);
			enemyNameMap.Add(Bull2,2);
			enemyNameMap.Add(Alien0,3);
			enemyNameMap.Add(Alien1,4);
			enemyNameMap.Add(Alien2,5);
			enemyNameMap.Add(Alien3,6);
			enemyNameMap.Add(Alien4,7);
			enemyNameMap.Add(Alien5,8);
			enemyNameMap.Add(Boss0,9);
		}
	}
	
	public static bool IsEnemy(string name){
		LvResourceMgr.InitMap();
		return enemyNameMap.ContainsKey(name);
	}
	
	public static bool IsBoss(string name){
		return LvResourceMgr.Boss0==name;
	}
	
	/** 
	 * 敌人资源Load
	 * */
	public static void LoadEnemyGameObject(){
		LvResourceMgr.InitMap();
		List<string> keyList = new List<string>(enemyNameMap.Keys);
		
		enemyGameObjects_Prefab = new GameObject[keyList.Count];
		// Low-end path: loads only LOAD_ENEMY_TYPE_NUM prefabs, taken from the fourth key onward;
		// every other slot stays null.
		if(PerformanceUtil.IsWorstConfigure){
			// 只load外星人
			for(int i=0;i<PerformanceUtil.LOAD_ENEMY_TYPE_NUM;i++){
				int enemyId = enemyNameMap[keyList[i+3]];
				enemyGameObjects_Prefab[enemyId] = Resources.Load("Enemy/" + keyList[i+3]) as GameObject;
			}
			return;
		}
		for(int i=0; i<keyList.Count;i++){
			int enemyId = enemyNameMap[keyList[i]];
			enemyGameObjects_Prefab[enemyId] = Resources.Load("Enemy/" + keyList[i]) as GameObject;
		}
		
	}
	
	/**
	 * 根据id创建敌人实例
	 * */
	public static GameObject CreateEnemyInstance(int id,int lv){
		if(PerformanceUtil.IsWorstConfigure && Application.isPlaying){
			// Mirrors that low-end path: on that setting, ids outside 3 to 3+LOAD_ENEMY_TYPE_NUM-1
			// fall back to 3.
			if(id<3 || id>=3+PerformanceUtil.LOAD_ENEMY_TYPE_NUM){
				id = 3;
			}
		}
		GameObject enemy = Object.Instantiate(enemyGameObjects_Prefab[id]) as GameObject;
		EnemyController eC = enemy.GetComponentInChildren<EnemyController>();
		Transform headTf = eC.headTf;
		if(headTf!=null){
			// Head texture by level: lv 7 gives 0, lv 25 gives 2, and 30 or higher stays at 2; the
			// boss always uses 3.
			int texCode = Mathf.Clamp(lv/10,0,2); // 三种头
			if(id==GetIdByName(Boss0)){ // boss
				texCode = 3;
			}
			// Outside play mode the texture is left alone; renderer.material gives this instance
			// its own material copy.
			if(Application.isPlaying){
				Texture tex = ResourceMgr.Instance().GetEnemyHeadTex(texCode);
				headTf.renderer.material.SetTexture("_MainTex",tex);
			}
		}
		return enemy;
	}
	
	#endregion
	
	#region 区域管理
	/**
	 * 区域映射初始化
	 * */
	public static void InitRegionMap(){
		if(enemyRegionMap==null){
			// Region ids equal the numeric suffix, and enemyRegions_Prefab uses them as indexes.
			enemyRegionMap = new Dictionary<string, int>();
			enemyRegionMap.Add(Region0,0);
			enemyRegionMap.Add(Region1,1);
			enemyRegionMap.Add(Region2,2);
			enemyRegionMap.Add(Region3,3);
			enemyRegionMap.Add(Region4,4);
			enemyRegionMap.Add(Region5,5);
			enemyRegionMap.Add(Region6,6);
			enemyRegionMap.Add(Region7,7);
			enemyRegionMap.Add(Region8,8);
			enemyRegionMap.Add(Region9,9);
			enemyRegionMap.Add(Region10,10);
			enemyRegionMap.Add(Region11,11);
		}
	}
	
	public static int GetRegionId(string regionName)
	{
		InitRegionMap();
		return enemyRegionMap[regionName];
	}
	
	public static bool IsEnemyRegion(string regionName)
	{
		InitRegionMap();
		return enemyRegionMap.ContainsKey(regionName);
	}
	/** 
	 * 区域资源Load
	 * */
	public static void LoadEnemyRegions(){
		LvResourceMgr.InitRegionMap();
		List<string> keyList = new List<string>(enemyRegionMap.Keys);
		
		enemyRegions_Prefab = new GameObject[keyList.Count];
		for(int i=0; i<keyList.Count;i++){
			int regionId = enemyRegionMap[keyList[i]];
			enemyRegions_Prefab[regionId] = Resources.Load("EnemyRegion/" + keyList[i]) as GameObject;
		}
		
	}
	#endregion
	
	#region 食物管理
	/**
	 * 食物管理映射初始化
	 * */
	public static void InitFoodManagerMap(){
		if(foodManagerMap==null){
			foodManagerMap = new Dictionary<string, int>();
			// Ids follow array order, so FoodManager3 maps to 3, and foodManagers_Prefab shares
			// that indexing.
			for(int i=0;i<foodManagers.Length;i++)
				foodManagerMap.Add(foodManagers[i],i);
		}
	}
	
	public static int GetFoodManagerId(string name){
		InitFoodManagerMap();
		return foodManagerMap[name];
	}
	
	public static bool IsFoodManager(string name){
		InitFoodManagerMap();
		return foodManagerMap.ContainsKey(name);
	}
	/**
	 * 食物管理资源Load
	 * */
	public static void LoadFoodManagers(){
		LvResourceMgr.InitFoodManagerMap();
		List<string> keyList = new List<string>(foodManagerMap.Keys);
		
		foodManagers_Prefab = new GameObject[keyList.Count];
		for(int i=0; i<keyList.Count;i++){
			int foodManagerId = foodManagerMap[keyList[i]];
			foodManagers_Prefab[foodManagerId] = Resources.Load("Food/" + keyList[i]) as GameObject;
		}
	}
	#endregion
	
	#region 关卡物件
	public static LvObjectData GetLvObjectsData(int id)
	{
		return LvObjectData.datas[id];
	}
	public static void Load_Lv_Object_Prefab(){
		// The array is always allocated, so CreateLvObjectInstance can index it even when the
		// low-end setting skips preloading.
		lv_Object_Prefab = new GameObject[LV_OBJECT_NUM];
		
		if(PerformanceUtil.IsWorstConfigure){
			return;
		}
		
		for(int i=0; i<LV_OBJECT_NUM; i++){
			// Reads LvObjectData.datas, so LvObjectData.LoadData must have run first.
			lv_Object_Prefab[i] = Resources.Load("LvObjects/" + GetLvObjectsData(i).m_Name) as GameObject;
		}
	}
	
	public static int GetLvObjectIdByName(string name)
	{
		// Linear search over the table by name, returning -1 when no entry matches.
		for(int i=0; i<LV_OBJECT_NUM; i++){
			if(GetLvObjectsData(i).m_Name==name)
				return i;
		}
		return -1;
	}
	
	public static string GetLvObjectNameById(int id)
	{
		return GetLvObjectsData(id).m_Name;
	}
	
	public static bool IsValidateLvObject(string name)
	{
		int id = GetLvObjectIdByName(name);
		return id>-1 && id<LV_OBJECT_NUM;
	}
	
	public static GameObject CreateLvObjectInstance(int id){
		
		// Loads the prefab on first request if it was not preloaded and keeps it cached for later
		// instances.
		if(lv_Object_Prefab[id] == null){

			lv_Object_Prefab[id] = Resources.Load("LvObjects/" + GetLvObjectsData(id).m_Name) as GameObject;
		}
		return Object.Instantiate(lv_Object_Prefab[id]) as GameObject;
	}
	#endregion
}
