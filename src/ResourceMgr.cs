/*
 * 资源管理: loads the shared resources. LoadStaticResource (once, at game start) makes the menu panels, kept
 * across scenes, and loads their list items; LoadDynamicResource (on each play scene) loads the effects,
 * markers and textures and fills the pools of chests, foods and enemy shells.
 */
using UnityEngine;

/// <summary>
/// A single shared instance, made on the first Instance call, holds every loaded prefab, texture
/// and pool; callers read the public fields directly, so any field read before the matching Load
/// call is still null.
/// </summary>
public class ResourceMgr {

	private static ResourceMgr g_Instance = null;

	//面板
	public GameObject backpackPanel_GameObject;
	public GameObject dailyBonusPanel_GameObject;
	public GameObject dailyTaskPanel_GameObject;
	public GameObject diaryPanel_GameObject;
	public GameObject limitedTimePanel_GameObject;
	public GameObject shopPanel_GameObject;
	public GameObject slotPanel_GameObject;

	//列表项
	public GameObject dailyTaskItem_Prefab;
	public GameObject diaryItem_Prefab;
	public GameObject shopItem_Prefab;
	public GameObject slotItem_Prefab;
	public GameObject weaponItem_Prefab;

	//效果
	public GameObject attackEffect_Prefab;
	public GameObject bomb_Prefab;
	public GameObject bigClamp_Bomb_Prefab;
	public GameObject beer_Bomb_Prefab;

	//标记
	public GameObject enemyHp_Prefab;
	public GameObject targetMark_Prefab;

	//贴图,材质
	public Texture bullTex1;
	public Texture bullTex2;
	public Material terrainMtl_Complex;
	/// <summary>
	/// Filled by LoadDynamicResource from Texture/EnemyHead0 to Texture/EnemyHead3; GetEnemyHeadTex
	/// indexes it directly, so valid ids run 0 to 3.
	/// </summary>
	private Texture[] enemyHeadTexs = new Texture[4]; // 三种头 + boss

	//对象池
	private GameObject chest_Prefab;
	/// <summary>
	/// Slots for every food and shell type; on worst configure only the first few are loaded and
	/// the rest stay null.
	/// </summary>
	private GameObject[] food_Prefabs = new GameObject[7];
	private GameObject[] enemyAttackShell_Prefabs = new GameObject[6];
	public ObjectPool<ChestController> m_ChestController_Pools;
	public ObjectPool<FoodController>[] m_FoodController_Pools;
	public ObjectPool<EnemyAttackShell>[] m_EnemyAttackShell_Pools;

	public static ResourceMgr Instance(){
		if(g_Instance == null){
			g_Instance = new ResourceMgr();
		}
		return g_Instance;
	}

	/// <summary>
	/// 面板实例化后设为非激活,跨场景保留
	/// </summary>
	public void LoadStaticResource(){
		backpackPanel_GameObject = CreatePanel("UI/BackpackPanel");
		dailyBonusPanel_GameObject = CreatePanel("UI/DailyBonusPanel");
		dailyTaskPanel_GameObject = CreatePanel("UI/DailyTaskPanel");
		diaryPanel_GameObject = CreatePanel("UI/DiaryPanel");
		limitedTimePanel_GameObject = CreatePanel("UI/LimitedTimePanel");
		shopPanel_GameObject = CreatePanel("UI/ShopPanel");
		slotPanel_GameObject = CreatePanel("UI/SlotPanel");

		dailyTaskItem_Prefab = Resources.Load("UI/DailyTaskItem") as GameObject;
		diaryItem_Prefab = Resources.Load("UI/DiaryItem") as GameObject;
		shopItem_Prefab = Resources.Load("UI/ShopItem") as GameObject;
		slotItem_Prefab = Resources.Load("UI/SlotItem") as GameObject;
		weaponItem_Prefab = Resources.Load("UI/WeaponItem") as GameObject;
	}

	/// <summary>
	/// Instantiates the loaded prefab, hides it with all its children and keeps it through scene
	/// loads, so the panels outlive the scene that made them.
	/// </summary>
	private GameObject CreatePanel(string path){
		GameObject panel = Object.Instantiate(Resources.Load(path)) as GameObject;
		panel.SetActiveRecursively(false);
		Object.DontDestroyOnLoad(panel);
		return panel;
	}

	/// <summary>
	/// 每次进入游戏场景时调用,对象池随场景重建
	/// </summary>
	public void LoadDynamicResource(){
		attackEffect_Prefab = Resources.Load("Effect/AttackEffect") as GameObject;
		bomb_Prefab = Resources.Load("Effect/Bomb") as GameObject;
		bigClamp_Bomb_Prefab = Resources.Load("Effect/BigClamp_Bomb") as GameObject;
		beer_Bomb_Prefab = Resources.Load("Effect/Beer_Bomb") as GameObject;

		enemyHp_Prefab = Resources.Load("UI/EnemyHp") as GameObject;
		targetMark_Prefab = Resources.Load("UI/TargetMark") as GameObject;

		bullTex1 = Resources.Load("Texture/BullTex1", typeof(Texture)) as Texture;
		bullTex2 = Resources.Load("Texture/BullTex2", typeof(Texture)) as Texture;
		for(int i = 0; i < enemyHeadTexs.Length; i++){
			enemyHeadTexs[i] = Resources.Load("Texture/EnemyHead" + i, typeof(Texture)) as Texture;
		}
		//复杂地形材质只用于中高配置,否则保留场景的材质
		terrainMtl_Complex = null;
		if(!PerformanceUtil.IsWorstConfigure && !PerformanceUtil.IsLowConfigure){
			terrainMtl_Complex = Resources.Load("Material/TerrainMtl_Complex", typeof(Material)) as Material;
		}

		// The pools are built anew on each call and replace those of the previous scene.
		InitChestPool();
		InitFoodPools();
		InitEnemyAttackShellPools();
	}

	#region 宝箱
	private void InitChestPool(){
		chest_Prefab = Resources.Load("Prop/Chest") as GameObject;
		// Three chests are made at once; each time all are handed out, Obtain makes two more.
		m_ChestController_Pools = new ObjectPool<ChestController>(3, 2);
		m_ChestController_Pools.NewObject = NewChestController;
		m_ChestController_Pools.Init();
	}

	/// <summary>
	/// Passed to the pool as NewObject; the controller is looked up on the new object or any child,
	/// so it may sit below the prefab's root.
	/// </summary>
	private ChestController NewChestController(){
		GameObject go = Object.Instantiate(chest_Prefab) as GameObject;
		ChestController chest = go.GetComponentInChildren<ChestController>();
		chest.IReset();
		return chest;
	}

	public ChestController GetChestController(){
		return m_ChestController_Pools.Obtain();
	}
	#endregion

	#region 食物
	/// <summary>
	/// 最差配置只load前LOAD_FOOD_TYPE_NUM种食物
	/// </summary>
	private void InitFoodPools(){
		// With every type loaded this is 7; on worst configure it is LOAD_FOOD_TYPE_NUM, and only
		// that many pools are made.
		int loadNum = PerformanceUtil.IsWorstConfigure ? PerformanceUtil.LOAD_FOOD_TYPE_NUM : food_Prefabs.Length;
		// Sized for all seven types even when fewer are loaded, so entries past loadNum stay null,
		// which GetFoodController tests.
		m_FoodController_Pools = new ObjectPool<FoodController>[food_Prefabs.Length];
		for(int i = 0; i < loadNum; i++){
			// Copied on each pass so each pool's delegate keeps its own type id; the for variable
			// is shared by all passes and would read loadNum by the time the delegates run.
			int id = i;
			food_Prefabs[id] = Resources.Load("Food/Food" + id) as GameObject;
			m_FoodController_Pools[id] = new ObjectPool<FoodController>(2, 2);
			m_FoodController_Pools[id].NewObject = delegate(){ return NewFoodController(id); };
			m_FoodController_Pools[id].Init();
		}
	}

	private FoodController NewFoodController(int id){
		GameObject go = Object.Instantiate(food_Prefabs[id]) as GameObject;
		FoodController food = go.GetComponentInChildren<FoodController>();
		food.Id = id;
		food.IReset();
		return food;
	}

	/// <summary>
	/// 未load的食物用已load的代替
	/// </summary>
	public FoodController GetFoodController(int id){
		// An unloaded type falls back by remainder: any id at or past LOAD_FOOD_TYPE_NUM maps into
		// the loaded range, and the same id always maps to the same loaded type.
		if(m_FoodController_Pools[id] == null){
			id = id % PerformanceUtil.LOAD_FOOD_TYPE_NUM;
		}
		return m_FoodController_Pools[id].Obtain();
	}
	#endregion

	#region 敌人子弹
	/// <summary>
	/// 最差配置只load前LOAD_ENEMY_SHELL_TYPE_NUM种子弹
	/// </summary>
	private void InitEnemyAttackShellPools(){
		// Same scheme as the foods, with LOAD_ENEMY_SHELL_TYPE_NUM; the six-entry array keeps null
		// for unloaded shell types.
		int loadNum = PerformanceUtil.IsWorstConfigure ? PerformanceUtil.LOAD_ENEMY_SHELL_TYPE_NUM : enemyAttackShell_Prefabs.Length;
		m_EnemyAttackShell_Pools = new ObjectPool<EnemyAttackShell>[enemyAttackShell_Prefabs.Length];
		for(int i = 0; i < loadNum; i++){
			int id = i;
			enemyAttackShell_Prefabs[id] = Resources.Load("Enemy/EnemyAttackShell_" + id) as GameObject;
			m_EnemyAttackShell_Pools[id] = new ObjectPool<EnemyAttackShell>(3, 2);
			m_EnemyAttackShell_Pools[id].NewObject = delegate(){ return NewEnemyAttackShell(id); };
			m_EnemyAttackShell_Pools[id].Init();
		}
	}

	private EnemyAttackShell NewEnemyAttackShell(int id){
		GameObject go = Object.Instantiate(enemyAttackShell_Prefabs[id]) as GameObject;
		// Unlike chests and foods, the shell component is looked up on the root object only.
		EnemyAttackShell shell = go.GetComponent<EnemyAttackShell>();
		shell.IReset();
		return shell;
	}

	/// <summary>
	/// 该种子弹未load时取defaultId的子弹
	/// </summary>
	public EnemyAttackShell GetEnemyAttackShell(int id, int defaultId){
		// defaultId is used as given and is not tested itself, so it has to name a loaded shell
		// type.
		if(m_EnemyAttackShell_Pools[id] == null){
			id = defaultId;
		}
		return m_EnemyAttackShell_Pools[id].Obtain();
	}
	#endregion

	#region 标记, 贴图
	/// <summary>
	/// Each call makes a new mark; marks do not come from a pool.
	/// </summary>
	public GameObject GetMarkObject(){
		return Object.Instantiate(targetMark_Prefab) as GameObject;
	}

	public Texture GetEnemyHeadTex(int id){
		return enemyHeadTexs[id];
	}
	#endregion
}
