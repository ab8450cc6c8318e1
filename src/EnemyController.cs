/*
 * Drives one enemy in the scene. On each unpaused frame it ticks its EnemyAI, recomputes the
 * target (the bull player, or the nearest barn point for barn attackers), sets the AI's alert and
 * attack flags, and moves the HP bar and mark to follow it. The AI acts through MoveToTarget,
 * AttackPlayer and the patrol and return-route methods. Hits reduce the Enemy record's health,
 * update the bar and may open the ragdoll. OnDied hides the enemy, spawns drops and advances tasks
 * and achievements. SetEnemy must run before damage, death or revival, because those read the
 * Enemy record.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
public class EnemyController:HumanController {
    public EnemyRegion enemyRegion;

    /// <summary>
    /// Built in Init from isBull, so Update returns early until Start has run.
    /// </summary>
    private EnemyAI enemyAI;
    private Enemy enemy;

    //Prop
    private int id;
    /// <summary>
    /// Rewritten each frame by UpdateTargetInf. For a barn attacker that is not after the player,
    /// it becomes the closest point on the barn collider's bounds.
    /// </summary>
    private Vector3 targetPot;
    /// <summary>
    /// Runs from ActualPot to targetPot. MoveToTarget normalizes it in place when it is longer than
    /// one unit.
    /// </summary>
    private Vector3 targetVector;
    /// <summary>
    /// Only barn attackers ever set this. For other enemies it stays false, and the close and
    /// remote attacks then always aim at the player.
    /// </summary>
    private bool targetIsBullPlayer=false;
    public Transform headTf;
    public Transform attackPotTf;
    public int attackShellId;
    public bool isBull;
    public bool isAttackBarn;
    public bool isBoss;

    /// <summary>
    /// Both radii are compared against squared distances.
    /// </summary>
    public float alertRadius=10.0f;
    /// <summary>
    /// Values above 3 also make this enemy fight at range, as IsRemoteAttack shows.
    /// </summary>
    public float attackRadius=3.0f;
    public float damage=2.0f;
    public float strengthFactor=1.0f;

    //临时变量
    private Vector3 dir;
    /// <summary>
    /// Passed to the IHM attack calls in AttackObject and emptied by ClearAttackRecords.
    /// </summary>
    private List<GameObject> onceAttackedObjects=new List<GameObject>();

    private HPProgress hpProgress;
    private GameObject markObj;

    private Vector3 tmp;

    //Getter
    public int Id{
        get{return this.id;}
    }

    #region Public
    /// <summary>
    /// ComputeDrop, OnRevive and IsDied dereference enemy without a null check, so this must be
    /// called first.
    /// </summary>
    public void SetEnemy(Enemy enemy){
        this.enemy=enemy;
        this.id=enemy.id;
    }

    #region MonoBehavior Functions

    /// <summary>
    /// The HP bar is created in Awake so it exists before Start, Active or OnAttacked touch it.
    /// </summary>
    void Awake() {
        InitHpProgress();
    }

	void Start () {
        Init();
	}

	/// <summary>
	/// enemyAI.Update runs before UpdateTargetInf, so the AI decides on the alert and attack flags
	/// computed on the previous frame.
	/// </summary>
	void Update () {
        if (GameInstance.Instance().IsPause()) return;

        if (enemyAI == null) return;
        enemyAI.Update();
        UpdateTargetInf();
        UpdateHpProgress_Pot();
        UpdateMark_Pot();
	}
    #endregion

    /// <summary>
    /// The inactive check means a repeated region entry does not reset an enemy that is already
    /// awake back to idle.
    /// </summary>
    public void Active() {
        if (!gameObject.active) {
            gameObject.SetActiveRecursively(true);
            enemyAI.OnIdle();
            ShowHpProgress();
        }
    }

    public void InvActive() {
        gameObject.SetActiveRecursively(false);
        HideHPProgress();
    }

    public override void _OnCloseRagdoll() {
        rC.CloseRagdoll(enemyAI.aniName.idle, 1.0f);
    }
    public override void _OnOpenRagdoll() {
        enemyAI.OnRagdoll();
    }

    public void StartPatrol() {
        pMC.StartMove(patrolRoute_Points, patrolRoute.pingPong, true, patrolType);
    }
    public void StartMoveToTarget() {
        pMC.StartMoveToTarget(MoveType.WALK);
    }

    private void UpdateTargetInf() {
        targetPot = SimulatorWorldController.instance.BPC.ActualCenter;
        CheckTargetInAttackRange(targetPot);

        // Example: a player 6 units away (alertRadius 10) and inside the barn range keeps the
        // player as the target. Otherwise the target becomes the barn's closest bounds point, and
        // the flags are recomputed, overwriting the player-based ones.
        if (isAttackBarn) {
            //if player or bull in range
            bool isTargetInBarn = SimulatorWorldController.instance.barnController.IsTargetInRange(targetPot);
            targetIsBullPlayer = enemyAI.isTargetInAlertRegion && isTargetInBarn;
            if (!targetIsBullPlayer) {
                targetPot =
                    SimulatorWorldController.instance.barnController.collider.ClosestPointOnBounds(this.ActualCenter);
                CheckTargetInAttackRange(targetPot);
            }
        }
    }

    /// <summary>
    /// Alert is a plain distance test. Attack also requires the IsInViewFeild check against
    /// transform.forward, with 100 passed in.
    /// </summary>
    private void CheckTargetInAttackRange(Vector3 targetPot) {
        targetVector = targetPot - this.ActualPot;
        enemyAI.isTargetInAlertRegion = (targetVector.sqrMagnitude < alertRadius * alertRadius);
        enemyAI.isTargetInAttackRegion = (targetVector.sqrMagnitude < attackRadius * attackRadius)
                                            && M3DUtil.IsInViewFeild(transform.forward, targetVector, 100);

    }

    private bool CanArriveToTarget(Vector3 f, Vector3 t) {
        // The complement of the Player and Enemy bits, so those two layers are left out of the
        // IsInteract test.
        int layer = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Enemy");
        int layerNum = ~layer;
        return !M3DUtil.IsInteract(f, t, layerNum);
    }

    /// <summary>
    /// Normalizing only above length 1 keeps shorter vectors unchanged, so (0.3,0,0.4) passes
    /// through at length 0.5 and gives a weaker motor input near the target. Bosses only turn to
    /// face and never move.
    /// </summary>
    public void MoveToTarget() {
        if (targetVector.sqrMagnitude > 1) {
            targetVector.Normalize();
        }
        if (isBoss) {
            pMC.motor.movementDirection = Vector3.zero;
        }
        else {
            pMC.motor.movementDirection = targetVector;
        }
        pMC.motor.facingDirection = targetVector;
    }

    public bool IsTargetInRegion() {
        // An enemy without a region treats the player as always inside.
        if (this.enemyRegion == null) return true;
        return this.enemyRegion.IsPlayerInRegion;
    }

    public bool IsTargetInAlertRegion() {
        return enemyAI.isTargetInAlertRegion;
    }

    public bool IsInBossAlerttRegion() {
        // Recomputes immediately, so the answer reflects current positions rather than the last
        // Update.
        UpdateTargetInf();
        return enemyAI.isTargetInAlertRegion;
    }

    public void  OnBackStart()
    {
        GetBackRoute();
        if(backRoute_Points.Count>0) pMC.StartMove(backRoute_Points, false, false,MoveType.WALK);
    }

    /// <summary>
    /// The return route is always one point: the patrol point nearest the current position for
    /// patrollers, otherwise initPot.
    /// </summary>
    void GetBackRoute()
    {
        backRoute_Points.Clear();
       
        if(IsPatrol())
        {
            Vector3 p =patrolRoute_Points[pMC.GetClosestPoint(patrolRoute_Points, this.transform.position)];
            backRoute_Points.Add(p);

        }else{
            backRoute_Points.Add(initPot);
        }
       
    }

    /// <summary>
    /// Registered as pMC.onArriveTargetPot in Init, so arrival is forwarded to the AI.
    /// </summary>
    private void ArrivedTargetPot() {
        enemyAI.ArrviedTargetPot();
    }

    public void AttackPlayer() {
        if (IsRemoteAttack()) {
            AttackPlayerRemote();
        }
        else {
            AttackPlayerClose();
        }
    }

    void AttackPlayerClose()
    {
        // Enemies whose parent's true name is "OxE" knock the player down half the time. The
        // dialogue line is 16 for bosses and 10 for others.
        if (isAttackBarn && !targetIsBullPlayer) {
            SimulatorWorldController.instance.barnController.OnAttacked(transform, transform.forward,strength,damage,AttackEffect.NONE);
        }
        else {
            AttackEffect effect = AttackEffect.NONE;
			if(transform.parent.name.GetTrueName()=="OxE" && MathUtil.IndependentProbability(0.5f)){
				effect=AttackEffect.KNOCK_DOWN;
			}
            SimulatorWorldController.instance.BPC.OnAttacked(transform, transform.forward, strength, damage,effect);

            SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(isBoss?16:10);//"GETOUTTABULL";
        }
    }

    void AttackPlayerRemote()
    {
        // The shell is taken from ResourceMgr by attackShellId. Its aim point is read at fire
        // time, and the hit itself is applied later through HandleRemoteAttack.
        EnemyAttackShell shell = ResourceMgr.Instance().GetEnemyAttackShell(attackShellId, 0);
        if (isAttackBarn && !targetIsBullPlayer) {
            shell.Shot(this, SimulatorWorldController.instance.barnController.AttackedPot);
        }
        else {
            shell.Shot(this, SimulatorWorldController.instance.BPC.ActualPot);
        }
    }

    //在AttackShell中被调用；
    public void HandleRemoteAttack(Transform target) {
        // Damage goes through IHM.Attack with this enemy's derived strength and damage, and the
        // boss or non-boss dialogue line follows only when IsTheChildOfParent("Bull") holds.
        SimulatorWorldController.instance.IHM.Attack(this,
                                                        this.transform,
                                                            target,
                                                                strength,
                                                                    damage);
        //if player is attacked He should say 'GETOUTTABULL'
        if (transform.IsTheChildOfParent("Bull")) {
            SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(isBoss?16:10);//"GETOUTTABULL";
        }
    }

    public bool IsRemoteAttack() {
        // A radius of exactly 3, the field default, still means melee.
        return attackRadius > 3.0f;
    }

    private float strength {
        get {
            // Recomputed from damage and strengthFactor on every read, so edits to either field
            // take effect immediately.
            return InteractHandlerMananger.GetStrength(damage, strengthFactor);
        }
    }
    public override void Init() {
        base.Init();

        // Runs from Start, after Awake has already built the HP bar.
        rC = GetComponentInChildren<RagdollController>();

        //Patrol 
        if (IsPatrol()) {
            this.patrolRoute_Points = this.patrolRoute.GetRoute();
            StartPatrol();
        }
        else {
            pMC.PauseMove();
        }

        //region
        if (this.enemyRegion != null) {
            this.enemyRegion.AddEnemy(this);
        }

        //AI Logic 
        enemyAI = isBull ? new EnemyBullAI(this,0) : new EnemyAI(this,0);
        enemyAI.Init();

        //Actions
        pMC.onArriveTargetPot = new PeopleMoveController.OnArriveTargetPot(ArrivedTargetPot);
        
    }

    public void ClearAttackRecords() {
        this.onceAttackedObjects.Clear();
    }

    #region Attack
    public override void AttackObject(MainInteractObjectType objectType, Transform target, float strength, float damage) {
        // The direction is flattened only when it points down. A target 1 unit below at (2,-1,0)
        // gets (2,0,0), while targets above keep their upward component.
        dir = target.position - transform.position;
        if (dir.y < 0) {
            dir.y = 0;
        }
        switch (objectType) {
            case MainInteractObjectType.PEOPLE:
                SimulatorWorldController.instance.IHM.AttackComplexObject("People", this.transform, target, dir, strength, damage, AttackEffect.KNOCK_DOWN, onceAttackedObjects);
                break;
            // Hits on ENEMY and FIGHTBULL objects do nothing.
            case MainInteractObjectType.ENEMY:
                break;
            case MainInteractObjectType.BULL:
                AttackEffect effect = AttackEffect.NONE;
                // Only the enemy with id 9 knocks the bull down.
                if (this.id == 9)
                    effect = AttackEffect.KNOCK_DOWN;
                SimulatorWorldController.instance.IHM.AttackComplexObject("Bull", this.transform, target, dir, strength, damage,effect, onceAttackedObjects);
                break;
            case MainInteractObjectType.FIGHTBULL:
                break;
            case MainInteractObjectType.CAR:
                SimulatorWorldController.instance.IHM.AttackBomb(target, dir, strength);
                break;
            case MainInteractObjectType.GASBUCKET:
                SimulatorWorldController.instance.IHM.AttackBomb(target, dir, strength);
                break;
            case MainInteractObjectType.BOMB:
                SimulatorWorldController.instance.IHM.AttackBomb(target, dir, strength);
                break;
            case MainInteractObjectType.BARN:
                SimulatorWorldController.instance.IHM.AttackBarn("Barn", this.transform, target, dir, strength, damage, AttackEffect.KNOCK_DOWN, onceAttackedObjects);
                break;
            case MainInteractObjectType.OTHER:
                SimulatorWorldController.instance.IHM.AttackSimpleObject(target, dir, strength);
                break;
        }
    }

    public override void OnAttacked(Transform source, Vector3 dir, float strength, float damage, AttackEffect attackEffect) {
        // OnDie runs when enemy.OnDamage returns true. The hurt total adds damage truncated to
        // int, so 2.7 adds 2. Without an Enemy record, only the effects below apply.
        if (enemy != null) {
            if (enemy.OnDamage(damage)) {
                OnDie();
            }
            GameData.Instance().gRunningData.hurt += (int)damage;
            //更新HP
            UpdateHpProgress_Value();
        }
        switch (attackEffect) {
            case AttackEffect.NONE:
                break;
            // The knock-down force is half the strength along the normalized direction. BOMB_UP
            // instead passes the unnormalized dir multiplied by strength.
            case AttackEffect.KNOCK_DOWN:
                OnOpenRagdoll();
                dir.Normalize();
                AddBigForceOnRagoll(dir * strength*0.5f);
                break;
            case AttackEffect.BOMB_UP:
                OnBombed(dir * strength);
                break;
        }

        //show attack effect
        M3DUtil.AddEffect_World(gameObject, ResourceMgr.Instance().attackEffect_Prefab, ActualCenter);
        //在受攻击后显示伤害值
        
        if (damage > 0) {
            ShowNumEffect_Damage((int)damage, 0);
        }
        SoundManager.Instance().PlaySound3D(105, ActualCenter, 1.0f);
    }

    private void ShowNumEffect_Damage(int num, float delayTime) {
        PlayNumEffectManager numEffectMgr = SimulatorWorldController.instance.InfPanelManager.playNumEffectMgr;
        int index = 0;
        numEffectMgr.ShowEffect(index, num, CenterWorldPot_OnUI,delayTime);
    }

    private Vector3 CenterWorldPot_OnUI {
        // Projects ActualCenter to screen through the main camera, zeroes depth, then unprojects
        // through the UI camera so the damage number sits over the enemy.
        get {
            Vector3 screenPot = Camera.mainCamera.WorldToScreenPoint(ActualCenter);
            screenPot.z = 0;
            return UICamera.mainCamera.ScreenToWorldPoint(screenPot);//在UI摄像机中的位置
        }
    }



    #endregion

    public override UnityEngine.Rigidbody OnGrabed() {
        // Grabbing forces the ragdoll open and hands its rigidbody to the grabber.
        OnOpenRagdoll();
        return this.RagdollRigidbody;
    }

    public void OnDied() {

        // Barn attackers report to the barn. Other non-boss enemies report to lvEditor and leave
        // their region. Bosses do neither, so they stay registered.
        if (this.isAttackBarn) {
            SimulatorWorldController.instance.barnController.OnEnemyDie(this);
        }
        else {
            if (!this.isBoss) {
                SimulatorWorldController.instance.lvEditor.OnEnemyDie(this.enemy, this);
                if (this.enemyRegion != null) {
                    this.enemyRegion.RemoveEnemy(this);
                }
            }
        }
        //deactive game Obj
        gameObject.SetActiveRecursively(false);
        //deactive hp mark
        HideHPProgress();
        // Runs before killAlienNum is incremented, so ComputeDrop's zero test means this is the
        // first kill.
        ComputeDrop();
        //achievement
        GameInstance.Instance().AchMgr.CheckNewUnlock(5, 1);
        GameInstance.Instance().TaskMgr.challengeTaskMgr.CheckTaskProgress(13, 1);
        //dayliding
        GameInstance.Instance().TaskMgr.dailyTaskMgr.CheckTaskProgress(3, 1);
        GameData.Instance().gRunningData.killAlienNum++;
        if (isBoss) {
            GameInstance.Instance().AchMgr.CheckNewUnlock(16, 1);
            GameInstance.Instance().TaskMgr.challengeTaskMgr.CheckTaskProgress(16, 1);

            //"I'll get you back!"
            SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(17);
            //1级挑战wwan成
            if (GameInstance.Instance().TaskMgr.lvTaskMgr.CheckLvTaskCompleted(1, 1)) {
                SimulatorWorldController.instance.OnVictory();
            }
        }
        // Any enemy's death can complete level task 0. Task 1 is only checked when a boss dies.
        if (GameInstance.Instance().TaskMgr.lvTaskMgr.CheckLvTaskCompleted(0, 1)) {
            SimulatorWorldController.instance.OnVictory();
        }
        GameInstance.Instance().Tutorial_OnKillEnemy();
    }

    /// <summary>
    /// Each weapon-part slot i is set with probability dropRateAdd × rate[i] from the level's
    /// table. For example, 1.5 × 0.2 gives 0.3. Slot 0 is always set during the weapon tutorial,
    /// and also on the first kill in the tutorial level.
    /// </summary>
    private void ComputeDrop() {
        bool ifTutorial = !GameData.Instance().settingData.tutorial_Weapon_Over;
        ChestController chest= ResourceMgr.Instance().GetChestController();
        DBData data = chest.GetDBData();

		EnemyData enemyData= EnemyData.GetEnemyData(enemy.id,enemy.lv);
		EnemyDropRateData dropRate= EnemyDropRateData.enemyDrapRatas[enemy.lv];
		
		for(int i=0;i<data.weaponPartsNums.Length;i++)
		{
			float rate=enemyData.dropRateAdd * dropRate.rate[i];
			if(MathUtil.IndependentProbability(rate))
			{
				data.weaponPartsNums[i]=1;
			}
			if(ifTutorial && i==0)
			{
				data.weaponPartsNums[i]=1;
			}
		}

        if (GameData.Instance().gRunningData.killAlienNum == 0 && GameInstance.Instance().IsTutorialLv()) {
            data.weaponPartsNums[0] = 1;
        }
        //检测到没有掉落，就把箱子放到对象池里；否则显示箱子；
        Vector3 center=this.ActualPot;
        // A shown chest appears at ActualCenter, the parts go to the depot and the food is raised
        // by 0.5. Otherwise the chest and its data return to their pools. Food is spawned in both
        // cases.
        if (chest.IsShow()) {
            chest.Show(ActualCenter);
            GameData.Instance().depotData.Add_Parts(data.weaponPartsNums);
            center.y += 0.5f;
        }
        else {
            ResourceMgr.Instance().m_ChestController_Pools.Free(chest);
            DynamicBonusEffect.Instance().pool_DBData.Free(data);
        }
        FoodController food = ResourceMgr.Instance().m_FoodController_Pools[1].Obtain();
        food.Show(null, center);
    }
    /// <summary>
    /// Death order: the AI first, then the Enemy record, then the ragdoll.
    /// </summary>
    private void OnDie() {
        enemyAI.OnDie();
        enemy.OnDie();
        OnOpenRagdoll();
    }


    /// <summary>
    /// Revival reactivates the object, closes the ragdoll and re-registers with the region
    /// (AddEnemy ignores duplicates). It then resets the pose and refills health from the table for
    /// id and lv.
    /// </summary>
    public void OnRevive(){
        this.gameObject.SetActiveRecursively(true);
        OnCloseRagdoll();

        //region
        if (this.enemyRegion != null) {
            this.enemyRegion.AddEnemy(this);
        }

        ResetPotAndRotation();

        this.enemyAI.OnRevive();
        enemy.OnRevive(EnemyData.GetEnemyData(enemy.id, enemy.lv).health);
        ShowHpProgress();
    }

    public bool IsDied() {
        return enemy.IsDied();
    }

    /// <summary>
    /// /HP progress & 标记
    /// </summary>
    public void InitHpProgress() {
        // The bar is parented under UIRoot3DTf rather than the enemy, so deactivating the enemy
        // leaves it active. That is why HideHPProgress is called separately.
        GameObject hpProgressObj = UnityEngine.Object.Instantiate(ResourceMgr.Instance().enemyHp_Prefab) as GameObject;
        this.hpProgress = hpProgressObj.GetComponent<HPProgress>();
       
        this.hpProgress.transform.parent = SimulatorWorldController.instance.UIRoot3DTf;
        M3DUtil.InitLocalTf(this.hpProgress.transform);
    }



    public void UpdateHpProgress_Pot() {
        Vector3 worldPot = this.ActualCenter;
        if (this.hpProgress != null) {
            this.hpProgress.UpdatePosition(worldPot);
        }
    }

    public void UpdateHpProgress_Value() {
        if (this.hpProgress != null) {
            this.hpProgress.UpdateProgress(this.enemy.HP_Precent());
        }
    }

    private void HideHPProgress() {
        this.hpProgress.gameObject.SetActiveRecursively(false);
    }
    private void ShowHpProgress() {
        hpProgress.gameObject.SetActiveRecursively(true);
        UpdateHpProgress_Value();
    }
    /// <summary>
    /// The mark is parented to this enemy and starts hidden. A null input returns null and leaves
    /// any existing mark in place.
    /// </summary>
    public GameObject SetMark(GameObject markObj) {
        if (markObj == null) return null;
        this.markObj = markObj;
        this.markObj.transform.parent = this.transform;
        this.markObj.SetActiveRecursively(false);
        return this.markObj;
    }
    private void UpdateMark_Pot() {
        if (this.markObj != null) {
           tmp = ActualCenter;
           // Keeps the mark 2 units above ActualCenter on every frame.
           tmp.y += 2.0f;
           this.markObj.transform.position = tmp;
        }
    }
    #endregion

    private Color red=Color.red; 
    /// <summary>
    /// When the enemy is selected in the editor, draws a half-transparent sphere showing
    /// attackRadius.
    /// </summary>
    void OnDrawGizmosSelected() {
        red.a = 0.5f;
        Gizmos.color = red;
        Gizmos.DrawSphere(transform.position, this.attackRadius);
    }
}// End of class
