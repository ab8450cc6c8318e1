/*
 * Runs a bull opponent inside a circular arena centred on its spawn point. Each frame it checks
 * whether the bull has left the circle, notices when the player enters, and chooses between
 * chasing the player and walking back to the centre, while a BullAI instance drives the
 * animations. Movement is split in two: Update sets movementDirection, facingDirection and speed,
 * and FixedUpdate turns them into rigidbody forces. Each exit from the circle counts as a failure
 * that makes the next round stronger, and after maxFailTimes failures the bull is disabled.
 */
using UnityEngine;

public class FightBullController : IInteract
{
	public float rangeRadius = 20;
	public int maxFailTimes = 5;
	public float forceAddFactor = 0.2f;
	public float speedAddFactor = 0.2f;
	private float forceFactorInit = 0.8f;
	private float speedFactorInit = 0.8f;

	private Vector3 rangeCenterPot;
	private int failTimes = 0;
	private float forceFactor = 1.0f;
	private float speedFactor = 1.0f;
	private bool isOver = false;
	private bool isFail = false;

	private float attackSpanTime = 2.0f;
	private float toTargetMaxDst = 2.0f;
	private float toRangeCenterMaxDst = 1.0f;

	public Animation pAnimation;
	BullAI bullAI;
	RagdollController rC;

	/// <summary>
	/// deayTime counts seconds since the last failure; alertRadius is rangeRadius minus 1 (19 with
	/// the default 20) and serves as both the player-detection and the leash distance.
	/// </summary>
	float deayTime;
	float alertRadius;

	public Vector3 RangeCenterPot {
		get {
			return rangeCenterPot;
		}
	}

	public Rigidbody JointRigdbody {
		get {
			return rC.rootTf.rigidbody;
		}
	}

	public Rigidbody RagdollRigidbody {
		get {
			return rC.rootTf.rigidbody;
		}
	}
	
	public GameObject InteractGameObject {
		get {
			return rC.rootTf.gameObject;
		}
	}

	public bool IsRagdoll {
		get {
			return rC.IsRagdoll;
		}
	}
	/// <summary>
	/// In ragdoll mode the root bone's renderer bounds centre is used instead of
	/// transform.position; the range and distance checks all read this value.
	/// </summary>
	public Vector3 ActualPot {
		get {
			if(IsRagdoll){
				return rC.rootTf.renderer.bounds.center;
			}
			
			return transform.position;
		}
	}
	public Vector3 ActualCenter {
		get{
			if(IsRagdoll){
				return rC.rootTf.renderer.collider.bounds.center;
			}
			
			return collider.bounds.center;
		}
	}

	public bool IsJointByPlayer()
	{
		SpringJoint sJoint = JointRigdbody.GetComponent<SpringJoint> ();

		if (sJoint == null) {
			return false;
		}
		
		if (sJoint.connectedBody == null) {
			return false;
		}
		
		return true;
	}

	public void AddBigForceOnRagoll(Vector3 dir)
	{
		rC.AddFroceOnRagdoll (dir * 50, ForceMode.Impulse);
	}

	void Awake()
	{
		rangeCenterPot = transform.position;
		failTimes = 0;
		isOver = false;
		isFail = false;

		alertRadius = rangeRadius - 1;

		bullAI = new BullAI (0, this);
		InitAnimation ();

	}

	void Start()
	{
		// rC is only assigned here, so IsRagdoll, ActualPot and the other ragdoll-based members
		// rely on Start having run.
		rC = GetComponentInChildren<RagdollController> ();
	}

	// Update is called once per frame
	void Update ()
	{
		if(GameInstance.Instance().IsPause()){
			return;
		}
		if (isOver) {
			return;
		}
		Update_Fight ();
	}
		
	void FixedUpdate()
	{
		UpdateDriveForce ();
	}

	void Update_Fight()
	{
		// After a failure the fight loop is frozen; once more than 5 seconds pass, Perpare revives
		// the bull and moves it back to the centre.
		if (isFail) {
			deayTime += Time.deltaTime;
			if(deayTime > 5)
			Perpare ();
		} else {
			// Leaving the circle (horizontal distance from rangeCenterPot at or beyond
			// rangeRadius) is handled once per exit, because isFail stays true until Perpare
			// clears it.
			isFail = !IsInRange (ActualPot, rangeRadius);

			if(isFail)
			{
				Fail();
				deayTime = 0;
			}

			// Order matters: CheckBPlyaerInRange refreshes bPlayerInRange before UpdateMove reads
			// it, and UpdateMove's IsOutAlertRange call sets dst2Center for ComputeSpeed.
			CheckBPlyaerInRange();
			UpdateMove();
			UpdateAttackTime();
			bullAI.Update();
		}
	}

	void Perpare()
	{
		if (IsRagdoll) {
			OnRevive();
		}

		transform.position = rangeCenterPot;

		isFail = false;
		attacked = false;
		Debug.Log ("prepare");
	}

	void Fail()
	{
		// With maxFailTimes 5, failures 1 to 4 report " TURN 2" to " TURN 5" and the fifth calls
		// Over. The achievement, task and dialog updates below run on every failure, the last one
		// included.
		failTimes++;

		if (failTimes >= maxFailTimes) {
			Over();
		} else {
			SimulatorWorldController.instance.IHM.OnInteract(name, InteractAction.FIGHT, " TURN "+(failTimes+1));
		}
		GameInstance.Instance().AchMgr.CheckNewUnlock(AchType.Type.challengeAchivement, 1);
		GameInstance.Instance().TaskMgr.challengeTaskMgr.CheckTaskProgress(ChallengeTaskMgr.ChallengeTask.default_challenge, 1);
		SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(14);
		if(GameInstance.Instance().TaskMgr.lvTaskMgr.CheckLvTaskCompleted(Level.Lv3, 1))
		{
			SimulatorWorldController.instance.OnVictory();
		}

	}

	void Over()
	{
		isOver = true;
		// Disabling the whole hierarchy stops this component's Update and FixedUpdate.
		gameObject.SetActiveRecursively (false);
		SimulatorWorldController.instance.IHM.OnInteract(name, InteractAction.FIGHT, " VICTORY");
	}

	void Restart()
	{
		isOver = false;
		failTimes = 0;
		Perpare ();
	}

	void UpdateFactor()
	{
		// Both factors grow linearly with failures: with failTimes 2 they are 0.8 × (1 + 0.2 × 2)
		// = 1.12. forceFactor is the strength AttackPlayer passes to the player.
		forceFactor = forceFactorInit * (1 + forceAddFactor * failTimes);
		speedFactor = speedFactorInit * (1 + speedAddFactor * failTimes);
	}

	bool IsInRange(Vector3 pot, float raduis)
	{
		// Only x and z count, so height differences never affect range tests.
		Vector3 d = RangeCenterPot - pot;
		if (d.x * d.x + d.z * d.z < raduis * raduis) {
			return true;
		}
	
		return false;
	}

	float dst2Center;
	bool IsOutAlertRange()
	{
		Vector3 d = RangeCenterPot - ActualPot;
		d.y = 0;
		dst2Center = d.magnitude;
		if(dst2Center > alertRadius){
			return true;
		}

		return false; 
	}
	bool bPlayerInRange = false;
	public bool BPlayerInRange {
		get {
			return bPlayerInRange;
		}
	}

	void CheckBPlyaerInRange()
	{
		BullPlayerController bPC = SimulatorWorldController.instance.BPC;
		if(bPC == null){
			return;
		}
		
		// The player counts as inside within rangeRadius − 1. The check is edge-triggered, so
		// BPlayerEnter runs only on an outside-to-inside transition.
		bool bInRange = IsInRange (bPC.ActualPot, rangeRadius - 1);
		
		if (bPlayerInRange == false && bInRange == true) {
			//Player Enter
			BPlayerEnter();
			
		}
		
		bPlayerInRange = bInRange;
	}
	int enterTimes = 0;
	void BPlayerEnter()
	{
		bullAI.OnAlert();
		enterTimes++;
		// The START message and sound play only on the first entry; later entries just alert the
		// AI.
		if(enterTimes == 1)
		{
			SimulatorWorldController.instance.IHM.OnInteract(name, InteractAction.FIGHT, " START");
			SoundManager.Instance().PlaySound2D(12);
		}
	}
	
	public void ChangeAnimation(string name, float fadeTime)
	{
		pAnimation.CrossFade (name, fadeTime);
	}

	public void SetAnimationSpeed(string name, float speed)
	{
		pAnimation [name].speed = speed;
	}
	
	void OnAttacked()
	{
		
	}
	

	void UpdateAttackTime()
	{
		// attacked works as a cooldown: once OnAttack sets it, no new attack starts until
		// attackSpanTime (2 s) passes, or until Perpare or OnRevive clears it.
		if (attacked) {
			attackTime += Time.deltaTime;
			
			if(attackTime > attackSpanTime)
			{
				attacked = false;
			}
		}
	}
	void OnAttack()
	{
		attacked = true;
		attackTime = 0;
		bullAI.OnAttack ();
	}

	float attackTime;
	bool attacked = false;
	public void AttackPlayer()
	{
		SimulatorWorldController.instance.BPC.OnAttacked (transform, transform.forward, forceFactor, 0, AttackEffect.KNOCK_DOWN);
		SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(15);
	}

	Vector3 targetPot;
	Vector3 targetVector;
	
	float speed = 0.0f;
	public float walkingSpeed = 5.0f;
	
	Vector3 movementDirection;
	Vector3 facingDirection;

	void Move2Target()
	{
		ComputeSpeed (true);
		targetPot = SimulatorWorldController.instance.BPC.ActualPot;

		targetVector = targetPot - ActualPot;
		targetVector.y = 0;

		// The bull attacks when the player is within toTargetMaxDst (2) horizontally and
		// M3DUtil.IsInViewFeild accepts the facing. It stops there whether or not a new attack was
		// started.
		if (targetVector.sqrMagnitude < toTargetMaxDst * toTargetMaxDst && M3DUtil.IsInViewFeild(transform.forward, facingDirection, 100)) {
			if(!attacked){
				OnAttack();
			}

			StopMove ();
		} else {
			Move ();
		}

	}

	void Move2RangeCenter()
	{
		ComputeSpeed (false);
		targetPot = rangeCenterPot;

		targetVector = targetPot - ActualPot;
		targetVector.y = 0;

		if (targetVector.magnitude < toRangeCenterMaxDst * toRangeCenterMaxDst) {
			StopMove ();
		} else {
			Move();
		}
	}

	void ComputeSpeed(bool toTarget)
	{
		UpdateFactor ();
		if (toTarget) {
			// Chasing speed is halved near the edge: with alertRadius 19 the bull slows once it is
			// farther than 17 from the centre. Returning speed is halved within 1 unit of the
			// centre.
			if(dst2Center > alertRadius - 2){
				speed = walkingSpeed * 0.5f * speedFactor;
			}else{
				speed = walkingSpeed * speedFactor;
			}
		} else {
			if(dst2Center < 1){
				speed = walkingSpeed * 0.5f * speedFactor;
			}else{
				speed = walkingSpeed * speedFactor;
			}
		}
	}

	void StopMove()
	{
		movementDirection = Vector3.zero;
		facingDirection = Vector3.zero;
	}

	void Move()
	{
		// Vectors shorter than 1 are kept as they are, so the final approach slows in proportion:
		// a 0.5 offset gives half speed.
		if (targetVector.sqrMagnitude > 1f)
			targetVector.Normalize();

		movementDirection = targetVector;
		facingDirection = targetVector;
	}

	void UpdateMove()
	{
		bool bOutAlertRange = IsOutAlertRange ();

		if (bPlayerInRange && !bOutAlertRange) {
			Move2Target();
		} else {
			Move2RangeCenter();
		}
	}

	void InitAnimation()
	{
		pAnimation [bullAI.aniName.idle].wrapMode = WrapMode.Loop;
		pAnimation [bullAI.aniName.walk].wrapMode = WrapMode.Loop;
		pAnimation [bullAI.aniName.run].wrapMode = WrapMode.Loop;

		pAnimation [bullAI.aniName.alert].wrapMode = WrapMode.Once;
		pAnimation [bullAI.aniName.attack].wrapMode = WrapMode.Once;
	}

	public void OnDie()
	{
		rC.OpenRagdoll ();
		bullAI.OnDie ();
		Debug.Log ("on die");
		SoundManager.Instance ().PlaySound3D (105, ActualCenter);
	
		
	}


	public void OnRevive ()
	{
		rC.CloseRagdoll ("idle", 1);
		attacked = false;
	}
	
	//Player可以复位
	public bool CanRevie ()
	{
		if(IsJointByPlayer()){
			return false;
		}
		
		//停止运动物理断点
		if(rC.IsRagdoll){
			return rC.rootTf.rigidbody.velocity.magnitude < 0.25f;
		}
		
		return true;
	}
	private float factor = 1;
	private float turningSmoothing = 0.03f;
	private float rotate;
	private float rotationAngle;
	private float walkingSnappyness = 5;
	
	Vector3 targetVelocity;
	Vector3 deltaVelocity;
	void UpdateDriveForce ()
	{
		// Kinematic bodies get no drive forces.
		if (rigidbody.isKinematic)
			return;
		
		
		Vector3 v = facingDirection;
		if (v == Vector3.zero) {
			rotate = 0;
			rigidbody.angularVelocity = Vector3.zero;
		} else {
			// Turning speed equals the signed angle to the facing direction times
			// turningSmoothing; a zero facing stops rotation.
			rotate = rotationAngle = MathUtil.AngleAroundAxis (transform.forward, v, Vector3.up);
			if (!rigidbody.isKinematic) {
				rigidbody.angularVelocity = Vector3.up * rotationAngle * turningSmoothing;
			}
		}
		
		// Sharp turns slow walking: at 30° the factor is 1 − 30/60 = 0.5, and at 45° it would be
		// 0.25 but clamps to 0.4.
		factor = Mathf.Clamp (1 - Mathf.Abs (rotate) / 60, 0.4f, 1);
		targetVelocity = movementDirection * speed * factor;
		// Each physics step closes the gap to targetVelocity with walkingSnappyness times the
		// difference, applied as a mass-independent velocity change. The y part is dropped under
		// gravity so falling is left to physics.
		deltaVelocity = targetVelocity - rigidbody.velocity;
		
		if (rigidbody.useGravity)
			deltaVelocity.y = 0;
		rigidbody.AddForce (deltaVelocity * walkingSnappyness, ForceMode.VelocityChange);
	}

	public void OnBombed(Vector3 dir){
		OnDie ();
		AddBigForceOnRagoll (dir);
	}

	public override void AttackObject (MainInteractObjectType objectType, Transform target, float strength, float damage)
	{
		
	}

	public override void OnAttacked (Transform source, Vector3 dir, float strength, float damage, AttackEffect attackEffect)
	{
		switch (attackEffect) {
		case AttackEffect.NONE:
			break;
		// KNOCK_DOWN normalises the direction, giving an impulse of 0.5 × strength × 50 = 25 ×
		// strength along dir. BOMB_UP keeps the incoming length, giving 50 × strength × |dir|.
		case AttackEffect.KNOCK_DOWN:
			OnDie ();
		dir.Normalize();
			AddBigForceOnRagoll (dir * strength * 0.5f);
			break;
		case AttackEffect.BOMB_UP:
			OnBombed (dir * strength);
			break;
		}

		// The hit effect spawns for every effect type, NONE included.
		M3DUtil.AddEffect_World (gameObject, ResourceMgr.Instance().attackEffect_Prefab, ActualCenter);
	}

	public override Rigidbody OnGrabed ()
	{
		// Being grabbed puts the bull into ragdoll, so the grabber receives the root bone's
		// rigidbody.
		OnDie ();
		return RagdollRigidbody;
	}

}
