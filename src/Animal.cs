/*
 * Runs one racer in a kart-style race: it holds the racer's health, speed, animation state,
 * power-up flags, cooldowns and lap progress, and drives a Unity rigidbody through a Motor and a
 * PlayerController. The set-up order matters: construct, then SetPlayerController, SetMotor and
 * SetPropertyData, then Init, because Init reads propertyData and looks up child objects by the
 * rigidbody's name. Start then switches to PLAYING. Update then runs once per frame: missile
 * alarm, target marking, behaviour and animation trees, the property machine, motor speed, lap
 * tracking, cooldown ticking and health regeneration. Timed effects are handed to a
 * PropertyMachine, and paired methods such as SpeedUpStart and SpeedUpOver set and clear the flags
 * and factors that UpdateSpeed and the hit handlers read.
 */
using UnityEngine;
using System.Collections.Generic;
using CBehaviorTree;

public class Animal : BaseGameEntity
{
	/// <summary>
	/// Assigned only when the animal is AI, in SetPlayerController. navigationInfo and the
	/// navigation and avoidance forwarding methods need it to be set.
	/// </summary>
	protected PlayerAIControllerNew playerAIController;

	public WorldController worldController;
	public PlayerController playerController;
	protected Motor motor;
	/// <summary>
	/// Taken from the player controller in SetPlayerController. center, gameobject and name all
	/// read through it, so none of them work before that call.
	/// </summary>
	protected Rigidbody rigibody;
	/// <summary>
	/// Copied from the player controller. Its forward vector places rakes behind the racer and
	/// defines the view cone in the first IsInViewFeild overload.
	/// </summary>
	protected Transform transform;
	private bool isRagdoll;

	/// <summary>
	/// Created in the constructor, reset in Init and ticked in Update. Each timed effect (speed-up,
	/// unbeatable, rebound, hurt, faint, slowdowns) is added to it as a Property.
	/// </summary>
	private PropertyMachine<Animal> propertyMatchine;

	/// <summary>
	/// ChangeAnimation keeps these current: the old current name moves to preAnimationName before
	/// the new clip name is stored.
	/// </summary>
	public string preAnimationName, curAnimationName;

	private int animation_IdleIndex;
	/// <summary>
	/// Needs at least one entry. Animation_Victory_Enter plays entry 0. The idle pickers call the
	/// int Random.Range(0, Length - 1), which excludes its upper bound, so with three clips only
	/// index 0 or 1 is picked.
	/// </summary>
	public string[] animation_Idles;
	public string animation_Run = "run";
	public string animation_Walk = "walk";
	public string animation_Jump = "jump_pose";
	public string animation_Attack = "attack";
	public string animation_Collide = "collide";
	public string animation_TurnLeft = "turn_left";
	public string animation_TrunRight = "turn_right";
	public string animation_BlowUp = "jump_pose";
	public string animation_Faint = "vertigo";
	public string animation_Glide = "glide";

	/// <summary>
	/// Exactly one value is held in bAnimationState. The On* methods and hit handlers write it, and
	/// the Is* predicates read it. COLLIDE and BLOWUP make CheckJump leave the state alone.
	/// </summary>
	public enum BaseAnimationState
	{
		EMPTY,
		IDLE,
		JUMP,
		WALK,
		RUN,
		COLLIDE,
		FAINT,
		BLOWUP,
		GLIDE
	}

	/// <summary>
	/// ComputerTurnWeight only ever produces FOWARD, LEFT or RIGHT. ChangeMoveDirection can set any
	/// value, but the next IsSpecDirection call recomputes it.
	/// </summary>
	public enum MoveDirection
    {
		FOWARD,
		LEFT,
		RIGHT,
		BACK
    }


	public bool IsRagdoll
	{
		get{ return isRagdoll;}
		set{isRagdoll = value;}
	}

	/// <summary>
	/// Init sets PERPARE, Start sets PLAYING and OnVictory sets VICTORY. Motor speed, lap tracking
	/// and target marking only run while the state is PLAYING.
	/// </summary>
	public enum PlayState
    {
		PERPARE,
		PLAYING,
		VICTORY,
		FAILED
    }


	public enum PropertyEffectType
	{
		SPEEDUP,
		UNBEATABLE,
		REBOUND
	}



	public enum SlowdownType
	{
		UFO,
		SLUDGE,
		SKILL
	}

	/// <summary>
	/// Each animal owns its own Property instances, and Init sets their values and durations.
	/// OnSlowDown_Skill adds the caster's skill_Slowdown_Property to each target's machine, so
	/// targets receive the caster's instance and duration.
	/// </summary>
	public Property<Animal> unbeatable_Property = new Unbeatable_Property();
	public Property<Animal> rebound_Property = new Rebound_Property();
	public Property<Animal> speedUp_Property = new SpeedUp_Property();
	public Property<Animal> hurt_Property = new Hurt_Property();

	public Property<Animal> faint_Property = new Faint_Property ();
	/// <summary>
	/// One Slowdown_Property class serves all three slowdown sources. The SlowdownType passed in
	/// tells instances apart, matching the switch cases in Slowdown_Start, SlownDown_Execute and
	/// Slowdown_Over.
	/// </summary>
	public Property<Animal> skill_Slowdown_Property = new Slowdown_Property(SlowdownType.SKILL);
	public Property<Animal> sludge_Slowdown_Property = new Slowdown_Property(SlowdownType.SLUDGE);
	public Property<Animal> ufo_Slowdown_Property = new Slowdown_Property(SlowdownType.UFO);

	/// <summary>
	/// The world-space centre of the collider's bounds. Distances, directions to targets and the
	/// side-of-line tests in lap tracking all use this point rather than the transform position.
	/// </summary>
	public Vector3 center
    {
		get { return rigibody.collider.bounds.center; }
    }

	public NavigationInfo navigationInfo
    {
		get { return playerAIController.navigationInfo; }
    }

	public GameObject gameobject
	{
		get{ return rigibody.gameObject; }
	}

	public string name
	{
		get { return gameobject.name; }
	}

	/// <summary>
	/// Builds a player-controlled (non-AI) animal.
	/// </summary>
	public Animal (int id, WorldController worldController):this(id,false,worldController)
	{
	}


	/// <summary>
	/// isAI is stored before CreateBT runs, because CreateBT only builds the behaviour tree for AI
	/// animals. Nothing here touches propertyData or the controller, so stats and scene objects
	/// come later through the setters and Init.
	/// </summary>
	public Animal (int id, bool isAI, WorldController worldController) : base (id)
	{
		this.isAI = isAI;
		this.worldController = worldController;
		propertyMatchine = new PropertyMachine<Animal>(this);
		threat = new Threat.Threat ();
		runningData = new RunningData ();
		targetLockMark = new TargetLockMark ();

		attackManager = new InteractManager ();
		missileManager = new InteractManager ();
		collideManager = new InteractManager();
		speedUpManager = new InteractManager();
		unbeatableManager = new InteractManager();
		slownDownManager = new InteractManager();
		reboundManager = new InteractManager();
		rakeManager = new InteractManager ();
		UFOManager = new InteractManager ();

		uiPropManager = new UIPropManager ();

		CreateBT ();

		Debug.Log ("Animal create....");
	}

	// steering
	public float healthPrecent { get { return health / propertyData.health; } }
	/// <summary>
	/// Reads straight from propertyData, so it needs SetPropertyData to have been called.
	/// </summary>
	public float probability_avoidRake { get { return propertyData.probability_avoidRake; } }
	// mechanics
	
	private float health = 100.0f;
	/// <summary>
	/// Recomputed every frame by UpdateSpeed unless the animal is colliding. The initial value only
	/// matters before the first update.
	/// </summary>
	private float speed = 10.0f;
	/// <summary>
	/// The floor of the health-based speed curve. At zero health the base speed is 0.2 times
	/// propertyData.speed.
	/// </summary>
	private float speedMinPercent = 0.2f;
	private float attack = 10.0f;
	/// <summary>
	/// The three slowdown factors each scale speed by (1 - factor) and are multiplied together.
	/// InitSlowdownFactor zeroes all three in Init, so these initial values are overwritten.
	/// </summary>
	private float SludgeSlowdownFactor = 0.2f;
	private float UFOSlowdownFactor = 0.2f;
	private float SKILLSlowdownFactor = 0.5f;
	/// <summary>
	/// 0 normally and 0.2 while a speed-up is active, giving a 1.2 times multiplier in UpdateSpeed.
	/// InitSpeedUpFactor zeroes it in Init.
	/// </summary>
	private float propSpeedUpFactor = 0.5f;
	private PropertyData propertyData;
	private int speedTimes;
	/// <summary>
	/// Counts jumps since the last ground contact. IsCanJump compares it with
	/// propertyData.maxJumpTimes, and both ground checks reset it to 0.
	/// </summary>
	private int jumpTimes;
	/// <summary>
	/// These two values are pushed to the motor by UpdateMotor while PLAYING. UpdateSpeed,
	/// Collide_Enter/Exit and HurtStart/HurtOver all write them, so the last writer before
	/// UpdateMotor wins.
	/// </summary>
	private float motorWalkingSpeed;
	private float motorWalkingSnappyness;

	private bool isUnbeatable;
	private bool isRebound;
	private bool isSpeedUp;
	private bool isHurt;
	private bool isAI;
	private BaseAnimationState bAnimationState;
	private MoveDirection mDirection;
	private bool isAttack;
	private PlayState playState;
	private RunningData runningData;

	private GameObject markObject;
	private Threat.Threat threat;
	private SkillManager skillManager = new SkillManager();
	private TargetLockMark targetLockMark;

	private InteractManager attackManager;
	private InteractManager missileManager;
	private InteractManager collideManager;
	private InteractManager speedUpManager;
	private InteractManager unbeatableManager;
	private InteractManager slownDownManager;
	private InteractManager reboundManager;
	private InteractManager UFOManager;
	private InteractManager rakeManager;

	private UIPropManager uiPropManager;

	/// <summary>
	/// Ranges from 0 to 1 and is set by ComputerTurnWeight from the motor's rotate value. It
	/// becomes the blend weight of the turn-left and turn-right clip layers.
	/// </summary>
	float turnWeight = 0f;

	/// <summary>
	/// The animation tree is always built. The behaviour tree exists only for AI animals and stays
	/// null otherwise, which UpdateBT checks.
	/// </summary>
	private BevTree<Animal> animationTree;
	private BevTree<Animal> bevTree;

	private GameObject unbeatbleEffect_GameObject;
	private GameObject speedUpEffect_GameObject;
	private GameObject bonkEffect_GameObject;
	private GameObject attackedEffect_GameObject;
	private GameObject reboundEffect_GameObject;

	/// <summary>
	/// Incremented in BeColided each time an incoming collision is bounced back. InitRebound resets
	/// it.
	/// </summary>
	private int reboundTimes;

    public bool IsThreat()
    {
		// Counts as threatened when the Threat tracker reports a threat or when any missile is
		// registered in trackedMissile.
		return threat.IsThreat() || trackedMissile.Count>0;
    }

	public Threat.Threat GetThreat()
    {
		return threat;
    }

	public bool IsOnlyMissileThreat()
    {
		// True only when a missile threat is present and neither an attack threat nor a collide
		// threat is.
		return threat.HasSpecThreat(ThreatType.MISSILL) && !threat.HasSpecThreat(ThreatType.ATTACK) && !threat.HasSpecThreat(ThreatType.COLLIDE);
    }

	public SkillManager GetSkillManager()
    {
		return skillManager;
    }

	public bool IsCanArriveTarget()
    {
		return playerAIController.IsCanArriveTarget();
    }

	public bool DesicionAvoidType()
    {
		// The avoidance choice is stored in the AI controller. This wrapper reports true
		// regardless of which avoidance type was chosen.
		playerAIController.DecisionAvoidType();
		return true;
    }

	public void MoveToTarget()
    {
		playerAIController.NavigateToTarget();
    }

	public void MoveRoundToTarget()
    {
		playerAIController.MoveRoundObstacle();
    }

	public void JumpOverToTarget()
    {
		playerAIController.JumpOverObstacle();
    }

	/// <summary>
	/// Navigates exactly like MoveToTarget; it is the action paired with the "not avoid" choice.
	/// </summary>
	public void NotAvoidToTarget()
    {
		playerAIController.NavigateToTarget();
    }

	public bool IsMoveRound()
    {
		return playerAIController.IsMoveRoundType();
    }

	public bool IsJumpOver()
    {
		return playerAIController.IsJumpOverType();
    }

	public bool IsNotAvoidToTarget()
    {
		return playerAIController.IsNotAvoidType();
    }

	private void ComputerTurnWeight()
	{
		// A positive rotate beyond 5 degrees counts as LEFT, a negative one beyond -5 as RIGHT,
		// and anything in between as FOWARD.
		if (motor.rotate > 5.0f)
        {
			mDirection = MoveDirection.LEFT;
        }
		else if (motor.rotate < -5.0f)
        {
			mDirection = MoveDirection.RIGHT;
        }
        else
        {
			mDirection = MoveDirection.FOWARD;
        }
		// Maps |rotate| from 0 to 90 degrees onto 0 to 1, clamped. rotate 45 gives LEFT with
		// weight 0.5; rotate -3 gives FOWARD with weight about 0.033; rotate 120 gives weight 1.
		turnWeight = Mathf.InverseLerp(0f, 90f, Mathf.Abs(motor.rotate));
	}

	public bool IsSpecDirection(MoveDirection specDirection)
    {
		// Recomputes direction and turn weight before comparing, so this call is also what keeps
		// turnWeight fresh for the turn animations.
		ComputerTurnWeight();
		return mDirection == specDirection;
    }

	public void ChangeMoveDirection(MoveDirection moveDirection)
    {
		mDirection = moveDirection;
    }

	public void ChangeBaseAnimationState(BaseAnimationState bAnimationState)
	{
		this.bAnimationState = bAnimationState;
	}

	/// <summary>
	/// Needs SetPropertyData and SetPlayerController first. Every stat, duration and cooldown below
	/// comes from propertyData, and the effect and mark lookups use the rigidbody's name. Reset
	/// calls this again between races.
	/// </summary>
	public override void Init()
	{
		health = propertyData.health;
		speed = propertyData.speed;
		attack = propertyData.attackPower;
		speedTimes = 0;
		jumpTimes = 0;

		motorWalkingSpeed = propertyData.walkingSpeed;
		motorWalkingSnappyness = propertyData.walkingSnappyness;
		isUnbeatable = false;
		isRebound = false;
		isSpeedUp = false;
		isHurt = false;
		isAttack = false;

		// The first argument is 2 for every property. The second comes from propertyData, except
		// hurt_Property, which gets a fixed 2.
		speedUp_Property.SetValueAndDuration(2f, propertyData.speedUpDuration);
		unbeatable_Property.SetValueAndDuration(2f, propertyData.unbeatableDuration);
		Debug.Log("unbeatble duration=" + propertyData.unbeatableDuration);
		rebound_Property.SetValueAndDuration(2f, propertyData.reboundDuration);
		hurt_Property.SetValueAndDuration(2f, 2f);

		faint_Property.SetValueAndDuration(2f, propertyData.faintDuration);

		skill_Slowdown_Property.SetValueAndDuration(2f, propertyData.skillSlowdownDuration);
		ufo_Slowdown_Property.SetValueAndDuration(2f, propertyData.ufoSlowdownDuration);

		// The property machine is reset only after the durations above are set, so effects added
		// afterwards use this race's durations.
		propertyMatchine.Init();
		playState = PlayState.PERPARE;
		bAnimationState = BaseAnimationState.IDLE;

		threat.Init ();
		runningData.Init ();
        
		InitPropertyEffect ();

		targetLockMark.Init ();

		// Each cooldown manager gets a power and an interval. The unbeatable, slowdown and rebound
		// managers get power 0, and the rake and UFO managers get a fixed interval of 5.
		attackManager.Init (propertyData.attackPower, propertyData.attackInterval);
		collideManager.Init (propertyData.collidePower, propertyData.collideInterval);
		speedUpManager.Init (propertyData.speedUpPower, propertyData.speedUpInterval);
		unbeatableManager.Init (0f, propertyData.unbeatableTimeSpan);
		slownDownManager.Init (0f, propertyData.slowdownInterval);
		reboundManager.Init (0f, propertyData.reboundInterval);
		rakeManager.Init (0f, 5);
		UFOManager.Init (0f, 5);

		uiPropManager.Init ();

		// InitMark must run before InitAnimationSpeed, because InitAnimationSpeed sets the speed
		// of the mark object's "Take 001" animation.
		InitMark ();
		InitTrackedMissile ();
		InitAnimationSpeed ();
		InitSlowdownFactor ();
		InitSpeedUpFactor ();
		InitRebound ();
		Debug.Log ("Animal init....name=" + name);
		skillManager.Init ();
		// Clears leftover momentum so a reset racer does not carry motion into the next race.
		rigibody.velocity = Vector3.zero;
	}

	/// <summary>
	/// Puts the run clip back to normal speed and the warning mark's animation back to 1, undoing
	/// speed-up, hurt or close-missile changes.
	/// </summary>
	void InitAnimationSpeed()
	{
		SpeedUpRunAnimation (1);
		markObject.animation ["Take 001"].speed = 1f;
	}

	/// <summary>
	/// Looks up the "Mark" child under the object named after the rigidbody, only once, then caches
	/// it. It is hidden at init and later shown by UpdateMarkObject. The child must exist under
	/// that object.
	/// </summary>
	public void InitMark()
    {
		if (markObject == null)
        {
			markObject = GameObject.Find(rigibody.name + "/Mark");
        }
		markObject.SetActiveRecursively (false);
    }

	public override void Reset()
	{
		// Restores all animal state through Init first, then lets the controller reset its own
		// state.
		Init ();
		playerController.ResetAll ();
	}

	public override void Start()
	{
		// Enables the controller. The PLAYING state then unlocks motor speed, lap tracking and
		// target marking.
		playerController.OnEnble();
		playState = PlayState.PLAYING;
	}

	/// <summary>
	/// Called from the constructor, so an override runs before the derived constructor body.
	/// </summary>
	public virtual void CreateBT()
	{
		animationTree = AnimalTree.CreateAnimationTree (this);
		if (isAI)
		{
			bevTree = AnimalTree.CreateBevTree(this);
		}
	}

	/// <summary>
	/// Replaces only the animation tree. The behaviour tree, if any, is kept.
	/// </summary>
	public void CreateBT_Simulate()
    {
		animationTree = AnimalTree.CreateanimationTree_Simulate (this);
    }

	public virtual void UpdateBT()
	{
        // Runs first so that both trees see this frame's JUMP, IDLE or WALK decision.
        CheckJump();
        
        if (bevTree != null)
        {
            bevTree.Update();
        }


        animationTree.Update();
    }

	public string GetDebugState()
    {
		// Non-AI animals never read bevTree, so "null" stays as the placeholder and the output
		// shows "not ai".
		string sbt = "null";
		if (isAI)
        {
			BevNode<Animal> activeNode = bevTree.Root.oGetActiveNode();
			if (activeNode != null)
			{
				sbt = activeNode.GetDebugName();
			}
		}

		BevNode<Animal> animationNode = animationTree.Root.oGetActiveNode();
		// Produces text such as "AN:<node> AS:RUN\nBT:<node> lineNO=<region>", with "null" for a
		// missing active node.
		return "AN:" + (animationNode == null ? "null" : animationNode.GetDebugName()) + " AS:" + bAnimationState + "\nBT:" + (isAI ? sbt : "not ai") + " lineNO=" + runningData.inLineRegionNo; 
    }

	public void SetPlayerController(PlayerController playerController)
	{
		this.playerController = playerController;
		// The rigidbody and transform are cached from the controller here, which is why this must
		// precede Init.
		rigibody = playerController.rigidbody;
		transform = playerController.transform;
		if (isAI)
		{
			// The cast uses "as", so an AI animal given a controller of another type ends up with
			// a null playerAIController.
			playerAIController = playerController as PlayerAIControllerNew;
		}
	}

	public void SetPropertyData(PropertyData propertyData)
    {
		this.propertyData = propertyData;
    }

	public void SetMotor(Motor motor)
	{
		this.motor = motor;
	}
	
	public virtual void UpdateMotor()
	{
        // While colliding, speed is not recomputed, so the collide speed set in Collide_Enter
        // stays in force for the whole charge.
        if (!IsCollide())
        {
            UpdateSpeed();
        }

		motor.SetTurningSmoothing(propertyData.turningSmoothing);

		// Outside PLAYING the motor gets speed 0 and snappyness 10, which holds the racer still
		// before the start and after finishing.
		if (playState == PlayState.PLAYING )
        {
			motor.SetWalkingSpeed(motorWalkingSpeed);
            motor.SetWalkingSnappyness(motorWalkingSnappyness);
        }
        else
        {
            motor.SetWalkingSpeed(0);
            motor.SetWalkingSnappyness(10);
        }
	}

	/// <summary>
	/// The base speed follows a quadratic health curve between 20% and 100% of propertyData.speed.
	/// The slowdown factors and the speed-up factor then scale it. The motor's snappyness drops to
	/// 1 whenever any modifier is active, and a hurt animal is further divided by 1.5.
	/// </summary>
	private void UpdateSpeed()
	{
		// Runs first so that a sludge slowdown older than 0.5 s is already cleared before the
		// factors are applied.
		CheckSludgeIsOver ();
		float healthspeed = (health / propertyData.health);
		// With speed 10 and health 50 of 100: healthspeed is 0.5, 0.25 × 0.8 + 0.2 = 0.4, so
		// nbSpeed is 4. Full health gives the full 10.
		float nbSpeed = propertyData.speed * (healthspeed * healthspeed * (1 - speedMinPercent) + speedMinPercent);
		
		// Continuing the example with only the skill slowdown (0.5) active: 4 × 1 × 1 × 0.5 = 2. A
		// speed-up would then make it 2 × 1.2 = 2.4.
		speed = nbSpeed * (1 - SludgeSlowdownFactor) * (1 - UFOSlowdownFactor) * (1 - SKILLSlowdownFactor);
		speed *= (1 + propSpeedUpFactor);
		motorWalkingSpeed = speed;
		// An exact float comparison: any non-zero factor makes speed differ from nbSpeed and
		// switches snappyness to 1.
		if (speed != nbSpeed) {
			motorWalkingSnappyness = 1f;
		} else {
			motorWalkingSnappyness = propertyData.walkingSnappyness;
		}
		// Because this runs every frame, the hurt penalty persists for the whole hurt property
		// even though HurtStart applied it once. In the example, a speed of 2 becomes about 1.33.
		if (isHurt) {
			motorWalkingSpeed /= 1.5f;
			motorWalkingSnappyness /= 1.5f;
		}
	}

	public override void Update()
	{
		// The missile alarm runs before target marking because UpdateMarkObject, called at the end
		// of CheckTargetMarked, reads minMissileDst.
		UpdateMissileAlarm ();
		CheckTargetMarked ();
		UpdateBT();
		propertyMatchine.Update();

		UpdateMotor();

		UpdateRunningData ();

		UpdateManager ();

		// Regenerates health every frame after the other updates; see UpdateHealth_Test.
		UpdateHealth_Test ();
	}

	private void UpdateHealth_Test()
	{
		// Heals 4 points per second up to propertyData.health. At 90 health with deltaTime 0.02
		// the result is 90.08, and a value that overshoots is clamped to the maximum.
		if (health < propertyData.health)
		{
			health += (Time.deltaTime*4);
			if (health > propertyData.health)
			{
				health = propertyData.health;
			}
		}
	}

	public void UpdateRunningData()
    {
		// Lap progress is tracked only while PLAYING, so it freezes after victory.
		if (IsSpecPlayState(PlayState.PLAYING))
        {
			ComputerRegionNo();
		}
    }

	/// <summary>
	/// Finds the track region the racer is in from the checkpoint planes. Starting at
	/// startLineIndex and wrapping, it records which side of each plane the centre lies on. The
	/// first adjacent pair with different sides brackets the racer, so the region is the earlier
	/// line's index. Crossing from the region before the start into the start region counts a lap,
	/// and the reverse crossing takes one back.
	/// </summary>
	private void ComputerRegionNo()
    {
		// The loop runs lineCount + 1 times so the last step revisits startLineIndex and the
		// wrap-around pair is also compared.
		for (int i = 0; i < Navigation.lineCount + 1; i++)
        {
			int curLindIndex = (Navigation.startLineIndex + i) % Navigation.lineCount;
			runningData.states[curLindIndex] = Navigation.lines[curLindIndex].GetOnLinePlaneState(center);

			if (i == 0)
				continue;

			// Wraps backwards: when the current line is 0, the previous line is lineCount - 1.
			int preLineIndex = curLindIndex -1;
			if (preLineIndex<0) preLineIndex = Navigation.lineCount-1;

			// The region just before the start line. Leaving it toward the start region completes
			// a lap.
			int preStartLineIndex = Navigation.startLineIndex-1;
			if (preStartLineIndex < 0) preStartLineIndex = Navigation.lineCount - 1;
			
				if (runningData.states[curLindIndex] != runningData.states[preLineIndex])
				{
					int fromLineIndex = preLineIndex;

					// Rejects region changes of more than one step. Taking the modulo by lineCount
					// - 1 lets the wrap count as adjacent: with 8 lines, going from region 7 to
					// region 0 gives |7 - 0| % 7 = 0 and is accepted, while going from 2 to 5
					// gives 3, so the scan moves on to later lines.
					int checkValue = Mathf.Abs(runningData.inLineRegionNo - fromLineIndex) % (Navigation.lineCount - 1);
					if (checkValue > 1)
						continue;

					
					if (runningData.inLineRegionNo == preStartLineIndex
						&& fromLineIndex == Navigation.startLineIndex)
					{
						// With targetWholeTurns of 3, the crossing that raises curCircleNum to 4
						// marks arrival, stores the arrival time, clamps the count back to 3 and
						// calls OnVictory.
						runningData.curCircleNum ++;

						if (runningData.curCircleNum>GameData.Instance().settingData.targetWholeTurns)
						{
							runningData.isArrive = true;
							runningData.arriveTime = Time.time;
							runningData.curCircleNum = GameData.Instance().settingData.targetWholeTurns;
							OnVictory();
						}
					}
					else if (runningData.inLineRegionNo == Navigation.startLineIndex
						&& fromLineIndex == preStartLineIndex)
                    {
						// A racer driving backwards over the start line loses the lap it had
						// gained.
						runningData.curCircleNum--;
                    }
					
					// The region, the distance to the next plane and the lap progress are updated
					// together, and the scan stops at the first accepted boundary.
					runningData.inLineRegionNo = fromLineIndex;
					runningData.toNextLineDst = Navigation.lines[curLindIndex].GetDstToLinePanle(center);
					runningData.preCircleProgress = Navigation.GetPreCirclePrecent(runningData.inLineRegionNo, runningData.toNextLineDst, this);
					return;
				}
		}
    }

	public void UpdateRunningData_old()
    {
		if (IsSpecPlayState(PlayState.PLAYING))
        {
			for (int i = 0; i < Navigation.lineCount + 1; i++)
            {
				int curLindIndex = i % Navigation.lineCount;
				runningData.states[curLindIndex] = Navigation.lines[curLindIndex].GetOnLinePlaneState(center);

				if (i == 0)
					continue;
				
                if (i == Navigation.lineCount)
                {
                    if (runningData.states[i - 1] != runningData.states[curLindIndex])
                    {
						int fromLineIndex = i - 1;

						int checkValue = Mathf.Abs(runningData.inLineRegionNo - fromLineIndex) % (Navigation.lineCount - 1);
						if (checkValue > 1)
							continue;
						
						if (runningData.inLineRegionNo == Navigation.startLineIndex)
						{
							runningData.curCircleNum--;
						}

						runningData.inLineRegionNo = fromLineIndex;
						runningData.toNextLineDst = Navigation.lines[curLindIndex].GetDstToLinePanle(center);
						return;
	                }
                }
                else
                {
		            if (runningData.states[curLindIndex - 1] != runningData.states[curLindIndex])
		            {
						int fromLineIndex = curLindIndex - 1;
						int checkValue = Mathf.Abs(runningData.inLineRegionNo - fromLineIndex) % (Navigation.lineCount - 1);
						if (checkValue > 1)
							continue;

						if (runningData.inLineRegionNo == Navigation.lineCount - 1
							&& fromLineIndex == Navigation.startLineIndex)
                        {
							runningData.curCircleNum++;
                        }
						
						runningData.inLineRegionNo = fromLineIndex;
						runningData.toNextLineDst = Navigation.lines[curLindIndex].GetDstToLinePanle(center);
						return;
					}
                }
            }

			Debug.Log("-----Can not get the line region no-----");
        }
    }

	public void UpdateDirect()
	{
		playerController.UpdateDirectByEasyJoystick ();
	}

	public void ChangeState_Base(State<Animal> state)
	{
	}

	public void ChangeState_Attack(State<Animal> state)
	{
	}

	public void ChangeAnimation(string name )
	{
		// The previous name is recorded before the controller switches clips, so preAnimationName
		// holds the clip that was playing.
		preAnimationName = curAnimationName;
		playerController.ChangeAnimation (name);
		curAnimationName = name;
	}

	// Walk
	public void OnWalk()
	{
		bAnimationState = BaseAnimationState.WALK;
    }

    public virtual void Walk_Enter()
    {
        ChangeAnimation(animation_Walk);
    }

    public virtual void Walk_Execute()
    {
        // Shares walkVelocityThreshold with Run_Execute: a velocity at or above it means RUN and
        // below it means WALK, so exactly at the threshold counts as running.
        if (rigibody.velocity.magnitude >= propertyData.walkVelocityThreshold)
		{
            OnRun();
		}
	}

    public virtual void Walk_Exit()
    {

    }

	public bool IsWalk()
	{
		return bAnimationState == BaseAnimationState.WALK;
	}

	public void Animation_Walk_Enter()
	{
        ChangeAnimation(animation_Walk);
	}

	public void Animation_WalkAttack_Enter()
	{
        ChangeAnimation(animation_Walk);
    }

	public void Animation_WalkLeft_Enter()
	{
        ChangeAnimation(animation_Walk);
	}

	public void Animation_WalkRight_Enter()
	{
        ChangeAnimation(animation_Walk);
	}

	// Run
	public void OnRun()
	{
		bAnimationState = BaseAnimationState.RUN;
    }

    public virtual void Run_Enter()
    {
        ChangeAnimation(animation_Run);
    }

    public virtual void Run_Execute()
    {
        if (rigibody.velocity.magnitude < propertyData.walkVelocityThreshold)
		{
            OnWalk();
        }
	}

    public virtual void Run_Exit()
    {

    }

	public bool IsRun()
	{
		return bAnimationState == BaseAnimationState.RUN;
	}
	
	public void Animation_Run_Enter()
	{
        ChangeAnimation(animation_Run);
	}
	
	public void Animation_RunAttack_Enter()
	{
        ChangeAnimation(animation_Run);
	}
	
	/// <summary>
	/// Plays the run clip and layers the turn-left clip on top, restarted at time 0 with the
	/// current turnWeight. Animtion_Turn_Execute keeps the weight updated afterwards.
	/// </summary>
	public void Animation_RunLeft_Enter()
	{
        ChangeAnimation(animation_Run);
		if (playerController.turnleftAnimation != null)
		{
			playerController.turnleftAnimation.enabled = true;
			playerController.turnleftAnimation.weight = turnWeight;
			playerController.turnleftAnimation.time = 0;
		}
	}
	
	public void Animation_RunRight_Enter()
	{
		ChangeAnimation(animation_Run);
		if (playerController.turnrightAnimation!= null)
		{
			playerController.turnrightAnimation.enabled = true;
			playerController.turnrightAnimation.weight = turnWeight;
			playerController.turnrightAnimation.time = 0;
		}
			
	}

	public void Animtion_Turn_Execute()
    {
		// Both turn layers take the same weight. Only the layer enabled by the matching enter
		// method actually contributes.
		if (playerController.turnleftAnimation != null)
			playerController.turnleftAnimation.weight = turnWeight;
		
		if (playerController.turnrightAnimation != null)
			playerController.turnrightAnimation.weight = turnWeight;
    }

	/// <summary>
	/// Disables both turn layers, whichever one was entered.
	/// </summary>
	public void Aniamtion_Turn_Exit()
    {
		if (playerController.turnleftAnimation != null)
		{
			playerController.turnleftAnimation.enabled = false;
		}
		
		if (playerController.turnrightAnimation != null)
		{
			playerController.turnrightAnimation.enabled = false;
		}
    }
	
	// Idle
	public void OnIdle()
	{
		bAnimationState = BaseAnimationState.IDLE;
    }

    public virtual void Idle_Enter()
    {
		// Picks a random idle clip with the same exclusive upper bound as Animation_Idle_Enter.
		animation_IdleIndex = Random.Range(0, animation_Idles.Length - 1);
        ChangeAnimation(animation_Idles[animation_IdleIndex]);
    }

    public virtual void Idle_Execute()
    {
        // Any speed above 0.1 moves the animal from IDLE to WALK. Walk_Execute can then promote it
        // to RUN.
        if (rigibody.velocity.magnitude > 0.1f)
		{
            OnWalk();
		}
	}

    public virtual void Idle_Exit()
    {

    }

	public bool IsIdle()
	{
		return bAnimationState == BaseAnimationState.IDLE;
	}
	
	public void Animation_Idle_Enter()
	{
		animation_IdleIndex = Random.Range (0,animation_Idles.Length - 1);
		ChangeAnimation(animation_Idles[animation_IdleIndex]);
	}
	
	public void Animation_IdleAttack_Enter()
	{
		// Standing still while attacking plays the attack clip in place of an idle clip.
		ChangeAnimation( animation_Attack);
	}

	// BlowUp
	public bool IsBlowUp()
	{
		return bAnimationState == BaseAnimationState.BLOWUP;
	}

	public void Animation_BlowUp_start()
	{
		ChangeAnimation (animation_BlowUp);
	}

	/// <summary>
	/// Launches the animal: the clip switches, drive force turns off, velocity is zeroed and an
	/// upward acceleration of 500 is added for one physics step. The spin counters reset for
	/// BlowUp_Excute. BlowUp_Exit turns the drive force back on.
	/// </summary>
	public void BlowUp_Enter()
	{
		if (name == "Bull")
        {
			Debug.Log("--**---blow up start---**--.....close motor");
        }
		Animation_BlowUp_start ();
		motor.CloseDriveForce ();
		rigibody.velocity = Vector3.zero;
		rigibody.AddForce(Vector3.up*500,ForceMode.Acceleration);
		blowUpBeingEnd = false;
		blowUpRotate = 0f;
		delayCheckBlowUpFrame = 0;
	}

	private bool blowUpBeingEnd;
	private float blowUpRotate;
	private int delayCheckBlowUpFrame;
	/// <summary>
	/// The blown-up animal spins about its model's local X axis by 5 × timeScale degrees per call.
	/// It returns to IDLE, or to WALK if it is moving, either on landing or once its upward motion
	/// has died out and the spin has passed 360 degrees. At timeScale 1 that takes 73 calls, since
	/// 72 × 5 is exactly 360 and the test is strict.
	/// </summary>
	public void BlowUp_Excute()
    {
		// The first call after BlowUp_Enter returns early, so the ground check only starts on the
		// second call.
		delayCheckBlowUpFrame++;
		if (delayCheckBlowUpFrame < 2)
        {
			return;
        }

		if (IsInValidateRegion ())
        {
			if (playerController.IsFallDownGound())
            {
				bAnimationState = BaseAnimationState.IDLE;
                if (rigibody.velocity.magnitude > 0f)
                {
                    OnWalk();
                }
            }
            else if (playerController.IsOnAirMinVelocity ())
            {
				blowUpBeingEnd = true;
            }
        }

		if (blowUpBeingEnd && blowUpRotate>360)
        {
			bAnimationState = BaseAnimationState.IDLE;
            if (rigibody.velocity.magnitude > 0f)
            {
                OnWalk();
            }
			return;
        }
		
		blowUpRotate += 5f * Time.timeScale;
		Quaternion rot =new Quaternion();
		rot.eulerAngles = new Vector3(blowUpRotate,0,0);
		playerController.modelObject.transform.localRotation = rot;
	}

	/// <summary>
	/// Always true, so the ground and air checks in BlowUp_Excute always run.
	/// </summary>
	public bool IsInValidateRegion()
    {
		return true;
    }

	public void BlowUp_Exit()
    {
		motor.StartDriveForce ();
		// Restores the model's rotation, which the blow-up spin left tilted.
		playerController.modelObject.transform.localRotation = Quaternion.identity;
	}

	// Faint
	public bool IsFaint()
	{
		return bAnimationState == BaseAnimationState.FAINT;
	}

	/// <summary>
	/// Uses the item in prop slot 0 and starts the rake cooldown. It then drops a rake 4 units
	/// behind the racer along its forward direction at height 0.5 and registers it in the world's
	/// rake list.
	/// </summary>
	public void OnRake()
	{
		uiPropManager.UseProp (0);
		rakeManager.StartCoolDown ();
		GameObject rakObj = GameObject.Instantiate (worldController.rakeObject) as GameObject;
		Vector3 pos = gameobject.transform.position;
		pos -= transform.forward.normalized * 4.0f;
		pos.y = 0.5f;
		rakObj.transform.position = pos;
		worldController.rakeObjects.Add (rakObj);
		Debug.Log ("on rake");
	}

	/// <summary>
	/// Unbeatable animals ignore rakes. Otherwise the motor closes and the animal becomes FAINT. It
	/// gets a horizontal impulse of 5 away from the rake plus an upward impulse of 2. The motor is
	/// reopened by Faint_Property_Exit.
	/// </summary>
	public void OnRaked(Vector3 rakePosition)
	{
			if (isUnbeatable)
			{
				return;
			}

		motor.OnClose ();
		motor.SetVelocityZeroOnAxis (Zero.onZeroX, Zero.onZeroY, Zero.onZeroZ);
		bAnimationState = BaseAnimationState.FAINT;
		Vector3 rakeDir = gameobject.transform.position - rakePosition;
		rakeDir.y = 0.0f;
		rakeDir.Normalize ();

		rigibody.AddForce (rakeDir*5f, ForceMode.Impulse);
		rigibody.AddForce (Vector3.up*2f, ForceMode.Impulse);
	}

	public void OnFaint(Vector3 rakePosition)
	{
		Debug.Log ("on faint");

		// Faint duration comes from the faint property set up in Init.
		propertyMatchine.AddProperty (faint_Property);
	}

	public void Faint_Property_Enter()
	{
	}

	public void Faint_Property_Excute()
	{
	}

	public void Faint_Property_Exit()
	{
		// Only a still-FAINT animal is moved to WALK, so a state set during the faint (such as
		// BLOWUP) is kept.
		if (bAnimationState == BaseAnimationState.FAINT)
		{
			bAnimationState = BaseAnimationState.WALK;
		}
		motor.OnStart ();
	}

	public void Faint_Enter()
	{
		ChangeAnimation (animation_Faint);
	}
	
	public void Faint_Excute()
	{
	}
	
	public void Faint_Exit()
	{
	}

	// Jump
	public virtual void OnJump()
	{
		// The motor supplies the jump force. The counter caps air jumps until a ground check
		// resets it.
		if (IsCanJump())
		{
			motor.AddJumpForce();
			jumpTimes++;
		}
	}

	public virtual bool IsOnGround()
	{
		if (playerController.IsOnGround())
		{
			jumpTimes = 0;
			return true;
		}

		return false;
	}

	public void CheckJump()
	{
        // Collide and blow-up manage their own state, so the airborne check must not overwrite
        // them with JUMP.
        if (IsCollide() || IsBlowUp())
            return;

		CheckJumpToOtherState ();
	}
	

	public void CheckJumpToOtherState()
	{
		if (playerController.IsOnGround())
		{
			// On landing, a JUMP becomes IDLE, or WALK if there is any velocity. Other grounded
			// states are left alone.
			if (IsJump())
			{
				bAnimationState = BaseAnimationState.IDLE;
                if (rigibody.velocity.magnitude > 0f)
                {
                    OnWalk();
                }
			}
			jumpTimes = 0;
		}
		else if (!IsFaint())
		{
			// Airborne and not fainting: every other state, GLIDE included, becomes JUMP.
			bAnimationState = BaseAnimationState.JUMP;
		}
	}

	public bool IsCanJump()
	{
		// With maxJumpTimes of 2, two jumps are allowed before landing. No jump is allowed while
		// colliding.
		return jumpTimes < propertyData.maxJumpTimes && !IsCollide();
	}

	public bool IsJump()
	{
		return bAnimationState == BaseAnimationState.JUMP;
	}
	
	public void Animation_Jump_Enter()
	{
        ChangeAnimation(animation_Jump);
	}
	
	public void Animation_JumpAttack_Enter()
	{
      	ChangeAnimation(animation_Jump);
	}

	// Attack
	public virtual void OnAttack()
	{
		// The cooldown gates the whole attack. Starting it here means a second call within the
		// interval does nothing.
		if (attackManager.IsCoolDown ())
		{
			return;
		}

		attackManager.StartCoolDown ();
		isAttack = true;
		playerController.attackAnimation.enabled = true;
		playerController.attackAnimation.time = 0;
		// The target is captured when the attack starts. AttackTarget later hits this stored
		// animal, even if the lock has changed since.
		attackTarget = targetLockMark.GetAttackTarget ();
	}

	public virtual void Attack_Enter()
	{
	}

	public virtual void Attack_Execute()
	{
	}

	/// <summary>
	/// Clears the attack flag and stops the layered attack clip that OnAttack enabled.
	/// </summary>
	public virtual void Attack_Exit()
	{
		isAttack = false;
		playerController.attackAnimation.enabled = false;
	}

	public bool IsAttack()
	{
		return isAttack;
	}


	public bool IsCanAttack()
    {
		return targetLockMark.IsAttackLock ();
    }

	private Animal attackTarget;
	public Animal GetCollideTargetAnimal()
	{
		return targetAnimal;
	}

	/// <summary>
	/// Needs targetAnimal from OnCollide. If the target bounces the hit back, its BeColided call
	/// has already hit this animal with fromRebound true, which puts this animal into BLOWUP unless
	/// it is unbeatable. Only the target reference is dropped. Otherwise CollideOver ends the
	/// charge.
	/// </summary>
	public void CollideOnTarget()
    {
		bool isRebound = targetAnimal.BeColided (this, false);
		if (isRebound)
        {
			targetAnimal = null;
			if (name == "Bull")
            {
				Debug.Log("--------is rebound "+" the state="+this.bAnimationState);
            }
        }
		else
        {
			CollideOver();
			if (name == "Bull")
            {
				Debug.Log(" ----------no rebound  the state="+this.bAnimationState);
            }
        }
    }

	public void CollideOver()
    {
		// Stops the charge dead and returns to IDLE.
		rigibody.velocity = Vector3.zero;
		this.ChangeBaseAnimationState (BaseAnimationState.IDLE);
		targetAnimal = null;
    }

	private Animal targetAnimal;
	public virtual void OnCollide()
    {
		// The cooldown starts before the target lookup, so a call that finds no collide target
		// still spends the cooldown.
		if (collideManager.IsCoolDown ())
        {
			return;
        }
		collideManager.StartCoolDown ();

		targetAnimal = targetLockMark.GetCollideTarget ();
		if (targetAnimal == null)
        {
			return;
        }
		rigibody.velocity = Vector3.zero;
		UpdateCollideDir ();
		Vector3 targetDir = targetAnimal.center - center;
		targetDir.y = 0.0f;
		// Faces the target on the horizontal plane before the COLLIDE state starts the charge.
		rigibody.transform.rotation = Quaternion.FromToRotation (Vector3.forward, targetDir);
		this.ChangeBaseAnimationState (BaseAnimationState.COLLIDE);
    }

	/// <summary>
	/// Re-aims the motor's movement and facing at the target's current centre each tick, so the
	/// charge tracks a moving target.
	/// </summary>
	private void UpdateCollideDir()
    {
		if (targetAnimal == null)
        {
			return;
        }

		Vector3 targetDir = targetAnimal.center - center;
		targetDir.y = 0.0f;
		targetDir.Normalize ();
		motor.movementDirection = targetDir;
		motor.facingDirection = targetDir;
    }

	public virtual void Collide_Execute()
    {
		UpdateCollideDir ();
    }

	public virtual void Collide_Enter()
	{
		// Sets the charge speed. UpdateMotor skips UpdateSpeed during COLLIDE, so these values
		// last until Collide_Exit restores the walking values.
		motorWalkingSpeed = propertyData.collideVelocity;
		motorWalkingSnappyness = propertyData.collideSnappyness;
		ChangeAnimation (animation_Collide);
	}

	public virtual void Collide_Exit()
    {
		motorWalkingSpeed = propertyData.walkingSpeed;
		motorWalkingSnappyness = propertyData.walkingSnappyness;
    }

	public bool IsCollide()
	{
		return bAnimationState == BaseAnimationState.COLLIDE;
	}

	// Effect
	public void OpenPropertyEffect(PropertyEffectType pet)
	{
		// Shows the visual child object for an active property effect. ClosePropertyEffect hides
		// it again.
		switch (pet)
		{
		case PropertyEffectType.SPEEDUP:
			speedUpEffect_GameObject.SetActiveRecursively(true);
			break;
		case PropertyEffectType.UNBEATABLE:
			unbeatbleEffect_GameObject.SetActiveRecursively(true);
			break;
		case PropertyEffectType.REBOUND:
			reboundEffect_GameObject.SetActiveRecursively(true);
			break;
		}
	}

	public void ClosePropertyEffect(PropertyEffectType pet)
	{
		switch (pet)
		{
		case PropertyEffectType.SPEEDUP:
			speedUpEffect_GameObject.SetActiveRecursively(false);
			break;
		case PropertyEffectType.UNBEATABLE:
			unbeatbleEffect_GameObject.SetActiveRecursively(false);
			break;
		case PropertyEffectType.REBOUND:
			reboundEffect_GameObject.SetActiveRecursively(false);
			break;
		}
	}

	/// <summary>
	/// The speed-up, unbeatable and rebound effects are child objects found once under the
	/// rigidbody's name and hidden at init. Bonk and attacked effects are prefabs loaded from
	/// Resources and cloned per hit by AddEffect.
	/// </summary>
	public void InitPropertyEffect()
	{
		if (speedUpEffect_GameObject == null)
        {
			speedUpEffect_GameObject = GameObject.Find (rigibody.name + "/SpeedUpEffect");
        }

		if (unbeatbleEffect_GameObject == null)
        {
			unbeatbleEffect_GameObject = GameObject.Find (rigibody.name + "/UnbeatbleEffect");
        }

		speedUpEffect_GameObject.SetActiveRecursively (false);
		unbeatbleEffect_GameObject.SetActiveRecursively (false);

        if (bonkEffect_GameObject == null)
        {
			bonkEffect_GameObject = Resources.Load("Effect/BonkEffect") as GameObject;
        }

		if (attackedEffect_GameObject == null)
        {
			attackedEffect_GameObject = Resources.Load("Effect/AttackedEffect") as GameObject;
        }

		if (reboundEffect_GameObject == null)
        {
			reboundEffect_GameObject = GameObject.Find (rigibody.name + "/ReboundEffect");
        }
		reboundEffect_GameObject.SetActiveRecursively (false);
	}

	/// <summary>
	/// Clones the prefab as a child of the player controller at the given local offset, with
	/// identity rotation and unit scale. Nothing in this method removes the clone.
	/// </summary>
	private void AddEffect(GameObject prefab, Vector3 positionSpan)
    {
		GameObject effect = GameObject.Instantiate (prefab) as GameObject;
		effect.transform.parent = playerController.transform;
		effect.transform.localPosition = Vector3.zero + positionSpan;
		effect.transform.localRotation = Quaternion.identity;
		effect.transform.localScale = new Vector3 (1, 1, 1);
    }

	// SpeedUp
	private void InitSpeedUpFactor()
    {
		propSpeedUpFactor = 0f;
    }

	public virtual void OnSpeedUp()
	{
		// Like every prop use here, this consumes slot 0.
		uiPropManager.UseProp (0);
		speedUpManager.StartCoolDown ();
		propertyMatchine.AddProperty (speedUp_Property);
	}
	
	/// <summary>
	/// Raises speed by 20% through propSpeedUpFactor and plays the run clip at 1.5 times speed.
	/// SpeedUpOver undoes both.
	/// </summary>
	public virtual void SpeedUpStart()
	{
		isSpeedUp = true;
		speedTimes++;
		OpenPropertyEffect(PropertyEffectType.SPEEDUP);
		SpeedUpRunAnimation (1.5f);

		propSpeedUpFactor = 0.2f;
	}
	
	public virtual void SpeedUp()
	{
	}
	
	public virtual void SpeedUpOver()
	{
		isSpeedUp = false;
		speedTimes = 0;
		ClosePropertyEffect (PropertyEffectType.SPEEDUP);
		SpeedUpRunAnimation (1.0f);

		propSpeedUpFactor = 0f;
	}
	
	public bool IsSpeedUp()
	{
		return isSpeedUp;
	}

	/// <summary>
	/// Sets the playback speed of the run clip. Speed-up uses it with 1.5, hurt with 1/1.5, and
	/// Init and the over methods with 1.
	/// </summary>
	private void SpeedUpRunAnimation(float scale)
	{
		playerController.animationComponent [animation_Run].speed = scale;
	}

	private void InitSlowdownFactor()
    {
		UFOSlowdownFactor = 0f;
		SludgeSlowdownFactor = 0f;
		SKILLSlowdownFactor = 0f;
		sludgeStartTime = 0;
		// A UFO object taken over in BeUFOEffected is destroyed on re-init so it does not outlive
		// the race.
		if (effectUFO != null)
        {
			Object.DestroyImmediate(effectUFO);
        }
    }

	public void OnSlowdown(SlowdownType type)
    {
		// Only the skill slowdown does anything when triggered here. The UFO and sludge cases do
		// nothing.
		switch (type)
        {
			case SlowdownType.UFO:
				break;
			case SlowdownType.SLUDGE:
				break;
			case SlowdownType.SKILL:
				OnSlowDown_Skill();
				break;
        }
    }

	public void Slowdown_Start(SlowdownType type)
    {
		switch (type)
        {
			case SlowdownType.UFO:
				break;
			case SlowdownType.SLUDGE:
				// Sludge scales speed by 0.3 and is time-stamped. CheckSludgeIsOver clears it 0.5
				// s later.
				sludgeStartTime = Time.time;
				SludgeSlowdownFactor = 0.7f;
				break;
			case SlowdownType.SKILL:
				SKILLSlowdownFactor = 0.5f;
				break;
        }
    }	
	
	public void Slowdown_Over(SlowdownType type)
    {
		switch (type)
        {
			case SlowdownType.UFO:
				UFOSlowdownFactor = 0f;
			// Ending the UFO slowdown also destroys the UFO object this animal took over.
			if (effectUFO != null)
			{
				Object.DestroyImmediate(effectUFO);
			}
				break;
			case SlowdownType.SLUDGE:
				SludgeSlowdownFactor = 0f;
				break;
			case SlowdownType.SKILL:
				SKILLSlowdownFactor = 0f;
				break;
        }
    }

	public void OnSlowDown_Skill()
    {
		// The cooldown is started even when no targets are found, so a miss still spends it.
		if (slownDownManager.IsCoolDown ())
        {
			return;
        }

		slownDownManager.StartCoolDown ();
		List<Animal> animalList = targetLockMark.GetSlownDownTargets ();
		if (animalList == null)
        {
			return;
        }

		foreach (Animal animal in animalList)
        {
            {
				// Every target shows the hit effect, but unbeatable targets do not get the
				// slowdown property.
				animal.AddEffect(attackedEffect_GameObject, new Vector3(0.0f, 0.8062859f, 0f));

				if (!animal.IsUnbeatable())
                {
					animal.propertyMatchine.AddProperty(skill_Slowdown_Property);
                }
            }
        }
    }

	public void SlownDown_Execute(SlowdownType type)
    {
		switch (type)
        {
			case SlowdownType.UFO:
				// The UFO slowdown is re-evaluated every tick, so becoming unbeatable mid-effect
				// lifts the 0.5 factor immediately.
				if (!isUnbeatable)
                {
					UFOSlowdownFactor = 0.5f;
                }
                else
                {
					UFOSlowdownFactor = 0f;
                }
				break;
			case SlowdownType.SLUDGE:
				SludgeSlowdownFactor = 0f;
				break;
			case SlowdownType.SKILL:
				SKILLSlowdownFactor = 0.5f;
				break;
        }
    }

	private float sludgeStartTime;
	public void CheckSludgeIsOver()
    {
		// Clears sludge once 0.5 s have passed since it started; a sludge hit at time 10.0 ends on
		// the first frame after 10.5. Because this runs every UpdateSpeed, it also repeatedly
		// zeroes an already-zero factor.
		if (Time.time > (sludgeStartTime+0.5f))
        {
			Slowdown_Over (SlowdownType.SLUDGE);
        }
    }

	public void OnUFO()
	{
		// Needs a UFO prop and a valid target before consuming the prop. It then fires at the
		// animal the world controller reports as fastest.
		if (!HasUFO ())
        {
			return;
        }

		if (!HasUFOTarget ())
        {
			return;
        }

		uiPropManager.UseProp (0);
		UFOManager.StartCoolDown ();

		playerController.ShotUFO (worldController.GetFastAnimal(),false);
	}

	public bool HasUFOTarget()
    {
		// The leader has nobody ahead of it, so a rank-1 racer cannot use the UFO.
		if (runningData.curRank == 1)
        {
			return false;
        }
        return true;
    }

	public void UFO_Start()
    {
    }

	public void UFO_Execute()
    {
    }

	public void UFO_Exit()
    {
    }

	public void OnUnbeatable()
    {
		uiPropManager.UseProp (0);
		unbeatableManager.StartCoolDown ();
		propertyMatchine.AddProperty (unbeatable_Property);
		Debug.Log ("on unbeatable");
    }

	public void Unbeatable_Enter()
    {
		Debug.Log("...unbeatble start...");
		// While this flag is set, rakes, attacks, collisions, missiles, skill slowdowns and the
		// UFO factor are all ignored by the checks in this class.
		isUnbeatable = true;
		OpenPropertyEffect (PropertyEffectType.UNBEATABLE);
    }

	public void Unbeatable_Execute()
    {
    }

	public void Unbeatable_Eixt()
    {
		isUnbeatable = false;
		ClosePropertyEffect (PropertyEffectType.UNBEATABLE);
    }

	public bool IsUnbeatable()
    {
		return isUnbeatable;
    }

	private void InitRebound()
    {
		reboundTimes = 0;
    }
	
	public void OnRebound()
	{
		// Unlike the prop-based powers, rebound is gated by its cooldown manager here.
		if (reboundManager.IsCoolDown ())
        {
			return;
        }

		reboundManager.StartCoolDown ();
		propertyMatchine.AddProperty (rebound_Property);
	}
	
	public void ReboundStart()
	{
		isRebound = true;
	}
	
	/// <summary>
	/// Re-activates the rebound effect object on every tick while the property runs.
	/// </summary>
	public void ReboundExecute()
	{
		OpenPropertyEffect(PropertyEffectType.REBOUND);
	}
	
	public void ReboundOver()
	{
		isRebound = false;
		ClosePropertyEffect (PropertyEffectType.REBOUND);
	}
	
	public bool IsRebound()
	{
		return isRebound;
	}
	
	public void OnHurt()
	{
		// A hit while already hurt does not stack a second hurt property.
		if (!isHurt)
		{
			propertyMatchine.AddProperty(hurt_Property);
		}
	}
	
	/// <summary>
	/// Slows the animal by a factor of 1.5 and plays the run clip at 2/3 speed. UpdateSpeed
	/// re-applies the division every frame while isHurt is set.
	/// </summary>
	public void HurtStart()
	{
		isHurt = true;
		motorWalkingSpeed /= 1.5f;
		motorWalkingSnappyness /= 1.5f;
        SpeedUpRunAnimation(1 / 1.5f);
    }
	
	public void Hurt()
	{
	}
	
	public void HurtOver()
	{
		isHurt = false;
		// Restores the base walking values. The next UpdateSpeed recomputes them from health and
		// factors anyway.
		motorWalkingSpeed = propertyData.walkingSpeed;
		motorWalkingSnappyness = propertyData.walkingSnappyness;
        SpeedUpRunAnimation(1);
    }
	
	public bool IsHurt()
	{
		return isHurt;
	}

	// Manager
	public bool HasAttackTarget()
    {
		return targetLockMark.IsAttackLock ();
    }

	public bool HasCollideTarget()
    {
		return targetLockMark.IsCollideLock ();
    }

	public bool HasMissileTarget()
    {
		return targetLockMark.IsMissillLock ();
    }

	public bool HasSlowdownTarget()
    {
		return targetLockMark.IsSlowdownLock ();
    }

	public bool HasAttack()
    {
		return !attackManager.IsCoolDown ();
    }

	public bool HasCollide()
    {
		// Collide is usable only when it is off cooldown and the equipped skill is COLLIDE.
		// HasSlownDown and HasRebound follow the same pattern for their own skills.
		return !collideManager.IsCoolDown () && skillManager.GetSkillType() == SkillManager.SkillType.COLLIDE;
    }

	public bool HasMissile()
    {
		// The missile, speed-up, unbeatable, UFO and rake checks depend only on whether the prop
		// inventory holds that type.
		return uiPropManager.HasProp(UIPropManager.PropType.MISSILE);
    }

	public bool HasSpeedUp()
	{
		return uiPropManager.HasProp(UIPropManager.PropType.SPEEDUP);
	}

	public bool HasUnbeatable()
    {
		return uiPropManager.HasProp(UIPropManager.PropType.UNBEATABLE);
    }

	public bool HasSlownDown()
    {
		return !slownDownManager.IsCoolDown () && skillManager.GetSkillType() == SkillManager.SkillType.SLOWDOWN;
    }

	public bool HasRebound()
    {
		return !reboundManager.IsCoolDown () && skillManager.GetSkillType() == SkillManager.SkillType.REBOUND;
    }

	public bool HasUFO()
    {
		return uiPropManager.HasProp(UIPropManager.PropType.UFO);
    }

	public bool HasRake()
    {
		return uiPropManager.HasProp (UIPropManager.PropType.RAKE);
    }
	// Mark 

	public void UpdateMarkObject()
    {
		// The warning mark shows on the viewed animal when it is threatened, with faster playback
		// once a tracked missile is within 30 units. It shows on another animal when that animal's
		// threats involve the viewed animal.
		if (IsThreat() || trackedMissile.Count>0)
        {
			if (IsViewAnimal())
            {
				SetMarkObjectVisible(true);

				if (trackedMissile.Count>0 && minMissileDst<30)
                {
					markObject.animation["Take 001"].speed = 1.5f;
                }
				else
                {
					markObject.animation["Take 001"].speed = 1.0f;
                }
            }
			else if (threat.HaveViewAnimalThreat(worldController.GetViewAnimal()))
            {
				SetMarkObjectVisible (true);
            }
            else
            {
				SetMarkObjectVisible(false);
            }
        }
        else
        {
			SetMarkObjectVisible(false);
        }
    }

	public bool IsViewAnimal()
    {
		return worldController.GetViewAnimal () == this;
    }

	public void SetMarkObjectVisible(bool visible)
    {
		// Does nothing if the mark is already in the requested state, so the recursive activation
		// is not repeated every frame.
		if (markObject.active == visible)
        {
			return;
        }
		markObject.SetActiveRecursively (visible);
    }

	/// <summary>
	/// Refreshes each lock target while PLAYING. A capability on cooldown, without its skill or
	/// without its prop has its target cleared. Otherwise the world controller picks one, with
	/// different numeric arguments per type: 10 and 160 for attack, 20 and 120 for collide, 1000
	/// and 150 for missile, 30 and 120 for slowdown.
	/// </summary>
	public void CheckTargetMarked()
    {
		if (playState != PlayState.PLAYING)
        {
			return;
        }

        //attack
		if (!HasAttack ())
        {
			targetLockMark.SetTarget(ThreatType.ATTACK, null, this);
        }
        else
        {
			targetLockMark.SetTarget (ThreatType.ATTACK, worldController.GetThreatTarget (ThreatType.ATTACK, this, 10f, 160f),this);
        }

        //collide
        if (!HasCollide())
        {
            targetLockMark.SetTarget(ThreatType.COLLIDE, null, this);
        }
        else
        {
            targetLockMark.SetTarget(ThreatType.COLLIDE, worldController.GetThreatTarget(ThreatType.COLLIDE, this, 20f, 120f), this);
        }

        //missile
        if (!HasMissile ())
        {
			targetLockMark.SetTarget(ThreatType.MISSILL, null, this);
		}
        else
        {
			targetLockMark.SetTarget(ThreatType.MISSILL, worldController.GetThreatTarget(ThreatType.MISSILL, this, 1000,150), this);
        }

        //slowdown
        if (!HasSlownDown ())
        {
			targetLockMark.SetTargets(ThreatType.SLOWDOWN, null, this);
        }
        else
        {
			targetLockMark.SetTargets(ThreatType.SLOWDOWN, worldController.GetThreatTargets(ThreatType.SLOWDOWN, this, 30f, 120f), this);
        }

		UpdateMarkObject ();
    }
	
	// Interactive
	public virtual void OnAttacked(Animal other, Vector3 dir)
	{
        if (!isUnbeatable)
        {
            // The direction is normalized before Y is zeroed, so a tilted direction gives a weaker
            // horizontal push: (3, 4, 0) becomes (0.6, 0, 0), an impulse of 3.
            dir.Normalize();
			dir.y = 0f;

			motor.SetVelocityZeroOnAxis(true, true, true);
            rigibody.AddForce(dir * 5f, ForceMode.Impulse);

            // Damage equals the attacker's attack stat. The hit effect below is spawned even on an
            // unbeatable animal.
            OnHurt(other.attack);
        }
		AddEffect(attackedEffect_GameObject, new Vector3(0.0f, 0.8062859f, 0f));
    }

	public virtual bool BeColided(Animal sourceAnimal, bool fromRebound)
	{
		// A rebounding animal reflects the collision onto the source with fromRebound true.
		// Because of that flag, the source takes the hit even if it is rebounding too, so the
		// bounce never repeats. Returning true tells CollideOnTarget the hit was reflected.
		if (isRebound && !fromRebound)
        {
			sourceAnimal.BeColided(this, true);
			reboundTimes++;
			return true;
        }

		if (!isUnbeatable)
		{
			ChangeBaseAnimationState(BaseAnimationState.BLOWUP);
			OnHurt(sourceAnimal.GetCollideDamage());
		}
		AddEffect(bonkEffect_GameObject, new Vector3(0.0f, 1.08225f, -0.8242836f));
		return false;
	}
	
	public void BeMissiled(Animal sourceAnimal, bool fromRebound)
	{
		// A reflected missile is fired back at the source with the rebound flag set, so it cannot
		// be reflected again.
		if (isRebound && !fromRebound)
		{
			playerController.ShotMissile(sourceAnimal, true);
		}
		else
		{
			if (!isUnbeatable)
			{
				ChangeBaseAnimationState(BaseAnimationState.BLOWUP);
				OnHurt(sourceAnimal.GetMissileDamage());
			}
			AddEffect(bonkEffect_GameObject, new Vector3(0.0f, 1.08225f, -0.8242836f));
		}
	}

	public void BePullUped(Animal sourceAnimal, bool fromRebound)
    {
		if (!isUnbeatable)
        {
        }
    }

	private GameObject effectUFO;
	/// <summary>
	/// Applies the UFO slowdown and takes ownership of the UFO object, destroying any previous one.
	/// The object is destroyed again when the UFO slowdown ends or on Init.
	/// </summary>
	public void BeUFOEffected(Animal sourceAnimal, bool formRebound, GameObject UFO)
    {
		propertyMatchine.AddProperty (ufo_Slowdown_Property);

		if (effectUFO != null)
		{
			Object.DestroyImmediate(effectUFO);
		}
		effectUFO = UFO;
    }

	private void TestTravesalObject()
    {
		// Pushes every other rigidbody within 5 units away from this one with an impulse of 5 and
		// logs its name.
		GameObject[] gameObjects = (GameObject[])Object.FindSceneObjectsOfType(typeof(GameObject));
		for (int i = 0; i < gameObjects.Length; i++)
        {
			if (rigibody.name != gameObjects[i].name && gameObjects[i].rigidbody != null && Vector3.Distance (rigibody.position, gameObjects [i].rigidbody.position) < 5) 
            {
				Vector3 dir = gameObjects [i].rigidbody.position - rigibody.position;
				dir.Normalize ();
				gameObjects [i].rigidbody.AddForce (dir * 5f, ForceMode.Impulse);

				Debug.Log ("obs name=" + gameObjects [i].name);
            }
        }
    }

    public virtual void AttackTarget()
    {
		Animal target = attackTarget;
		if (target != null)
        {
			// Hits the target stored by OnAttack, along the direction from this centre to the
			// target's centre.
			target.OnAttacked(this, target.center - center);
        }
    }

	public void OnMissile()
    {
		uiPropManager.UseProp (0);
		missileManager.StartCoolDown ();
		// The missile goes to whatever the lock mark currently holds as the missile target.
		playerController.ShotMissile(targetLockMark.GetMissileTarget(), false);
    }
	
	public bool IsInViewFeild(Vector3 toTargetDir, float feildAnagle)
	{
		// The angle is the full cone width. With 90 degrees the limit is cos 45° ≈ 0.707, so a
		// target 30 degrees off forward (dot 0.866) is inside. The comparison is strict, so
		// exactly on the edge counts as outside.
		float dotValue = Vector3.Dot (toTargetDir.normalized, transform.forward.normalized);
		if (dotValue > Mathf.Cos(feildAnagle*0.5f*Mathf.Deg2Rad))
		{
			return true;
		}
		return false;
	}

    public bool IsInViewFeild(Vector3 targetDir, float maxFeildAnagle, Vector3 targetPot)
    {
        // Compares the given direction with the flattened direction from this position to the
        // point, instead of with this animal's forward vector.
        Vector3 Dir = targetPot-transform.position;
        Dir.y = 0f;
        float dotValue = Vector3.Dot(targetDir.normalized, Dir.normalized);
        if (dotValue > Mathf.Cos(maxFeildAnagle * 0.5f * Mathf.Deg2Rad))
        {
            return true;
        }
        return false;
    }
    
	// Damage
	private void OnHurt(float damage)
	{
		// Health stays between 0 and the maximum: 15 health minus 20 damage gives 0.
		health= Mathf.Clamp(health - damage, 0, propertyData.health);
	}
	
	/// <summary>
	/// Collision and missile damage both equal the attacker's attack stat.
	/// </summary>
	private float GetCollideDamage()
	{
		return attack;
	}
	
	private float GetMissileDamage()
	{
		return attack;
	}

	// Play
	public bool IsSpecPlayState(PlayState specState)
    {
		return playState == specState;
    }

	public void OnVictory()
    {
		playState = PlayState.VICTORY;
		SetMarkObjectVisible(false);
		// Only the player's own finish opens the result screen. AI racers just switch state.
		if (!isAI)
        {
			worldController.ShowResult();
        }
    }

	public void Victory()
    {
    }

	public bool IsVictory()
	{
		return runningData.isArrive;
	}

	public void Animation_Victory_Enter()
	{
		ChangeAnimation (animation_Idles [0]);
	}

	public void Failed()
    {
    }

	public void Animation_Failed_Enter()
    {
    }

	public bool IsArrive()
    {
		return runningData.isArrive;
    }

	public bool IsFast(Animal other)
    {
		// Both finished: the earlier arrival time wins. One finished: that one is ahead.
		if (IsArrive () && other.IsArrive ())
        {
			return runningData.arriveTime < other.runningData.arriveTime;
        }
		if (IsArrive () || other.IsArrive ())
        {
			return IsArrive();
        }

		int turnValue = runningData.curCircleNum - other.runningData.curCircleNum;
		// Region numbers are re-based so that the start line counts as 0. With 10 lines and start
		// 3, region 5 becomes 2 and region 1 becomes 8, so region 1 is further into the lap.
		int regionValue = (Navigation.lineCount + runningData.inLineRegionNo - Navigation.startLineIndex) % Navigation.lineCount - (Navigation.lineCount + other.runningData.inLineRegionNo - Navigation.startLineIndex) % Navigation.lineCount;
		float dstValue = runningData.toNextLineDst - other.runningData.toNextLineDst ; 
		if (turnValue != 0)
        {
			return turnValue > 0;
        }
		if (regionValue != 0)
        {
			return regionValue > 0;
        }
		// Laps decide first, then region, then the smaller distance to the next line. Equal
		// distances count as ahead.
		return dstValue <= 0;
    }

	public void SetRank(int rank)
    {
		runningData.curRank = rank;
    }

	public int GetRank()
    {
		return runningData.curRank;
    }

	public int GetTurns()
    {
		return runningData.curCircleNum;
    }

	public float GetPreCircleProgress()
    {
		return runningData.preCircleProgress;
    }

	public int GetInLineRegionNo()
    {
        return runningData.inLineRegionNo;
    }
	public int GetNextLineNo()
    {
        return (runningData.inLineRegionNo + 1) % Navigation.lineCount;
    }

	public InteractManager GetAttackManager()
    {
		return attackManager;
	}

	public InteractManager GetMissileManager()
	{
		return missileManager;
	}

	public InteractManager GetCollideManager()
	{
		return collideManager;
	}

	public InteractManager GetSpeedUpManager()
	{
		return speedUpManager;
	}

	public InteractManager GetUnbeatableManager()
	{
		return unbeatableManager;
	}

	public InteractManager GetSlowdownManager()
	{
		return slownDownManager;
	}

	public InteractManager GetReboundManager()
	{
		return reboundManager;
	}

	public InteractManager GetUFOManager()
	{
		return UFOManager;
	}

	public InteractManager GetRakeManager()
	{
		return rakeManager;
	}

	public void UpdateManager()
    {
		// Ticks the attack, collide, slowdown and rebound cooldowns. The other managers are not
		// ticked by this method.
		attackManager.Update ();
		collideManager.Update ();
		slownDownManager.Update ();
		reboundManager.Update ();
    }

	public void GetRandomProp()
    {
		UIPropManager.PropType prop = uiPropManager.GetRandomType ();
		uiPropManager.AddProp (prop);

		// Only the player's UI shows the new prop button.
		if (!isAI)
        {
			worldController.playUIManager.PropBtnShow (prop);
        }
    }

	/// <summary>
	/// Missiles registered through AddTrackedMissile. IsThreat, the mark and the missile alarm read
	/// it, and Init clears it.
	/// </summary>
	private List<GameObject> trackedMissile = new List<GameObject>();
	public void AddTrackedMissile(GameObject missile)
    {
		trackedMissile.Add (missile);
    }

	public void RemoveTrackedMissile(GameObject missile)
    {
		trackedMissile.Remove (missile);
    }

	public void InitTrackedMissile()
    {
		trackedMissile.Clear ();
		isMissileAlarm = false;
    }

	private float alarmDst = 10.0f;

	public void UpdateMissileAlarm()
    {
		// With no tracked missiles the alarm is off and the minimum distance is reset to 0.
		if (trackedMissile.Count == 0)
        {
			isMissileAlarm = false;
			minMissileDst = 0;
			return;
        }

		for (int i = 0; i < trackedMissile.Count; i++)
        {
			if (i == 0)
            {
				minMissileDst = Vector3.Distance(this.center, trackedMissile[i].transform.position);
            }
            else
            {
				minMissileDst = Mathf.Min(minMissileDst, Vector3.Distance(this.center, trackedMissile[i].transform.position));
            }
        }

		// The alarm is on when the closest missile is within 10 units: distances 14 and 8 give a
		// minimum of 8, which raises it.
		isMissileAlarm = minMissileDst <= alarmDst;
    }

	public bool IsMissileAlarm()
    {
		return isMissileAlarm;
    }

	private float minMissileDst;
	private bool isMissileAlarm;

	public bool IsGlide()
	{
		return bAnimationState == BaseAnimationState.GLIDE;
	}

	public void OnGlide()
	{
		bAnimationState = BaseAnimationState.GLIDE;
	}

	public void Glide_Enter()
	{
		ChangeAnimation (animation_Glide);
	}

	public void Glide_Execute()
	{
	}

	public void Glide_Exit()
	{
	}
}
