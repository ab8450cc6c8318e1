/*
 * Gives an enemy two state machines, ticked in order each Update. The inherited action machine
 * picks idle, walk, run, attack, die or ragdoll from rigidbody speed and outside requests. A
 * behavior machine chooses between patrolling, chasing the target and returning. The behavior
 * states read the public isTargetInAlertRegion and isTargetInAttackRegion flags together with
 * eC.IsTargetInRegion, and call into the EnemyController to move, pause or attack. OnIdle, OnWalk,
 * OnRun, OnAttack, OnDie and OnRagdoll return early while in the die state.
 */
using UnityEngine;

public class EnemyAI : BaseAI {
    protected EnemyController eC;
	private MStateMachine.StateMachine<EnemyAI> behavior_StateMachine;
    /// <summary>
    /// The behavior states are per-instance fields, unlike BaseAI's shared static action states.
    /// </summary>
    private EnemyAI_Patrol g_Patrol_State = new EnemyAI_Patrol();
    private EnemyAI_MoveToTarget g_MoveToTarget_State = new EnemyAI_MoveToTarget();
    private EnemyAI_Back g_Back_State = new EnemyAI_Back();

    public EnemyAI(int id)
        : base( id)
    {
        behavior_StateMachine = new MStateMachine.StateMachine<EnemyAI>();
        behavior_StateMachine.Init(this, g_Patrol_State, null, null);

    }

    public EnemyAI(EnemyController eC,int id)
        : this( id)
    {
        this.eC = eC;
    }

    public EnemyController EC
    {
        get { return eC; }
    }

    /// <summary>
    /// This runs from the BaseAI constructor, before either EnemyAI constructor body, so eC is
    /// still null here and only clip names are set.
    /// </summary>
    public override void InitAniName()
    {
        aniName.idle = "Idle1";
        aniName.walk = "walk";
        aniName.run = "run";
        aniName.escape = "escape";
        aniName.attack = "attack";
        aniName.magicAttack = "magic attack";
        aniName.alert = "alert";
        aniName.die = "die";
        aniName.scare = "tremble";
    }

    /// <summary>
    /// Puts both machines back to their starting states, idle and patrol.
    /// </summary>
    public override void Init()
    {
        stateMachine.ChangeState(BaseAI.g_IdleState);
        behavior_StateMachine.ChangeState(g_Patrol_State);
		
    }
    /// <summary>
    /// Minimum seconds between attack starts once a hit has landed; see OnAttack.
    /// </summary>
    private float attackSpanTime = 5;
    public override void Update()
    {
        stateMachine.Update();
		behavior_StateMachine.Update();
    }


    public void OnIdle()
    {
        if (IsDieState())
        {
            return;
        }
        if (!eC.IsRagdoll)
        {
            stateMachine.ChangeState(BaseAI.g_IdleState);
        }
    }
    public override void Idle_Enter()
    {
        eC.PlayAnimation(aniName.idle, 0.5f);
    }
    public override void Idle_Excute()
    {
        if (eC.rigidbody.velocity.sqrMagnitude > eC.walk_Speed_Treshold * eC.walk_Speed_Treshold)
        {
            OnWalk();
        }
    }

    public void OnWalk()
    {
        if (IsDieState())
        {
            return;
        }
        if (!eC.IsRagdoll)
        {
            stateMachine.ChangeState(BaseAI.g_WalkState);
        }
    }
    public override void Walk_Enter()
    {
        eC.PlayAnimation(aniName.walk, 0.2f);
    }
    public override void Walk_Excute()
    {
        // Between the two thresholds the walk clip plays at 1 to 1.3 times speed.
        float s = Mathf.InverseLerp(eC.walk_Speed_Treshold, eC.run_Speed_Treshold, eC.rigidbody.velocity.magnitude) * 0.3f + 1f;
        float v = eC.rigidbody.velocity.sqrMagnitude;

        // At running speed this state does not switch to run; it speeds the walk clip instead with
        // s = 1 + clamp(0.5 * (speed - walk) / walk, 0, 2). For example, a walk threshold of 1 and
        // a speed of 3 give s = 2, and s is capped at 3.
        if (v >= eC.run_Speed_Treshold * eC.run_Speed_Treshold)
        {
            s = 1 + Mathf.Clamp(0.5f * (eC.rigidbody.velocity.magnitude - eC.walk_Speed_Treshold) / eC.walk_Speed_Treshold, 0, 2);
        }
        else if (v < eC.walk_Speed_Treshold * eC.walk_Speed_Treshold)
        {
            OnIdle();
        }
        eC.SetAnimationSpeed(aniName.walk, s);
    }

    public void OnRun()
    {
        if (IsDieState())
        {
            return;
        }
        if (!eC.IsRagdoll)
        {
            stateMachine.ChangeState(BaseAI.g_RunState);
        }
    }
    public override void Run_Enter()
    {
        eC.PlayAnimation(aniName.run, 0.2f);
    }
    public override void Run_Excute()
    {
        // Falling below the run threshold drops back to walking; playback then maps the range from
        // run threshold to run maximum onto 1 to 1.3.
        if (eC.rigidbody.velocity.sqrMagnitude < eC.run_Speed_Treshold * eC.run_Speed_Treshold)
        {
            OnWalk();
        }

        float s = Mathf.InverseLerp(eC.run_Speed_Treshold, eC.run_Speed_Max, eC.rigidbody.velocity.magnitude) * 0.3f + 1f;
        eC.SetAnimationSpeed(aniName.run, s);
    }

    private bool IsRemoteAttack()
    {
        return eC.attackRadius > 3f;
    }

    private float attackTime;
    private bool attacked;

    public override void Attack_Enter()
    {
        
        // Ranged enemies use the magic attack clip and others the melee clip; Attack_Excute makes
        // the same choice, so it times the clip that is playing.
        if (eC.IsRemoteAttack())
        {
            eC.pAnimation[aniName.magicAttack].time = 0;
            eC.PlayAnimation(aniName.magicAttack, 0.2f);
        }
        else
        {
            eC.pAnimation[aniName.attack].time = 0f;
            eC.PlayAnimation(aniName.attack, 0.2f);
        }
        attackTime = Time.time;
        attacked = false;
    }
    public override void Attack_Excute()
    {
        if (attackTime + eC.pAnimation[eC.IsRemoteAttack() ? aniName.magicAttack : aniName.attack].length < Time.time)
        {
            stateMachine.ChangeState(BaseAI.g_IdleState);
        }
        if (!attacked)
        {
            if (attackTime + 0.1f < Time.time)
            {
                attacked = true;
                eC.AttackPlayer();
            }
        }
    }


    public void OnAttack()
    {
        if (IsDieState())
        {
            return;
        }
        if (!eC.IsRagdoll)
        {
            // The first attack starts at once. After a hit has landed, a new one starts only when
            // more than attackSpanTime has passed since the last entry; an attack entered at 10 s
            // blocks new ones until after 15 s.
            if (!attacked)
            {
                stateMachine.ChangeState(BaseAI.g_AttackState);
            }
            else
            {
                if (attackTime + attackSpanTime < Time.time)
                {
                    stateMachine.ChangeState(BaseAI.g_AttackState);
                }
            }
        }
    }

	public void OnRevive()
	{
        stateMachine.ChangeState(BaseAI.g_IdleState);
		behavior_StateMachine.ChangeState(g_Patrol_State);
	}
	
	private bool IsDieState()
	{
		return BaseAI.g_DieState == stateMachine.CurState;
	}

    public void OnDie()
    {
        if (IsDieState())
        {
            return;
        }
        stateMachine.ChangeState(BaseAI.g_DieState);
    }

    private float dieTime = 0;
    public override void Die_Enter()
    {
        dieTime = Time.time;
    }
    public override void Die_Excute()
    {
        // After more than 2 s in this state, eC.OnDied is called on each tick while the state
        // stays current.
        if (dieTime + 2f < Time.time)
        {
            eC.OnDied();
        }
    }

    public bool IsAttackState()
    {
        return stateMachine.CurState == BaseAI.g_AttackState;
    }




	public void OnRagdoll()
	{
        if (IsDieState())
        {
            return;
        }
		stateMachine.ChangeState(BaseAI.g_RagdollState);
	}
	
	private float ragdollStartTime;
	public override void Ragdoll_Enter ()
	{
		ragdollStartTime = 0;
	}
	public override void Ragdoll_Excute ()
	{
		// The timer only grows while the body has stopped moving and is not reset when it moves
		// again. So 3 s stopped, a push, then 2.1 s stopped closes the ragdoll, and CurState is
		// then set directly to idle.
		if(eC.IsMoveStop()) {
			ragdollStartTime += Time.deltaTime;
			if(ragdollStartTime > 5) {
				eC.OnCloseRagdoll();
				stateMachine.CurState = BaseAI.g_IdleState;
			}
		}
	}
	
	


	public bool isTargetInAttackRegion = false;
	public bool isTargetInAlertRegion = false;
	public void ChangeBehaviorState(State<EnemyAI> state)
	{
		behavior_StateMachine.ChangeState (state);
    }

    public void OnPatrol()
    {
        ChangeBehaviorState(g_Patrol_State);
    }
    public void Patrol_Enter()
    {
        if (eC.IsPatrol())
        {
            eC.StartPatrol();
        }
    }
    public void Patrol_Execute()
    {
        // While the target is in the region but the alert flag is false, patrol simply continues;
        // outside the region eC.InvActive runs every tick.
        if (eC.IsTargetInRegion())
        {
            if (isTargetInAlertRegion)
            {//进入警戒范围
                OnMoveToTarget();
            }
        }
        else
        {
            eC.InvActive();               
        }
    }
    public void Patrol_Exit()
    {

    }

    public void OnMoveToTarget()
    {
        ChangeBehaviorState(g_MoveToTarget_State);
        
    }
    public void MoveToTarget_Enter()
    {
        eC.StartMoveToTarget();      
    }
    public void MoveToTarget_Execute()
    {
        if (isTargetInAlertRegion && eC.IsTargetInRegion())
        {    //玩家在警戒之内
            // Inside attack range, movement pauses and an attack is requested unless one is
            // already playing; otherwise movement resumes toward the target.
            if (isTargetInAttackRegion)
            {

                eC.pMC.PauseMove();
				
                if(!IsAttackState())
                {
                    OnAttack();
                } 
            }
            else
            {
                eC.pMC.ResumeMove();
				eC.MoveToTarget();
				
            }

        }
        else
        {
            OnBack();
            return;
        }
    }
    public void MoveToTarget_Exit()
    {

    }

    public void OnBack()
    {
        behavior_StateMachine.ChangeState(g_Back_State);
        // backTime is reset after the switch, so the return deadline counts from this call.
        backTime = 0f;
    }
    private float backTime = 0;
    public void Back_Enter()
    {
        eC.OnBackStart();
		
    }
    public void Back_Execute()
    {
        // The deadline is still checked on the tick that resumes the chase.
        if (isTargetInAlertRegion && eC.IsTargetInRegion())
        {
            OnMoveToTarget();
        }
		CheckDealineBackTime();
	}
	public void Back_Eixt() {
		
	}
	
	private void CheckDealineBackTime() {
		backTime += Time.deltaTime;
		// Once the return takes longer than eC.maxBackTime, position and rotation are reset on
		// every tick until the behavior state changes.
		if(backTime > eC.maxBackTime) {
			eC.ResetPotAndRotation();
		}
	}


    /// <summary>
    /// Arriving back at the return point resumes patrolling.
    /// </summary>
    public void ArrviedTargetPot()
    {
        OnPatrol();
    }
}
public class EnemyAI_Patrol : State<EnemyAI> { 
	public override void Enter (EnemyAI t)
	{
		t.Patrol_Enter ();
	}
	
	public override void Execute (EnemyAI t)
	{
        t.Patrol_Execute();
	}
}
public class EnemyAI_MoveToTarget : State<EnemyAI> { 
	public override void Enter (EnemyAI t)
	{
		t.MoveToTarget_Enter ();
	}
	
	public override void Execute (EnemyAI t)
	{
		t.MoveToTarget_Execute ();
	}
}
public class EnemyAI_Back : State<EnemyAI> { 
	public override void Enter (EnemyAI t)
	{
		t.Back_Enter ();
	}
	
	public override void Execute (EnemyAI t)
	{
		t.Back_Execute ();
	}
}
