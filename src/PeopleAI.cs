/*
 * Drives a person's behaviour on two layers. gState is a global mode (normal, scared, escaping,
 * heading back) that is updated first each frame. The inherited state machine then runs idle,
 * walk, run, scare and escape states, choosing animations from the body's speed. Most transitions
 * are refused while the body is a ragdoll, and OnCloseRagdollOver resumes the state that matches
 * the mode once it stands up. Timers compare stored Time.time values against the controller's
 * maxEscapeTime and maxBackTime.
 */
using UnityEngine;


public class PeopleAI : BaseAI {
	PeopleController pC;
	float idleTime;
	float escapeStartTime;
	GlobalState gState;
	float backStartTime;

	public PeopleAI(int id, PeopleController pC):this(id){
		this.pC = pC;
		
		// Maps each role to the clip name that PlayAnimation is called with.
		aniName.idle = "breathing";
		aniName.walk = "walk";
		aniName.run = "run";
		
		aniName.escape = "escape";
		aniName.attack = "attack";
		aniName.alert = "alert";
		aniName.die = "die";
		aniName.scare = "tremble";
	}
	public PeopleAI(int id):base(id){

	}

	public override void Init ()
	{
		gState = GlobalState.NORMAL;
		stateMachine.ChangeState (g_IdleState);
	}

	public override void Update ()
	{
		UpdateGlobalState ();
		stateMachine.Update ();
	}

	public void OnIdle()
	{
		if (!pC.IsRagdoll) {
			stateMachine.ChangeState (g_IdleState);
		}
	}
	public override void Idle_Enter ()
	{
		idleTime = Time.time;
		pC.PlayAnimation (aniName.idle, 0.2f);
	}

	public override void Idle_Excute ()
	{
		switch (gState) {
		case GlobalState.NORMAL:
		// In NORMAL, after 2 seconds of idling the controller starts patrolling. Characters
		// without a route instead switch to a random idle clip every idleAnimationChangeTime
		// seconds.
		if (!pC.Patroling && !pC.IsRagdoll && idleTime + 2 < Time.time) {
			pC.StartPatrol();
		}
		if (!pC.IsPatrol() && !pC.IsRagdoll && idleTime + pC.idleAnimationChangeTime < Time.time) {
			pC.PlayRandomIdle(0.2f);
			idleTime = Time.time;
		}
		break;
		case GlobalState.SCARE:

		break;
		case GlobalState.BACK:
			
		break;
		}

		// In any mode, idle gives way to walk once speed exceeds walk_Speed_Treshold (0.1 by
		// default); the comparison uses squared values.
		if (pC.rigidbody.velocity.sqrMagnitude > pC.walk_Speed_Treshold * pC.walk_Speed_Treshold) {
			OnWalk();
		}

	}

	public void OnWalk()
	{
		if (!pC.IsRagdoll) {
			stateMachine.ChangeState (g_WalkState);
		}
	}
	public override void Walk_Enter ()
	{
		pC.PlayAnimation (aniName.walk, 0.2f);
	}

	public override void Walk_Excute ()
	{
		//speed Control
		float dst2 = pC.rigidbody.velocity.sqrMagnitude;
		if (dst2 >= pC.run_Speed_Treshold * pC.run_Speed_Treshold) {
			OnRun ();
		} else if (dst2 < pC.walk_Speed_Treshold * pC.walk_Speed_Treshold) {
			OnIdle ();
		}
		
		// Animation speed follows movement: with thresholds 0.1 and 5, a speed of 2.55 gives p =
		// 0.5 and playback 1.15. InverseLerp clamps, so playback stays between 1 and 1.3.
		float p = Mathf.InverseLerp (pC.walk_Speed_Treshold, pC.run_Speed_Treshold, pC.rigidbody.velocity.magnitude);
		float speed = p * 0.3f+1;
		pC.SetAnimationSpeed (aniName.walk, speed);
	}

	public void OnRun()
	{
		if (!pC.IsRagdoll) {
			stateMachine.ChangeState (g_RunState);
		}
	}
	public override void Run_Enter ()
	{
		pC.PlayAnimation (aniName.run, 0.2f);
	}

	public override void Run_Excute ()
	{
		float dst2 = pC.rigidbody.velocity.sqrMagnitude;
		if (dst2 < pC.run_Speed_Treshold * pC.run_Speed_Treshold) {
			OnWalk ();
		}
		
		// Same mapping between run_Speed_Treshold and run_Speed_Max: a speed of 7.5 with the
		// defaults 5 and 10 gives playback 1.15.
		float p = Mathf.InverseLerp (pC.run_Speed_Treshold, pC.run_Speed_Max, pC.rigidbody.velocity.magnitude);
		float speed = p * 0.3f+1;
		pC.SetAnimationSpeed (aniName.run, speed);
	}

	public void _OnScare()
	{
		if (!pC.IsRagdoll) {
			stateMachine.ChangeState (g_ScareState);
		}
	}

	public override void Scare_Enter ()
	{
		pC.PlayAnimation (aniName.scare, 0.2f);
	}

	public void _OnEscape()
	{
		if (!pC.IsRagdoll) {
			stateMachine.ChangeState (g_EscapeState);
		}
	}

	public override void Escape_Enter ()
	{
		pC.PlayAnimation (aniName.escape, 0.2f);
	}
	
	public void OnBack()
	{
		if (!pC.IsRagdoll) {
			// Only the mode changes here; the locomotion state stays as it is.
			backStartTime = Time.time;
			gState = GlobalState.BACK;
		}
	}

	public void OnNormal()
	{
		// OnIdle does nothing in ragdoll mode, but the mode still becomes NORMAL.
		OnIdle ();
		gState = GlobalState.NORMAL;
	}

	public void OnScare()
	{
		if (!pC.IsRagdoll) {
			gState = GlobalState.SCARE;
			_OnScare ();
		}
	}

	public void OnEscape()
	{
		if (!pC.IsRagdoll) {
			// Clears the earlier escape-over flag and restarts both timers, so a new escape is
			// timed from now.
			isEscapeOver = false;
			escapeStartTime = Time.time;
			escapeOverTime = Time.time;
			gState = GlobalState.ESCAPE;
			_OnEscape ();
		}
	}

	public void OnCloseRagdollOver()
	{
		switch (gState) {
		case GlobalState.SCARE:
			_OnScare();
			break;
		case GlobalState.ESCAPE:
			_OnEscape();
			break;
		case GlobalState.BACK:
			
			break;
		case GlobalState.NORMAL:
			// A character that stands up in NORMAL mode is sent back through the controller's
			// OnBack; in BACK mode nothing is resumed.
			pC.OnBack();
			break;
		}
	}

	public GlobalState GState {
		get {
			return gState;
		}
	}

	bool IsEscapeOverTime()
	{
		return escapeStartTime + pC.maxEscapeTime < Time.time;
	}

	void OnEscapeOverTime()
	{
		OnIdle ();
		pC.OnBack ();
	}

	bool IsBackOverTime()
	{
		return backStartTime + pC.maxBackTime < Time.time;
	}

	void OnBackOverTime()
	{
		if (!pC.IsRagdoll) {
			pC.ResetPotAndRotation();
			OnBackOver();
		}
	}
	bool isEscapeOver;
	float escapeOverTime;

	public void OnBackOver()
	{
		OnNormal ();
	}

	public void OnEscapeOver()
	{
		OnIdle ();
		escapeOverTime = Time.time;
		isEscapeOver = true;
	}

	public void OnScareOver()
	{
		OnNormal ();
	}

	void UpdateGlobalState()
	{
		// No mode transitions are checked while the body is a ragdoll.
		if (pC.IsRagdoll) {
			return;			
		}

		switch (gState) {
		case GlobalState.NORMAL:
			CheckLookPlayer();
		break;
		case GlobalState.SCARE:
			//检查距离玩家距离
			if((pC.ActualPot- SimulatorWorldController.instance.BPC.ActualPot).sqrMagnitude > 10 * 10){
				pC.OnScareOver();
			}
		break;
		case GlobalState.ESCAPE:
			// An escape ends in one of two ways: the whole escape exceeds maxEscapeTime (120 s by
			// default), or OnEscapeOver was called and 5 more seconds have passed. Either way the
			// controller's OnBack is called.
			if(IsEscapeOverTime())
			{
				OnEscapeOverTime();
			}

			if(isEscapeOver && escapeOverTime + 5 < Time.time)
			{
				pC.OnBack();
			}
		break;
		case GlobalState.BACK:
			// If walking back takes longer than maxBackTime, the character is snapped to its
			// initial pose and returned to NORMAL.
			if(IsBackOverTime())
			{
				OnBackOverTime();
			}
		break;
		}
	}
	float checkLookTime;
	float checkLookTimeSpan = 1.0f;

	void CheckLookPlayer()
	{
		// Polls at most once per checkLookTimeSpan. The span resets to 1 s on each poll and
		// becomes 5 s when a look starts, which delays the next poll after that look ends.
		if (!startLook) {
			if(checkLookTime < checkLookTimeSpan){
				checkLookTime += Time.deltaTime;
				return;
			}
			checkLookTime = 0;
			checkLookTimeSpan = 1.0f;

			BullPlayerController bPC = SimulatorWorldController.instance.BPC;
			Vector3 dir = bPC.ActualPot - pC.ActualPot;
			// Only a player within 5 units counts. A signed horizontal angle between -120 and -40
			// degrees asks for LookLeft and one between 40 and 120 asks for LookRight; a look
			// starts only if the controller accepts.
			if(dir.sqrMagnitude < 5 * 5){
				dir.y = 0;
				float angle = MathUtil.AngleAroundAxis(pC.transform.forward, dir, Vector3.up);
				if (angle < -40 && angle > -120) {
					if(pC.LookLeft ()){
						startLook = true;
						lookTime = 0;
						checkLookTimeSpan = 5.0f;
					}
				}

				if(angle > 40 && angle < 120){
					if(pC.LookRight ()){
						startLook = true;
						lookTime = 0;
						checkLookTimeSpan = 5.0f;
					}
				}
			}
			
		} else {
			lookTime += Time.deltaTime;

			// lookTime accumulates while looking until the controller reports the look finished.
			if(pC.IsLookOver(lookTime))
			{
				pC.OverLook();
				startLook = false;
			}
		}
	}
	float lookTime;
	bool startLook;
}
