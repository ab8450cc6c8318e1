/*
 * Drives the player bull through two nested state machines: the base machine holds the top-level
 * state (idle, walk, run, jump, attack, glide, climb, ladder, collide, ragdoll, die or tongue),
 * and the jump machine tracks the up and down phases while the base state is jump. Update runs the
 * current base state's Execute method, which reads the rigidbody's horizontal speed, the
 * controller's ground flags and trigger fields to pick the next state. Update then records the
 * grounded flag and velocity for the next frame. The shared BullPlayerController supplies the
 * rigidbody, animations, thresholds, smoke particles and scoring, while the per-object Attack
 * handlers push, explode and score the things found by an overlap sweep. The constructor links
 * both objects and must run before Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class BullPlayer
{

    #region public attributions

    /// <summary>
    /// Clip keys passed to ChangeAnimation and SetAnimationSpeed; being a public instance, each
    /// player can swap the names it plays.
    /// </summary>
    public AnimationNames animationNames = new AnimationNames();

    /// <summary>
    /// Maps each state to the clip it plays; the state name and clip name can differ, for example
    /// glide plays "stop" and tongue plays "lick".
    /// </summary>
    public class AnimationNames
    {
        public string idle = "idle";
        public string walk = "walk";
        public string run = "run";
        public string jump_up = "jump_a";
        public string jump_down = "jump_b";
        public string jump_onGround = "jump_c";
        public string attack = "attack_a";
        public string glide = "stop";
        public string collide = "collide";
        public string tongue = "lick";
    }

    private SimulatorWorldController sWC;
    private BullPlayerController bPC;

    #endregion

    /// <summary>
    /// Links the controller back to this player and to the world controller, then creates both
    /// machines before Init, because Init starts them.
    /// </summary>
    public BullPlayer(SimulatorWorldController sWC)
    {
        this.sWC = sWC;
        bPC = sWC.BPC;
        bPC.Player = this;
        bPC.SWC = sWC;

        baseStateMachine = new MStateMachine.StateMachine<BullPlayer>();
        jumpStateMachine = new MStateMachine.StateMachine<BullPlayer>();
        Init();

    }


    #region Public State Instance

    /// <summary>
    /// Static, so every BullPlayer shares these single instances; state checks such as IsState
    /// compare by reference against them.
    /// </summary>
    public static Idle_State g_Idle_State = new Idle_State();
    public static Walk_State g_Walk_State = new Walk_State();
    public static Run_State g_Run_state = new Run_State();
    public static Attack_State g_Attack_State = new Attack_State();
    public static Jump_State g_Jump_State = new Jump_State();
    public static Ragdoll_State g_Ragodll_State = new Ragdoll_State();
    public static Glide_State g_Glide_State = new Glide_State();
    public static Climb_State g_Climb_State = new Climb_State();
    public static ClimbLadder_State g_ClimbLadder_State = new ClimbLadder_State();
    public static Collide_State g_Collide_State = new Collide_State();
    public static Die_State g_Die_State = new Die_State();
    public static Tongue_State g_Tongue_State = new Tongue_State();

    /// <summary>
    /// Sub-states run only by jumpStateMachine, never by the base machine.
    /// </summary>
    public static Jump_Up_State cg_Jump_Up_State = new Jump_Up_State();
    public static Jump_Down_State cg_Jump_Down_State = new Jump_Down_State();
    public static Jump_OnGround_State cg_Jump_OnGround_State = new Jump_OnGround_State();

    #endregion


    #region Public Attribution

    /// <summary>
    /// Every speed and force in this class goes through the controller's rigidbody.
    /// </summary>
    public Rigidbody _Rigidbody { get { return bPC.rigidbody; } }

    /// <summary>
    /// Grounded flag as of the end of the previous Update; Jump_Enter reads it to choose the up or
    /// down phase.
    /// </summary>
    private bool lastGrouned = false;

    //input
    private bool attackTrigger = false;
    /// <summary>
    /// When set, the idle, walk, run and jump states each switch to ragdoll on their next Execute;
    /// Ragdoll_Enter clears it so it fires only once.
    /// </summary>
    private bool ragdollTrigger = false;

    //cal
    private Vector3 speed_PlaneXZ = Vector3.zero;
    /// <summary>
    /// Full velocity copied at the end of Update, so during the next frame's state logic it holds
    /// the previous frame's value.
    /// </summary>
    private Vector3 old_Speed_PlaneXZ = Vector3.zero;

    //ref
    private MStateMachine.StateMachine<BullPlayer> baseStateMachine;
    /// <summary>
    /// Updated only from Jump_Execute, so its sub-states advance only while the base state is jump.
    /// </summary>
    private MStateMachine.StateMachine<BullPlayer> jumpStateMachine;

    //climb
    public bool prepareClimb = false;
    /// <summary>
    /// Set from outside this class; Run_Execute enters climb only when both prepareClimb and
    /// climbing are true.
    /// </summary>
    public bool climbing = false;

    #endregion


    #region Private Attribution

    /// <summary>
    /// Vertical velocity recorded after the jump sub-machine runs, so Jump_Up_Execute sees the
    /// previous frame's value; Jump_Enter resets it to 0 so the first frame never counts as
    /// falling.
    /// </summary>
    private float lastVelocityY = 0f;

    #region Jump
    private float onGroundStartTime;
    #endregion

    #region Attack

    /// <summary>
    /// Time.time at Attack_Enter; Attack_Execute measures the hit delay and the end of the attack
    /// from it.
    /// </summary>
    private float attackStartTime;

    /// <summary>
    /// Makes the hit in Attack_Execute happen only once per attack.
    /// </summary>
    private bool attacked = false;

    /// <summary>
    /// Set only by OnAttack; _OnAttack leaves it unchanged, so AttackObject uses the last chosen
    /// action.
    /// </summary>
    private AttackAction attackAction;

    #endregion

    #region TestAttackUse

    /// <summary>
    /// Scratch vector written by CheckInValideDst for each collider and read later by the Attack
    /// handlers, so they must run right after the check for the same target.
    /// </summary>
    private Vector3 dir = Vector3.forward;
    private Vector3 neartestPot;


    /// <summary>
    /// Per-sweep lists that stop an object with several colliders from being hit and scored more
    /// than once; TestAttack clears them before and after each sweep.
    /// </summary>
    private List<GameObject> attackedPeoples = new List<GameObject>();
    private List<GameObject> attackedBulls = new List<GameObject>();
    private List<GameObject> attackEnemys = new List<GameObject>();

    /// <summary>
    /// Greatest distance, 2 units, from the body centre to a target's nearest bound point that
    /// still counts as a hit.
    /// </summary>
    private float validateDst = 2f;
    #endregion


    #region Climb

    private float maxAnimationRunSpeed = 10f;
    /// <summary>
    /// Height at ClimbLadder_Enter; falling back to it while pushing backward ends the ladder
    /// climb.
    /// </summary>
    private float startClimbY;

    #region ClimbLadder

    /// <summary>
    /// Set by ExitClimbLadderBox, reset on ladder enter, and polled by ClimbLadder_Excute.
    /// </summary>
    private bool exitCollideLadder = false;

    #endregion

    #endregion


    #region Glide 
    /// <summary>
    /// Glide enters above 4 and leaves below 2, so a speed of 3 keeps whichever state is current.
    /// </summary>
    private float glideExitVelocity = 2f;
    private float glideEnterVelocity = 4f;
    #endregion
    #region Smoke
    // smoke effect useage
    bool emissionSmoke = true;
    #endregion

    #region Collide
    /// <summary>
    /// Seconds since Colldie_Enter, built up from Time.deltaTime.
    /// </summary>
    private float collideTime;
    /// <summary>
    /// Recomputed each Collide_Execute as the controller's collide velocity scaled by the curve's y
    /// value.
    /// </summary>
    public float collideVelocity;
    #endregion

    #region Die
    /// <summary>
    /// Holds seconds elapsed since Die_Enter, built up from Time.deltaTime, not a timestamp.
    /// </summary>
    private float dieStartTime;
    /// <summary>
    /// Makes bPC.OnDied run only once per death.
    /// </summary>
    private bool checkDied;
    #endregion

    #region Tongue

    /// <summary>
    /// Elapsed seconds shared by the tongue state and the OnTongue2 overlay; both reset it on
    /// start.
    /// </summary>
    private float tongueTime;

    private bool tongued = false;

    /// <summary>
    /// True while the OnTongue2 overlay runs; that overlay plays alongside whatever the base state
    /// is.
    /// </summary>
    private bool isTongueing = false;

    #endregion

    #endregion


    #region Funcitons 

    #region base Interface 

    /// <summary>
    /// The setter writes the machine's current state directly instead of going through ChangeState.
    /// </summary>
    public State<BullPlayer> CurState
    {
        get { return baseStateMachine.CurState; }
        set { baseStateMachine.CurState = value; }
    }
    public void ChangeBaseState(State<BullPlayer> state)
    {
        baseStateMachine.ChangeState(state);
    }
    /// <summary>
    /// Reference comparison against the shared static state instances.
    /// </summary>
    public bool IsState(State<BullPlayer> state)
    {
        return CurState == state;
    }

    public bool IsRagdollState
    {
        get { return this.CurState == g_Ragodll_State; }
    }
    public bool IsCollideState
    {
        get { return this.CurState == g_Collide_State; }
    }
    public bool IsDieState
    {
        get { return this.CurState == g_Die_State; }
    }

    /// <summary>
    /// Base machine starts in idle; the jump machine starts with no state until Jump_Enter picks
    /// one.
    /// </summary>
    public void Init()
    {
        baseStateMachine.Init(this, g_Idle_State, null, null);
        jumpStateMachine.Init(this, null, null, null);
    }

    /// <summary>
    /// Resets the controller first, then restarts both machines from idle.
    /// </summary>
    public void Reset()
    {
        bPC._Reset();
        Init();
    }

    /// <summary>
    /// Order matters: state logic runs first and so sees last frame's grounded flag and velocity;
    /// only then are those refreshed for the next frame.
    /// </summary>
    public void Update()
    {
        baseStateMachine.Update();

        lastGrouned = !bPC.IsUnGrounded;

        old_Speed_PlaneXZ = _Rigidbody.velocity;

        UpdateTongueAnimation();
    }

    public void FixedUpdate()
    {

    }

    /// <summary>
    /// Name of the current base state, from its ToString.
    /// </summary>
    public string GetCurStateString()
    {
        return baseStateMachine.CurState.ToString();
    }


    /// <summary>
    /// Velocity with y zeroed, e.g. (3, -9, 4) gives (3, 0, 4) with magnitude 5; it is recomputed
    /// on each read.
    /// </summary>
    public Vector3 Speed_PlaneXZ
    {
        get
        {
            speed_PlaneXZ = _Rigidbody.velocity;
            speed_PlaneXZ.y = 0f;
            return speed_PlaneXZ;
        }
    }

    /// <summary>
    /// Zeroes y in the stored field itself before returning it.
    /// </summary>
    public Vector3 Old_Speed_PlaneXZ
    {
        get
        {
            old_Speed_PlaneXZ.y = 0f;
            return old_Speed_PlaneXZ;
        }
    }

    public void ChangeAnimation(string name)
    {
        bPC.ChangeAnimation(name);
    }
    #endregion

    #region Idle

    /// <summary>
    /// Has no ragdoll check, so it leaves any state, ragdoll included.
    /// </summary>
    public void _OnIdle()
    {
        baseStateMachine.ChangeState(g_Idle_State);
    }
    public void Idle_Enter()
    {
        ChangeAnimation(animationNames.idle);
    }
    /// <summary>
    /// Checks run in order and each may change state, so on one frame a later match such as ragdoll
    /// overrides an earlier one such as walk.
    /// </summary>
    public void Idle_Execute()
    {

        // Holds idle until the controller reports that the ragdoll-to-animation blend has
        // finished.
        if (!bPC.IsSmoothRagdollToAnimationOver) return;

        //use to walk
        if (Speed_PlaneXZ.sqrMagnitude >= bPC.walk_Speed_PlaneXZ_Treshold * bPC.walk_Speed_PlaneXZ_Treshold)
        {
            _OnWalk();
        }

        //use to jump up
        if (bPC.IsUnGrounded)
        {
            _OnJump();
        }


        //use to attack
        if (attackTrigger)
        {
            _OnAttack();
        }

        //use to ragdoll
        if (ragdollTrigger)
        {
            _OnRagdoll();
        }

    }
    public void Idle_Exit()
    {

    }
    #endregion

    #region Walk

    /// <summary>
    /// Ignored during ragdoll.
    /// </summary>
    public void _OnWalk()
    {
        if (!IsRagdollState)
            baseStateMachine.ChangeState(g_Walk_State);
    }

    public void Walk_Enter()
    {
        ChangeAnimation(animationNames.walk);
        OpenSmoke();
    }

    /// <summary>
    /// Speeds are compared squared to avoid a square root; the idle check follows the run check, so
    /// dropping below the walk threshold wins.
    /// </summary>
    public void Walk_Execute()
    {
        //use to run
        if (Speed_PlaneXZ.sqrMagnitude >= bPC.run_Speed_PlaneXZ_Threshold * bPC.run_Speed_PlaneXZ_Threshold)
        {
            _OnRun();
        }

        //use to idle
        if (Speed_PlaneXZ.sqrMagnitude < bPC.walk_Speed_PlaneXZ_Treshold * bPC.walk_Speed_PlaneXZ_Treshold)
        {
            _OnIdle();
        }

        //use to jump up
        if (bPC.IsUnGrounded)
        {
            _OnJump();
        }

        //use to attack
        if (attackTrigger)
        {
            _OnAttack();
        }
        //use to ragdoll
        if (ragdollTrigger)
        {
            _OnRagdoll();
        }

        //walk animation speed adjust
        float t = 1f;
        float speed = Speed_PlaneXZ.magnitude;
        // Below the transition speed the clip speed ramps from 0 to 1; above it, from 1 to 1 plus
        // the factor. With thresholds of walk 1, transition 3 and run 5 and a factor of 0.5, speed
        // 2 gives 0.5 and speed 4 gives 1.25; InverseLerp clamps both ends.
        if (speed < bPC.walk_Run_TransitionSpeed)
        {
            t = Mathf.InverseLerp(bPC.walk_Speed_PlaneXZ_Treshold, bPC.walk_Run_TransitionSpeed, speed) * 1f;
        }
        else
        {//speed > walk_Run_TransitionSpeed
            t = Mathf.InverseLerp(bPC.walk_Run_TransitionSpeed, bPC.run_Speed_PlaneXZ_Threshold, speed) * bPC.walk_Animation_Ratio_Factor + 1;
        }
        bPC.SetAnimationSpeed(animationNames.walk, t);
        AdjustSmokeSpeed_Walk();

    }

    public void Walk_Exit()
    {
        CloseSmoke();
    }

    #endregion

    #region Run
    public void _OnRun()
    {
        if (!IsRagdollState)
            baseStateMachine.ChangeState(g_Run_state);
    }

    public void Run_Enter()
    {
        ChangeAnimation(animationNames.run);
        OpenSmoke();
    }

    /// <summary>
    /// While prepareClimb is set, the walk and jump exits are skipped and only climbing can move
    /// the bull to climb; attack and ragdoll still apply.
    /// </summary>
    public void Run_Execute()
    {

        if (prepareClimb)
        {//climb test
            if (climbing)
            {
                _OnClimb();
            }
        }
        else
        {

            //use to walk
            if (Speed_PlaneXZ.sqrMagnitude < bPC.run_Speed_PlaneXZ_Threshold * bPC.run_Speed_PlaneXZ_Threshold)
            {
                _OnWalk();
            }

            if (bPC.IsUnGrounded)
            {
                _OnJump();
            }
        }

        //use to attack
        if (attackTrigger)
        {
            _OnAttack();
        }

        //use to ragdoll
        if (ragdollTrigger)
        {
            _OnRagdoll();
        }

        //calc animation speed
        float speed = Speed_PlaneXZ.magnitude;
        // t = clamp((speed - threshold) / threshold * factor, 0, max) + 1; with a threshold of 5,
        // a factor of 1 and a max of 0.5, speed 6 gives 1.2 and speed 10 clamps to 1.5.
        float t = UnityEngine.Mathf.Clamp((speed - bPC.run_Speed_PlaneXZ_Threshold) / bPC.run_Speed_PlaneXZ_Threshold * bPC.run_Animtion_Ratio_Factor, 0f, bPC.max_Run_Animtion_Ratio) + 1;
        bPC.SetAnimationSpeed(animationNames.run, t);
        //smoke effect cal
        float aTime = bPC.animationComponent[animationNames.run].time;
        float length = bPC.animationComponent[animationNames.run].length;
        aTime %= length;
        if (aTime > 0.44f && emissionSmoke)
        {
            AdjustSmokeSpeed_Run();
            emissionSmoke = false;
        }
        if (aTime < 0.44f && !emissionSmoke)
            emissionSmoke = true;
    }

    public void Run_Exit()
    {
        CloseSmoke();
    }
    #endregion

    #region Jump

    /// <summary>
    /// Unlike _OnJump, it applies no collide check and no upward push.
    /// </summary>
    public void OnJump()
    {
        if (!IsRagdollState)
            ChangeBaseState(g_Jump_State);
    }

    /// <summary>
    /// use on when on ground jump trigger immeditly
    /// </summary>
    public void _OnJump()
    {
        // Jumps are refused during collide, so a bull knocked airborne stays in collide.
        if (IsCollideState)
            return;
        if (!IsRagdollState)
        {
            ChangeBaseState(g_Jump_State);
            // Adds an upward velocity change of 2 only when the body is not already rising faster
            // than 0.1.
            if (_Rigidbody.velocity.y < 0.1f)
            {
                _Rigidbody.AddForce(Vector3.up * 2, ForceMode.VelocityChange);
            }
        }
    }


    /// <summary>
    /// If grounded last frame, the jump starts in the up phase; otherwise, as when leaving the
    /// ground or ending an attack in the air, it starts falling.
    /// </summary>
    public void Jump_Enter()
    {
        lastVelocityY = 0f;
        if (lastGrouned)
            jumpStateMachine.ChangeState(cg_Jump_Up_State);
        else
            jumpStateMachine.ChangeState(cg_Jump_Down_State);
    }

    public void Jump_Execute()
    {
        // The sub-machine runs before lastVelocityY is updated, so sub-states read the previous
        // frame's value.
        jumpStateMachine.Update();

        //use to attack
        if (attackTrigger)
        {
            _OnAttack();
        }

        //ragdoll up
        if (ragdollTrigger)
            _OnRagdoll();

        lastVelocityY = _Rigidbody.velocity.y;

    }

    public void Jump_Exit()
    {
    }

    #region Jump_Up
    public void Jump_Up_Enter()
    {
        ChangeAnimation(animationNames.jump_up);
    }

    public void Jump_Up_Execute()
    {
        // Switches to falling once the previous frame's vertical velocity drops below -0.1.
        if (lastVelocityY < -0.1f)
        {
            jumpStateMachine.ChangeState(cg_Jump_Down_State);
        }
    }
    #endregion


    public void Jump_Down_Enter()
    {
        ChangeAnimation(animationNames.jump_down);
    }

    public void Jump_Down_Execute()
    {
        // Landing goes straight back to idle through the base machine.
        if (bPC.IsGrounded)
        {
            _OnIdle();
        }
    }

    //test ground hit land 
    public void Jump_OnGround_Enter()
    {
        Debug.Log("-----Jump ground-----");
        ChangeAnimation(animationNames.jump_onGround);
        // Start time for the timed exit below.
        onGroundStartTime = Time.time;
    }

    public void Jump_OnGround_Execute()
    {
        // Returns to idle once the controller's landing clip length has passed.
        if (onGroundStartTime + bPC.jumpOnGroundAni_End_Length < Time.time)
        {
            _OnIdle();
        }
    }

    public void OnJump_OnGround_Over()
    {
    }
    #endregion

    #region Ragdoll

    //use to check imoact 
    public bool EnterRagollTriggerVelocity()
    {
        // True when the previous frame's horizontal speed was above 5, since 25 is 5 squared.
        return Old_Speed_PlaneXZ.sqrMagnitude > 25f;
    }


    /// <summary>
    /// Refused while dying; _OnRagdoll below has no such check.
    /// </summary>
    public void OnRagdoll()
    {
        if (IsState(g_Die_State))
            return;
        ChangeBaseState(g_Ragodll_State);
    }
    public void _OnRagdoll()
    {
        ChangeBaseState(g_Ragodll_State);
    }
    public void CloseRagdoll()
    {
        // Sets idle directly through the CurState setter.
        baseStateMachine.CurState = g_Idle_State;
    }



    public void Ragdoll_Enter()
    {
        // Cleared so the trigger does not re-enter ragdoll after the bull leaves it.
        ragdollTrigger = false;
    }
    public void Ragdoll_Execute()
    {

    }
    public void Ragdoll_Exit()
    {

    }
    #endregion


    #region Attack

    /// <summary>
    /// Ignored during ragdoll or while already attacking, so an attack in progress keeps its action
    /// and timer.
    /// </summary>
    public void OnAttack(AttackAction action)
    {
        if (!IsRagdollState)
        {
            if (baseStateMachine.CurState == g_Attack_State)
                return;
            attackAction = action;
            ChangeBaseState(g_Attack_State);
        }
    }


    public void OnAttack_UseWeapon(){

    }

    /// <summary>
    /// Any action not listed triggers no attack but still runs the scare test with 0.5.
    /// </summary>
    private void AttackObject()
    {

        switch (attackAction)
        {
            case AttackAction.ATTACK_ONLY:
                bPC.AttackObject();
                break;
            case AttackAction.ATTACK_EJECTOR_BASKETBALL:
                bPC.EjectorBasketBall();
                break;
            case AttackAction.ATTACK_USE_WEAPON:
                bPC.WeapAttack();
                break;

        }
        InteractHandlerMananger.TestPeopleScare(0.5f);
    }

    /// <summary>
    /// Has no already-attacking check, unlike OnAttack, and runs the TestAttack sweep right away.
    /// </summary>
    public void _OnAttack()
    {
        if (!IsRagdollState)
        {
            ChangeBaseState(g_Attack_State);
            TestAttack();
        }
    }
    /// <summary>
    /// Returns to idle on the ground or to jump in the air; ignored during ragdoll.
    /// </summary>
    public void OnAttackOver()
    {
        if (IsRagdollState)
            return;
        if (bPC.IsGrounded)
        {
            _OnIdle();
        }
        else
        {
            _OnJump();
        }
    }

    public void Attack_Enter()
    {
        ChangeAnimation(animationNames.attack);
        attackStartTime = Time.time;
        attacked = false;
    }

    /// <summary>
    /// The end check runs before the hit check, so on a frame where both are due, the hit at 0.08 s
    /// is still applied once.
    /// </summary>
    public void Attack_Execute()
    {
        if (attackStartTime + bPC.attackAni_End_Length < Time.time)
        {
            OnAttackOver();
        }

        if (!attacked && attackStartTime + 0.08f < Time.time)
        {
            AttackObject();
            attacked = true;
        }
    }

    public void Attack_Exit()
    {

    }

    #region TestAttack
    /// <summary>
    /// Matches by name: the transform is the rigidbody's object or sits under an object with that
    /// name.
    /// </summary>
    bool IsSelf(Transform tf)
    {
        return M3DUtil.IsTheChildOfParent(tf.transform, _Rigidbody.name) || tf.name == _Rigidbody.name;
    }

    /// <summary>
    /// Uses the target's bounds point nearest the centre; e.g. centre (0,0,0) and point (1,0,1)
    /// give a squared distance of 2, within 4, and the direction must also lie within the
    /// 120-degree view check around forward.
    /// </summary>
    bool CheckInValideDst(Transform t, Vector3 center)
    {
        neartestPot = t.collider.ClosestPointOnBounds(center);
        dir = neartestPot - center;
        if (dir.sqrMagnitude < validateDst * validateDst && M3DUtil.IsInViewFeild(_Rigidbody.transform.forward, dir, 120))
        {
            return true;
        }
        return false;
    }
    void ClearAttackRecords()
    {
        attackedPeoples.Clear();
        attackedBulls.Clear();
        attackEnemys.Clear();
    }

    /// <summary>
    /// The radius 5 sphere gathers candidates, then the 2-unit check filters them; each survivor
    /// goes to the interaction manager with damage 1 and strength 1, right after dir was set for
    /// it.
    /// </summary>
    void TestAttack()
    {
        ClearAttackRecords();
        Vector3 center = _Rigidbody.collider.bounds.center;
        Collider[] cs = Physics.OverlapSphere(center, 5);
        for (int i = 0; i < cs.Length; i++)
        {
            Transform t = cs[i].transform;

            bool isValidDst = CheckInValideDst(t, center);
            if (!isValidDst) continue;

            //use to handle score 
            SimulatorWorldController.instance.IHM.Attack(bPC, bPC.transform, t, damage: 1, strength: 1);
        }

        ClearAttackRecords();
    }


    /// <summary>
    /// Resolves the hit part to its "People" ancestor so each person is handled once per sweep; the
    /// ragdoll is opened only when the hit transform is that root itself.
    /// </summary>
    public void AttackPeople(Transform t, float strength, float damage)
    {
        GameObject go = M3DUtil.GetParentOfTheChild(t, "People");
        if (!attackedPeoples.Contains(go))
        {
            attackedPeoples.Add(go);
            PeopleController pc = go.GetComponent<PeopleController>();

            if (t.name == "People")
            {
                pc.OnOpenRagdoll();
            }

            dir.Normalize();

            pc.AddBigForceOnRagoll(dir);

            bPC.HandleScore_Attack(go.name);

            //achievment see the whole body of people
            GameInstance.Instance().AchMgr.CheckNewUnlock(19, 1);
        }
    }
    /// <summary>
    /// Explodes, scores under a fixed key, then deactivates the whole object.
    /// </summary>
    public void AttackGasBucket(Transform t)
    {
        t.GetComponent<BombController>().Explosion();
        bPC.HandleScore_Attack("gas_bucket");
        t.gameObject.SetActiveRecursively(false);
    }
    /// <summary>
    /// A kinematic car is only scored; a dynamic car also explodes and takes an impulse of 50 along
    /// dir.
    /// </summary>
    public void AttackCar(Transform t, float strength, float damage)
    {
        dir.Normalize();
        if (t.rigidbody.isKinematic)
        {//the animation car
            bPC.HandleScore_Attack(t.name);
        }
        else
        {//real car dynamic
            t.GetComponent<CarController>().Explosion();
            bPC.HandleScore_Attack(t.name);
            t.rigidbody.AddForce(dir * 50, ForceMode.Impulse);
        }
    }
    /// <summary>
    /// A hit on the root named "FightBull" is ignored; only its child parts resolve to the bull,
    /// which dies and is pushed at half strength.
    /// </summary>
    public void AttackFightBull(Transform t, float strength, float damage)
    {
        if (t.name == "FightBull")
            return;
        GameObject go = M3DUtil.GetParentOfTheChild(t, "FightBull");
        if (!attackedBulls.Contains(go))
        {
            attackedBulls.Add(go);
            FightBullController fbc = go.GetComponent<FightBullController>();
            fbc.OnDie();
            dir.Normalize();
            fbc.AddBigForceOnRagoll(dir * 0.5f);

            bPC.HandleScore_Attack(go.name);
        }
    }
    public void AttackEnemy(Transform t, float strength, float damage)
    {

        // As with fight bulls, only child parts of "Enemy" count.
        if (t.name == "Enemy")
            return;
        GameObject go = M3DUtil.GetParentOfTheChild(t, "Enemy");
        if (!attackEnemys.Contains(go))
        {
            attackEnemys.Add(go);
            AttackEnemyRagdoll(dir, go);
            bPC.HandleScore_Attack(go.name);
        }
    }

    /// <summary>
    /// dir is a struct parameter, so normalising it here leaves the shared field unchanged.
    /// </summary>
    public void AttackEnemyRagdoll(Vector3 dir, GameObject go)
    {
        EnemyController ec = go.GetComponent<EnemyController>();
        ec.OnOpenRagdoll();
        dir.Normalize();
        ec.AddBigForceOnRagoll(dir * 0.5f);
        //play sound
        SoundManager.Instance().PlaySound3D(105, ec.ActualCenter, 1f);
    }

    public void AttackOther(Transform t, float strength, float damage)
    {
        dir.Normalize();
        // The bowling ball is shot with the bull's forward and velocity when the controller has a
        // bowling controller; anything else gets an impulse of 20 along dir.
        if ("_bowling_ball" == t.name && bPC.BowlingC != null)
        {
            bPC.BowlingC.Shot(_Rigidbody.transform.forward, _Rigidbody.velocity);
        }
        else
        {
            t.rigidbody.AddForce(dir * 20, ForceMode.Impulse);
        }

        bPC.HandleScore_Attack(t.name);
        // Scoring happens for every target; a name the manager treats as a bomb also explodes.
        if (InteractHandlerMananger.IsBomb(t.name))
        {
            t.GetComponent<BombController>().Explosion();
        }


    }

    /// <summary>
    /// Applies dir as it stands, without normalising it here.
    /// </summary>
    public void AttackBomb(Transform t, float strength, float damage)
    {
        t.rigidbody.AddForce(dir * 20, ForceMode.Impulse);
        bPC.HandleScore_Attack(t.name);
        t.GetComponent<BombController>().Explosion();
    }


    #endregion

    #endregion

    #region Glide

    public float GlideEnterVelocity
    {
        get { return glideEnterVelocity; }
    }

    /// <summary>
    /// True when horizontal speed is above the enter speed of 4.
    /// </summary>
    public bool IsGlideEnter()
    {
        return Speed_PlaneXZ.sqrMagnitude > glideEnterVelocity * GlideEnterVelocity;
    }

    public void _OnGlide()
    {
        if (!IsRagdollState)
            baseStateMachine.ChangeState(g_Glide_State);
    }

    public void Glide_Enter()
    {
        ChangeAnimation(animationNames.glide);
        bPC.GlideEffectGO.SetActiveRecursively(true);
    }

    /// <summary>
    /// Below 2 returns to idle; leaving the ground switches to jump, and because that check comes
    /// later it wins on the same frame.
    /// </summary>
    public void Glide_Execute()
    {
        //use to idle
        if (Speed_PlaneXZ.sqrMagnitude < glideExitVelocity * glideExitVelocity)
        {
            _OnIdle();
        }

        //use to jump up
        if (bPC.IsUnGrounded)
        {
            _OnJump();
        }


    }

    public void Glide_Exit()
    {
        bPC.GlideEffectGO.SetActiveRecursively(false);
    }

    #endregion

    #region Climb
    /// <summary>
    /// Unlike _OnClimb, it also enters from ragdoll.
    /// </summary>
    public void OnClimb()
    {
        ChangeBaseState(g_Climb_State);
    }
    public void _OnClimb()
    {
        Debug.Log("on climb ..");
        if (!IsRagdollState)
            ChangeBaseState(g_Climb_State);
    }

    public void Climb_Enter()
    {
        Debug.Log("climb enter..");

        ChangeAnimation(animationNames.run);

        // Pitches the model 270 degrees about X and offsets it for the climbing pose; Climb_Exit
        // restores both.
        bPC.modelObject.transform.localRotation = Quaternion.Euler(270, 0, 0);
        bPC.modelObject.transform.localPosition = new Vector3(0f, 0.9258273f, 0.5285943f);


        bPC.SetHeadSimulatorInfluenceBone(false);

    }
    /// <summary>
    /// Does nothing, so climb ends only through a state change made elsewhere.
    /// </summary>
    public void Climb_Execute()
    {
    }

    public void Climb_Exit()
    {
        bPC.modelObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
        bPC.modelObject.transform.localPosition = new Vector3(0f, 0f, 0f);

        // Clearing climbing stops Run_Execute from re-entering climb at once.
        climbing = false;
        bPC.SetHeadSimulatorInfluenceBone(true);

        Debug.Log(" climb exit...");
    }
    #endregion

    #region ClimbLadder

    public bool IsClimbLaddering
    {
        get { return IsState(g_ClimbLadder_State); }
    }

    /// <summary>
    /// No ragdoll check; _onClimbLadder adds one.
    /// </summary>
    public void OnClimbLadder()
    {
        ChangeBaseState(g_ClimbLadder_State);
    }

    public void _onClimbLadder(){
        if(!IsRagdollState)
            OnClimbLadder();
    }

    public void ClimbLadder_Enter()
    {
        exitCollideLadder = false;
        startClimbY = bPC.transform.position.y;
    }

    public void ClimbLadder_Excute()
    {
        //use to eixt
        if (exitCollideLadder)
        {
            Debug.Log("eixt climbLadder on leave ladder");
            _OnIdle();
            return;
        }

        //use to exit
        if (bPC.transform.position.y <= startClimbY && bPC.IsAddBackforwardForce)
        {
            Debug.Log("exit climbLadder on come down ladder");
            _OnIdle();
        }

    }
    public void ClimbLadder_Exit()
    {
    }

    public void ClimbLadder_OnJump()
    {
        _OnIdle();
    }

    /// <summary>
    /// Allowed only from walk with forward force, and only when the bull faces within 45 degrees of
    /// the reverse of the ladder's forward.
    /// </summary>
    public bool CheckEnterClimbLadderBox(Collider collider)
    {
        if (!IsState(g_Walk_State) || !bPC.IsAddForwardForce)
            return false;
        Vector3 curLadderForward = collider.transform.forward;
        Vector3 forward = bPC.transform.forward;
        if (M3DUtil.IsInViewFeild(forward, -curLadderForward, 45))
        {
            Debug.Log("is in view");
            return true;
        }

        return false;
    }

    /// <summary>
    /// used on exit
    /// </summary>
    public void ExitClimbLadderBox()
    {
        exitCollideLadder = true;
    }

    #endregion

    #region Climb Pose

    /// <summary>
    /// Same transform values as Climb_Exit, with head influence turned back on.
    /// </summary>
    void StandPose()
    {
        bPC.modelObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
        bPC.modelObject.transform.localPosition = new Vector3(0f, 0f, 0f);

        bPC.SetHeadSimulatorInfluenceBone(true);

    }

    /// <summary>
    /// Same transform values as Climb_Enter, with head influence turned off.
    /// </summary>
    void ClimbPose()
    {
        bPC.modelObject.transform.localRotation = Quaternion.Euler(270, 0, 0);
        bPC.modelObject.transform.localPosition = new Vector3(0f, 0.9258273f, 0.5285943f);

        bPC.SetHeadSimulatorInfluenceBone(false);
    }

    #endregion

    #region Smoke Effect

    void OpenSmoke()
    {
        bPC.smokeEffectPS.enableEmission = true;
    }

    void CloseSmoke()
    {
        bPC.smokeEffectPS.enableEmission = false;
    }

    // run emits a burst once per animation cycle
    // walk use continus emmit

    void AdjustSmokeSpeed_Walk()
    {

        // The emission rate follows horizontal speed, clamped: under 1 gives 0, 3 gives 3, and 8
        // gives 5.
        float speed = Speed_PlaneXZ.magnitude;
        if (speed < 1)
        {
            bPC.smokeEffectPS.emissionRate = 0f;
        }
        else if (speed < 5)
        {
            bPC.smokeEffectPS.emissionRate = speed;
        }
        else
        {
            bPC.smokeEffectPS.emissionRate = 5;
        }
    }

    void AdjustSmokeSpeed_Run()
    {
        // Emits a burst of 3 particles; Run_Execute calls this once per loop.
        bPC.smokeEffectPS.Emit(3);
    }

    void AdjustSmokeCollide()
    {
        // Unclamped, unlike the walk rate.
        bPC.smokeEffectPS.emissionRate = Speed_PlaneXZ.magnitude;
    }
    #endregion


    #region Collide

    /// <summary>
    /// Returns true only when it actually entered collide; it refuses during ragdoll, death or an
    /// ongoing collide.
    /// </summary>
    public bool _OnCollide()
    {
        if (!IsRagdollState && !IsDieState)
        {
            if (baseStateMachine.CurState == g_Collide_State)
                return false;
            ChangeBaseState(g_Collide_State);
            return true;
        }
        return false;

    }

    public void Colldie_Enter()
    {
        bPC.ChangeAnimation(animationNames.collide);
        collideTime = 0;
        collideVelocity = bPC.collideVelocity;
        // Sets the velocity straight to forward times the controller's collide velocity, then
        // restarts the curve from the beginning.
        bPC.rigidbody.velocity = bPC.transform.forward * collideVelocity;
        bPC.collideVelocityCurve.cachedTransform.localPosition = Vector3.one;
        bPC.collideVelocityCurve.enabled = true;
        bPC.collideVelocityCurve.ResetToBeginning();
        bPC.collideVelocityCurve.PlayForward();

        OpenSmoke();

    }
    public void Collide_Execute()
    {
        collideVelocity = bPC.collideVelocity * bPC.collideVelocityCurve.value.y;
        // Collide lasts at least 0.2 s, then ends in idle once speed falls below 0.5.
        if (collideTime > 0.2f)
        {
            if (bPC.rigidbody.velocity.sqrMagnitude < 0.5f * 0.5f)
            {
                _OnIdle();
            }
        }
        collideTime += Time.deltaTime;
        AdjustSmokeCollide();

    }
    public void Collide_Exit()
    {
        CloseSmoke();
    }
    #endregion
    #region Die
    public void OnDie()
    {
        if (baseStateMachine.CurState == g_Die_State)
            return;
        ChangeBaseState(g_Die_State);
    }

    public void Die_Enter()
    {
        dieStartTime = 0;
        checkDied = false;
    }

    public void Die_Execute()
    {
        // Calls OnDied once after more than 4 s.
        if (dieStartTime > 4 && !checkDied)
        {
            bPC.OnDied();
            checkDied = true;
        }
        dieStartTime += Time.deltaTime;
    }

    public void Die_Eixt()
    {

    }
    #endregion
    #region Tongue

    /// <summary>
    /// Ignored during ragdoll or while already in the tongue state.
    /// </summary>
    public void OnTongue()
    {
        if (!IsRagdollState)
        {
            if (baseStateMachine.CurState == g_Tongue_State)
                return;
            ChangeBaseState(g_Tongue_State);
        }
    }
    public void Tongue_Enter()
    {
        ChangeAnimation(animationNames.tongue);
        tongueTime = 0;
        tongued = false;
        Debug.Log(" tongue enter");
    }

    public void Tongue_Execute()
    {
        // Ends after 0.8 s; the effect at 0.5 s still runs once, even on a frame where both are
        // due.
        if (tongueTime > 0.8f)
        {
            OnTongueOver();
        }

        if (!tongued && tongueTime > 0.5f)
        {
            bPC.TongueObject();
            tongued = true;
        }

        tongueTime += Time.deltaTime;
    }

    public void Tongue_Eixt()
    {

    }

    public void OnTongueOver()
    {
        if (IsRagdollState)
            return;
        if (bPC.IsGrounded)
        {
            _OnIdle();
        }
        else
        {
            _OnJump();
        }
    }

    public bool IsTongueing
    { get { return this.isTongueing; } }
    /// <summary>
    /// Plays the tongue without changing the base state; Update advances it through
    /// UpdateTongueAnimation, and a repeat call is ignored until it ends.
    /// </summary>
    public void OnTongue2()
    {
        if (isTongueing)
            return;
        isTongueing = true;
        bPC.PlayTongue();
        tongueTime = 0;
        tongued = false;

    }

    /// <summary>
    /// Both tongue paths add to tongueTime, so if the tongue state and this overlay run together,
    /// it advances twice per frame.
    /// </summary>
    void UpdateTongueAnimation()
    {
        if (!isTongueing)
            return;
        // After ending at 0.8 s, the same call can still fire the pending effect and advance the
        // timer.
        if (tongueTime > 0.8f)
        {
            isTongueing = false;
            bPC.StopTongueAnimation();
        }


        if (!tongued && tongueTime > 0.5f)
        {
            bPC.TongueObject();
            tongued = true;
        }

        tongueTime += Time.deltaTime;
    }


    #endregion
    #endregion


}
