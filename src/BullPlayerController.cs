/*
 * Drives the player bull in a Unity physics scene. It turns joystick input into velocity-change
 * forces, tracks ground contact and air time, and switches the body between an animated capsule
 * and a ragdoll. It also runs wall and ladder climbing, a spring-joint tongue, contact, melee and
 * weapon attacks, eating, rewards and two challenge-task timers. Update runs per-frame checks in a
 * fixed order, FixedUpdate applies forces, and LateUpdate places the projector and tongue line.
 * Collision callbacks set the grounded flag, which the next common drive step uses and then
 * clears. Most action state lives in the BullPlayer assigned through Player, which this class
 * queries and notifies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Overrides IInteract's AttackObject dispatcher and OnAttacked handler, so other code can route
/// attacks from and onto the bull through the interaction manager.
/// </summary>
public class BullPlayerController : IInteract
{
    //1. Move
    //2. Ground
    //3. Spring
    //4. Attach and
    //5. ladder
    //6. tonuge joint
    //7. Glide
    //8. Attack
    //9. ragdoll
    #region  static

    public static Color g_InitColor = Color.white;
    /// <summary>
    /// An RGBA colour built from 0–255 channel values divided by 255 to reach Unity's 0–1 range; an
    /// alpha of 178/255, about 0.70, makes it partly see-through.
    /// </summary>
    public static Color g_AphaColor = new Color(112.0f / 255, 106.0f / 255, 106.0f / 255, 178.0f / 255);

    #endregion

    /// <summary>
    /// Serves two roles: in OnRagdollTrriger it is a fraction of the capsule diameter (the top of
    /// the trip band), and in CheckUnGround it is the extra ray length below the feet (0.3 + 0.4 =
    /// 0.7 units).
    /// </summary>
    private const float unGround_leastHeight = 0.4f;
    private const float thresholdVelocity_TriggerExplosion = 4;

    #region Reference

    /// <summary>
    /// Scoring calls go through sWC.IHM, so SWC must be assigned before any collision or attack
    /// scores; other paths use SimulatorWorldController.instance instead.
    /// </summary>
    private SimulatorWorldController sWC;

    public  SimulatorWorldController SWC
    {
        get { return sWC; }
        set { sWC = value; }
    }
    private BullPlayer player;

    public BullPlayer Player
    {
        get { return player; }
        // The setter calls InitAnimation at once, so modelObject and every clip named in
        // value.animationNames must already exist; assigning null would fail inside InitWrapMode.
        set
        {
            player = value;
            InitAnimation();
        }
    }

    // for move
    private RagdollController ragdollController;

    /// <summary>
    /// ragdollController is resolved in Init_Base during Awake, so reading this earlier would
    /// throw. GetMoveValue zeroes driveSpeed and CheckJumpOver skips scoring while this is false.
    /// </summary>
    public bool IsSmoothRagdollToAnimationOver
    {
        get { return ragdollController.IsSmoothRagdollToAnimationOver; }
    }

    /// <summary>
    /// The ragdoll root bone's rigidbody. It receives the copied velocity, forces and torque, and
    /// it is the body the tongue spring joint connects to.
    /// </summary>
    public Rigidbody RagdollRigidbody
    {
        get
        {
            return ragdollController.rootTf.rigidbody;
        }
    }

    /// <summary>
    /// Not serialized; InitAnimation fills it lazily from modelObject the first time Player is
    /// assigned.
    /// </summary>
    [NonSerialized]
    public Animation animationComponent;
    public GameObject modelObject;
    public Renderer targetRender;
    /// <summary>
    /// Init_Base captures the renderer's starting shader as the transparent one; the diffuse shader
    /// is looked up by the name "Diffuse".
    /// </summary>
    private Shader transparentShader;
    private Shader diffuseShader;
    public GameObject GlideEffectGO;
    public ParticleSystem smokeEffectPS;
    private TextMesh textMesh;
    // for tongue
    public Rigidbody JointSelfRigidbody;
    public Transform headSimulator;
    public Transform headBoneTf;
    private HeadSimulatorController headSC;
    private LineRenderer lineRenderer;
    public Transform tongueTf;
    /// <summary>
    /// A non-null value means a tongue attachment exists, so OnTongue drops it instead of shooting
    /// again. It holds either the object carrying the spring joint or the car the bull's own joint
    /// connects to.
    /// </summary>
    private GameObject tongueTarget;
    /// <summary>
    /// A helper object parented to the hit object and placed at its bounds centre; DrawJointLine
    /// ends the tongue line here.
    /// </summary>
    private GameObject tongueRenderTarget;
    private Vector3 tongueTargetLocPot;
    private CapsuleCollider capsule;

    public GameObject TongueTarget
    {
        get
        {
            return tongueTarget;
        }
    }

    // for projector
    public Transform projectorTf;
    public Transform projectorPotTf;
    /// <summary>
    /// Holds only the vertical gap between projector and anchor, because Init_Base zeroes x and z.
    /// The projector therefore stays straight above or below the anchor at a fixed height
    /// difference.
    /// </summary>
    private Vector3 projectorDelVec = Vector3.zero;

    /// <summary>
    /// The pose _Reset restores. Init_Base sets initPot from the starting transform and
    /// ApplyLvPosition overwrites it; initRotate stays zero unless ApplyLvPosition ran.
    /// </summary>
    private Vector3 initPot;
    private Vector3 initScale;
    private Vector3 initRotate;

    #endregion

    #region Common Ragdoll

    [NonSerialized]
    public bool isRagdoll;

    /// <summary>
    /// While ragdolled the capsule is left behind, so the centre comes from the collider on the
    /// ragdoll root's renderer object. Sounds, hit effects, UI number popups and the fall-out check
    /// all use this point.
    /// </summary>
    public Vector3 ActualCenter
    {
        get
        {
            if (isRagdoll)
            {
                return ragdollController.rootTf.renderer.collider.bounds.center;
            }
            return collider.bounds.center;
        }
    }

    /// <summary>
    /// Same ragdoll point as ActualCenter, but in animated mode it returns the transform pivot
    /// instead of the collider centre.
    /// </summary>
    public Vector3 ActualPot
    {
        get
        {
            if (isRagdoll)
            {
                return ragdollController.rootTf.renderer.collider.bounds.center;
            }
            return transform.position;
        }
    }

    public Vector3 RagdollCenter
    {
        get
        {
            return ragdollController.rootTf.renderer.collider.bounds.center;
        }
    }

    /// <summary>
    /// Only OnOpenRagoll sets this; _OpenRagdoll and OnCloseRagdoll clear it. While true, joystick
    /// movement cannot end the ragdoll, and OnCloseRagdoll may close it without the velocity check.
    /// </summary>
    private bool isTrigger_ByBtn = false;
    /// <summary>
    /// While true, _CloseRagdoll refuses to close. It does not reset the flag, so whoever sets it
    /// must clear it through ForceRagodll. CloseRagdoll, _Reset and OnRevive close without looking
    /// at it.
    /// </summary>
    private bool forceRagodll = false;
    public bool ForceRagodll
    {
        get { return forceRagodll; }
        set { forceRagodll = value; }
    }

    /// <summary>
    /// OnOpenRagoll clears this when the button-triggered ragdoll starts fast. The following button
    /// close must then wait for IsCanRagdollOver; _CloseRagdoll sets it true again after a
    /// successful close.
    /// </summary>
    private bool canCloseRagdollImmeditaly = true;

    #endregion

    #region Awake, start, fixedUpdate, Lateupdate
    /// <summary>
    /// Init must finish before any Update or FixedUpdate, because headSC, capsule, runningData and
    /// the timers are created here. Player must also be set before the first Update, since
    /// UpdateDebugText reads it without a null check.
    /// </summary>
    private void Awake()
    {
        DebuggerUtil.Log(" **** bull player awake ****");

        Init();

        DebuggerUtil.Log(" **** end bull player awake ****");

    }

    void Start()
    {
    }

    private Vector3 lastVelocity = Vector3.zero;
    /// <summary>
    /// Runs late in Update, so next frame's CheckTriggerRagdoll_FallOnGround sees the velocity from
    /// before the landing contact slowed the body. UpdateRunningData compares against the previous
    /// frame's ground object.
    /// </summary>
    void RecordLastFrameInf()
    {
        lastVelocity = transform.rigidbody.velocity;
        lastFrameGroundedGO = groundedGO;
    }

    /// <summary>
    /// Order matters: CheckUnGround refreshes unGround before the fall-ragdoll and task checks, and
    /// RecordLastFrameInf must follow the readers of lastVelocity and lastFrameGroundedGO.
    /// </summary>
    void Update()
    {
        CheckClimb();
        CheckUnGround();
        CloseKinematic_Update();

        CheckTriggerRagdoll_FallOnGround();

        UpdateRunningData();
        Update_Task();

        Update_CoolDown();

        RecordLastFrameInf();

        CheckInInvalidatePosition();

        UpdateAutoAttackState();

        UpdateDebugText();
    }

    /// <summary>
    /// OpenKinematic_FixedUpdate counts physics steps for the delayed kinematic switch. The force
    /// methods after it each return early unless their own state (climbing, ladder, ragdoll, drive)
    /// applies.
    /// </summary>
    void FixedUpdate()
    {
        OpenKinematic_FixedUpdate();
        UpdateClimbForce();
        UpdateClimbLadderForce();
        UpdateDirveForce();
        AddTorueForRagdoll();
    }

    void LateUpdate()
    {
        LateUpdate_Projector();
        DrawJointLine();
    }

    /// <summary>
    /// Ragdolled, the projector gets a world rotation pointing down its X axis with yaw from the
    /// ragdoll root. Otherwise a local rotation makes it inherit the capsule's yaw. In both cases
    /// it is then moved to anchor plus vertical offset.
    /// </summary>
    void LateUpdate_Projector()
    {
        if (isRagdoll)
        {
            projectorTf.rotation = Quaternion.Euler(90, ragdollController.RootRotateEulerY, 0);
        }
        else
        {
            projectorTf.localRotation = Quaternion.Euler(90, 0, 0);
        }
        projectorTf.position = projectorPotTf.position + projectorDelVec;
    }

    #endregion

    #region Collision or Triggers

    /// <summary>
    /// Grounding is re-established on every physics step of contact, because
    /// UpdateDirveForce_Common clears grounded after using it.
    /// </summary>
    void OnCollisionStay(Collision col)
    {
        CheckGrounded(col);
    }

    /// <summary>
    /// CheckGrounded runs first so groundedGO is current when AutoAttackContactObject reaches
    /// AttackObject, which skips the object the bull stands on.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        CheckGrounded(col);
        AutoAttackContactObject(col);
        OnCollisionRigdibody(col);
        OnRagdollTrriger(col);
        CheckCollisionEnter_Ladder(col);
    }

    void OnCollisionExit(Collision col)
    {
        CheckCollsionExit_Ladder(col);
    }

    void OnTriggerEnter(Collider other)
    {
        HandleTrigger(other);
    }

    /// <summary>
    /// Only bodies with a rigidbody count here. A non-kinematic one arms the delayed kinematic
    /// switch (see SetKinematic's note), then HandleCollide applies knock-back and scoring.
    /// </summary>
    void OnCollisionRigdibody(Collision col)
    {
        if (col.rigidbody != null)
        {
            if (!isKinematic(col))
            {
                PerpareOpenKinematic();
            }

            HandleCollide(col);
        }
    }

    /// <summary>
    /// Pillar boxes always knock the bull over. Cars knock it over only when kinematic, and every
    /// car collision scores. Other objects score only when M3DUtil.IsNoKimematicRigidbody accepts
    /// them. People and Enemy score only when the hit collider is their InteractGameObject.
    /// </summary>
    public void HandleCollide(Collision col)
    {
        if (col.collider.name == "DownPillarBox" || col.collider.name == "UpPillarBox")
        {
            _OpenRagdoll();
            // The vector points from the bull to the pillar centre and is negated, so the ragdoll
            // is thrown away from the pillar. AddBigForceOnRagoll scales the unit vector to a 50
            // units/s velocity change.
            Vector3 dir = col.collider.bounds.center - transform.position;
            AddBigForceOnRagoll(-dir.normalized);
            SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(13);
        }
        else if (InteractHandlerMananger.IsCar(col.transform))
        {
            if (col.rigidbody.isKinematic)
            {
                // Task progress, dialog and crash interaction fire only on the hit that first
                // knocks the bull over; later contacts while ragdolled just reopen and push again.
                if (!isRagdoll)
                {
                    GameInstance.Instance().TaskMgr.challengeTaskMgr.CheckTaskProgress(7);
                    SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(31);
                    SimulatorWorldController.instance.IHM.OnInteract(col.gameObject.name, InteractAction.CAR_CRASH); // 碰撞汽车
                }
                _OpenRagdoll();
                Vector3 dir = col.transform.position - transform.position;
                AddBigForceOnRagoll(-dir.normalized);
            }
            HandleScore_Collide(col.collider.name);
        }
        else
        {
            if (!M3DUtil.IsNoKimematicRigidbody(col.gameObject))
            {
                return;
            }

            if (InteractHandlerMananger.IsSpecifiledObject(col.transform, "People"))
            {
                GameObject peopeGO = M3DUtil.GetParentOfTheChild(col.transform, "People");

                // 碰撞了人体的头.
                if (col.collider.name == peopeGO.GetComponent<PeopleController>().InteractGameObject.name)
                {
                    HandleScore_Collide("People");
                }
            }
            else if (InteractHandlerMananger.IsSpecifiledObject(col.transform, "Enemy"))
            {
                GameObject enemyGO = M3DUtil.GetParentOfTheChild(col.transform, "Enemy");

                // 碰撞了狮子的头.
                if (col.collider.name == enemyGO.GetComponent<EnemyController>().InteractGameObject.name)
                {
                    HandleScore_Collide("Enemy");
                }
            }
            else
            {
                HandleScore_Collide(col.collider.name);
            }
        }
    }

    /// <summary>
    /// Every HandleScore_ method forwards a name and an InteractAction to sWC.IHM.OnInteract.
    /// Treadmill uses a fixed name, and both AirCondition and Mattress report JUMPON.
    /// </summary>
    public void HandleScore_Collide(string name)
    {
        sWC.IHM.OnInteract(name, InteractAction.COLLIDE);

    }

    public void HandleScore_Attack(string name)
    {
        sWC.IHM.OnInteract(name, InteractAction.ATTACK);

    }

    public void HandleScore_JumpOver(string name)
    {
        sWC.IHM.OnInteract(name, InteractAction.JUMPOVER);

    }

    public void HandleScore_Tounge(string name)
    {
        sWC.IHM.OnInteract(name, InteractAction.TONGUE); // tounge

    }

    public void HandleScore_Treadmill()
    {
        sWC.IHM.OnInteract("Treadmill", InteractAction.TREADMILL); // 跑步机计分

    }

    public void HandleScore_AirCondition(string name)
    {
        sWC.IHM.OnInteract(name, InteractAction.JUMPON); // 蹦到空调计分

    }

    public void HandleScore_Mattress(string name)
    {
        sWC.IHM.OnInteract(name, InteractAction.JUMPON);

    }

    public void HanlderScore_Bomb(string name)
    {

    }

    /// <summary>
    /// Only trigger colliders whose name InteractHandlerMananger.IsPass accepts are reported, as
    /// ACCESS; all other triggers are ignored.
    /// </summary>
    void HandleTrigger(Collider other)
    {
        if (InteractHandlerMananger.IsPass(other.name))
        {
            sWC.IHM.OnInteract(other.name, InteractAction.ACCESS); // 碰撞闸口

            SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(3);
        }
    }

    #endregion

    #region Ragdoll Private Methods

    private void OpenRagdoll()
    {
        // The capsule velocity is read before the switch and copied to the ragdoll root
        // afterwards, so the ragdoll carries on the motion. This path leaves isTrigger_ByBtn and
        // forceRagodll untouched; OnBomb, OnBombed and OnDie call it directly.
        Vector3 velocity = rigidbody.velocity;

        isRagdoll = true;
        player.OnRagdoll();
        ragdollController.OpenRagdoll();

        SetHeadSimulatorKinematic(true);

        SetJointConnetBody();

        RagdollRigidbody.velocity = velocity;

        Camera.mainCamera.GetComponent<CameraSmoothFollow>().StartShockEffect();
        SoundManager.Instance().PlaySound3D(100, ActualCenter, 1);
    }

    private void CloseRagdoll(string toAnimationName, float fadeTime)
    {
        ragdollController.CloseRagdoll(toAnimationName, fadeTime);
    }

    /// <summary>
    /// Closes without any velocity check, blending to idle over 1 s. The head simulator becomes
    /// dynamic again and bone influence returns. SetJointConnetBody re-applies the tongue
    /// connection to RagdollRigidbody.
    /// </summary>
    private void CloseRagdoll()
    {
        isRagdoll = false;
        player.CloseRagdoll();
        CloseRagdoll(player.animationNames.idle, 1.0f);

        SetHeadSimulatorKinematic(false);

        SetJointConnetBody();
    }

    #endregion

    #region Ragdoll Land Methods

    public void _OpenRagdoll()
    {
        OpenRagdoll();
        isTrigger_ByBtn = false;
    }

    public void _OpenRagdoll(bool forceRagdoll)
    {
        forceRagodll = forceRagdoll;
        _OpenRagdoll();
    }

    /// <summary>
    /// The guarded close: it needs IsCanRagdollOver and no forced ragdoll, and otherwise does
    /// nothing, so callers may retry every frame.
    /// </summary>
    public void _CloseRagdoll()
    {
        if (IsCanRagdollOver() && !forceRagodll)
        {
            CloseRagdoll();
            canCloseRagdollImmeditaly = true;
        }
    }

    /// <summary>
    /// Dead or self-jointed bulls stay ragdolled. Otherwise the root must be slower than 0.5
    /// units/s with a ground ray hit, or slower than 0.1 anywhere (compared as 0.25 and 0.01
    /// squared). Speed 0.3 on the ground closes; the same speed in the air does not.
    /// </summary>
    private bool IsCanRagdollOver()
    {
        if (player.IsState(BullPlayer.g_Die_State))
        {
            return false;
        }
        if (jointOnSelf)
        {
            return false;
        }
        float vs = RagdollRigidbody.velocity.sqrMagnitude;
        return (vs < 0.5f * 0.5f && !unGround) || vs < 0.1f * 0.1f;
    }

    /// <summary>
    /// Button-driven close: if the button ragdoll began slowly it closes at once; otherwise it goes
    /// through the guarded close. The button flag is cleared in every case.
    /// </summary>
    private void OnCloseRagdoll()
    {
        if (isTrigger_ByBtn)
        {
            if (canCloseRagdollImmeditaly)
            {
                CloseRagdoll();
            }
            else
            {
                _CloseRagdoll();
            }
        }
        else
        {
            _CloseRagdoll();
        }

        isTrigger_ByBtn = false;
    }

    private void OnOpenRagoll()
    {
        OpenRagdoll();
        // sqrMagnitude > 1 means the capsule moved faster than 1 unit/s at the moment of
        // switching; that speed then blocks an immediate button close.
        if (rigidbody.velocity.sqrMagnitude > 1.0f)
        {
            canCloseRagdollImmeditaly = false;
        }

        isTrigger_ByBtn = true;
    }

    public void AddBigForceOnRagoll(Vector3 dir)
    {
        // A fixed factor of 50 with VelocityChange, so a unit direction changes the ragdoll's
        // velocity by 50 units/s. Longer vectors, as from OnAttacked, scale linearly.
        ragdollController.AddFroceOnRagdoll(dir * 50, ForceMode.VelocityChange);
    }

    public void AddForceOnRagdoll(Vector3 dir, ForceMode mode)
    {
        ragdollController.AddFroceOnRagdoll(dir, mode);
    }

    public void SetHeadSimulatorKinematic(bool isKinematic)
    {
        // Kinematic and bone influence are always set opposite: a kinematic head simulator stops
        // driving the head bone.
        headSimulator.rigidbody.isKinematic = isKinematic;
        SetHeadSimulatorInfluenceBone(!isKinematic);
    }

    public void SetHeadSimulatorInfluenceBone(bool isInfluence)
    {
        headSC.IsInfluenceBone = isInfluence;
    }

    void OnRagdollTrriger(Collision col)
    {
        // No trip while the bull is pulled by its own joint, while BullPlayer reports too low a
        // speed, or against objects IgnoreTrrigerObject filters out.
        if (jointOnSelf)
        {
            return;
        }

        if (!player.EnterRagollTriggerVelocity())
        {
            return;
        }
        if (IgnoreTrrigerObject(col.transform))
        {
            return;
        }

        // The trip band runs from 20% to 40% of the capsule diameter above its bottom. With radius
        // 0.5 (diameter 1) and bottom y 0, a contact at y 0.3 trips; 0.1 counts as floor and 0.5
        // as body. Only the first matching contact acts.
        float diamter = capsule.radius * 2;
        float lowest = 0;
        float cLowest = capsule.bounds.min.y;
        for (int i = 0; i < col.contacts.Length; i++)
        {
            lowest = col.contacts[i].point.y;

            if (lowest > cLowest + (diamter * 0.2f) && lowest < (cLowest + diamter * unGround_leastHeight))
            {
                _OpenRagdoll();

                // The forward push scales with squared planar speed: at 6 units/s it is 36 × 0.3 =
                // 10.8 units/s of velocity change.
                AddForceOnRagdoll(transform.forward * player.Speed_PlaneXZ.sqrMagnitude * 0.3f, ForceMode.VelocityChange);

                break;
            }
        }
    }

    /// <summary>
    /// Returns true, meaning no trip, for transforms without a rigidbody, the basketball, soft
    /// bodies, and small boxes or spheres (any box side or sphere radius under 0.5 in collider
    /// units). Other collider shapes skip the size test.
    /// </summary>
    private bool IgnoreTrrigerObject(Transform tf)
    {
        if (tf.rigidbody == null)
        {
            return true;
        }

        if (tf.name == "_basketball")
        {
            return true;
        }

        if (tf.gameObject.collider is BoxCollider)
        {
            Vector3 s = (tf.gameObject.collider as BoxCollider).size;
            if (s.x < 0.5f || s.y < 0.5f || s.z < 0.5f)
            {
                return true;
            }
        }
        else if (tf.gameObject.collider is SphereCollider)
        {
            float radius = (tf.gameObject.collider as SphereCollider).radius;
            if (radius < 0.5f)
            {
                return true;
            }
        }

        if (InteractHandlerMananger.IsSoftBody(tf))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Joystick movement ends only ragdolls that were not started by the button, and only through
    /// the velocity-guarded close.
    /// </summary>
    private void CloseRagdoll_OnJoyStickMove()
    {
        if (isTrigger_ByBtn)
        {
            return;
        }
        if (isRagdoll)
        {
            _CloseRagdoll();
        }
    }

    private void CheckTriggerRagdoll_FallOnGround()
    {
        // Uses the previous frame's vertical speed, since the landing contact has already slowed
        // the current one. A fall faster than 15 units/s onto anything not tagged Spring knocks
        // the bull over and copies that velocity to every ragdoll body.
        if (groundedGO != null && groundedGO.tag != "Spring" && lastVelocity.y < -15.0f)
        {
            _OpenRagdoll();
            ragdollController.SetVelocityForAllRigidbody(lastVelocity);
        }
    }

    #endregion

    #region Move Drive

    public float walk_Speed_PlaneXZ_Treshold = 0.1f;
    public float walk_Run_TransitionSpeed = 2.0f;
    public float walk_Animation_Ratio_Factor = 0.5f;
    public float run_Speed_PlaneXZ_Threshold = 5.0f;
    public float run_Animtion_Ratio_Factor = 0.3f;
    public float max_Run_Animtion_Ratio = 2.0f;

    /// <summary>
    /// Speeds chosen by GetMoveValue: forward versus backward and walk versus run, depending on the
    /// sign and size of yFactor.
    /// </summary>
    public float walkSpeed = 8.0f;
    public float walkBackwardSpeed = 4.0f;
    public float runSpeed = 14.0f;
    public float runBackwardSpeed = 6.0f;
    /// <summary>
    /// Per-axis limit on the X and Z velocity change CalculateVelocityChangeXZ returns, before the
    /// caller's 0.1 ground or inAirControl air factor.
    /// </summary>
    public float maxVelocityChange = 10.0f;
    public float inAirControl = 0.1f;

    public float jumpHeight = 2.0f;
    public float collideVelocity = 30.0f;

    /// <summary>
    /// Compared against yFactor, which is the stick value squared with its sign. A raw stick y
    /// above about 0.316 (√0.1) selects run speeds.
    /// </summary>
    private float runThreshold = 0.1f;

    public TweenPosition collideVelocityCurve;

    /// <summary>
    /// Local-space move direction; GetMoveValue sets only z, so input drives forward and back while
    /// turning goes through facingDirection.
    /// </summary>
    private Vector3 inputVector;
    private Vector3 movementDirection;
    private Vector3 facingDirection;
    private float xFactor;
    private float yFactor;
    private bool isForward;
    private float driveSpeed;

    [NonSerialized]
    public bool isOnJoystick;
    [NonSerialized]
    public bool isOnDrageScreen;
    [NonSerialized]
    public Vector2 joystickValue = Vector2.zero;
    [NonSerialized]
    public Vector2 dragDelta = Vector2.zero;

    /// <summary>
    /// Works relative to any moving ground. Example: input z 0.5, driveSpeed 14, facing world +Z
    /// gives a target of 7. With a current relative velocity of 2, the change is 5; it is clamped
    /// to ±10 per axis, and y is zeroed so gravity and jumps are not touched.
    /// </summary>
    private Vector3 CalculateVelocityChangeXZ(Vector3 inputVector, float driveSpeed)
    {
        Vector3 velocityChange = transform.TransformDirection(inputVector);

        velocityChange.x = velocityChange.x * driveSpeed;
        velocityChange.z = velocityChange.z * driveSpeed;

        Vector3 curV = rigidbody.velocity - groundVelocity;
        Vector3 forceV = velocityChange - curV;

        forceV.x = Mathf.Clamp(forceV.x, -maxVelocityChange, maxVelocityChange);
        forceV.z = Mathf.Clamp(forceV.z, -maxVelocityChange, maxVelocityChange);
        forceV.y = 0;

        return forceV;
    }

    /// <summary>
    /// v = √(2gh): with jumpHeight 2 and gravity 9.81, √39.24 ≈ 6.26 units/s is the upward speed
    /// that reaches 2 units.
    /// </summary>
    private float CalculateJumpVerticalSpeed()
    {
        return Mathf.Sqrt(2 * jumpHeight * Mathf.Abs(Physics.gravity.y));
    }

    #endregion

    #region Kinematic

    /// <summary>
    /// openKinematic marks a pending switch to kinematic; delayTimes_OpenKinematic counts physics
    /// steps since it was armed.
    /// </summary>
    private bool openKinematic;
    private int delayTimes_OpenKinematic;

    // The kenimatic is for the stable. Because the rigidbody push each other and the head of people are unstable.
    private void SetKinematic(bool kinematic)
    {
        // The head simulator's rigidbody switches with the capsule so the two do not push against
        // each other.
        rigidbody.isKinematic = kinematic;
        headSC.rigidbody.isKinematic = kinematic;
    }

    private void CloseKinematic_Update()
    {
        // Whenever no switch is pending and the bull is upright, the body is made dynamic again.
        // So the kinematic state set in FixedUpdate lasts only until the next Update.
        if (!openKinematic)
        {
            if (!isRagdoll) // don't set kinnematic when some one fly out.
            {
                SetKinematic(false);
            }
        }
    }

    private void OpenKinematic_FixedUpdate()
    {
        if (openKinematic)
        {
            // The counter starts at 0 when armed and rises after each check, so the switch happens
            // on the seventh physics step. A new collision in between re-arms it and restarts the
            // count.
            if (delayTimes_OpenKinematic > 5)
            {
                SetKinematic(true);
                openKinematic = false;
            }
        }
        delayTimes_OpenKinematic++;
    }

    private void PerpareOpenKinematic()
    {
        // Does nothing if already kinematic. Zeroing vertical speed keeps a contact from bouncing
        // the bull up or down while the switch waits.
        if (!rigidbody.isKinematic)
        {
            rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0, rigidbody.velocity.z);
            openKinematic = true;
            delayTimes_OpenKinematic = 0;
        }
    }

    private bool isKinematic(Collision collision)
    {
        return isKinematic(collision.transform);
    }

    private bool isKinematic(Transform transform)
    {
        // A transform with no rigidbody counts as not kinematic.
        return transform.rigidbody != null && transform.rigidbody.isKinematic;
    }

    private bool isStatic(Collision collision)
    {
        return isStatic(collision.transform);
    }
    private bool isStatic(Transform transform)
    {
        return transform.gameObject.isStatic;
    }

    #endregion

    #region Ground

    /// <summary>
    /// grounded comes only from contact callbacks and is cleared by the common drive step. unGround
    /// comes from downward rays. groundedGO is cleared with grounded, while lastGroundedGO keeps
    /// the last object stood on for CheckJumpOver.
    /// </summary>
    private bool grounded;
    private Vector3 groundVelocity;
    private bool jumpFlag;
    private bool unGround;
    private GameObject groundedGO;
    private GameObject lastGroundedGO;
    private GameObject lastFrameGroundedGO;

    public bool IsGrounded
    {
        get { return grounded; }
    }

    public bool IsUnGrounded
    {
        // True only when there is no contact this step and the ground ray also missed, so small
        // hops over bumps do not count as airborne.
        get { return !grounded && unGround; }
    }

    // ragdoll cast from center of body, nomanly from hip_R_Tf.
    private void CheckUnGround()
    {
        // With contact, no ray is cast. The mask excludes the MUI and Player layers so the rays
        // skip the bull itself and objects moved onto the Player layer by the tongue.
        if (grounded)
        {
            unGround = false;
            return;
        }

        int mask_temp = (1 << LayerMask.NameToLayer("MUI")) | (1 << LayerMask.NameToLayer("Player"));
        mask_temp = ~mask_temp;

        RaycastHit hitInf;
        bool isHit;
        float distance;
        if (isRagdoll)
        {
            // The ragdoll ray starts at the root body and looks 1.5 units down; a trigger hit is
            // still treated as air.
            Vector3 cPot = RagdollRigidbody.transform.position;
            distance = 1.50f;
            isHit = Physics.Raycast(cPot, -Vector3.up, out hitInf, distance, mask_temp);

            unGround = !isHit;
            if (isHit && hitInf.collider.isTrigger)
            {
                unGround = true;
            }
        }
        else
        {
            // The origin sits 0.3 above the capsule bottom and the ray is 0.7 long, so ground
            // within 0.4 below the feet counts. If it misses, a second ray 0.7 units ahead is
            // tried, so a front half still over ground keeps the bull grounded.
            Vector3 cPot = capsule.bounds.center;
            cPot.y = capsule.bounds.min.y + 0.3f;
            distance = 0.3f + unGround_leastHeight;
            isHit = Physics.Raycast(cPot, -Vector3.up, out hitInf, distance, mask_temp);
            unGround = !isHit;
            if (unGround)
            {
                cPot += rigidbody.transform.forward * 0.7f;
                isHit = Physics.Raycast(cPot, -Vector3.up, out hitInf, distance, mask_temp);
                unGround = !isHit;
            }
        }
    }

    private void CheckGrounded(Collision collision)
    {
        // Contacts below the bottom plus 60% of the radius count as ground: radius 0.5 with bottom
        // y 0 accepts contacts under 0.3. Kinematic ground passes on its velocity for platform
        // riding; anything else gives zero. The first qualifying contact wins.
        float groundContactY = capsule.bounds.min.y + capsule.radius * 0.6f;
        foreach (ContactPoint contact in collision.contacts)
        {
            if (contact.point.y < groundContactY)
            {
                if (isKinematic(collision))
                {
                    Debug.Log("name=" + collision.collider.name);
                    groundVelocity = collision.rigidbody.velocity;
                   
                }
                else if (isStatic(collision))
                {
                    groundVelocity = Vector3.zero;
                }
                else
                {
                    groundVelocity = Vector3.zero;
                }
                grounded = true;
                groundedGO = collision.gameObject;
                lastGroundedGO = groundedGO;
                break;
            }
        }
    }

    private void UseGravity(bool use)
    {
        // Gravity is switched on the head simulator too, so head and body fall together.
        rigidbody.useGravity = use;
        headSimulator.rigidbody.useGravity = use;
    }

    #endregion

    #region FixedUpdate

    private void UpdateDirveForce()
    {
        if (player == null)
        {
            return;
        }
        // In collide state a fixed forward velocity replaces input driving; the grounded flag is
        // then neither used nor cleared.
        if (player.IsState(BullPlayer.g_Collide_State))
        {
            UpdateDirveForce_Collide();
        }
        else
        {
            UpdateDirveForce_Common();
        }
    }

    public void CollideTweenFinished()
    {
        // Stops the collide tween and returns its transform's local position to zero so the next
        // collide starts clean.
        collideVelocityCurve.enabled = false;
        collideVelocityCurve.cachedTransform.localPosition = Vector3.zero;
    }


    // other method can not decrease the veolicty, only O(2).
    private void UpdateDirveForce_Collide()
    {
        // Sets the whole velocity, vertical included, to forward × collideVelocity every step. The
        // velocity change equals target minus current, so earlier forces in the step cannot slow
        // the charge.
        Vector3 velocityChange = transform.forward * player.collideVelocity - rigidbody.velocity;
        rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
    }

    private void UpdateDirveForce_Common()
    {
        if (grounded)
        {
            // Gravity is off while grounded and on in the air. The 0.1 factor limits ground drive
            // to one tenth of the clamped change per step, at most 1 unit/s per axis.
            UseGravity(false);
            // Calculate how fast we should be moving
            Vector3 velocityChange = CalculateVelocityChangeXZ(inputVector, driveSpeed) * 0.1f;

            // Gliding on the ground replaces drive with damping, and ladder climbing gets no
            // ground drive here because UpdateClimbLadderForce handles it.
            if (!player.IsState(BullPlayer.g_Glide_State) && !player.IsState(BullPlayer.g_ClimbLadder_State))
            {
                rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
            }
            else if (player.IsState(BullPlayer.g_Glide_State))
            {
                UpdateGlideForce();
            }

            // A jump requested by OnJump is applied here only if contact grounded the bull this
            // step. It adds to the current vertical speed instead of replacing it.
            if (jumpFlag)
            {
                jumpFlag = false;
                rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y + CalculateJumpVerticalSpeed(), rigidbody.velocity.z);
            }

            // Clearing here means the next step counts as grounded only if OnCollisionStay or
            // OnCollisionEnter fires again.
            grounded = false;
            groundedGO = null;
        }
        else
        {
            UseGravity(true);
            if (!player.IsState(BullPlayer.g_ClimbLadder_State))
            {
                // Air control uses the same target-velocity maths scaled by inAirControl (0.1), so
                // at most 1 unit/s per axis per step.
                Vector3 velocityChange = CalculateVelocityChangeXZ(inputVector, driveSpeed) * this.inAirControl;
                rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
            }
        }
    }

    private void UpdateGlideForce()
    {
        // Removes 2 × fixedDeltaTime of the velocity each step, about 4% at a 0.02 s step, so
        // speed decays smoothly toward zero.
        Vector3 force = Vector3.zero - rigidbody.velocity;
        rigidbody.AddForce(force * Time.fixedDeltaTime * 2, ForceMode.VelocityChange);
    }

    /// <summary>
    /// Move Input
    /// </summary>

    public bool IsAddForwardForce
    {
        get
        {
            return yFactor > 0;
        }
    }

    public bool IsAddBackforwardForce
    {
        get
        {
            return yFactor < 0;
        }
    }

    public void On_JoystickMoveStart(MJoystick mj)
    {
        Camera.mainCamera.GetComponent<CameraSmoothFollow>().OnJoystickRotateCameraDown();
    }

    public void On_JoystickMove(MJoystick mj)
    {
        // The ragdoll may end first. facingDirection turns forward by −5 × stick x through
        // MathUtil.RotateOnUp; only RotateToDirection reads it.
        CloseRagdoll_OnJoyStickMove();
        GetMoveValue(mj, true);

        facingDirection = MathUtil.RotateOnUp(rigidbody.transform.forward, -0.5f * xFactor * 10);
    }

    public void On_JoystickMoveEnd(MJoystick mj)
    {
        // CheckGlide must run before GetMoveValue, because releasing the stick zeroes yFactor.
        CheckGlide();
        GetMoveValue(mj, false);
    }

    void GetMoveValue(MJoystick mj, bool isOnJoystick)
    {
        this.isOnJoystick = isOnJoystick;

        // yFactor = y × |y| keeps the sign but softens small input: 0.5 becomes 0.25 and −0.5
        // becomes −0.25. On release, input, factors and speed all return to zero.
        joystickValue = mj.JoystickAxis;

        xFactor = joystickValue.x;
        yFactor = joystickValue.y;
        yFactor *= Mathf.Abs(yFactor);

        isForward = yFactor > 0;

        if (isOnJoystick)
        {
            inputVector.x = 0;
            inputVector.z = yFactor;
            inputVector.y = 0;

            if (Mathf.Abs(yFactor) > runThreshold)
            {
                driveSpeed = isForward ? runSpeed : runBackwardSpeed;
            }
            else
            {
                driveSpeed = isForward ? walkSpeed : walkBackwardSpeed;
            }
        }
        else
        {
            inputVector = Vector3.zero;
            driveSpeed = 0;

            xFactor = 0;
            yFactor = 0;
        }

        // will conflict with ragdoll
        if (player != null)
        {
            // Climbing and an unfinished ragdoll-to-animation blend force driveSpeed to 0, but
            // yFactor is still set, so climb forces continue to follow the stick.
            if (player.climbing)
            {
                driveSpeed = 0;
            }
        }

        if (!IsSmoothRagdollToAnimationOver)
        {
            driveSpeed = 0;
        }
    }

    #endregion

    #region Not FixedUpdate

    /// <summary>
    /// Glide
    /// </summary>

    public void CheckGlide()
    {
        // yFactor > 0.5 means the stick was held above about 0.707 forward when released; glide
        // also needs BullPlayer's glide condition and no jump state.
        if (yFactor > 0.5f && player.IsGlideEnter() && !player.IsState(BullPlayer.g_Jump_State))
        {
            player._OnGlide();
        }
    }

    #endregion

    #region Rotation

    private void RotateToDirection()
    {
        // Only while the stick is held and upright. It turns toward facingDirection by 20% of the
        // angle per second around world up.
        if (!isOnJoystick || isRagdoll)
        {
            return;
        }
        Vector3 d = facingDirection;
        float ang = 0;
        if (d == Vector3.zero)
        {
            return;
        }
        ang = MathUtil.AngleAroundAxis(rigidbody.transform.forward, d, Vector3.up);
        rigidbody.transform.RotateAroundLocal(Vector3.up, ang * 0.2f * Time.deltaTime);
    }

    #endregion

    #region Turn Body To Direction When Ragdoll, Use For Fling


    private void AddTorueForRagdoll()
    {
        // Torque acts around the camera's forward direction flattened to horizontal, so stick y
        // rolls the ragdoll toward or away from the camera. It is 30 × y with a ground ray hit and
        // 5 × y in the air.
        if (isOnJoystick)
        {
            if (isRagdoll)
            {
                Vector3 dir = Camera.main.transform.forward;
                Vector3 newDir = dir - Vector3.up * Vector3.Dot(Vector3.up, dir);
                newDir.Normalize();
                RagdollRigidbody.rigidbody.AddTorque(newDir * (unGround ? 5 : 30) * joystickValue.y);
            }
        }
    }

    #endregion

    /// <summary>
    /// Jump
    /// </summary>

    public bool CanOnJump()
    {
        return !player.IsRagdollState && !player.IsCollideState && !player.IsDieState &&
            !GameData.Instance().gRunningData.gameOver;
    }

    public void OnJump()
    {
        // grounded is true only between a contact callback and the next drive step, so jumpFlag
        // defers the jump to that step. A ladder jump is handled separately and does not need
        // ground.
        if (!CanOnJump())
        {
            return;
        }
        if (grounded)
        {
            // A run toward a nearby wall turns the jump into a prepared climb, and no jump is
            // started.
            CheckCanClimbWhenJump();
            if (!player.prepareClimb)
            {
                jumpFlag = true;
                player.OnJump();
                SoundManager.Instance().PlaySound3D(109, ActualCenter, 1);
            }
        }

        if (player.IsClimbLaddering)
        {
            OnClimbLadderJump();
        }
    }

    /// <summary>
    /// Attack
    /// </summary>

    private bool attack_CoolDown_Over = true;
    /// <summary>
    /// Passed to AttackComplexObject for contact hits on enemies; UpdateAutoAttackState clears it
    /// in the next Update after such a hit, so contacts before then share one list.
    /// </summary>
    private bool isAutoAttack;
    private List<GameObject> onceAutoAttackObjects = new List<GameObject>();

    public bool CanOnAttack()
    {
        // Attacks need the cooldown from AttackTimer_StartCount to have ended, which takes
        // attackSpanTime seconds (2 by default) counted in Update_CoolDown.
        if (!attack_CoolDown_Over)
        {
            return false;
        }
        return !player.IsState(BullPlayer.g_Attack_State) && !player.IsRagdollState && !player.IsCollideState && !player.IsDieState &&
            !GameData.Instance().gRunningData.gameOver;
    }

    public void OnAttack()
    {
        if (!CanOnAttack())
        {
            return;
        }

        // With an ejector that holds a ball the attack shoots it; otherwise a plain attack. Either
        // way the cooldown starts.
        if (IsEquipBasketballEjector() && basketballEjector.HasShotBll())
        {
            player.OnAttack(AttackAction.ATTACK_EJECTOR_BASKETBALL);
        }
        else
        {
            player.OnAttack(AttackAction.ATTACK_ONLY);
        }

        AttackTimer_StartCount();
        SoundManager.Instance().PlaySound3D(106, ActualCenter, 1);
    }

    public void OnAttackStart()
    {

    }

    public void OnAttackOver()
    {
        player.OnAttackOver();
    }

    public void OnJump_OnGround_Over()
    {
        player.OnJump_OnGround_Over();
    }

    void AutoAttackContactObject(Collision collision)
    {
        // Only non-kinematic rigidbodies are considered. An empty-handed ejector picks up the
        // basketball, and enemy attack shells never count. People, FightBull and enemy children
        // count only when their InteractGameObject collider was hit.
        if (collision != null)
        {
            Rigidbody otherRigidbody = collision.rigidbody;

            if (otherRigidbody != null && !otherRigidbody.isKinematic) // alway attack, even the object is dying
            {
                if (collision.gameObject.name == "_basketball" && IsEquipBasketballEjector() && !basketballEjector.HasShotBll())
                {
                    basketballEjector.PickBall(collision.gameObject);
                    return;
                }
                else if (collision.gameObject.name.Contains("EnemyAttackShell"))
                {
                    return;
                }
                bool isPeople = false;
                if (M3DUtil.IsTheChildOfParent(collision.transform, "People"))
                {
                    GameObject peopleGO = M3DUtil.GetParentOfTheChild(collision.transform, "People");
                    isPeople = true;
                    if (collision.collider.name != peopleGO.GetComponent<PeopleController>().InteractGameObject.name)
                    {
                        return;
                    }
                }
                if (M3DUtil.IsTheChildOfParent(collision.transform, "FightBull"))
                {
                    GameObject bullGO = M3DUtil.GetParentOfTheChild(collision.transform, "FightBull");
                    if (collision.collider.name != bullGO.GetComponent<FightBullController>().InteractGameObject.name)
                    {
                        return;
                    }
                }
                bool isEnemy = false;
                GameObject enemyGO = null;
                // When the hit transform itself is named Enemy, it is taken as the enemy with no
                // collider-name check.
                if (collision.transform.name == "Enemy")
                {
                    enemyGO = M3DUtil.GetParentOfTheChild(collision.transform, "Enemy");
                    isEnemy = true;
                }
                else if (M3DUtil.IsTheChildOfParent(collision.transform, "Enemy"))
                {
                    enemyGO = M3DUtil.GetParentOfTheChild(collision.transform, "Enemy");
                    isEnemy = true;

                    if (collision.collider.name != enemyGO.GetComponent<EnemyController>().InteractGameObject.name)
                    {
                        return;
                    }
                }

                // Charging uses Collide_Attack, which hits harder and always checks bombs;
                // otherwise Common_Attack decides from head swing and speed.
                if (player.IsCollideState)
                {
                    Collide_Attack(otherRigidbody, enemyGO, isEnemy, isPeople);
                }
                else
                {
                    Common_Attack(otherRigidbody, enemyGO, isEnemy, isPeople);
                }
            }
        }
    }

    void UpdateAutoAttackState()
    {
        // Clearing one frame after an automatic enemy hit lets the enemy be hit again on a later
        // contact.
        if (isAutoAttack)
        {
            onceAutoAttackObjects.Clear();
            isAutoAttack = false;
        }
    }

    void Common_Attack(Rigidbody rg, GameObject enemy, bool isEnemy, bool isPeople)
    {
        // Head swing is |y| + |z| of the head simulator's target angles. Above 36° (108° for
        // enemies) the contact counts as a head-butt. Otherwise planar speed over 3 units/s (5 for
        // enemies) gives a contact push, e.g. speed 4 pushes a crate but not an enemy.
        float minHeadTurnRatio = 0.1f;
        float minV = 3;
        if (isEnemy)
        {
            minHeadTurnRatio = 0.3f;
            minV = 5;
        }
        Vector3 aglesV = headSC.TargetAngles;
        float abs = Mathf.Abs(aglesV.y) + Mathf.Abs(aglesV.z);
        if (abs > 360 * minHeadTurnRatio)
        {
            if (isEnemy)
            {
                // In tutorial levels contact hits on enemies do nothing, but the bomb check below
                // still runs.
                if (!GameInstance.Instance().IsTutorialLv())
                {
                    sWC.IHM.AttackComplexObject("Enemy", transform, enemy.transform, transform.forward, 1f, Damage, AttackEffect.KNOCK_DOWN, onceAutoAttackObjects);
                    isAutoAttack = true;
                }
            }
            else
            {
                AttackObject(rg, 10f, isPeople);
            }
            CheckAttackBomb(rg.collider);
        }
        // attack colliding effect
        else if (player.Speed_PlaneXZ.sqrMagnitude > minV * minV)
        {
            float strength = 10;
            if (isEnemy)
            {
                if (!GameInstance.Instance().IsTutorialLv())
                {
                    sWC.IHM.AttackComplexObject("Enemy", transform, enemy.transform, transform.forward, 1f, Damage, AttackEffect.KNOCK_DOWN, onceAutoAttackObjects);
                    isAutoAttack = true;
                }
            }
            else
            {
                AttackObject(rg, strength, isPeople);
            }
            // Unlike the head-butt branch, a plain contact sets off bombs only above 4 units/s
            // planar speed.
            CheckContactBomb(rg);
        }
    }

    void Collide_Attack(Rigidbody rg, GameObject enemy, bool isEnemy, bool isPeople)
    {
        // Enemies take the charge weapon's attack value at strength 0.5 with no tutorial check.
        // Any bomb touched explodes first.
        float strength = 10;
        CheckAttackBomb(rg.collider);
        if (isEnemy)
        {
            sWC.IHM.AttackComplexObject("Enemy", transform, enemy.transform, transform.forward, 0.5f, Weapon.GetWeaponData(WeaponType.CHARGE).m_ATK, AttackEffect.KNOCK_DOWN, onceAutoAttackObjects);
            isAutoAttack = true;
        }
        else
        {
            AttackObject(rg, strength, isPeople);
        }
    }

    public void CheckContactBomb(Rigidbody targetRigidbody)
    {
        // 16 is 4², so bombs explode only when planar speed exceeds 4 units/s.
        if (player.Speed_PlaneXZ.sqrMagnitude > 16)
        {
            CheckAttackBomb(targetRigidbody.collider);
        }
    }

    public void CheckAttackBomb(Collider collider)
    {
        if (collider == null)
            return;
        if (InteractHandlerMananger.IsBomb(collider.name))
        {
            collider.gameObject.GetComponent<BombController>().Explosion();
        }
    }

    // attack by bomb's explosion
    public void OnBomb(Collider collider)
    {
        // The direction from blast to bull gets 0.6 added to y, clamped to 0–1, and is not
        // renormalised. A horizontal (1, 0, 0) becomes (1, 0.6, 0), a (50, 30, 0) velocity change.
        OpenRagdoll();

        Vector3 dir = collider.bounds.center - ActualCenter;
        dir.Normalize();
        dir = -dir;
        dir.y = Mathf.Clamp(dir.y + 0.6f, 0, 1);
        AddBigForceOnRagoll(dir);
    }

    // attack by bomb's explosion
    public void OnBombed(Vector3 dir)
    {
        OpenRagdoll();

        // Here dir arrives already scaled by attack strength from OnAttacked; only y is biased by
        // 0.3 and clamped to 0–1, so the horizontal push grows with strength while lift is capped.
        dir.y = Mathf.Clamp(dir.y + 0.3f, 0, 1);
        AddBigForceOnRagoll(dir);
    }

    void AttackObject(Rigidbody targetRigidbody, float strength, bool isPeople)
    {
        // The object the bull stands on is never pushed, so the bull cannot knock its own floor
        // away.
        if (groundedGO != null && targetRigidbody.gameObject == groundedGO)
        {
            return;
        }

        Vector3 dir = targetRigidbody.position - rigidbody.position;
        dir.Normalize();

        targetRigidbody.AddForce(dir * strength, ForceMode.Impulse);
        if (isPeople)
        {
            GameInstance.Instance().AchMgr.CheckNewUnlock(19);
            GameInstance.Instance().TaskMgr.challengeTaskMgr.CheckTaskProgress(2);
        }
        SoundManager.Instance().PlaySound3D(105, targetRigidbody.position, 1);
        Debug.Log(" attack object :" + targetRigidbody.name);
    }

    // fling object
    public void OnFling(float velocityX, float velocityY)
    {
        isStartFling = true;

        // Each component is clamped to ±1000 and stored; OnTouchDown clears isStartFling. The
        // stored vector is read through the public fields.
        velocityX = Mathf.Clamp(velocityX, -maxVelocity, maxVelocity);
        velocityY = Mathf.Clamp(velocityY, -maxVelocity, maxVelocity);
        flingVector2.Set(velocityX, velocityY);
    }
    [NonSerialized]
    public bool isStartFling;
    [NonSerialized]
    public Vector2 flingVector2;
    private float maxVelocity = 1000;
    public void OnTouchDown()
    {
        isStartFling = false;
    }

    /// <summary>
    /// Animation
    /// </summary>

    [NonSerialized]
    public float attackAni_End_Length;
    [NonSerialized]
    public float jumpOnGroundAni_End_Length;

    private AnimationState tongueAnimation;

    public void InitAnimation()
    {
        // InitLayMode must follow the wrap-mode setup, since it overrides the tongue clip's wrap
        // mode and layer.
        if (animationComponent == null)
        {
            animationComponent = modelObject.GetComponent<Animation>();
        }

        InitWrapMode();
        InitAnimationTime();
        GetAnimationLength();

        InitLayMode();
    }

    void InitLayMode()
    {
        // Layer 10 with additive blending lets the tongue clip play over whatever base animation
        // is running. It stays disabled until PlayTongue.
        tongueAnimation = animationComponent[player.animationNames.tongue];
        tongueAnimation.layer = 10;
        tongueAnimation.weight = 1.0f;
        tongueAnimation.enabled = false;
        tongueAnimation.blendMode = AnimationBlendMode.Additive;
        tongueAnimation.wrapMode = WrapMode.Loop;
    }

    public void PlayTongue()
    {
        tongueAnimation.enabled = true;
        tongueAnimation.time = 0;
    }

    public void StopTongueAnimation()
    {
        tongueAnimation.enabled = false;
        tongueAnimation.time = 0;
    }
    void InitWrapMode()
    {
        // Once-clips (jump up, landing, attack) stop at their end; locomotion, falling and glide
        // loop.
        animationComponent[player.animationNames.idle].wrapMode = WrapMode.Loop;
        animationComponent[player.animationNames.walk].wrapMode = WrapMode.Loop;
        animationComponent[player.animationNames.run].wrapMode = WrapMode.Loop;
        animationComponent[player.animationNames.jump_up].wrapMode = WrapMode.Once;
        animationComponent[player.animationNames.jump_down].wrapMode = WrapMode.Loop;
        animationComponent[player.animationNames.jump_onGround].wrapMode = WrapMode.Once;
        animationComponent[player.animationNames.attack].wrapMode = WrapMode.Once;
        animationComponent[player.animationNames.glide].wrapMode = WrapMode.Loop;
    }

    void InitAnimationTime()
    {
        animationComponent[player.animationNames.idle].time = 0;
        animationComponent[player.animationNames.walk].time = 0;
        animationComponent[player.animationNames.run].time = 0;
        animationComponent[player.animationNames.jump_up].time = 0;
        animationComponent[player.animationNames.attack].time = 0;
        animationComponent[player.animationNames.glide].time = 0;
        animationComponent[player.animationNames.tongue].time = 0;
    }

    void GetAnimationLength()
    {
        // Lengths are cached when Player is assigned; they change only if Player is assigned
        // again.
        attackAni_End_Length = animationComponent[player.animationNames.attack].length;
        jumpOnGroundAni_End_Length = animationComponent[player.animationNames.jump_onGround].length;
    }

    void InitAnimationEvent()
    {
        // Each call appends more events to the shared clips. Attack start fires at 0.018 s and
        // attack over at clip length; the landing event fires 0.06 s before its clip ends so a
        // Once clip still reaches it.
        GetComponentInChildren<BullPlayerAnimationEvent>().SetBullPlayerController(this);

        AnimationState attackState = animationComponent[player.animationNames.attack];
        AnimationEvent attackStartEvent = new AnimationEvent();
        attackStartEvent.functionName = "AttackEvent_Start";

        attackStartEvent.time = 0.018f;
        attackState.clip.AddEvent(attackStartEvent);

        AnimationEvent attackOverEvent = new AnimationEvent();
        attackOverEvent.functionName = "AttackEvent_Over";

        attackOverEvent.time = attackState.length;
        attackState.clip.AddEvent(attackOverEvent);

        AnimationState jumpOnGround_state = animationComponent[player.animationNames.jump_onGround];
        AnimationEvent jumpOnGround_Event = new AnimationEvent();
        jumpOnGround_Event.functionName = "JumpEvent_Over";

        jumpOnGround_Event.time = jumpOnGround_state.length - 0.06f;

        Debug.Log("l=" + jumpOnGround_Event.time);
        jumpOnGround_state.clip.AddEvent(jumpOnGround_Event);
    }

    public void ChangeAnimation(string name)
    {
        // Jump and attack clips switch instantly, run fades in over 0.2 s, and everything else
        // uses the library's default CrossFade length.
        if (name == player.animationNames.jump_up || name == player.animationNames.jump_onGround ||
            name == player.animationNames.jump_down || name == player.animationNames.attack)
        {
            animationComponent.CrossFade(name, 0);
        }
        else if (name == player.animationNames.run)
        {
            animationComponent.CrossFade(name, 0.2f);
        }
        else
        {
            animationComponent.CrossFade(name);
        }
    }

    public void SetAnimationSpeed(string name, float speed)
    {
        animationComponent[name].speed = speed;
    }

    /// <summary>
    /// climb
    /// </summary>
    private void CheckClimb()
    {
        CheckToClimbing();
        CheckClimbingIsOver();
    }

    private void CheckCanClimbWhenJump()
    {
        // Prepares a climb only while running, with a wall 0–2 units beyond half the capsule
        // height ahead of the head. Any other state cancels preparation.
        if (player.IsState(BullPlayer.g_Run_state))
        {
            float headToWallDistance = GetHeadToWallDistacne();
            player.prepareClimb = headToWallDistance < maxValidateDistance && headToWallDistance > 0;
            Debug.Log(" player.prepareClimb=" + player.prepareClimb + " headToWallDistance=" + headToWallDistance);
        }
        else
        {
            player.prepareClimb = false;
        }
    }
    public void CheckToClimbing()
    {
        // Runs each Update while a climb is prepared. Once the wall is under 0.4 away it sets
        // vertical speed to 6, resets the climb acceleration to 12 and sets climbTryTimes to −1.
        if (player == null)
        {
            return;
        }

        if (!player.prepareClimb)
        {
            return;
        }

        if (!player.IsState(BullPlayer.g_Run_state))
        {
            player.prepareClimb = false;
            return;
        }

        if (!player.climbing)
        {
            float headToWallDistance = GetHeadToWallDistacne();
            if (headToWallDistance != -1 && headToWallDistance < minValidateDistance)
            {
                player.climbing = true;
                Vector3 vl = rigidbody.velocity;
                vl.y = climb_InitVelocity_Y;
                rigidbody.velocity = vl;
                climb_Force_Acceleration = climb_Force_Acceleration_Start;
                climbTryTimes = -1;
                Debug.Log(" player climbing ...");
            }
            else
            {
                player.climbing = false;
            }
        }
    }

    public void CheckClimbingIsOver()
    {
        if (player == null)
        {
            return;
        }
        // must be in climb state.
        if (!player.IsState(BullPlayer.g_Climb_State))
        {
            return;
        }

        // 1. climb is over
        // 2. the velocity = 0 - planeXZ

        if (!player.climbing)
        {
            // Any of three checks can end the climb in the same frame: stick released, wall top
            // passed, or sustained falling.
            return;
        }

        if (!isOnJoystick)
        {
            player._OnIdle();
        }

        if (IsArriveWallTop())
        {
            player._OnIdle();
            Debug.Log("climb over arrive top");
        }

        if (rigidbody.velocity.y < 0)
        {
            // From −1, the first falling frame gives 0 and the second gives 1, both returning; the
            // third gives 2 and ends the climb. Upward frames in between do not reset the count.
            climbTryTimes++;
            if (climbTryTimes < 2)
            {
                return;
            }
            player._OnIdle();
            climbTryTimes = -1;
            Debug.Log("climb over v==0");
        }
    }

    private bool IsArriveWallTop()
    {
        // Casts forward from just above the feet (0.3 × radius) for half the height plus 0.2.
        // Terrain is excluded as well; if nothing is hit, the body has risen above the wall.
        Vector3 cPot = capsule.bounds.center;
        cPot.y = capsule.bounds.min.y + capsule.radius * 0.3f;
        float distance = capsule.height * 0.5f + 0.2f;
        int mask_temp = (1 << LayerMask.NameToLayer("MUI")) | (1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("Terrain"));
        mask_temp = ~mask_temp;

        RaycastHit hitInf;
        bool isWall = Physics.Raycast(cPot, transform.forward, out hitInf, distance, mask_temp);
        return !isWall;
    }

    private float GetHeadToWallDistacne()
    {
        // Casts forward from the capsule top for half the height plus 2. It returns the hit
        // distance minus half the height, so with height 2 a hit 1.3 away gives 0.3. The result is
        // −1 when nothing is hit or the hit object has a rigidbody.
        Vector3 cPot = capsule.bounds.center;
        cPot.y = capsule.bounds.max.y;

        float distance = capsule.height * 0.5f + maxValidateDistance;
        int mask_temp = (1 << LayerMask.NameToLayer("MUI")) | (1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("Terrain"));
        mask_temp = ~mask_temp;

        RaycastHit hitInf;
        bool isWall = Physics.Raycast(cPot, transform.forward, out hitInf, distance, mask_temp);
        if (isWall)
        {
            if (hitInf.rigidbody == null)
            {
                float dis = Vector3.Distance(hitInf.point, cPot);
                return dis - capsule.height * 0.5f;
            }
        }
        return -1;
    }

    private void UpdateClimbForce()
    {
        if (player == null)
        {
            return;
        }

        if (!player.IsState(BullPlayer.g_Climb_State))
        {
            return;
        }

        if (player.climbing)
        {
            // Upward acceleration is climb_Force_Acceleration × yFactor, and the acceleration
            // drops by fixedDeltaTime each step: starting at 12, one second of climbing leaves 11.
            rigidbody.AddForce(Vector3.up * climb_Force_Acceleration * yFactor, ForceMode.Acceleration);
            climb_Force_Acceleration -= Time.fixedDeltaTime;

            // After the first falling frame (climbTryTimes 0) an extra small velocity boost
            // follows the stick, giving a chance to recover before the climb ends.
            if (climbTryTimes == 0)
            {
                rigidbody.AddForce(Vector3.up * yFactor * 0.1f, ForceMode.VelocityChange);
            }
        }
    }

    /// <summary>
    /// climb_Force_Acceleration starts at 9 but becomes climb_Force_Acceleration_Start (12)
    /// whenever a climb begins. The two distances bound the head-to-wall gap for preparing and
    /// starting a climb.
    /// </summary>
    private float climb_InitVelocity_Y = 6;
    private float climb_Force_Acceleration = 9;
    private float climb_Force_Acceleration_Start = 12;
    private float minValidateDistance = 0.4f;
    private float maxValidateDistance = 2f;
    private int climbTryTimes = -1;

    /// <summary>
    /// tongue
    /// </summary>
    public bool CanOnTongue()
    {
        return !player.IsTongueing && !player.IsRagdollState && !player.IsCollideState && !player.IsDieState &&
            !GameData.Instance().gRunningData.gameOver;
    }

    public void OnTongue()
    {
        // The tongue works as a toggle: an existing attachment is dropped, and the same press does
        // not fire a new one.
        if (tongueTarget != null)
        {
            DropJoint();
            return;
        }

        if (!CanOnTongue())
        {
            return;
        }
        player.OnTongue2();

        SoundManager.Instance().PlaySound3D(110, ActualCenter, 1);
    }

    public void TongueObject()
    {
        // The search must run first to choose tongueTarget; if nothing qualifies it stays null and
        // AddJoint does nothing.
        TestAddJoint();
        AddJoint();
    }

    /// <summary>
    /// While tongueTarget is set, exactly one of the two joint flags is true, and DropJoint uses
    /// them to choose which joint to release. The old layer is kept for restoring on release.
    /// </summary>
    private int tongueTargetOj_OldLayer;
    bool jointOnTarget = false;
    bool jointOnSelf = false;
    void AddJoint()
    {
        if (tongueTarget != null)
        {
            // A kinematic car cannot be pulled, so the spring goes on the bull's own body and the
            // bull is pulled toward the car instead.
            if (InteractHandlerMananger.IsCar(tongueTarget.transform) && tongueTarget.rigidbody.isKinematic)
            {
                AddJointOnSelf();
            }
            else
            {
                AddJointOnTarget();
            }
        }
    }

    void AddJointOnTarget()
    {
        jointOnTarget = true;
        // An existing SpringJoint on the target is reused. Zero min and max distance make the
        // spring pull the target right up to the ragdoll root it connects to.
        SpringJoint sJ = tongueTarget.GetComponent<SpringJoint>();
        if (sJ == null)
        {
            sJ = tongueTarget.AddComponent<SpringJoint>();
        }

        SetJointConnetBody();

        SetJointForce(sJ);

        tongueTargetOj_OldLayer = tongueTarget.layer;
        // While held, the target is on the Player layer, so this class's ground, wall and
        // jump-over casts skip it.
        tongueTarget.layer = LayerMask.NameToLayer("Player");

        // score
        if (InteractHandlerMananger.IsSpecifiledObject(tongueTarget.transform, "People"))
        {
            HandleScore_Tounge("People");
            GameInstance.Instance().AchMgr.CheckNewUnlock(19);
        }
        else if (InteractHandlerMananger.IsSpecifiledObject(tongueTarget.transform, "FightBull"))
        {
            HandleScore_Tounge("FightBull");
        }
        else
        {
            HandleScore_Tounge(tongueTarget.name);
        }
    }

    void AddJointOnSelf()
    {
        // Min and max distance of 0.1 pull the bull close to the car. The layer is recorded but
        // not changed. Ragdoll opens so the pull moves the whole body, and jointOnSelf keeps it
        // from closing until dropped.
        jointOnSelf = true;
        SpringJoint sJ = JointSelfRigidbody.GetComponent<SpringJoint>();
        if (sJ == null)
        {
            sJ = JointSelfRigidbody.gameObject.AddComponent<SpringJoint>();
        }

        sJ.connectedBody = tongueTarget.rigidbody;

        SetJointForce(sJ, 0.1f, 0.1f);

        tongueTargetOj_OldLayer = tongueTarget.layer;

        if (!isRagdoll)
        {
            _OpenRagdoll();
        }
        HandleScore_Tounge(tongueTarget.name);
    }

    public void DropJoint()
    {
        // With no target this does nothing.
        if (tongueTarget != null)
        {
            DebuggerUtil.Log(" drop joint ...");
            if (jointOnSelf)
            {
                DropJointOnSelf();
            }
            else if (jointOnTarget)
            {
                DropJointOnTarget();
            }
        }
    }

    private void DropJointOnSelf()
    {
        SpringJoint sJ = JointSelfRigidbody.GetComponent<SpringJoint>();
        // The joint component stays on its object, disconnected and with distances set to NaN, and
        // AddJointOnTarget reuses it next time.
        sJ.connectedBody = null;
        SetJointNoForce(sJ);

        tongueTarget.layer = tongueTargetOj_OldLayer;

        tongueTarget = null;

        jointOnSelf = false;
        DebuggerUtil.Log(" drop joint onself...");
    }

    private void DropJointOnTarget()
    {
        SpringJoint sJ = tongueTarget.GetComponent<SpringJoint>();
        sJ.connectedBody = null;
        SetJointNoForce(sJ);


        tongueTarget.layer = tongueTargetOj_OldLayer;

        tongueTarget = null;
        jointOnTarget = false;
    }

    void SetJointNoForce(SpringJoint sj)
    {
        // Both distances become NaN; the connectedBody is already cleared by the callers.
        sj.minDistance = float.NaN;
        sj.maxDistance = float.NaN;
    }

    void SetJointForce(SpringJoint sj)
    {
        SetJointForce(sj, 0, 0);
    }

    void SetJointForce(SpringJoint sj, float minDst, float maxDst)
    {
        sj.minDistance = minDst;
        sj.maxDistance = maxDst;
    }

    void SetJointConnetBody()
    {
        // The bull's own joint stays connected to the car. A target joint is reconnected to
        // RagdollRigidbody whenever ragdoll opens or closes.
        if (jointOnSelf)
        {
            return;
        }

        if (TongueTarget != null)
        {
            SpringJoint sJ = tongueTarget.GetComponent<SpringJoint>();
            sJ.connectedBody = RagdollRigidbody;
        }
    }

    /// <summary>
    /// Scratch state for the nearest-candidate search in TestAddJoint.
    /// </summary>
    private Vector3 neartestPot;
    private Vector3 dir;
    private GameObject nearestGO;
    private float minDst;
    private Vector3 jointPot;
    private Vector3 jointDir;

    void TestAddJoint()
    {
        // Searches colliders within 5 units of the bull's collider centre. It skips bodies without
        // rigidbodies, the bull's own hierarchy, enemies, and People or FightBull root objects.
        // Kinematic bodies count only if they are cars, bulls, FightBull or People parts.
        Vector3 bP = collider.bounds.center;

        Collider[] colliders = Physics.OverlapSphere(bP, 5.0f);
        nearestGO = null;
        minDst = 0;
        for (int i = 0; i < colliders.Length; i++)
        {
            Transform tf = colliders[i].transform;
            if (tf.rigidbody == null)
            {
                continue;
            }

            // ignore self body
            if (InteractHandlerMananger.IsSpecifiledObject(tf, name))
            {
                continue;
            }
            if (InteractHandlerMananger.IsSpecifiledObject(tf, "Enemy"))
            {
                continue;
            }
            if (tf.name == "People")
            {
                continue;
            }
            if (tf.name == "FightBull")
            {
                continue;
            }

            if (!M3DUtil.IsNoKimematicRigidbody(tf.gameObject))
            {
                // The non-short-circuit | evaluates every test, but the result is the same as ||.
                bool isOk = InteractHandlerMananger.IsCar(tf) | InteractHandlerMananger.IsSpecifiledObject(tf, "Bull") | InteractHandlerMananger.IsSpecifiledObject(tf, "FightBull") | InteractHandlerMananger.IsSpecifiledObject(tf, "People");
                if (!isOk)
                {
                    continue;
                }
            }

            neartestPot = tf.collider.ClosestPointOnBounds(bP);
            dir = neartestPot - bP;
            // The closest bounds point must be within 5 units and accepted by
            // M3DUtil.IsInViewFeild at 120 around the bull's forward; of those, the smallest
            // distance wins.
            if (dir.sqrMagnitude < 5 * 5 && M3DUtil.IsInViewFeild(transform.rigidbody.transform.forward, dir, 120))
            {

                if (nearestGO == null)
                {
                    nearestGO = tf.gameObject;
                    minDst = dir.magnitude;
                    jointPot = neartestPot;
                    jointDir = dir;
                }
                else if (minDst > dir.magnitude)
                {
                    nearestGO = tf.gameObject;
                    minDst = dir.magnitude;
                    jointPot = neartestPot;
                    jointDir = dir;
                }
            }
        }

        if (nearestGO != null)
        {
            // People parts switch their person into ragdoll, and FightBull parts kill the bull.
            // The tongue then holds the joint body their controller provides rather than the part
            // that was hit.
            if (InteractHandlerMananger.IsSpecifiledObject(nearestGO.transform, "People"))
            {
                GameObject peopleGO = M3DUtil.GetParentOfTheChild(nearestGO.transform, "People");
                PeopleController peopleC = peopleGO.GetComponent<PeopleController>();
                if (!peopleC.IsRagdoll)
                {
                    peopleC.OnOpenRagdoll();
                }

                tongueTarget = peopleC.JointRgidbody.gameObject;
            }
            else if (InteractHandlerMananger.IsSpecifiledObject(nearestGO.transform, "FightBull"))
            {
                GameObject bullGO = M3DUtil.GetParentOfTheChild(nearestGO.transform, "FightBull");
                FightBullController fbC = bullGO.GetComponent<FightBullController>();
                if (!fbC.IsRagdoll)
                {
                    fbC.OnDie();
                }

                tongueTarget = fbC.JointRigdbody.gameObject;
            }
            else
            {
                tongueTarget = nearestGO;
            }

            // The render helper is created only if missing, then parented to the hit part at its
            // bounds centre so the line follows it.
            if (tongueRenderTarget == null)
            {
                tongueRenderTarget = new GameObject("tongueRenderTarget");
            }
            tongueRenderTarget.transform.parent = nearestGO.transform;
            tongueRenderTarget.transform.position = nearestGO.collider.bounds.center;
            tongueRenderTarget.transform.rotation = Quaternion.identity;

        }
        else
        {
            tongueTarget = null;
        }
    }

    public void TestAddJoint_old()
    {
        // Scans every GameObject in the scene instead of an overlap sphere. It stores the attach
        // point in the render target's local space, pulled 0.2 units along the approach direction;
        // DrawDebug reads that point.
        GameObject[] gOs = (GameObject[])GameObject.FindSceneObjectsOfType(typeof(GameObject));
        Vector3 tempPot, tempDir;
        GameObject tempGo = null;
        float temDst = 0;
        Vector3 jointPointTemp = Vector3.zero;
        Vector3 jointDirTemp = Vector3.zero;
        for (int i = 0; i < gOs.Length; i++)
        {
            if (!M3DUtil.IsTheChildOfParent(gOs[i].transform, name) && gOs[i].rigidbody != null)
            {
                if (InteractHandlerMananger.IsSpecifiledObject(gOs[i].transform, "People"))
                {
                    if (gOs[i].name == "People")
                    {
                        continue;
                    }
                }
                else if (!InteractHandlerMananger.IsCar(gOs[i].transform) && !M3DUtil.IsNoKimematicRigidbody(gOs[i]))
                {
                    continue;
                }
                tempPot = gOs[i].rigidbody.ClosestPointOnBounds(collider.bounds.center);
                tempDir = tempPot - collider.bounds.center;
                if (tempDir.sqrMagnitude < 5 * 5 && M3DUtil.IsInViewFeild(transform.rigidbody.transform.forward, tempDir, 120))
                {
                    if (tempGo == null)
                    {
                        tempGo = gOs[i];
                        temDst = tempDir.magnitude;
                        jointPointTemp = tempPot;
                        jointDirTemp = tempDir;
                    }
                    else if (temDst > tempDir.magnitude)
                    {
                        tempGo = gOs[i];
                        temDst = tempDir.magnitude;
                        jointPointTemp = tempPot;
                        jointDirTemp = tempDir;
                    }
                }

            }
        }
        if (tempGo != null)
        {
            if (InteractHandlerMananger.IsSpecifiledObject(tempGo.transform, "People"))
            {
                GameObject peopleGO = M3DUtil.GetParentOfTheChild(tempGo.transform, "People");
                PeopleController peopleC = peopleGO.GetComponent<PeopleController>();
                if (!peopleC.IsRagdoll)
                {
                    peopleC.OnOpenRagdoll();
                }

                tongueTarget = peopleC.JointRgidbody.gameObject;
                tongueRenderTarget = tempGo;

                tongueTargetLocPot = tongueRenderTarget.transform.InverseTransformPoint(jointPointTemp + jointDirTemp.normalized * 0.2f);
            }
            else
            {
                tongueTarget = tempGo;
                tongueRenderTarget = tempGo;

                tongueTargetLocPot = tongueRenderTarget.transform.InverseTransformPoint(jointPointTemp + jointDirTemp.normalized * 0.2f);
            }
        }
        else
        {
            tongueTarget = null;
        }
    }

    void DrawJointLine()
    {
        // The line shows only while something is held; it runs from the tongue transform to the
        // render helper.
        if (tongueTarget != null && tongueRenderTarget != null)
        {
            lineRenderer.enabled = true;
            lineRenderer.SetPosition(0, tongueTf.transform.position);
            lineRenderer.SetPosition(1, tongueRenderTarget.transform.position);
        }
        else
        {
            lineRenderer.enabled = false;
        }
    }

    /// <summary>
    /// transparent
    /// </summary>

    public void SetMaterialColor(Color color)
    {
        targetRender.material.color = color;
    }

    public void SetMaterialShader(Color color, bool transparent)
    {
        // On the lowest performance setting the diffuse shader is used even when transparency is
        // asked for; the colour is applied either way.
        if (transparent && !PerformanceUtil.IsWorstConfigure)
        {
            targetRender.material.shader = transparentShader;
        }
        else
        {
            targetRender.material.shader = diffuseShader;
        }
        targetRender.material.color = color;
    }

    #region Data

    private SimulatorRunningData runningData;
    private void UpdateRunningData()
    {
        // Skipped while loading or before runningData exists. A frame that is grounded after an
        // ungrounded frame counts as a landing and is checked for jump-overs.
        if (GameInstance.Instance().IsLoading)
        {
            return;
        }

        if (runningData == null)
        {
            return;
        }

        if (grounded)
        {
            if (lastFrameGroundedGO == null)
            {
                CheckJumpOver();
            }
        }

        runningData.Update(this);
    }

    void CheckJumpOver()
    {
        if (lastGroundedGO == null)
        {
            return;
        }

        // No jump-over scoring while ragdolled or blending back, since those landings are not
        // jumps.
        if (isRagdoll || !IsSmoothRagdollToAnimationOver)
        {
            return;
        }

        // Only jumps whose peak rose more than 1 above take-off, or whose landing differs from
        // take-off by more than 2, are checked. Example: take-off y 0, peak 1.5, landing 0.5 gives
        // topY 1.5, bottomY 0 and a 1.5-unit downward cast.
        Vector3 stPot = runningData.LastGroundedPot;
        Vector3 endPot = transform.position;

        float topY = stPot.y + runningData.ToLastGroundedPoint_MaxHeight;
        float bottomY = Mathf.Min(stPot.y, endPot.y);

        float disH = topY - bottomY;

        if (runningData.ToLastGroundedPoint_MaxHeight > 1 || Mathf.Abs(endPot.y - stPot.y) > 2)
        {
            stPot.y = topY;
            endPot.y = topY;
            int ignoredLayers = (1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("MUI"));
            int mask_temp = ~ ignoredLayers;
            
            // A capsule of radius 0.65 spans take-off to landing at peak height and sweeps down to
            // the lower end, covering everything under the jump arc.
            RaycastHit[] infs = Physics.CapsuleCastAll(stPot, endPot, 0.65f, Vector3.down, disH, mask_temp);

            Rigidbody rigi;
            for (int i = 0; i < infs.Length; i++)
            {
                rigi = infs[i].rigidbody;
                if (rigi != null && !rigi.isKinematic)
                {
                    // lastGroundedGO is already the landing object here, so it and any body
                    // sharing its name are skipped. Every other hit scores separately.
                    if (lastGroundedGO.name == rigi.name)
                    {
                        continue;
                    }
                    // Root_M hits are ragdoll roots; they are scored by object type, and other
                    // types score nothing.
                    if (rigi.name == "Root_M")
                    {
                        MainInteractObjectType mit = InteractHandlerMananger.GetObjectType(rigi.transform);
                        switch (mit)
                        {
                            case MainInteractObjectType.PEOPLE: HandleScore_JumpOver("People"); break;
                            case MainInteractObjectType.ENEMY: HandleScore_JumpOver("Enemy"); break;
                            case MainInteractObjectType.FIGHTBULL: HandleScore_JumpOver("FightBull"); break;
                        }

                    }
                    else
                    {
                        HandleScore_JumpOver(infs[i].collider.name);
                    }
                }
            }

            if (SimulatorWorldController.playerSetting.debugTest)
            {
                RenderVolume(stPot, endPot, 0.65f, Vector3.down, disH);
            }
        }
    }

    void DrawLastGroundedLine()
    {
        Debug.DrawLine(runningData.LastGroundedPot, transform.position, Color.red);
    }

    public void RenderVolume(Vector3 p1, Vector3 p2, float radius, Vector3 dir, float distance)
    {
        // A debug cube is made once with its collider removed. It is 2r wide, the p1–p2 distance
        // plus 2r long, and the sweep distance plus 2r deep. It is centred halfway along the sweep
        // with its forward along dir and up along p2 − p1.
        if (!shape)
        {
            shape = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;
            Destroy(shape.collider);
            shape.renderer.material = mat;
        }
        Vector3 ss;
        float s = 2 * radius;
        ss.x = s;
        ss.y = Vector3.Distance(p2, p1) + s;
        ss.z = distance + s;
        shape.localScale = ss;
        shape.position = (p1 + p2 + dir.normalized * distance) / 2;
        shape.rotation = Quaternion.LookRotation(dir, p2 - p1);
        shape.renderer.enabled = true;
    }

    #endregion

    public Material mat;
    private Transform shape;

    #region Climb

    private void CheckCollisionEnter_Ladder(Collision col)
    {
        if (col.collider.name == "LadderBox")
        {
            // The collision is named LadderBox, but BullPlayer decides whether it starts ladder
            // climbing; leaving the box always informs the player.
            if (player.CheckEnterClimbLadderBox(col.collider))
            {
                player._onClimbLadder();
            }
            Debug.Log("check collision ladder");
        }
    }

    private void CheckCollsionExit_Ladder(Collision col)
    {
        if (col.collider.name == "LadderBox")
        {
            player.ExitClimbLadderBox();
        }
    }

    private void UpdateClimbLadderForce()
    {
        if (player == null)
        {
            return;
        }

        if (player.IsClimbLaddering)
        {
            // y, vertical
            float curV = rigidbody.velocity.y;
            // Each step sets vertical speed to exactly 2 × yFactor, so full stick climbs at 2
            // units/s and a released stick holds position.
            float targetV = climbLadderVelocity * yFactor;
            Vector3 forceV = new Vector3(0, (targetV - curV), 0);
            rigidbody.AddForce(forceV, ForceMode.VelocityChange);

            // xz, horizontal
            Vector3 horizontalVc = inputVector;
            // The forward input's magnitude is clamped to 0.1–1 regardless of sign, so the bull
            // always presses toward the ladder, at walkSpeed × 0.2 = 1.6 target speed scaled by
            // inAirControl.
            horizontalVc.z = Mathf.Clamp(Mathf.Abs(horizontalVc.z), 0.1f, 1);
            Vector3 velocityChange = CalculateVelocityChangeXZ(horizontalVc, walkSpeed * 0.2f) * inAirControl;
            rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);

        }
    }

    private void OnClimbLadderJump()
    {
        // Adds jump speed on the ladder without any ground test.
        rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y + CalculateJumpVerticalSpeed(), rigidbody.velocity.z);
        player._OnJump();
    }

    private float climbLadderVelocity = 2;

    #endregion

    #region Attack and equipment

    #region Common attack

    public float attackDst = 2;
    /// <summary>
    /// Push strength passed to the interaction manager for swing attacks; Damage supplies the
    /// damage value.
    /// </summary>
    float strength = 1;
    public float damage = 50;
    public float feildAngle = 120;

    public float Damage
    {
        get
        {
            // Each read replaces the field with the attack value for the current role level, so an
            // inspector value for damage matters only until the first read.
            this.damage = BullPlayerData.GetData(GameData.Instance().depotData.dataRole.lv).m_ATK;
            return damage;
        }
    }
    /// <summary>
    /// check in valiadate attack rangle of the target
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    private bool CheckInValidateAttackRange(Transform target)
    {
        // Writes the shared selfPot, targetPot, selfDir and toTargetDir fields; the Attack_
        // helpers later read toTargetDir as the push direction. The check measures from
        // RagdollCenter even when the bull is upright.
        selfPot = RagdollCenter;
        targetPot = target.collider.ClosestPointOnBounds(selfPot);

        selfDir = transform.forward;
        toTargetDir = targetPot - selfPot;

        return M3DUtil.IsInValidateAttackRange(selfPot, targetPot, attackDst, selfDir, toTargetDir, feildAngle);
    }

    private List<GameObject> onceAttackObjects = new List<GameObject>();

    public void AttackObject()
    {
        // The list is cleared before and after the sweep, so the per-swing list passed to
        // AttackComplexObject covers exactly one swing. Each collider within attackDst that passes
        // the range test goes to the interaction manager.
        onceAttackObjects.Clear();

        Collider[] hittedCollider = Physics.OverlapSphere(RagdollCenter, attackDst);
        for (int i = 0; i < hittedCollider.Length; i++)
        {
            // object valibate in the angle feild ().
            Transform target = hittedCollider[i].transform;
            bool isInValibateRange = CheckInValidateAttackRange(target);
            if (!isInValibateRange)
            {
                continue;
            }

            SimulatorWorldController.instance.IHM.Attack(this, transform, target, strength, Damage);
        }

        onceAttackObjects.Clear();
    }

    void Attack_People(Transform target, float strength, float damage)
    {
        // Score, achievement and task progress follow only when the manager returns a hit object.
        GameObject result = sWC.IHM.AttackComplexObject("People", transform, target, toTargetDir, strength, damage, AttackEffect.KNOCK_DOWN, onceAttackObjects);
        if (result != null)
        {
            HandleScore_Attack(result.name);
            GameInstance.Instance().AchMgr.CheckNewUnlock(19);
            GameInstance.Instance().TaskMgr.challengeTaskMgr.CheckTaskProgress(2);
        }
    }

    void Attack_Enemy(Transform target, float strength, float damage)
    {
        GameObject result = sWC.IHM.AttackComplexObject("Enemy", transform, target, toTargetDir, strength, damage, AttackEffect.KNOCK_DOWN, onceAttackObjects);
        if (result != null)
        {
            HandleScore_Attack(result.name);
        }
    }

    void Attack_FightBull(Transform target, float strength, float damage)
    {
        GameObject result = sWC.IHM.AttackComplexObject("FightBull", transform, target, toTargetDir, strength, damage, AttackEffect.KNOCK_DOWN, onceAttackObjects);
        if (result != null)
        {
            HandleScore_Attack(result.name);
        }
    }

    void Attack_Car(Transform target, float strength, float damage)
    {
        // Only non-kinematic cars are pushed; the attack scores either way.
        if (!target.rigidbody.isKinematic)
        {
            sWC.IHM.AttackBomb(target, toTargetDir, strength);
        }
        HandleScore_Attack(target.name);
    }

    void Attack_GasBucket(Transform target, float strength, float damage)
    {
        sWC.IHM.AttackBomb(target, toTargetDir, strength);

        HandleScore_Attack("gas_bucket");
    }

    void Attack_Bomb(Transform target, float strength, float damage)
    {
        sWC.IHM.AttackBomb(target, toTargetDir, strength);
        HandleScore_Attack(target.name);
    }

    void Attack_Other(Transform target, float strength, float damage)
    {
        // Inside a bowling machine, hitting the bowling ball shoots it along the bull's forward
        // with the bull's velocity instead of a plain push.
        if ("_bowling_ball" == target.name && BowlingC != null)
        {
            BowlingC.Shot(transform.forward, transform.rigidbody.velocity);
        }
        else
        {
            sWC.IHM.AttackSimpleObject(target, toTargetDir, strength);
        }

        HandleScore_Attack(target.name);

        if (target.tag != "NotPlaySound")
        {
            SoundManager.Instance().PlaySound3D(105, target.position, 1);
        }
    }

    public override void AttackObject(MainInteractObjectType objectType, Transform target, float strength, float damage)
    {
        // BULL does nothing, and types not listed fall through without effect.
        switch (objectType)
        {
            case MainInteractObjectType.PEOPLE: Attack_People(target, strength, damage); break;
            case MainInteractObjectType.ENEMY: Attack_Enemy(target, strength, damage); break;
            case MainInteractObjectType.BULL: break;
            case MainInteractObjectType.FIGHTBULL: Attack_FightBull(target, strength, damage); break;
            case MainInteractObjectType.CAR: Attack_Car(target, strength, damage); break;
            case MainInteractObjectType.GASBUCKET: Attack_GasBucket(target, strength, damage); break;
            case MainInteractObjectType.BOMB: Attack_Bomb(target, strength, damage); break;
            case MainInteractObjectType.OTHER: Attack_Other(target, strength, damage); break;
        }
    }

    public override void OnAttacked(Transform source, Vector3 dir, float strength, float damage, AttackEffect attackEffect)
    {
        // Damage lowers HP; in tutorial levels HP never drops below 10%. KNOCK_DOWN with strength
        // 2 gives a 2 × 0.5 × 50 = 50 units/s push, and BOMB_UP hands dir × strength to OnBombed.
        dir.Normalize();
        if (damage > 0.0f)
        {
            GameData.Instance().gRunningData.ReduceHp(damage);
            if (GameInstance.Instance().IsTutorialLv() && GameData.Instance().gRunningData.hpPercent < 0.1f)
            {
                GameData.Instance().gRunningData.hpPercent = 0.1f;
            }
            PlayPanel.Instance().UpdateUI();
        }

        switch (attackEffect)
        {
            case AttackEffect.NONE: break;
            case AttackEffect.KNOCK_DOWN:
                {
                    if (!isRagdoll)
                    {
                        _OpenRagdoll();
                    }
                    AddBigForceOnRagoll(dir * strength * 0.5f);
                    break;
                }
            case AttackEffect.BOMB_UP:
                {
                    OnBombed(dir * strength);
                    GameInstance.Instance().AchMgr.CheckNewUnlock(14);
                    SimulatorWorldController.instance.IHM.OnInteract(source.name, InteractAction.BOMB_BLAST);
                    break;
                }
        }

        M3DUtil.AddEffect_World(this.gameObject, ResourceMgr.Instance().attackEffect_Prefab, ActualCenter);

        if (damage > 0)
        {

            // The popup shows damage truncated to an integer, so 12.9 displays as 12.
            ShowNumEffect_Damage((int)(damage), 0);
        }

        SoundManager.Instance().PlaySound3D(105, ActualCenter, 1);
    }

    public void OnDie()
    {
        // Repeat calls while dead are ignored. Since IsCanRagdollOver refuses while dead, the
        // ragdoll lasts until OnRevive's unguarded close.
        if (IsDied())
        {
            return;
        }

        player.OnDie();
        OpenRagdoll();
        GameInstance.Instance().AchMgr.CheckNewUnlock(4);

        SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(19);
        SoundManager.Instance().PlaySound3D(101, ActualCenter, 1);
    }

    public void OnDied()
    {
        sWC.OnBullDied();
    }

    public bool IsDied()
    {
        return player.IsState(BullPlayer.g_Die_State);
    }

    public void OnRevive()
    {
        CloseRagdoll();
    }


    void DrawDebug()
    {
        if (tongueTarget != null)
        {
            Debug.DrawLine(tongueTf.transform.position, tongueTarget.transform.position + tongueTargetLocPot, Color.red);
        }

    }

    void UpdateDebugText()
    {
        // Refreshed every frame from the player's state string.
        textMesh.text = player.GetCurStateString();
    }

    #region weapons

    /// <summary>
    /// Each weapon controller is created once on first equip and kept; weapController points at the
    /// one currently equipped.
    /// </summary>
    private BasketballEjector basketballEjector;
    private BowlingController bowlingC;
    private WeaponController weapController;
    private AtomicTankController AK;
    private MissileEjector mE;
    private ChargeEquipController cEC;
    private MKBController mKBC;
    private CatapultController catapultC;
    private BigClampController bigClampC;
    private BeerShellEjector bSE;
    #endregion

    private Vector3 selfPot;
    private Vector3 targetPot;
    private Vector3 selfDir;
    private Vector3 toTargetDir;

    #region Basketball
    public void EjectorBasketBall()
    {
        // Shooting is refused while ragdolled; a shot puts the player in attack state.
        if (!isRagdoll)
        {
            basketballEjector.Shot(this);
            player.ChangeBaseState(BullPlayer.g_Attack_State);
        }
    }

    public void EquipBaskeballEjector(BasketballEjector basketballEjector)
    {
        this.basketballEjector = basketballEjector;
        // Parented to the ragdoll root so it follows the body in both modes, with a fixed local
        // pose.
        basketballEjector.transform.parent = RagdollRigidbody.transform;
        basketballEjector.transform.localPosition = new Vector3(-0.6629859f, 0.03629578f, -0.01082259f);
        basketballEjector.transform.localRotation = Quaternion.Euler(355.2529f, 272.6265f, 177.0636f);
    }

    public void UnEquipBasketballEjector()
    {
        this.basketballEjector = null;
    }

    public bool IsEquipBasketballEjector()
    {
        return basketballEjector != null;
    }

    #endregion

    #region Curling

    public BowlingController BowlingC
    {
        get { return bowlingC; }
    }

    public void EnterBowlingMachine(BowlingController bowlingC)
    {
        this.bowlingC = bowlingC;
    }

    public void ExitBowlingMachine()
    {
        this.bowlingC = null;
    }

    #endregion

    #region weapon
    public void Init_EquipWeapon()
    {
        DebuggerUtil.Log(" init equip weapon");
        int weaponId = GameData.Instance().depotData.equipedWeaponId;
        // Equips the saved weapon only when its id is valid and the backpack has a matching
        // weapon.
        if (Weapon.IsValidateWeaponId(weaponId))
        {
            Weapon weapon = GameInstance.Instance().BackpackMgr.GetWeaponById(weaponId);
            if (weapon != null)
            {
                EquipWeapon(weapon.Type);
            }
        }
    }

    public void EquipWeapon(WeaponType type)
    {
        // Types not listed equip nothing, and the current weapon stays.
        switch (type)
        {
            case WeaponType.MBK: EquipMBK(); break;
            case WeaponType.BEER_SHELL_EJECTOR: EquipBSE(); break;
            case WeaponType.BIG_CLAMP: EquipBigClamp(); break;
            case WeaponType.CHARGE: EquipCharge(); break;
            case WeaponType.CATAPULT: EquipCatapult(); break;
            case WeaponType.MISSILE_EJECTOR: EquipME(); break;
            case WeaponType.ATOMICTANK: EquipAK(); break;
        }
    }

    void UnEquip_Old()
    {
        // Releases the current weapon from the bull but keeps its cached instance for later
        // re-equipping.
        if (weapController != null)
        {
            weapController.UnEquip(this.gameObject);
            weapController = null;
        }
    }

    public void EquipAK()
    {
        // Every Equip method follows this pattern: unequip the current weapon, create the prefab
        // instance on first use, equip it and record it. Re-equipping the same type unequips and
        // re-equips the same instance.
        UnEquip_Old();
        if (AK == null)
        {
            GameObject go = GameObject.Instantiate(GameInstance.Instance().AtomicTank_Prefab) as GameObject;
            AK = go.GetComponent<AtomicTankController>();
        }
        AK.Equip(this.gameObject);

        weapController = AK;
    }

    public void EquipME()
    {
        UnEquip_Old();
        if (mE == null)
        {
            GameObject go = GameObject.Instantiate(GameInstance.Instance().MissileEjector_Prefab) as GameObject;
            mE = go.GetComponent<MissileEjector>();
        }

        mE.Equip(this.gameObject);

        weapController = mE;
    }

    public void EquipCharge()
    {
        UnEquip_Old();
        if (cEC == null)
        {
            GameObject go = GameObject.Instantiate(GameInstance.Instance().ChargeEquip_Prefab) as GameObject;
            cEC = go.GetComponent<ChargeEquipController>();
        }

        cEC.Equip(this.gameObject);

        weapController = cEC;
    }

    public void EquipMBK()
    {
        UnEquip_Old();
        if (mKBC == null)
        {
            GameObject go = GameObject.Instantiate(GameInstance.Instance().MKB_Prefab) as GameObject;
            mKBC = go.GetComponent<MKBController>();
        }

        mKBC.Equip(this.gameObject);

        weapController = mKBC;
    }

    public void EquipCatapult()
    {
        UnEquip_Old();
        if (catapultC == null)
        {
            GameObject go = GameObject.Instantiate(GameInstance.Instance().Catapult_Prefab) as GameObject;
            catapultC = go.GetComponent<CatapultController>();
        }

        catapultC.Equip(this.gameObject);

        weapController = catapultC;
    }

    public void EquipBigClamp()
    {
        UnEquip_Old();
        if (bigClampC == null)
        {
            GameObject go = GameObject.Instantiate(GameInstance.Instance().BigClamp_Prefab) as GameObject;
            bigClampC = go.GetComponent<BigClampController>();
        }
        bigClampC.Equip(this.gameObject);
        weapController = bigClampC;
    }

    public void EquipBSE()
    {
        UnEquip_Old();
        if (bSE == null)
        {
            GameObject go = GameObject.Instantiate(GameInstance.Instance().BeerShellEjector_Prefab) as GameObject;
            bSE = go.GetComponent<BeerShellEjector>();
        }

        bSE.Equip(this.gameObject);

        weapController = bSE;
    }

    public void WeapAttack()
    {
        // A bullet is consumed only when the weapon reports that the attack fired.
        if (weapController != null && weapController.Attack(this.gameObject, null))
        {
            UseBullet();
        }
    }

    public bool CanOnWeaponAttack()
    {
        return !player.IsRagdollState && !player.IsDieState && !GameData.Instance().gRunningData.gameOver;
    }

    public void OnWeapAttack()
    {
        if (!CanOnWeaponAttack())
        {
            return;
        }

        if (weapController != null)
        {
            // An empty weapon opens the depot and reload tutorial for it instead of firing.
            if (!CheckBulletEnough())
            {
                return;
            }

            // The charge weapon uses a bullet only when entering collide state succeeds. The
            // catapult fires at once. Other weapons start the weapon attack animation, so their
            // bullet use waits for WeapAttack.
            if (weapController == cEC)
            {
                if (player._OnCollide())
                {
                    UseBullet();

                    SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(25);
                }
            }
            else if (weapController == catapultC)
            {
                WeapAttack();
            } else
            {
                player.OnAttack(AttackAction.ATTACK_USE_WEAPON);
            }
        }
    }

    public void UseBullet()
    {
        // The count is decremented without a floor; CheckBulletEnough guards the paths that fire.
        GameData.Instance().depotData.GetCurEquipedWeaponData().bullet--;
        PlayPanel.Instance().UpdateUI();

        SoundManager.Instance().PlaySound3D(111, ActualCenter, 1);
    }

    private bool CheckBulletEnough()
    {
        if (GameData.Instance().depotData.GetCurEquipedWeaponData().bullet > 0)
        {
            return true;
        }

        int weaponId = GameData.Instance().depotData.equipedWeaponId;
        GameInstance.Instance().OnDepotShow(weaponId);
        GameInstance.Instance().Tutorial_ReloadWeapon(weaponId);
        return false;
    }
    #endregion

    #endregion

    #endregion

    #region Init
    public void _Reset()
    {
        // Closes ragdoll without checks and restores the stored position and rotation; scale is
        // not restored. runningData restarts from the new pose.
        CloseRagdoll();

        transform.position = initPot;
        transform.rotation = Quaternion.identity;
        transform.rotation = Quaternion.Euler(initRotate);

        runningData.Init(this);
    }


    void Init()
    {
        // Base references first, because the weapon, task and cooldown setup that follows may use
        // them.
        Init_Base();
        Init_EquipWeapon();
        Init_Task();
        Init_CoolDown();
    }
    void Init_Base()
    {
        ragdollController = GetComponentInChildren<RagdollController>();
        headSC = headSimulator.GetComponent<HeadSimulatorController>();
        headSC.BPC = this;

        capsule = GetComponent<CapsuleCollider>();
        // Rotation is frozen, so only code turns the capsule.
        rigidbody.freezeRotation = true;
        rigidbody.useGravity = true;

        GlideEffectGO.SetActiveRecursively(false);
        smokeEffectPS.enableEmission = false;
        textMesh = this.gameObject.GetComponentInChildren<TextMesh>();
        lineRenderer = gameObject.GetComponent<LineRenderer>();

        runningData = new SimulatorRunningData();

        transparentShader = targetRender.material.shader;
        diffuseShader = Shader.Find("Diffuse");

        tongueRenderTarget = new GameObject("tongueRenderTarget");

        projectorDelVec = projectorTf.position - projectorPotTf.position;
        projectorDelVec.x = 0;
        projectorDelVec.z = 0;

        initPot = transform.position;
    }

    /// <summary>
    /// Sets the local pose and stores it as the reset pose; _Reset writes initPot back as a world
    /// position.
    /// </summary>
    public void ApplyLvPosition(Vector3 position, Vector3 scale, Vector3 rotate)
    {
        transform.localPosition = position;
        transform.localScale = scale;
        transform.localRotation = Quaternion.Euler(rotate);

        initPot = position;
        initScale = scale;
        initRotate = rotate;
    }

    public void ApplyEndlessPosition(Vector3 position, Vector3 scale, Vector3 rotate)
    {
        // Unlike ApplyLvPosition, the reset pose stays as it was, so _Reset returns to the earlier
        // stored pose.
        transform.localPosition = position;
        transform.localScale = scale;
        transform.localRotation = Quaternion.Euler(rotate);
    }
    #endregion

    #region Hungry IO

    public ParticleEmitter recoverEffect;
    public Texture hpTex;
    public Texture hungerTex;

    public void EatFood(FoodController fC)
    {
        // Food values are percentages: addHp 20 becomes 0.2. The HP popup shows at once and the
        // hunger popup 0.6 s later, or at once if no HP was added.
        float addHpPercent = fC.addHp / 100f;
        float addHungerPercent = fC.addHunger / 100f;
        AddHpAndHunger_ByPercent(addHpPercent, addHungerPercent);

        int delayCount = 0;
        if (addHpPercent > 0)
        {
            ShowNumEffect_Hp(addHpPercent, delayCount * 0.6f);
            delayCount++;
        }
        if (addHungerPercent > 0)
        {
            ShowNumEffect_Hunger(addHungerPercent, delayCount * 0.6f);
        }

        SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(21);
        SoundManager.Instance().PlaySound3D(107, ActualCenter, 1);
    }

    public void AddHpAndHunger_ByPercent(float addHp, float addHunger)
    {
        // Applies both gains, refreshes the UI and starts a coroutine: HP particles at once and
        // hunger particles 0.5 s later, each only if its gain is positive.
        SoundManager.Instance().PlaySound2D(19);

        GameData.Instance().gRunningData.AddHp_ByPercent(addHp);
        GameData.Instance().gRunningData.AddHunger_ByPercent(addHunger);

        PlayPanel.Instance().UpdateUI();

        StartCoroutine(RecoverEffect(addHp, addHunger));
    }

    IEnumerator RecoverEffect(float addHp, float addHunger)
    {
        if (addHp > 0)
        {
            HPEffect(20);
        }
        yield return new WaitForSeconds(0.5f);
        if (addHunger > 0)
        {
            HungerEffect(20);
        }
    }

    private void HPEffect(int num)
    {
        if (PerformanceUtil.IsWorstConfigure)
        {
            return;
        }
        recoverEffect.renderer.material.SetTexture("_MainTex", hpTex);
        recoverEffect.Emit(num);
    }
    private void HungerEffect(int num)
    {
        // The food-over notice is sent before the performance check, so it happens on low-end
        // settings too, where particles are skipped.
        GameInstance.Instance().OnEatFoodOver();
        if (PerformanceUtil.IsWorstConfigure)
        {
            return;
        }
        recoverEffect.renderer.material.SetTexture("_MainTex", hungerTex);
        recoverEffect.Emit(num);
    }

    public void OnFood()
    {
        if (IsDied())
        {
            return;
        }

        // Uses a stored hamburger and logs a Platform event chosen by scene state; with none left
        // it opens the food shop instead.
        if (GameData.Instance().permanentData.hamburger > 0)
        {
            GameData.Instance().permanentData.hamburger--;
            PlayPanel.Instance().UpdateUI_Btn();

            float addHpPercent = GameData.HAMBURGER_ADD_HP / 100f;
            float addHungerPercent = GameData.HAMBURGER_ADD_HUNGER / 100f;
            AddHpAndHunger_ByPercent(addHpPercent, addHungerPercent);

            int delayCount = 0;
            if (addHpPercent > 0)
            {
                ShowNumEffect_Hp(addHpPercent, delayCount * 0.6f);
                delayCount++;
            }
            if (addHungerPercent > 0)
            {
                ShowNumEffect_Hunger(addHungerPercent, delayCount * 0.6f);
            }

            int lastPlayDiaryId = GameData.Instance().depotData.lastPlayDiaryId;
            if (GameState.Instance().M_SceneState == SceneState.ENDLESS)
            {
                Platform.FlurryLogEvent(Platform.SHOP_HAMBURGUSEINENDLESS, lastPlayDiaryId);
            }
            else if (GameState.Instance().M_SceneState == SceneState.STORY)
            {
                Platform.FlurryLogEvent(Platform.SHOP_HAMBURGUSEINLV, lastPlayDiaryId);
            }
        }
        else
        {
            sWC.OnShop_Food();
        }
    }

    #endregion

    #region Reward

    public void Reward(MTask task, float delayTime)
    {
        // Applies the task reward after delayTime seconds through a coroutine on this component.
        StartCoroutine(RewardDelay(task, delayTime));
    }

    IEnumerator RewardDelay(MTask task, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        RewardDelay(task);
    }

    private void RewardDelay(MTask task)
    {
        float addHp = task.AddHP / 100f;
        float addHunger = task.AddHunger / 100f;
        AddHpAndHunger_ByPercent(addHp, addHunger);

        PlayPanel.Instance().UpdateUI();


        // The coin animation is given twice the coin count while the actual coin total grows by
        // addCoin. Popups are staggered: coin at 0 s, HP at 0.6 s, hunger at 1.2 s (0.6 s if no
        // HP).
        int addCoin = task.AddCoin;

        DBData dbData = DynamicBonusEffect.Instance().pool_DBData.Obtain();
        dbData.num = addCoin * 2;
        dbData.startPot = UICamera.mainCamera.transform.position;
        dbData.endPot = MainPanelManager.Instance().GetDynamicEffectEndPot(DynamicEffectType.COIN);
        dbData.startScale = Vector3.one;
        dbData.endScale = Vector3.one;
        dbData.type = DynamicEffectType.COIN;

        DynamicBonusEffect.Instance().StartAnimation(dbData);
        GameData.Instance().permanentData.AddCoinNum(addCoin);

        SoundManager.Instance().PlaySound2D(5);

        PlayPanel.Instance().cTaskPanelMgr.StartMove_Hide();

        ShowNumEffect_Coin(addCoin, 0);
        int delayCount = 1;
        if (addHp > 0)
        {
            ShowNumEffect_Hp(addHp, delayCount * 0.6f);
            delayCount++;
        }
        if (addHunger > 0)
        {
            ShowNumEffect_Hunger(addHunger, delayCount * 0.6f);
        }
    }

    public void AddCoin(int coin, float effectDelayTime)
    {
        // Same coin animation as a task reward, with the popup delayed by effectDelayTime.
        DBData dbData = DynamicBonusEffect.Instance().pool_DBData.Obtain();
        dbData.num = coin * 2;
        dbData.startPot = UICamera.mainCamera.transform.position;
        dbData.endPot = MainPanelManager.Instance().GetDynamicEffectEndPot(DynamicEffectType.COIN);
        dbData.startScale = Vector3.one;
        dbData.endScale = Vector3.one;
        dbData.type = DynamicEffectType.COIN;

        DynamicBonusEffect.Instance().StartAnimation(dbData);
        GameData.Instance().permanentData.AddCoinNum(coin);

        SoundManager.Instance().PlaySound2D(5);

        ShowNumEffect_Coin(coin, effectDelayTime);
    }
    #endregion

    #region Attacked Number Show

    void ShowNumEffect_Damage(int num, float delayTime)
    {
        PlayNumEffectManager eMgr = SimulatorWorldController.instance.InfPanelManager.playNumEffectMgr;
        // The item index selects the popup style in PlayNumEffectManager; each popup appears at
        // the bull's centre mapped into UI space.
        int itemIndex = 1;
        eMgr.ShowEffect(itemIndex, num, CenterWorldPot_OnUI, delayTime);
    }

    void ShowNumEffect_Coin(int num, float delayTime)
    {
        PlayNumEffectManager eMgr = SimulatorWorldController.instance.InfPanelManager.playNumEffectMgr;
        int itemIndex = 2;
        eMgr.ShowEffect(itemIndex, num, CenterWorldPot_OnUI, delayTime);
    }

    void ShowNumEffect_Hp(float hp, float delayTime)
    {
        PlayNumEffectManager eMgr = SimulatorWorldController.instance.InfPanelManager.playNumEffectMgr;
        // Percent gains are converted to absolute amounts through gRunningData, then truncated for
        // display.
        int num = (int)GameData.Instance().gRunningData.GetHp_ByPercent(hp);
        int itemIndex = 3;
        eMgr.ShowEffect(itemIndex, num, CenterWorldPot_OnUI, delayTime);
    }

    void ShowNumEffect_Hunger(float hunger, float delayTime)
    {
        PlayNumEffectManager eMgr = SimulatorWorldController.instance.InfPanelManager.playNumEffectMgr;
        int num = (int)GameData.Instance().gRunningData.GetHunger_ByPercent(hunger);
        int itemIndex = 4;
        eMgr.ShowEffect(itemIndex, num, CenterWorldPot_OnUI, delayTime);
    }

    Vector3 CenterWorldPot_OnUI
    {
        get
        {
            // Projects ActualCenter to screen coordinates with the main camera, then back into the
            // UI camera's world so UI popups sit over the bull.
            Vector3 screenPot = Camera.mainCamera.WorldToScreenPoint(ActualCenter);
            return UICamera.mainCamera.ScreenToWorldPoint(screenPot);
        }
    }
    #endregion

    #region Fastest run or faset jump

    void Init_Task()
    {
        // Each timer is created and subscribed only once, so repeated Init calls reset the timers
        // without adding duplicate handlers.
        if (fastestRunTimer == null)
        {
            fastestRunTimer = new MTime(1);
            fastestRunTimer.OnTime += OnTime_FastestRun;
        }
        fastestRunTimer.Init();

        if (inAirTimer == null)
        {
            inAirTimer = new MTime(1);
            inAirTimer.OnTime += OnTime_InAirTask;
        }
        inAirTimer.Init();
    }

    void Update_Task()
    {
        // Only two challenge tasks are tracked here: id 0 uses the run timer and id 11 the air
        // timer; each timer's handler reports progress for the same id.
        MTask cTask = GameInstance.Instance().TaskMgr.challengeTaskMgr.CurTask;
        if (cTask == null)
        {
            return;
        }
        int id = cTask.m_Id;
        if (id == 0)
        {
            CheckRunTask();
        }
        else if (id == 11)
        {
            CheckInAir();
        }
    }

    private MTime fastestRunTimer;

    void CheckRunTask()
    {
        // Needs yFactor above 0.7 (raw stick about 0.837) and planar speed above √(0.7 × 14²) ≈
        // 11.7. Losing either while the timer runs resets the task's progress.
        if (yFactor > 0.7f)
        {
            if (player.Speed_PlaneXZ.sqrMagnitude > runSpeed * runSpeed * 0.7f)
            {
                if (!fastestRunTimer.Active)
                {
                    fastestRunTimer.Restart();
                }
                fastestRunTimer.Update();
            }
            else
            {
                if (fastestRunTimer.Active)
                {
                    GameInstance.Instance().TaskMgr.challengeTaskMgr.CurTask.Init();
                    PlayPanel.Instance().UpdateUI_Task();
                }
                fastestRunTimer.Pause();
            }
        }
        else
        {
            if (fastestRunTimer.Active)
            {
                GameInstance.Instance().TaskMgr.challengeTaskMgr.CurTask.Init();
                PlayPanel.Instance().UpdateUI_Task();
            }
            fastestRunTimer.Pause();
        }
    }

    void OnTime_FastestRun()
    {
        GameInstance.Instance().TaskMgr.challengeTaskMgr.CheckTaskProgress(0);

        PlayPanel.Instance().UpdateUI_Task();
    }

    private MTime inAirTimer;

    void CheckInAir()
    {
        // The timer advances only while the ground rays miss; touching down mid-run resets the
        // task's progress.
        if (unGround)
        {
            if (!inAirTimer.Active)
            {
                inAirTimer.Restart();
            }
            inAirTimer.Update();
        }
        else
        {
            if (inAirTimer.Active)
            {
                GameInstance.Instance().TaskMgr.challengeTaskMgr.CurTask.Init();
                PlayPanel.Instance().UpdateUI_Task();
            }
            inAirTimer.Pause();
        }
    }

    void OnTime_InAirTask()
    {
        GameInstance.Instance().TaskMgr.challengeTaskMgr.CheckTaskProgress(11);

        PlayPanel.Instance().UpdateUI_Task();
    }
    #endregion

    #region appearance
    public Transform decorate_0_0;
    public Transform decorate_0_1;
    public Transform decorate_1_0;
    public Transform decorate_1_1;
    public Texture bullTex1;
    public Texture bullTex2;

    public void Init_Appearance()
    {
        // Bull ids 0, 1 and 2 choose decoration sets and body textures; other ids leave the
        // appearance unchanged.
        int type = GameData.Instance().depotData.lastSelectedBullId;
        if (type == 0)
        {
            decorate_0_0.gameObject.SetActiveRecursively(false);
            decorate_0_1.gameObject.SetActiveRecursively(false);
            decorate_1_0.gameObject.SetActiveRecursively(false);
            decorate_1_1.gameObject.SetActiveRecursively(false);
        }
        else if (type == 1)
        {
            decorate_0_0.gameObject.SetActiveRecursively(true);
            decorate_0_1.gameObject.SetActiveRecursively(true);
            decorate_1_0.gameObject.SetActiveRecursively(false);
            decorate_1_1.gameObject.SetActiveRecursively(false);
            targetRender.material.SetTexture("_MainTex", ResourceMgr.Instance().bullTex1);
        }
        else if (type == 2)
        {
            decorate_0_0.gameObject.SetActiveRecursively(false);
            decorate_0_1.gameObject.SetActiveRecursively(false);
            decorate_1_0.gameObject.SetActiveRecursively(true);
            decorate_1_1.gameObject.SetActiveRecursively(true);
            targetRender.material.SetTexture("_MainTex", ResourceMgr.Instance().bullTex2);
        }
    }
    #endregion

    #region Invalidate Position

    private float minValidePotY = -20;

    void CheckInInvalidatePosition()
    {
        // Falling below y −20 resets the bull and reports a reset interaction.
        if (ActualCenter.y < minValidePotY)
        {
            OnResetPosition();
        }
    }

    public void OnResetPosition()
    {
        _Reset();
        sWC.IHM.OnInteract(string.Empty, InteractAction.RESET_POSITION); // 跌落外景.
    }
    #endregion

    #region Attack
    private MTime attackTimer;
    public float attackSpanTime = 2;
    private void InitAttackTimer()
    {
        // The timer is built once with attackSpanTime at that moment, so later changes to the
        // field do not change the cooldown.
        if (attackTimer == null)
        {
            attackTimer = new MTime(attackSpanTime, false);
            attackTimer.OnTime += OnTime_Attack;
        }
        attackTimer.Init();
    }

    void OnTime_Attack()
    {
        // Ends the cooldown and pauses the timer until the next attack restarts it.
        attack_CoolDown_Over = true;
        attackTimer.Pause();
    }

    void AttackTimer_StartCount()
    {
        // Restarting the timer and clearing the flag together begin a cooldown lasting
        // attackSpanTime.
        attackTimer.Restart();
        attack_CoolDown_Over = false;
    }
    #endregion

    #region CoolDown
    private void Init_CoolDown()
    {
        attack_CoolDown_Over = true;
        InitAttackTimer();
    }

    private void Update_CoolDown()
    {
        // Must run every frame, or attack_CoolDown_Over would never become true again.
        attackTimer.Update();
    }

    #endregion
}
