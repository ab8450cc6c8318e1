/*
 * Runs entity behaviour as a state machine of shared state objects. BaseAI owns a
 * StateMachine<BaseAI> that starts in idle, and each static state forwards Enter and Execute to
 * the matching virtual hook on the entity. Subclasses therefore change behaviour only by
 * overriding hooks, and per-entity data lives in entity fields. BullAI fills those hooks from a
 * FightBullController: rigidbody speed moves it between idle, walk and run and sets clip playback
 * speed, an attack fires one hit per entry, and death can lead to a revive. Outside calls such as
 * OnWalk or OnAttack request state changes, and Update ticks the machine.
 */
using UnityEngine;


public class BaseAI : BaseGameEntity {
    public BaseAIAniName aniName;


    public MStateMachine.StateMachine<BaseAI> stateMachine;
    public BaseAI(int id) : base(id)
    {
        stateMachine = new MStateMachine.StateMachine<BaseAI>();
        // InitAniName is virtual and called from this constructor, so an override runs before the
        // subclass's constructor body and cannot rely on fields set there.
        stateMachine.Init(this, g_IdleState,null,null);
        aniName = new BaseAIAniName();
        InitAniName();
    }

   /// <summary>
   /// One instance of each state is shared by every BaseAI, and states are compared by reference,
   /// as IsAttackState does, so they must hold no per-entity data.
   /// </summary>
   public static State<BaseAI> g_IdleState = new BaseAI_Idle();
   public static State<BaseAI> g_WalkState = new BaseAI_Walk();
   public static State<BaseAI> g_RunState = new BaseAI_Run();
   public static State<BaseAI> g_EscapeState = new BaseAI_Escape();
   public static State<BaseAI> g_AttackState = new BaseAI_Attack();
   public static State<BaseAI> g_AlertState = new BaseAI_Alert();
   public static State<BaseAI> g_DieState = new BaseAI_Die();
   public static State<BaseAI> g_ScareState = new BaseAI_Scare();
    public static State<BaseAI> g_RagdollState = new BaseAI_Ragdoll();
   /// <summary>
   /// These are the default clip names; subclasses overwrite single entries, as BullAI does for
   /// alert and attack.
   /// </summary>
   public class BaseAIAniName {
       public string idle = "idle";
       public string walk = "walk";
       public string run = "run";
       public string escape = "escape";
       public string attack = "attack";
       public string magicAttack = "magic attack";
       public string alert = "alert";
       public string die = "die";
       public string scare = "scare";
   }

   public virtual void InitAniName() {
   }
   public virtual void Idle_Enter() {
      
   }
   public virtual void Idle_Excute() {
       
   }
   public virtual void Idle_Exit() {
        
   }

   public virtual void Walk_Enter() {

   }
   public virtual void Walk_Excute() {

   }
   public virtual void Walk_Exit() {

   }

   public virtual void Run_Enter() {

   }
   public virtual void Run_Excute() {

   }
   public virtual void Run_Exit() {

   }

   public virtual void Escape_Enter() {

   }
   public virtual void Escape_Excute() {

   }
   public virtual void Escape_Exit() {

   }

   public virtual void Attack_Enter() {

   }
   public virtual void Attack_Excute() {

   }
   public virtual void Attack_Exit() {

   }

   public virtual void Alert_Enter() {

   }
   public virtual void Alert_Excute() {

   }
   public virtual void Alert_Exit() {

   }

   public virtual void Die_Enter() {

   }
   public virtual void Die_Excute() {

   }
   public virtual void Die_Exit() {

   }

   public virtual void Scare_Enter() {

   }
   public virtual void Scare_Excute() {

   }
   public virtual void Scare_Exit() {

   }

    public virtual void Ragdoll_Enter()
    {

    }
    public virtual void Ragdoll_Excute()
    {

    }
    public virtual void Ragdoll_Exit()
    {

    }
}

public class BaseAI_Idle : State<BaseAI>{
    public BaseAI_Idle() : base()
    {
	}
	public override void Enter (BaseAI t)
	{
		t.Idle_Enter ();
	}
	
	public override void Execute (BaseAI t)
	{
		t.Idle_Excute ();
	}
}
public class BaseAI_Walk : State<BaseAI>{
    public BaseAI_Walk() : base()
    {
	}
	public override void Enter (BaseAI t)
	{
		t.Walk_Enter ();
	}
	
	public override void Execute (BaseAI t)
	{
		t.Walk_Excute ();
	}
}
public class BaseAI_Run : State<BaseAI> {
    public BaseAI_Run() : base()
    {
	}
	public override void Enter (BaseAI t)
	{
		t.Run_Enter ();
	}
	
	public override void Execute (BaseAI t)
	{
		t.Run_Excute ();
	}
}
public class BaseAI_Escape : State<BaseAI> {
    public BaseAI_Escape() : base()
    {
	}
	public override void Enter (BaseAI t)
	{
		t.Escape_Enter ();
	}
	
	public override void Execute (BaseAI t)
	{
		t.Escape_Excute ();
	}
}
public class BaseAI_Attack : State<BaseAI> {
    public BaseAI_Attack() : base()
    {
	}
	public override void Enter (BaseAI t)
	{
		t.Attack_Enter ();
	}
	
	public override void Execute (BaseAI t)
	{
		t.Attack_Excute ();
	}
}

public class BaseAI_Alert : State<BaseAI> {
    public BaseAI_Alert() : base()
    {
	}
	public override void Enter (BaseAI t)
	{
		t.Alert_Enter ();
	}
	
	public override void Execute (BaseAI t)
	{
		t.Alert_Excute ();
	}
}
public class BaseAI_Die : State<BaseAI> {
    public BaseAI_Die() : base()
    {
	}
	public override void Enter (BaseAI t)
	{
		t.Die_Enter ();
	}
	
	public override void Execute (BaseAI t)
	{
		t.Die_Excute ();
	}
}

public class BaseAI_Scare : State<BaseAI> {
    public BaseAI_Scare() : base()
    {
	}
	public override void Enter (BaseAI t)
	{
		t.Scare_Enter ();
	}
	
	public override void Execute (BaseAI t)
	{
		t.Scare_Excute ();
	}
}

public class BaseAI_Ragdoll : State<BaseAI>{
    public BaseAI_Ragdoll()
        : base()
    {
	}
    public override void Enter (BaseAI t)
    {
        t.Ragdoll_Enter ();
    }
    public override void Execute (BaseAI t)
    {
        t.Ragdoll_Excute ();
    }
    /// <summary>
    /// Only the ragdoll state overrides Exit, forwarding to Ragdoll_Exit.
    /// </summary>
    public override void Exit(BaseAI t)
    {
        t.Ragdoll_Exit();
    }
}

public class BullAI : BaseAI {
	private FightBullController fbc;
	/// <summary>
	/// Speed thresholds in units per second: above 0.1 counts as walking, from 5 as running, and 10
	/// is where run playback reaches its fastest.
	/// </summary>
	private float walk_Speed_Treshold = 0.1f;
	private float run_Speed_Treshold = 5f;
	private float run_Speed_Max = 10;
	public BullAI(int id,FightBullController fbc) : base(id) {
		this.fbc = fbc;
        aniName.alert = "hurtfly";
        aniName.attack = "attack_a";
	}
	public override void Update () {
		stateMachine.Update ();
	}
    public void OnIdle()
    {
        // Requests to idle, walk, run or attack are ignored while the controller is in ragdoll;
        // OnAlert and OnDie are not.
        if (!fbc.IsRagdoll)
        {
            stateMachine.ChangeState(BaseAI.g_IdleState);
        }
	}
	public override void Idle_Enter () {
		fbc.ChangeAnimation (aniName.idle, 0.2f);
    }
	public override void Idle_Excute ()
	{
		// Squared speed is compared against the squared threshold, here 0.01, to avoid a square
		// root.
		if(fbc.rigidbody.velocity.sqrMagnitude > walk_Speed_Treshold*walk_Speed_Treshold) {
			stateMachine.ChangeState(g_WalkState);
		}
	}

    public void OnAlert()
    {
        stateMachine.ChangeState(BaseAI.g_AlertState);
    }


    private float alertStartTime;
	public override void Alert_Enter ()
	{
        alertStartTime = Time.time;
	}
	public override void Alert_Excute ()
	{
        // Alert lasts just over 0.1 s and then hands over to walking.
        if (alertStartTime + 0.1f < Time.time)
        {
			stateMachine.ChangeState(g_WalkState);
        }
    }



    public void OnWalk()
    {
        if (!fbc.IsRagdoll)
        {
            stateMachine.ChangeState(BaseAI.g_WalkState);
        }
    }
	public override void Walk_Enter ()
	{
		fbc.ChangeAnimation (aniName.walk, 0.2f);
	}
	public override void Walk_Excute ()
	{
		float v = fbc.rigidbody.velocity.sqrMagnitude;
		// The state switch and the playback update happen in the same tick, so the walk clip speed
		// is still set on the tick that leaves walking.
		if(v >= run_Speed_Treshold*run_Speed_Treshold) {
			stateMachine.ChangeState(g_RunState);
		} else if(v < walk_Speed_Treshold*walk_Speed_Treshold){
			stateMachine.ChangeState(g_IdleState);
		}
		// Playback speed maps 0.1 to 5 linearly onto 1 to 1.3; at a speed of 2.55 the InverseLerp
		// gives 0.5, so s = 1.15.
		float s = Mathf.InverseLerp (walk_Speed_Treshold,run_Speed_Treshold,fbc.rigidbody.velocity.magnitude)*0.3f + 1;
		fbc.SetAnimationSpeed (aniName.walk, s);
	}


    public void OnRun()
    {
        if (!fbc.IsRagdoll)
        {
            stateMachine.ChangeState(BaseAI.g_RunState);
        }
    }
	public override void Run_Enter ()
	{
		fbc.ChangeAnimation (aniName.run, 0.2f);
	}
	public override void Run_Excute ()
	{
		if (fbc.rigidbody.velocity.sqrMagnitude < run_Speed_Treshold * run_Speed_Treshold) {
			stateMachine.ChangeState(g_WalkState);
		}

		// This uses the same mapping over 5 to 10, so 7.5 gives 1.15 and faster speeds clamp at
		// 1.3.
		float s = Mathf.InverseLerp (run_Speed_Treshold,run_Speed_Max,fbc.rigidbody.velocity.magnitude)*0.3f + 1;
		fbc.SetAnimationSpeed (aniName.run, s);
	}

    private float attackTime;
    private bool attacked;
	public override void Attack_Enter ()
	{
        // Rewinds the clip so a repeated attack replays from its start instead of resuming.
        fbc.pAnimation[aniName.attack].time = 0f;
		fbc.ChangeAnimation (aniName.attack, 0.2f);
        attackTime = Time.time;
        attacked = false;
        Debug.Log("attack enter");
	}
	public override void Attack_Excute ()
	{
        // The state ends once the clip's length has elapsed since attackTime.
        if (attackTime + fbc.pAnimation[aniName.attack].length < Time.time)
        {
			stateMachine.ChangeState(g_IdleState);
        }
        // The hit lands once, a little over 0.1 s after entry; the attacked flag stops it from
        // repeating on later ticks.
        if (!attacked)
        {
            if (attackTime + 0.1f < Time.time)
            {
                attacked = true;
                fbc.AttackPlayer();
            }
        }
	}

    public void OnAttack()
    {
        if (!fbc.IsRagdoll)
        {
            stateMachine.ChangeState(BaseAI.g_AttackState);
        }
    }

    public void OnDie()
    {
        stateMachine.ChangeState(BaseAI.g_DieState);
    }

    private float dieTime = 0;
	public override void Die_Enter ()
	{
        dieTime = 0f;
	}
	public override void Die_Excute ()
	{
        // dieTime counts seconds since Die_Enter by adding deltaTime. After 2 s, and once the
        // controller allows it, the bull revives and CurState is assigned directly instead of
        // going through ChangeState.
        if (dieTime > 2 && fbc.CanRevie())
        {
            fbc.OnRevive();
            stateMachine.CurState = BaseAI.g_IdleState;
        }
		dieTime += Time.deltaTime;
	}

    public bool IsAttackState()
    {
        return stateMachine.CurState == BaseAI.g_AttackState;
    }
    public bool IsMove()
    {
        return stateMachine.CurState == BaseAI.g_WalkState || stateMachine.CurState == BaseAI.g_RunState;
    }
}
