/*
 * Builds the decision side of an Animal's behavior tree: preconditions for play state, threat,
 * attack timing and avoidance, plus terminals that fire item abilities and steer movement. The
 * ability terminals check that the Animal holds the item and, where needed, a target, then trigger
 * it from _DoEnter. Terminal_Unbetable and Terminal_Rebound instead watch threats on every tick
 * and fire their ability when conditions line up. The movement terminals choose a route in
 * _DoEvaluate and never return Finish themselves.
 */
using UnityEngine;
using BevRunningStatus = CBehaviorTree.BevRunningStatus;

public class Play_Precondition : BevNodePrecondition<Animal>
{
	public  Play_Precondition()
	{
	
	}
	
	public override bool ExternalCondition(Animal input)
	{
		return input.IsSpecPlayState (Animal.PlayState.PLAYING);
	}
}

/// <summary>
/// Passes whenever the Animal reports any threat.
/// </summary>
public class Guard_Precondition : BevNodePrecondition<Animal>
{
	public  Guard_Precondition()
	{
	
	}
	
	public override bool ExternalCondition(Animal input)
	{
		return input.IsThreat();
	}
}

/// <summary>
/// Fires the unbeatable ability once a non-missile threat has lasted longer than maxThreatTime
/// seconds. It fires at once if the Animal is speeding up, and at once on a missile alarm. time is
/// the running threat duration, carried across ticks.
/// </summary>
public class Terminal_Unbetable : BevNodeTerminal<Animal>
{
	
	private float time = 0;
	
	private float maxThreatTime = 3.0f;
	
	public Terminal_Unbetable (BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition,string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	protected override bool _DoEvaluate (Animal input)
	{
		return input.HasUnbeatable();
	}
	
	protected override void _DoEnter (Animal input)
	{
		base._DoEnter(input);
	}
	
	// Execute code for the Terminal
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		// If a non-missile-only threat and speed-up are both active, OnUnbeatable runs and the
		// method returns early. That skips the missile-alarm check and leaves time unchanged.
		if (input.IsThreat ()) 
		{
			// When the only threat is a missile, the timer is neither advanced nor reset.
			if(input.IsOnlyMissileThreat())
			{
				//乱数导弹持续时间短如果遇到威胁时间恰巧大于3秒，可能还要被追踪
				
				
			}else
			{
				if(input.IsSpeedUp())
				{
					input.OnUnbeatable();
					return base._DoExecute(input, output);
				}
				
				// Example at 60 frames per second: deltaTime is about 0.0167, so time passes 3.0
				// after roughly 181 consecutive threatened ticks. OnUnbeatable then fires and the
				// count starts over.
				time+=Time.deltaTime;
				if(time>maxThreatTime)
				{
					input.OnUnbeatable();
					time = 0.0f;
				}
			}
		}
		else
		{
			//如果连续的威胁中断 计时器重置
			time = 0.0f;
		}
		
		// Checked after the threat logic, so an alarm can trigger OnUnbeatable in the same tick
		// the timer did.
		if (input.IsMissileAlarm ()) 
		{
			//如果有乱数导弹出现 直接触发属性
			
			input.OnUnbeatable();
			time = 0.0f;
		}
		
		return base._DoExecute(input,output);
	}
	
	// Exit code for the Terminal
	protected override void _DoExit (Animal input, BevRunningStatus _ui_ExitID)
	{
		base._DoExit (input, _ui_ExitID);
	}
}

/// <summary>
/// Triggers rebound on a threat that includes COLLIDE or on a missile alarm. The two checks are
/// independent, so one tick can call OnRebound twice.
/// </summary>
public class Terminal_Rebound : BevNodeTerminal<Animal>
{
	public Terminal_Rebound (BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition,string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	protected override bool _DoEvaluate (Animal input)
	{
		return input.HasRebound();
	}
	
	protected override void _DoEnter (Animal input)
	{
		base._DoEnter(input);
	}
	
	// Execute code for the Terminal
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		// The && short-circuit means GetThreat is consulted only after IsThreat returns true.
		if (input.IsThreat ()&&input.GetThreat().HasSpecThreat(ThreatType.COLLIDE)) 
		{
			input.OnRebound();
		}

		if (input.IsMissileAlarm()) 
		{
			input.OnRebound();
			
		}
		
		return base._DoExecute(input,output);
	}
	
	// Exit code for the Terminal
	protected override void _DoExit (Animal input, BevRunningStatus _ui_ExitID)
	{
		base._DoExit (input, _ui_ExitID);
	}
}

/// <summary>
/// Rolls for an attack once each time more than checkSpan seconds of evaluation time have built up;
/// every other call returns false. A blown-up Animal returns false without advancing the timer.
/// </summary>
public class Attack_Precondition : BevNodePrecondition<Animal>
{
	private float time = 0.0f;

	private float checkSpan = 1.0f;
	public  Attack_Precondition()
	{

	}
	
	public override bool ExternalCondition(Animal input)
	{
		if (input.IsBlowUp ()) 
		{
			return false;		
		}
		
		
		// time grows only on calls that pass the blow-up check, so it measures evaluated time, not
		// wall time.
		time += Time.deltaTime;
		if (time > checkSpan) 
		{
			time = 0.0f;
			// Random.Range with int bounds excludes the maximum, giving 0 to 9. Values 0 to 4
			// pass, a 5 in 10 chance.
			int ran = Random.Range(0,10);
			if(ran <5)
				return true;
			//50% 机会进入攻击状态 否则进入默认状态
			return false;
		}
		return false;
	}
}	
	
/// <summary>
/// Fires the attack ability once on entry and is admitted only when both an attack item and a
/// target exist. The collide, missile and UFO terminals below follow the same pattern.
/// </summary>
public class Terminal_Attack : BevNodeTerminal<Animal>
{
	public Terminal_Attack (BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition,string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	protected override bool _DoEvaluate (Animal input)
	{
		return input.HasAttack() && input.HasAttackTarget();
	}
	
	protected override void _DoEnter (Animal input)
	{
		 input.OnAttack ();
		 base._DoEnter (input);
	}
}

public class Terminal_Collide : BevNodeTerminal<Animal>
{
	public Terminal_Collide (BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition,string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	protected override bool _DoEvaluate (Animal input)
	{
		return input.HasCollide() && input.HasCollideTarget();
	}
	
	protected override void _DoEnter (Animal input)
	{
		input.OnCollide ();
		base._DoEnter (input);
	}
}

public class Terminal_Missile : BevNodeTerminal<Animal>
{
	public Terminal_Missile (BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition,string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	protected override bool _DoEvaluate (Animal input)
	{
		return input.HasMissile() && input.HasMissileTarget();
	}
	
	protected override void _DoEnter (Animal input)
	{
		input.OnMissile ();
		base._DoEnter (input);
	}
}

public class Terminal_UFO : BevNodeTerminal<Animal>
{
	public Terminal_UFO (BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition,string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	protected override bool _DoEvaluate (Animal input)
	{
		return input.HasUFO() && input.HasUFOTarget();
	}
	
	protected override void _DoEnter (Animal input)
	{
		input.OnUFO ();
		base._DoEnter (input);
	}
}

/// <summary>
/// Unlike the other ability terminals, rake needs only the item, not a target.
/// </summary>
public class Terminal_Rake : BevNodeTerminal<Animal>
{
	public Terminal_Rake (BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition,string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	protected override bool _DoEvaluate (Animal input)
	{
		return input.HasRake();
	}
	
	protected override void _DoEnter (Animal input)
	{
		input.OnRake ();
		base._DoEnter (input);
	}
}

/// <summary>
/// Always passes, so this precondition never blocks the branch it guards.
/// </summary>
public class Moving_Precondition : BevNodePrecondition<Animal>
{
	public  Moving_Precondition()
	{
	
	}
	
	public override bool ExternalCondition(Animal input)
	{
		return true;
	}
}

/// <summary>
/// Passes or blocks the avoidance branch according to DesicionAvoidType.
/// </summary>
public class Avoid_Precondition : BevNodePrecondition<Animal>
{
	public  Avoid_Precondition()
	{
		
	}
	
	public override bool ExternalCondition(Animal input)
	{
		return input.DesicionAvoidType ();
	}
}

/// <summary>
/// Steers toward the target on each tick while it can be reached. It also triggers speed-up
/// whenever one is available and the Animal is not blown up.
/// </summary>
public class Terminal_MoveToTarget : BevNodeTerminal<Animal>
{
	public Terminal_MoveToTarget (BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition,string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	protected override bool _DoEvaluate (Animal input)
	{
		return input.IsCanArriveTarget();
	}
		
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		input.MoveToTarget();
		if (input.HasSpeedUp() && !input.IsBlowUp()) 
		{
			input.OnSpeedUp();
		}
		return BevRunningStatus.k_BRS_Executing;
	}
	
}
/// <summary>
/// Each avoidance terminal here checks one Animal route query in _DoEvaluate and drives that route
/// on every tick, always reporting Executing.
/// </summary>
public class Terminal_MoveRoundToTarget : BevNodeTerminal<Animal>
{
	public Terminal_MoveRoundToTarget (BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition,string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	protected override bool _DoEvaluate (Animal input)
	{
		return input.IsMoveRound();
	}
	
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		input.MoveRoundToTarget();
		return BevRunningStatus.k_BRS_Executing;
	}
}
public class Terminal_JumpOverToTarget : BevNodeTerminal<Animal>
{
	public Terminal_JumpOverToTarget (BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition,string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	protected override bool _DoEvaluate (Animal input)
	{
		return input.IsJumpOver();
	}
	
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		input.JumpOverToTarget();
		return BevRunningStatus.k_BRS_Executing;
	}
}
public class Terminal_NotAvoidToTarget : BevNodeTerminal<Animal>
{
	public Terminal_NotAvoidToTarget (BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition,string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	protected override bool _DoEvaluate (Animal input)
	{
		return input.IsNotAvoidToTarget();
	}
	
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		input.NotAvoidToTarget();
		return BevRunningStatus.k_BRS_Executing;
	}
}
