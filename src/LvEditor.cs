/*
 * Saves and loads a level's layout and runs enemy revival at play time. Save clears the shared
 * levelDatas, scans the scene nodes held by LvObjectNodeMgr into it, then writes it as JSON under
 * Resources/Lv. LoadLevel reads that JSON back into levelDatas and instantiates the food manager,
 * enemy regions, enemies, boss and level objects, and it places the bull player. Regions must
 * exist before enemies because SetLogicEnemyEntity finds each enemy's region by name among the
 * spawned regions. At run time OnEnemyDie records dead enemies, and Update revives each one once
 * its refresh time has passed.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class LvEditor : MonoBehaviour {
	
	public int lvId;
	private LevelDatas levelDatas;
	/// <summary>
	/// Set only by Load, so LoadLvObjects clears old level objects only on that path, not when
	/// LoadLevel is called directly.
	/// </summary>
	bool loadInEditorMode;


	/// <summary>
	/// Filled together by OnEnemyDie, but emptied separately: controllers are removed in
	/// OnEnemyRevive and enemies in UpdateEnemey.
	/// </summary>
	List<EnemyController> dieEnemyControllers = new List<EnemyController> ();
	List<Enemy> dieEnemys = new List<Enemy> ();

	public GameObject bossGO;
	public List<EnemyController> enemyEnitys = new List<EnemyController> ();

	/// <summary>
	/// Looks the component up on each access, so LvObjectNodeMgr must sit on this same GameObject.
	/// </summary>
	public LvObjectNodeMgr lvObjectNodeMgr {
		get { return GetComponent<LvObjectNodeMgr>(); }
	}
	public void ClearEnemyAndFood_InEditor() {
		lvObjectNodeMgr.DestoryAllChild_EnemyFoods_InEditMode ();
	}

	/// <summary>
	/// Each region's id is parsed back out of its object name, and the first region that matches
	/// wins; null is returned when none matches.
	/// </summary>
	public EnemyRegion GetEnemyRegion(int regionId) {
		EnemyRegion[] enemyRegions = lvObjectNodeMgr.enemyRegions_Tf.GetComponentsInChildren<EnemyRegion> ();
		foreach (EnemyRegion enemyRegion in enemyRegions) {
			if(regionId == LvResourceMgr.GetRegionId(M3DUtil.GetTrueName(enemyRegion.name))) {
				return enemyRegion;
			}
		}
		return null;
	}
	
	void Awake() {
		Init ();
	}
	void Start () {
	}
	void Update() {
		UpdateEnemey ();
	}
	
	/// <summary>
	/// Clearing the lists first stops repeated saves from piling entries onto the previous scan.
	/// </summary>
	void StartEditorSave() {
		if (this.levelDatas == null)
		{
			this.levelDatas = new LevelDatas();
		}
		this.levelDatas.Clear();
	}
	
	/// <summary>
	/// Application.dataPath is the Assets folder in the editor, and CreateText overwrites any
	/// existing file, which LoadLevel later reads as Resources "Lv/" plus the id.
	/// </summary>
	void EditorSave(int lvId)
	{
		string str = JsonMapper.ToJson(levelDatas);
		string path = Application.dataPath + "/MAssets/Resources/Lv/";
		
		System.IO.StreamWriter sw;
		System.IO.FileInfo t = new System.IO.FileInfo(path + "//" + lvId + ".txt");
		sw = t.CreateText();
		sw.Write(str);
		sw.Close();
		sw.Dispose();
	}

	/// <summary>
	/// The order matters: reset the data, fill it from the scene, then serialize it.
	/// </summary>
	public void Save() {
		this.StartEditorSave ();
		this.GetLvDatas ();
		this.EditorSave (this.lvId);
	}

	
	void GetLvDatas()
	{
		GetLvDatas_EnemyAndFood ();
		GetLvDatas_BullPlayer ();
		GetLvDatas_LvObjects ();
	}

	/// <summary>
	/// Only local transform values are kept; the bull player is found by its fixed name, so the
	/// scene must contain that object.
	/// </summary>
	void GetLvDatas_BullPlayer() {
		Enemy bullPlayer = new Enemy ();

		GameObject go = GameObject.Find (GameData.BullPlayerName);
		bullPlayer.position.SetVector3 (go.transform.localPosition);
		bullPlayer.scale.SetVector3 (go.transform.localScale);
		bullPlayer.rotate.SetVector3 (go.transform.localEulerAngles);
		this.levelDatas.bullPlayer = bullPlayer;
	}

	/**
	 * 保存Enemy配置
	 */
	void GetLvDatas_EnemyAndFood() {
		LvObjectNodeMgr lvObjectNodeMgr = gameObject.GetComponent<LvObjectNodeMgr> ();

		// This array holds the root and all active descendants, and each name goes to the first
		// category it matches: region, food manager, then enemy.
		Transform[] enemyAndFoodTFs = lvObjectNodeMgr.enemyAndFoods_Tf.GetComponentsInChildren<Transform> ();
		foreach (Transform tf in enemyAndFoodTFs) {
			string truName = M3DUtil.GetTrueName(tf.name);
			if(LvResourceMgr.IsEnemyRegion(truName)) {
				int regionId = LvResourceMgr.GetRegionId(truName);
				levelDatas.enemyRegionIds.Add(regionId);
			}
			else if(LvResourceMgr.IsFoodManager(truName)) {
				int foodManagerId = LvResourceMgr.GetFoodManagerId(truName);
				// If several food managers are found, the last one scanned is the one saved.
				levelDatas.foodManagerId = foodManagerId;
			}
			else if(LvResourceMgr.IsEnemy(truName)) {
				Enemy enemy = new Enemy ();
				Vector3 position = tf.localPosition;
				Vector3 scale = tf.localScale;
				Vector3 rotate = tf.localEulerAngles;
				int id = LvResourceMgr.GetIdByName (truName);
				
				enemy.position.SetVector3 (position);
				enemy.scale.SetVector3 (scale);
				enemy.rotate.SetVector3 (rotate);
				enemy.id = id;
				
				// Each enemy node needs an EnemyProperty holding its editable level, refresh time
				// and patrol flag.
				EnemyProperty enemyProperty = tf.GetComponent<EnemyProperty>();
				enemy.lv = enemyProperty.lv;
				enemy.refreshTime = enemyProperty.refreshTime;
				enemy.isPatrol = enemyProperty.isPatrol;
				// A boss is not added to the enemy list, and only the last boss scanned is kept.
				if(LvResourceMgr.IsBoss(truName)) {
					levelDatas.assassinateBoss = enemy;
				}
				else {
					// The region id is read from the enemy's grandparent name, so enemies must sit
					// two levels below their region node.
					string name = tf.parent.parent.name;
					int regionId = LvResourceMgr.GetRegionId(M3DUtil.GetTrueName(name));
					enemy.regionId = regionId;
					levelDatas.enemys.Add(enemy);
				}
			}
		}
	}
	/// <summary>
	/// Unlike enemies, these store world position and rotation, which LoadLvObjects applies before
	/// reparenting so the world pose round-trips.
	/// </summary>
	void GetLvDatas_LvObjects() {
		
		LvObjectNodeMgr lvObjectNodeMgr = gameObject.GetComponent<LvObjectNodeMgr> ();
		
		Transform[] children = lvObjectNodeMgr.lv_Objects_Tf.GetComponentsInChildren<Transform> ();
		for (int i = 0; i < children.Length; i++) {
			string name = M3DUtil.GetTrueName(children[i].name);
			// is valid child node
			if(LvResourceMgr.IsValidateLvObject(name)) {
				MObject mObject = new MObject ();
				mObject.id = LvResourceMgr.GetLvObjectIdByName(name);
				mObject.position.SetVector3( children[i].position );
				mObject.scale.SetVector3( children[i].localScale );
				mObject.rotate.SetVector3( children[i].eulerAngles );
				levelDatas.lvObjects.Add(mObject);
			}
		}	
	}


	public void Load() {
		loadInEditorMode = true;
		// Prefab tables are loaded only when the enemy prefab list is still null, so repeated
		// loads reuse them.
		InitPrefab ();
		LoadLevel (lvId);
	}

	void InitPrefab() {
		if(LvResourceMgr.enemyGameObjects_Prefab==null) {
			LvObjectData.LoadData();
			LvResourceMgr.Load();
		}
	}

	/**
	 * 从Json数据文件中读取关卡信息，其中包括敌人信息，食物管理器信息，敌人区域信息，关卡物体信息。
	 */
	public LevelDatas LoadLevel(int lvId) {
		enemyEnitys.Clear ();
		this.lvId = lvId;

		// Old regions, bosses and food managers are destroyed before new ones are spawned; enemies
		// go with their regions.
		ClearEnemyAndFood_InEditor ();
		 
		string lvConfig = Resources.Load ("Lv/" + lvId).ToString ();
		this.levelDatas = JsonMapper.ToObject<LevelDatas> (lvConfig);
		// load food managers
		LoadLvFood(levelDatas);
		
		// load enemy management game objects
		LoadLvEnemy(levelDatas);

		LoadLvObjects (levelDatas);
		
		return levelDatas;
	}

	/**
	 * 读取食物管理器信息并生成食物管理器
	 */
	public void LoadLvFood(LevelDatas leveldatas) {
		// The index is kept within range: id 5 with three managers becomes 2, and a negative id
		// becomes 0.
		int foodManagerId = Mathf.Clamp (levelDatas.foodManagerId, 0, LvResourceMgr.foodManagers.Length - 1);
		GameObject foodManager = Instantiate (LvResourceMgr.foodManagers_Prefab [foodManagerId]) as GameObject;
		foodManager.transform.parent = lvObjectNodeMgr.foodManagers_Tf;
	}

	/**
	 * 读取敌人区域信息并且生成敌人
	 */
	public void LoadLvEnemy(LevelDatas leveldatas) {
		
		// load enemy region
		for (int i = 0; i < levelDatas.enemyRegionIds.Count; i++) {
			int id = levelDatas.enemyRegionIds[i];
			// Each saved region id indexes the region prefab array directly.
			GameObject enemyRegion = Instantiate (LvResourceMgr.enemyRegions_Prefab [id]) as GameObject;
			enemyRegion.transform.parent = lvObjectNodeMgr.enemyRegions_Tf;
		}
		
		// load enemy
		for (int i = 0; i < levelDatas.enemys.Count; i++) {
			Enemy enemy = levelDatas.enemys [i];
			// The saved enemy level is replaced by the level id clamped to 0..49, so level 75
			// spawns level-49 enemies; Init then reloads health for that level.
			enemy.lv = Mathf.Clamp(lvId, 0, 49);
			enemy.Init();
			GameObject go =	 LvResourceMgr.CreateEnemyInstance (enemy.id, enemy.lv);
			
			SetLogicEnemyEntity(enemy, go);
	
			// Collected so SetEnemyMark can attach marks to every normal enemy; the boss is not
			// added.
			enemyEnitys.Add( go.GetComponentInChildren<EnemyController>() );
		}

		// load boss
		if (PerformanceUtil.IsWorstConfigure && Application.isPlaying) {
			this.bossGO = null;
		}
		else {
			Enemy bossEnemy = levelDatas.assassinateBoss;
			if (bossEnemy != null) {
				bossEnemy.lv = Mathf.Clamp(lvId, 0, 49);
				bossEnemy.Init();
				bossGO = LvResourceMgr.CreateEnemyInstance(bossEnemy.id, bossEnemy.lv);
				SetLogicEnemyEntity(bossEnemy, bossGO);
			}
			else {
				this.bossGO = null;
			}
		}


		Enemy bullPlayerEnemy = levelDatas.bullPlayer;
		if (bullPlayerEnemy != null) {
			GameObject bullPlayer;
			// In play mode the simulator's own bull player is moved; in the editor it is found by
			// name.
			if(Application.isPlaying) {
				bullPlayer = SimulatorWorldController.instance.BPC.gameObject;
			}
			else {
				bullPlayer = GameObject.Find(GameData.BullPlayerName);
			}
			bullPlayer.GetComponent<BullPlayerController>().ApplyLvPosition(bullPlayerEnemy.Position(), bullPlayerEnemy.Scale(), bullPlayerEnemy.Rotate());
		}
	}

	/**
	 * 读取主场景物体信息列表并生成主场景物体
	 */
	public void LoadLvObjects(LevelDatas leveldatas) {
		
		LvObjectNodeMgr lvObjectNodeMgr = gameObject.GetComponent<LvObjectNodeMgr> ();

		// An empty list leaves the existing objects in place, so only a level that has objects
		// replaces them.
		if(loadInEditorMode && leveldatas.lvObjects.Count>0) {
			lvObjectNodeMgr.DestoryAllChild_LvObjects_InEditMode();
		}

		// load mobject
		for (int i = 0; i < leveldatas.lvObjects.Count; i++) {

			MObject mObject = leveldatas.lvObjects[i];
			int id = mObject.id;

			GameObject go = LvResourceMgr.CreateLvObjectInstance(id);
			// An id with no prefab is skipped without a log.
			if(go==null) {
				continue;
			}

			// The world pose is set first; assigning transform.parent afterwards keeps that world
			// pose.
			go.transform.position = mObject.Position();
			go.transform.localScale = mObject.Scale();
			go.transform.rotation = Quaternion.Euler(mObject.Rotate());

			// An unknown parent name makes the lookup return null, which leaves the object at the
			// scene root.
			Transform parent = lvObjectNodeMgr.GetParentOfChildByName(LvResourceMgr.GetLvObjectsData(id).m_ParentName);
			go.transform.parent = parent;

			// The same name normalization used when saving is applied, so a later save recognises
			// the object.
			go.name = M3DUtil.GetTrueName(go.name);
		}
	}

	/// <summary>
	/// The EnemyController sits one level below the enemy root. A normal enemy's region must
	/// already exist, and the root is moved under that region's enemy node; a boss goes under
	/// bosses_Tf.
	/// </summary>
	void SetLogicEnemyEntity( Enemy e, GameObject go) {
		go.SetActiveRecursively (true);
		EnemyController ec = go.GetComponentInChildren<EnemyController>();
		if (!ec.isBoss) {
			ec.enemyRegion = GetEnemyRegion (e.regionId);
			if (e.isPatrol) {
				ec.patrolRoute = ec.enemyRegion.patrolRoute;
			} else {
				ec.patrolRoute= null;
			}
			ec.transform.parent.parent = ec.enemyRegion.enemysTf;
		} else {
			ec.transform.parent.parent = lvObjectNodeMgr.bosses_Tf;
		}

		// Local values are applied after reparenting, so they are relative to the new parent.
		ec.transform.parent.localPosition  = e.Position();
		ec.transform.parent.localScale = e.Scale();
		ec.transform.parent.localRotation = Quaternion.Euler (e.Rotate());
		ec.SetEnemy (e);
		ec.damage = EnemyData.GetEnemyData(e.id, e.lv).attackPower;

		ec.UpdateHpProgress_Value();
		// Writing the values back into EnemyProperty means a later save records the level that was
		// actually used.
		EnemyProperty ep = go.GetComponent<EnemyProperty> ();
		ep.lv = e.lv;
		ep.refreshTime = (float)e.refreshTime;
		ep.isPatrol = e.isPatrol;
	}

	void Init() {
		dieEnemyControllers.Clear ();
		dieEnemys.Clear ();
	}
	public void OnEnemyDie(Enemy e, EnemyController eC){
		this.dieEnemyControllers.Add (eC);
		this.dieEnemys.Add (e);
	}


	/// <summary>
	/// Matching is by e.id only, so when several dead enemies share an id the earliest-recorded
	/// controller is reused with this Enemy's data.
	/// </summary>
	public void OnEnemyRevive(Enemy e) {
		for (int i = 0; i < this.dieEnemyControllers.Count; i++) {
			EnemyController ec = dieEnemyControllers[i];
			if(e.id == ec.Id) {
				SetLogicEnemyEntity(e, ec.transform.parent.gameObject);
				ec.OnRevive();
				dieEnemyControllers.Remove(ec);

				break;
			}
		}
	}

	/// <summary>
	/// Revival is paused while the game is over.
	/// </summary>
	void UpdateEnemey() {
		if(levelDatas==null || dieEnemys.Count<1) {
			return;
		}
		for (int i = 0; i < this.dieEnemys.Count; i++) {
			Enemy e = dieEnemys[i];
			if(e.CheckRevive() && !GameData.Instance().gRunningData.gameOver) {
				this.OnEnemyRevive(e);
				dieEnemys.Remove(e);
				// Stepping back after Remove keeps the scan in place: with [A,B], removing A at 0
				// makes i -1, and the loop then checks B at 0.
				i--;
			}
		}
	}

	/// <summary>
	/// Each call creates a new mark instance for every enemy, whether it is shown or hidden.
	/// </summary>
	public void SetEnemyMark(bool visible) {
		for (int i = 0; i < enemyEnitys.Count; i++) {
			GameObject markGo = Instantiate(ResourceMgr.Instance().targetMark_Prefab) as GameObject;
			enemyEnitys[i].SetMark( markGo ).SetActiveRecursively(visible);
		}
	}

}
