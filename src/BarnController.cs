/*
 * Runs the barn defence. Once the matching challenge or level task is current, it spawns attackers
 * from a pool of three pre-built enemies and sends them along patrol routes. It counts their
 * deaths until three have died, which reports achievement and task progress. Init must run after
 * building, since it fills the spawn points, the pool and the tween used for the hit flash. Hits
 * reduce health and restart that tween, whose color drives the material emission each frame.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * 保卫马厩
 * */
public class BarnController : IInteract {
	
	// 攻击路线
	public PatrolRoute[] attackRoute;
	
	private Vector3[] refreshPots;
	float time;
	
	public Renderer vexterLitRender;
	TweenColorValue tCV;
	
	public Transform[] enemyRefreshTfs;
	public float health = 100f;
	private int maxEnemyNum = 2;
	List<GameObject> enemyPools = new List<GameObject>();
	List<GameObject> activeEnemys = new List<GameObject>();
	
	private int attackAlienNum = 3;
	private float refreshTime = 10f;
	public BoxCollider boxCollider;
	
	private bool isStartAlienAttack;
	private bool isStartAttacked;
	
	List<EnemyController> dieEnemys = new List<EnemyController>();
	
	/// <summary>
	/// Three quarters of the height below the bounds center, which is a quarter of the height under
	/// the bottom: center y 2 and height 4 give -1.
	/// </summary>
	public Vector3 AttackedPot{
		get{
			Vector3 pot = collider.bounds.center;
			pot.y -= collider.bounds.size.y * 0.75f;
			return pot;
		}
	}
	
	void Update(){
		// Sets the color on the shared material every frame, so all renderers using it flash
		// together; the color is black while no hit effect runs.
		vexterLitRender.sharedMaterial.SetColor("_Emission",GetEmissionColor());
		CheckStartAttackTask();
	}
	
	/**
	 * 建造完成后初始化
	 * */
	public void Init(){
		// Each spawn point is the last point of its attack route, so refreshPots has the same
		// length as attackRoute.
		refreshPots = new Vector3[attackRoute.Length];
		for(int i=0;i<attackRoute.Length;i++){
			refreshPots[i] = attackRoute[i].GetLastPot();
		}
		
		InitPool();
		tCV = GetComponent<TweenColorValue>();
		
		isStartAlienAttack = false;
		isStartAttacked = false;
	}
	
	void InitPool(){
		
		// On the low-end setting the pool stays empty, so GetEnemy returns null and no attacker
		// spawns.
		if(PerformanceUtil.IsWorstConfigure){
			return;
		}
		
		enemyPools.Clear();
		activeEnemys.Clear();
		dieEnemys.Clear();
		
		int playerLv = GameInstance.Instance().GetPlayLv();
		int maxTypeNum = playerLv/5;
		for(int i=0;i<3;i++){
			Enemy enemy = new Enemy();
			// Type choice: playerLv 12 gives maxTypeNum 2, so the roll is 0 or 1 and the id is 3
			// or 4; a roll of 5 wraps to (3+5)%8=0.
			enemy.id = (3+Mathf.Clamp(Random.Range(0,maxTypeNum),0,8))%8;
			enemy.lv = playerLv;
			enemy.Init();
			
			GameObject enemyGo = LvResourceMgr.CreateEnemyInstance(enemy.id,enemy.lv);
			EnemyController eC = enemyGo.GetComponentInChildren<EnemyController>();
			eC.SetEnemy(enemy);
			eC.damage = EnemyData.GetEnemyData(enemy.id,enemy.lv).attackPower;
			
			// 更新血条
			eC.UpdateHpProgress_Value();
			
			enemyGo.SetActiveRecursively(false);
			enemyPools.Add(enemyGo);
		}
	}
	
	void CheckStartAttackTask(){
		// Starts once, and only when challenge task 15 or level task 7 is current and game data
		// has finished loading.
		if(isStartAlienAttack) return;
		
		bool ok = false;
		MTask curTask = GameInstance.Instance().TaskMgr.challengeTaskMgr.CurTask;
		if(curTask!=null && curTask.m_Id == 15){
			ok =true;
		}else{
			curTask = GameInstance.Instance().TaskMgr.lvTaskMgr.CurTask;
			if(curTask!=null && curTask.m_Id == 7){
				ok = true;
				Debug.Log(" lv task base defence");
			}
		}
		
		if(!ok)return;
		
		if(GameData.Instance().isLoadOver){
			StartAlienAttack();
			isStartAlienAttack = true;
		}
	}
	
	/**开始外星人攻击*/
	public void StartAlienAttack(){
		// 生成3个攻击者
		for(int i=0;i<attackAlienNum;i++)  
			GenerateEnemy(i,0);
	}
	
	/**开始被攻击*/
	public void StartAttacked(){
		if(isStartAttacked) return;
		
		// 生成3个攻击者
		for(int i=0;i<attackAlienNum;i++){
			// The route is random over attackRoute's length, while the spawn transform follows the
			// loop index.
			int randomRoute = UnityEngine.Random.Range(0,refreshPots.Length);
			GenerateEnemy(i,randomRoute);
		}
		
		isStartAttacked = true;
	}
	
	void CheckDefenseSuccess(){
		// Equality makes the reports fire once, on the death that brings the count to
		// attackAlienNum (3).
		if(dieEnemys.Count == attackAlienNum){

			GameInstance.Instance().AchMgr.CheckNewUnlock(9,1);
			GameInstance.Instance().TaskMgr.challengeTaskMgr.CheckTaskProgress(15,1);
			
			if(GameInstance.Instance().TaskMgr.lvTaskMgr.CheckLvTaskCompleted(7,1)){
				
				SimulatorWorldController.instance.OnVictory();
			}
		}
	}
	
	// id从0开始
	void GenerateEnemy(int refreshId,int routeId){
		// Spawning stops once more than maxEnemyNum (2) are active, so at most three are out at a
		// time; an empty pool also ends it quietly.
		if(activeEnemys.Count>maxEnemyNum){
			return ;
		}
		
		GameObject enemyGo = GetEnemy();
		if(enemyGo==null) {
			return;
		}
		enemyGo.SetActiveRecursively(true);
		
		Vector3 pot = enemyRefreshTfs[refreshId].position;
		enemyGo.transform.position = pot;
		
		EnemyController eC = enemyGo.GetComponentInChildren<EnemyController>();
		eC.patrolRoute = attackRoute[routeId];
		eC.patrolType = MoveType.SLOW_WALK;
		eC.isAttackBarn = true;
		eC.Active();
		activeEnemys.Add(enemyGo);	
		eC.SetMark(ResourceMgr.Instance().GetMarkObject()).SetActiveRecursively(true);
		Debug.Log(" generate enemy");
	}
	
	GameObject GetEnemy(){
		if(enemyPools.Count<1){
			Debug.Log(" ***** barn enemy pools count=0 *****");
			return null;
		}
		GameObject enemyGo = enemyPools[0];
		enemyPools.Remove(enemyGo);
		return enemyGo;
	}
	
	public int GetKillEnemyNum(){
		return dieEnemys.Count ;
	}
	
	public void OnEnemyDie(EnemyController eC){
		
		// The pooled object is the parent of the EnemyController, matching the
		// GetComponentInChildren lookup. It goes back into the pool for reuse, while the
		// controller stays counted as dead.
		GameObject enemyGo = eC.transform.parent.gameObject;
		activeEnemys.Remove(enemyGo);
		
		dieEnemys.Add(eC);
		
		enemyPools.Add(enemyGo);
		
		CheckDefenseSuccess();
	}
	
	public override void AttackObject (MainInteractObjectType objectType, Transform target, float strength, float damage){
	}
	
	public override void OnAttacked (Transform source, Vector3 dir, float strength, float damage, AttackEffect attackEffect){
		health -= damage;
		// start attacked anin
		StartAttackedEffect();
	}
	
	/**
	 * 开始被攻击效果
	 * */
	void StartAttackedEffect(){
		tCV.enabled =true;
		tCV.ResetToBeginning();
	}
	
	/**
	 * 结束被攻击效果
	 * */
	public void EndAttackedEffect(){
		tCV.enabled =false;
	}
	
	Color GetEmissionColor(){
		if(tCV!=null && tCV.enabled){
			return tCV.value;
		}else{
			return Color.black;
		}
	}
	
	void RefreshEnemy(){
		// Spawns one attacker each time the accumulated delta time passes refreshTime (10 s), at a
		// random refresh slot on route 0.
		if(time>refreshTime){
			time = 0f;
			int randomIndex = Random.Range(0,refreshPots.Length);
			GenerateEnemy(randomIndex,0);
		}
		time += Time.deltaTime;
	}
	
	/**
	 * targetPot : 预测攻击点
	 */
	public bool IsTargetInRange(Vector3 targetPot){
		return M3DUtil.IsInBoxColliderBounds_XZ(boxCollider,targetPot);
	}
}
