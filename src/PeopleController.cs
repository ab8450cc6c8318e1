/*
 * Drives a person character: it owns a PeopleAI, moves through pMC and finds its ragdoll
 * controller in its children, switching between patrol, scare, escape and return. CheckScare
 * compares the distance to a given point with scareRadius; people with escape points run to one,
 * the others stop and afterwards may walk back. Arrivals come back through pMC.onArriveTargetPot,
 * and the AI's global state decides whether an arrival ends an escape or a return. The ragdoll
 * opens on collisions, grabs and knock-downs and closes after more than five seconds at rest.
 * Additive look-left and look-right layers play over the random idle clips.
 */
using UnityEngine;
using System.Collections.Generic;

public class PeopleController : HumanController {

    /// <summary>
    /// Clips that PlayRandomIdle picks from; with an empty array the idle is never changed there.
    /// </summary>
    public AnimationClip[] idleAnimationClips;
    public float idleAnimationChangeTime = 5.0f;
    private string curIdleAniName = string.Empty;
    /// <summary>
    /// Base distance for CheckScare, multiplied by the caller's factor.
    /// </summary>
    public float scareRadius = 10.0f;
    /// <summary>
    /// When true, a person who is not patrolling walks back after a scare.
    /// </summary>
    public bool isScareBack = true;
    /// <summary>
    /// Escape destinations; with a null or empty array the person stays scared in place instead of
    /// fleeing.
    /// </summary>
    public Transform[] escapeEndPot;
	private PeopleAI people;
    private bool isInited;
    private bool patroling;
    /// <summary>
    /// Reused list that GetEscapeRoute clears and refills on each escape.
    /// </summary>
    private List<Vector3> escapeRoute = new List<Vector3>(); 
    private Vector3 targetPot;

    /// <summary>
    /// Additive look layers set up in InitAnimation and toggled by LookLeft, LookRight and
    /// OverLook.
    /// </summary>
    private AnimationState lookLeftAS;
    private AnimationState lookRightAS;

	/// <summary>
	/// Cross-fades to a random idle clip and remembers its name, which LookLeft and LookRight
	/// check. Random.Range with int bounds excludes the upper bound, so every index is valid.
	/// </summary>
	public void PlayRandomIdle(float fadeTime)
    {
        if (idleAnimationClips.Length == 0) {
            return;
        }

        int index = Random.Range(0, idleAnimationClips.Length);
        curIdleAniName = idleAnimationClips[index].name;

        pAnimation.CrossFade(curIdleAniName, fadeTime);
    }

    /// <summary>
    /// True when at least one escape point is set; this chooses fleeing over standing scared in
    /// CheckScare and always gives a return route in GetBackRoute.
    /// </summary>
    public bool IsEscape() {
        if (escapeEndPot == null) {
            return false;
        }

        if (escapeEndPot.Length == 0) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Creates the AI before Start so Init can call people.Init. isInited stays false until Init
    /// finishes, so OnEnable, which Unity runs before Start, does nothing on the first enable.
    /// </summary>
    void Awake() {
		if (people == null)
		{
			people = new PeopleAI (0,this);
		}
        InitAnimation();
        isInited = false;
    }

	void Start () {
        Init();
	}

    /// <summary>
    /// Called from Start: runs base setup, finds the ragdoll and wires its smooth-close callback,
    /// initializes the AI, then either starts patrolling along patrolRoute or holds the person
    /// still, and finally wires the arrival callback.
    /// </summary>
    public override void Init() {

        base.Init();
        rC = GetComponentInChildren<RagdollController>();
        rC.RagdollSTA.delegate_SmoothRagdollOver = OnCloseRagdollOver;
		
		people.Init ();

        if (IsPatrol())
        {
            patrolRoute_Points = patrolRoute.GetRoute();
            StartPatrol();
        }
        else
        {
            pMC.PauseMove();
        }

        pMC.onArriveTargetPot = ArriveTargetPot;
        isInited = true;
    }

    /// <summary>
    /// On a re-enable after Init, restores what was lost while disabled: a ragdolled person reopens
    /// its ragdoll, and the others re-enter their current AI state.
    /// </summary>
    public void OnEnable() {
        if (isInited)
        {
            if (rC != null && IsRagdoll) {
                rC.OpenRagdoll();
            }
            else
            {
				people.stateMachine.ChangeState(people.stateMachine.CurState);
            }
        }
    }

	/// <summary>
	/// ChangeToAnimation runs before the AI update in each frame.
	/// </summary>
	void Update () {

        ChangeToAnimation();

		if (people != null) {
			people.Update();
		}
	}

	/// <summary>
	/// Resets the ragdoll timer and scares nearby people with factor 1; the scare point is BPC's
	/// ActualPot, not this person's position.
	/// </summary>
	public override void _OnOpenRagdoll (){
        rC.OpenRagdoll();
        ragdollStartTime = 0.0f;

		InteractHandlerMananger.TestPeopleScare(1.0f);
	}
	
	public override void _OnCloseRagdoll (){
        rC.CloseRagdoll(people.aniName.idle, 1.0f);
		Debug.Log(" people close ragdoll ******");
	}
    /// <summary>
    /// Called through the ragdoll's smooth-close callback wired in Init.
    /// </summary>
    private void OnCloseRagdollOver() {
        people.OnCloseRagdollOver();
    }

    public bool Patroling
    {
        get { return patroling; }
    }
    /// <summary>
    /// Does nothing unless IsPatrol; otherwise moves along the cached patrol points with the
    /// route's ping-pong setting as a patrol and puts the AI in the walk state.
    /// </summary>
    public void StartPatrol()
    {
        if (IsPatrol())
        {
            pMC.StartMove(patrolRoute_Points, patrolRoute.pingPong, true, patrolType);
            people.stateMachine.ChangeState(BaseAI.g_WalkState);
            patroling = true;
        }
    }

    /// <summary>
    /// Skipped while IsJointByPlayer is true. Counts time spent ragdolled and not moving, and once
    /// it exceeds 5 seconds calls OnCloseRagdoll. The counter is reset only in _OnOpenRagdoll, so
    /// time from separate stops within one ragdoll adds up.
    /// </summary>
    private void ChangeToAnimation() {

        if (IsJointByPlayer())
        {
            return;
        }

        if (rC.IsRagdoll && IsMoveStop())
        {
            ragdollStartTime += Time.deltaTime;
            if (ragdollStartTime > 5.0f)
            {
                OnCloseRagdoll();
            }
        }
    }

    /// <summary>
    /// Any collision with a GameObject that passes IsNoKimematicRigidbody knocks the person into
    /// ragdoll.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if (M3DUtil.IsNoKimematicRigidbody(col.gameObject))
        {
            OnOpenRagdoll();
        }
    }

    /// <summary>
    /// An arrival ends a return in BACK or an escape in ESCAPE; in any other global state it is
    /// ignored.
    /// </summary>
    private void ArriveTargetPot() {

        switch (people.GState)
        {
            case GlobalState.BACK:
                OnBackOver();
                break;
            case GlobalState.ESCAPE:
                OnEscapeOver();
                break;
        }
    }

    /// <summary>
    /// Compares squared distances, with factor scaling the radius: radius 10 and factor 1.5 scare
    /// anyone closer than 15 units, squared 225. Ragdolled people ignore scares. Inside the radius,
    /// people with escape points flee and the others stop in place.
    /// </summary>
    public void CheckScare(Vector3 pot, float factor) {
        if (IsRagdoll) {
            return;
        }

        if ((ActualPot - pot).sqrMagnitude < scareRadius * scareRadius * factor * factor)
        {
            if (IsEscape())
            {
                OnEscape();
            }
            else
            {
                OnScare();
            }
        }
    }

    /// <summary>
    /// Builds a route to a random escape point and runs it one way, not as a patrol, before telling
    /// the AI.
    /// </summary>
    public void OnEscape() {

        GetEscapeRoute();
        pMC.StartMove(escapeRoute, false, false, MoveType.RUN);
        people.OnEscape();

		Debug.Log("on Escape");
    }
    public void OnEscapeOver() {
        people.OnEscapeOver();
    }
    /// <summary>
    /// Halts movement and zeroes velocity only on a non-kinematic rigidbody, then tells the AI.
    /// </summary>
    private void OnScare() {

        pMC.PauseMove();

        if (!rigidbody.isKinematic)
        {
            rigidbody.velocity = Vector3.zero;
        }
  
        people.OnScare();
    }

    /// <summary>
    /// Patrolling people resume their paused route; others walk back only when isScareBack is set,
    /// otherwise they stay where they are.
    /// </summary>
    public void OnScareOver() {
        people.OnScareOver(); 
        if (IsPatrol()) {
            pMC.ResumeMove();
        } else {
            if (isScareBack) {
                OnBack();
            }
        }
    }
    /// <summary>
    /// Runs back only when GetBackRoute produced a point; with isScareBack false and no escape
    /// points the list is empty and the AI is not told to go back.
    /// </summary>
    public void OnBack()
    {
        GetBackRoute();
        if (backRoute_Points.Count > 0)
        {
            pMC.StartMove(backRoute_Points, false, false, MoveType.RUN);
            people.OnBack();
        }
    }
    /// <summary>
    /// Patrolling people restart the patrol; the others stop and turn to initRotate. The AI is told
    /// last in both cases.
    /// </summary>
    public void OnBackOver()
    {
        if (IsPatrol())
        {
            StartPatrol();
        }
        else
        {
            if (!rigidbody.isKinematic)
            {
                rigidbody.velocity = Vector3.zero;
            }
            
            transform.rotation = initRotate;
        }

        people.OnBackOver();
    }

    /// <summary>
    /// Fills backRoute_Points with one target: the patrol point pMC.GetClosestPoint picks when
    /// patrolling, else initPot. Escapers always get a point; the others only when isScareBack is
    /// set. The returned list is the field itself, which OnBack reads.
    /// </summary>
    private List<Vector3> GetBackRoute()
    {
        backRoute_Points.Clear();

        if (IsEscape())
        {
            if (IsPatrol())
            {
                Vector3 endPot = patrolRoute_Points[pMC.GetClosestPoint(patrolRoute_Points, transform.position)];
                backRoute_Points.Add(endPot);
            }
            else
            {
                //初始返回
                backRoute_Points.Add(initPot);
            }

        }
        else if (isScareBack)
        {
            if (IsPatrol())
            {
                Vector3 endPot = patrolRoute_Points[pMC.GetClosestPoint(patrolRoute_Points, transform.position)];
                backRoute_Points.Add(endPot);
            }
            else
            {
                //初始返回
                backRoute_Points.Add(initPot);
            }
        }

        return backRoute_Points;
    }

  
    /// <summary>
    /// Picks a random escape point; escapeEndPot must be non-empty, which CheckScare checks before
    /// calling OnEscape. Without a patrol the route is just that point. With a patrol it follows
    /// patrol points from the one nearest the person toward the one nearest the escape point, then
    /// adds the escape point itself.
    /// </summary>
    private List<Vector3> GetEscapeRoute() {
        escapeRoute.Clear();
        
        int potIndex = Random.Range(0, escapeEndPot.Length);
        Vector3 endPot = escapeEndPot[potIndex].position;

        if (!IsPatrol())
        {
            escapeRoute.Add(endPot);
            return escapeRoute;
        }
            
        int endIndex = pMC.GetClosestPoint(patrolRoute_Points, endPot);
        int curIndex = pMC.GetClosestPoint(patrolRoute_Points, transform.position);

        // Ping-pong routes step straight toward the target index; looping routes always step
        // forward and wrap with the modulo. Example: 5 points, looping, cur 3 and end 1 add points
        // 3, 4 and 0, stop at index 1 without adding it, then append the escape point.
        int direction = 1;
        if (patrolRoute.pingPong)
        {
            direction = curIndex < endIndex ? 1 : -1;
        }
        else
        {
            direction = 1;
        }

        int startIndex = curIndex;
        // When both nearest indices match, the route is that patrol point followed by the escape
        // point.
        if (curIndex == endIndex)
        {
            escapeRoute.Add(patrolRoute_Points[startIndex]);
        }
        else
        {

            while (startIndex != endIndex)
            {
                escapeRoute.Add(patrolRoute_Points[startIndex]);
                startIndex += direction;
                // With direction -1 the index only falls toward a smaller endIndex, so it stops
                // before it could go negative.
                startIndex %= patrolRoute_Points.Count;
            }
        }

        escapeRoute.Add(endPot);

        return escapeRoute;
    }

    /// <summary>
    /// Puts the "Look left" and "Look right" clips on layer 10 as additive looping layers at full
    /// weight, disabled until LookLeft or LookRight turns one on, so a look blends over the playing
    /// idle. Both clips must exist on pAnimation.
    /// </summary>
    private void InitAnimation() {
        lookLeftAS = pAnimation["Look left"];
        lookLeftAS.layer = 10;
        lookLeftAS.weight = 1f;
        lookLeftAS.enabled = false;
        lookLeftAS.blendMode = AnimationBlendMode.Additive;
        lookLeftAS.wrapMode = WrapMode.Loop;

        lookRightAS = pAnimation["Look right"];
        lookRightAS.layer = 10;
        lookRightAS.weight = 1f;
        lookRightAS.enabled = false;
        lookRightAS.blendMode = AnimationBlendMode.Additive;
        lookRightAS.wrapMode = WrapMode.Loop;
    }

    /// <summary>
    /// Refused while the idle clip is "Look right and left"; otherwise restarts the left look from
    /// time 0. Returns whether it started.
    /// </summary>
    public bool LookLeft() {
        if (curIdleAniName == "Look right and left") {
            return false;
        }

        lookLeftAS.time = 0.0f;
        lookLeftAS.enabled = true;

        return true;
    }

    /// <summary>
    /// Same rule as LookLeft, for the right look.
    /// </summary>
    public bool LookRight() {
        if (curIdleAniName == "Look right and left") {
            return false;
        }

        lookRightAS.time = 0.0f;
        lookRightAS.enabled = true;

        return true;
    }

    public void OverLook() {
        lookLeftAS.enabled = false;
        lookRightAS.enabled = false;
    }

    /// <summary>
    /// True once playTime reaches the shorter of the two clip lengths, whichever side is playing:
    /// with lengths 2 and 3, playTime 2 already counts as over.
    /// </summary>
    public bool IsLookOver(float playTime) {
        if (playTime >= lookLeftAS.length || playTime >= lookRightAS.length) {
            return true;
        }

        return false;
    }
    /// <summary>
    /// In the editor, marks each escape point with a half-transparent red sphere of radius 0.5.
    /// </summary>
    void OnDrawGizmos() {
        if (escapeEndPot == null || escapeEndPot.Length == 0)
        {
            return;
        }

        Color red = Color.red;
        red.a = 0.5f;
        Gizmos.color = red;

        for (int i = 0; i < escapeEndPot.Length; i++) {
            Gizmos.DrawSphere(escapeEndPot[i].position, 0.5f);
        }
    }

    /// <summary>
    /// People do not attack; this override ignores every call.
    /// </summary>
    public override void AttackObject(MainInteractObjectType objectType, Transform target, float strength, float damage)
    {
        
    }
    /// <summary>
    /// KNOCK_DOWN opens the ragdoll if needed and pushes it along the normalized dir scaled by
    /// strength; BOMB_UP passes dir * strength without normalizing, so its force also grows with
    /// dir's length. NONE does nothing.
    /// </summary>
    public override void OnAttacked(Transform source, Vector3 dir, float strength, float damage, AttackEffect attackEffect)
    {
        switch (attackEffect)
        {
            case AttackEffect.NONE:
                break;
            case AttackEffect.KNOCK_DOWN:
                if (!IsRagdoll)
                {
                    OnOpenRagdoll();
                }
                
                dir.Normalize();
                AddBigForceOnRagoll(dir * strength);
                break;
            case AttackEffect.BOMB_UP:
                OnBombed(dir * strength);
                break;
        }
    }
    /// <summary>
    /// Grabbing always opens the ragdoll and returns RagdollRigidbody for the grabber.
    /// </summary>
    public override Rigidbody OnGrabed()
    {
        OnOpenRagdoll();
        return RagdollRigidbody;
    }
}
