/*
 * Defines the leaf nodes and preconditions that drive an Animal's animation behavior tree. Each
 * node reads state from the Animal and calls the Animal's matching enter, execute and exit
 * methods. Preconditions wrap one Animal query, such as IsIdle, IsWalk or the play state.
 * Terminals are gated by a precondition object or by their own _DoEvaluate, call an Animal enter
 * method in _DoEnter, then report Executing or Finish on each tick from _DoExecute. The timed
 * terminals (idle, victory, failed) record Time.time on entry and finish once their duration has
 * passed. The blow-up, faint, collide and glide terminals always report Executing and leave their
 * teardown to their exit methods.
 */
using UnityEngine;
using BevRunningStatus = CBehaviorTree.BevRunningStatus;

/// <summary>
/// Gate for the idle branch; passes only while the Animal reports idle.
/// </summary>
public class Animation_Idle_Precondition : BevNodePrecondition<Animal>
{
	public  Animation_Idle_Precondition()
	{
	
	}
	
	public override bool ExternalCondition(Animal input)
	{
		return input.IsIdle ();
	}
}

/// <summary>
/// Plays idle for a fixed time window. The window opens in _DoEnter and the node finishes once
/// duration seconds have passed, so each new entry restarts the clock.
/// </summary>
public class Animation_Idle : BevNodeTerminal<Animal>
{
	/// <summary>
	/// Time.time captured at each _DoEnter and compared against duration in _DoExecute.
	/// </summary>
	private float startTime = 0.0f;
	
	private float duration = 0.0f;
	
	/// <summary>
	/// Defaults duration to 5 seconds by chaining to the four-argument constructor.
	/// </summary>
	public Animation_Idle (BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition, string _debugName)
		:this(_o_ParentNode, _o_NodePrecondition, 5.0f, _debugName)
	{
	}
		
	public Animation_Idle(BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition , float duration, string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		this.duration = duration;
		SetDebugName (_debugName);
	}
	
	/// <summary>
	/// startTime is kept and duration is re-read on every tick, so changing it during an active
	/// window moves that window's finish time.
	/// </summary>
	public void SetDuration (float duration)
	{
		this.duration = duration;
	}
	
	// Enter code for the Terminal
	protected override void _DoEnter(Animal input)
	{
		// Starts the idle animation before stamping startTime; both happen once per activation.
		input.Animation_Idle_Enter ();
		startTime = Time.time;
	}
	
	// Execute code for the Terminal
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		// Uses strict less-than. With startTime 2.0 and duration 5.0, a tick at 6.99 calls
		// Idle_Execute and the tick at 7.0 returns Finish. A duration of zero finishes on the
		// first tick of the same frame.
		if( Time.time < startTime + duration )
		{
			input.Idle_Execute();
			return BevRunningStatus.k_BRS_Executing;
		}else
		{
			return BevRunningStatus.k_BRS_Finish;
		}
	}
	
	// Exit code for the Terminal
	protected override void _DoExit (Animal input, BevRunningStatus _ui_ExitID)
	{
		base._DoExit (input, _ui_ExitID);
	}
}

/// <summary>
/// Idle-attack variant, admitted only while IsAttack holds and kept running until it no longer
/// does. It calls no per-tick Animal method, so the attack plays out from the enter call alone.
/// </summary>
public class Animation_Idle_Attack : BevNodeTerminal<Animal>
{
	public Animation_Idle_Attack(BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition, string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	protected override bool _DoEvaluate (Animal input)
	{
		return input.IsAttack ();
	}
	// Enter code for the Terminal
	protected override void _DoEnter(Animal input)
	{
		input.Animation_IdleAttack_Enter ();
	}
	
	// Execute code for the Terminal
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		// Re-checks the same condition as _DoEvaluate so the node finishes on the tick the attack
		// ends.
		if( input.IsAttack() )
		{
			return BevRunningStatus.k_BRS_Executing;
		}
		else
		{
			return BevRunningStatus.k_BRS_Finish;
		}
	}
	
	// Exit code for the Terminal
	protected override void _DoExit (Animal input, BevRunningStatus _ui_ExitID)
	{
		base._DoExit (input, _ui_ExitID);
	}
}
	
/// <summary>
/// Gate for the walk branch; passes only while IsWalk holds.
/// </summary>
public class Animation_Walk_Precondition : BevNodePrecondition<Animal>
{
	public  Animation_Walk_Precondition()
	{
	
	}
	
	public override bool ExternalCondition(Animal input)
	{
		return input.IsWalk ();
	}
}

/// <summary>
/// Runs the walk animation while IsWalk holds, calling Walk_Execute on each tick. It does not
/// override _DoEvaluate, so entry is decided by its precondition and the base class.
/// </summary>
public class Animation_Walk : BevNodeTerminal<Animal>
{
	public Animation_Walk (BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition, string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	// Enter code for the Terminal
	protected override void _DoEnter(Animal input)
	{
		input.Animation_Walk_Enter ();
	}
	
	// Execute code for the Terminal
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		// Finishes on the first tick IsWalk turns false; Walk_Execute is then not called for that
		// tick.
		if( input.IsWalk() )
		{
			input.Walk_Execute();
			return BevRunningStatus.k_BRS_Executing;
		}else
		{
			return BevRunningStatus.k_BRS_Finish;
		}
	}
	
	// Exit code for the Terminal
	protected override void _DoExit (Animal input, BevRunningStatus _ui_ExitID)
	{
		base._DoExit (input, _ui_ExitID);
	}
}

/// <summary>
/// Same pattern as Animation_Idle_Attack, but entry starts the walk-attack animation.
/// </summary>
public class Animation_Walk_Attack : BevNodeTerminal<Animal>
{
	public Animation_Walk_Attack(BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition, string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	protected override bool _DoEvaluate (Animal input)
	{
		return input.IsAttack ();
	}
	// Enter code for the Terminal
	protected override void _DoEnter(Animal input)
	{
		input.Animation_WalkAttack_Enter ();
	}
	
	// Execute code for the Terminal
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		if( input.IsAttack() )
		{
			return BevRunningStatus.k_BRS_Executing;
		}
		else
		{
			return BevRunningStatus.k_BRS_Finish;
		}
	}
	
	// Exit code for the Terminal
	protected override void _DoExit (Animal input, BevRunningStatus _ui_ExitID)
	{
		base._DoExit (input, _ui_ExitID);
	}
}

/// <summary>
/// Admitted when the move direction is LEFT. It keeps walking through Walk_Execute and finishes as
/// soon as the direction is no longer LEFT.
/// </summary>
public class Animation_Walk_Left : BevNodeTerminal<Animal>
{
	public Animation_Walk_Left (BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition, string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	protected override bool _DoEvaluate (Animal input)
	{
		return input.IsSpecDirection (Animal.MoveDirection.LEFT);
	}
	
	// Enter code for the Terminal
	protected override void _DoEnter(Animal input)
	{
		input.Animation_WalkLeft_Enter ();
	}
	
	// Execute code for the Terminal
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		if( input.IsSpecDirection (Animal.MoveDirection.LEFT) )
		{
			input.Walk_Execute();
			return BevRunningStatus.k_BRS_Executing;
		}
		else
		{
			return BevRunningStatus.k_BRS_Finish;
		}
	}
	
	// Exit code for the Terminal
	protected override void _DoExit (Animal input, BevRunningStatus _ui_ExitID)
	{
		base._DoExit (input, _ui_ExitID);
	}
}

/// <summary>
/// Mirror of Animation_Walk_Left for RIGHT; only the direction checked and the enter animation
/// differ.
/// </summary>
public class Animation_Walk_Right : BevNodeTerminal<Animal>
{
	public Animation_Walk_Right (BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition, string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	protected override bool _DoEvaluate (Animal input)
	{
		return input.IsSpecDirection (Animal.MoveDirection.RIGHT);
	}
	
	// Enter code for the Terminal
	protected override void _DoEnter(Animal input)
	{
		input.Animation_WalkRight_Enter ();
	}
	
	// Execute code for the Terminal
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		if( input.IsSpecDirection (Animal.MoveDirection.RIGHT) )
		{
			input.Walk_Execute();
			return BevRunningStatus.k_BRS_Executing;
		}
		else
		{
			return BevRunningStatus.k_BRS_Finish;
		}
	}
	
	// Exit code for the Terminal
	protected override void _DoExit (Animal input, BevRunningStatus _ui_ExitID)
	{
		base._DoExit (input, _ui_ExitID);
	}
}

/// <summary>
/// Gate for the run branch; passes only while IsRun holds.
/// </summary>
public class Animation_Run_Precondition : BevNodePrecondition<Animal>
{
	public  Animation_Run_Precondition()
	{
	
	}
	
	public override bool ExternalCondition(Animal input)
	{
		return input.IsRun ();
	}
}

/// <summary>
/// Runs while IsRun holds, calling Run_Execute on every tick, and finishes on the first tick it
/// turns false.
/// </summary>
public class Animation_Run : BevNodeTerminal<Animal>
{
	public Animation_Run (BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition, string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	// Enter code for the Terminal
	protected override void _DoEnter(Animal input)
	{
		input.Animation_Run_Enter ();
	}
	
	// Execute code for the Terminal
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		if( input.IsRun() )
		{
			input.Run_Execute ();
			return BevRunningStatus.k_BRS_Executing;
		}
		else
		{
			return BevRunningStatus.k_BRS_Finish;
		}
	}
	
	// Exit code for the Terminal
	protected override void _DoExit (Animal input, BevRunningStatus _ui_ExitID)
	{
		base._DoExit(input, _ui_ExitID);
	}
}

/// <summary>
/// Run-attack variant; like the other attack terminals, it does no per-tick work and lasts as long
/// as IsAttack.
/// </summary>
public class Animation_Run_Attack : BevNodeTerminal<Animal>
{
	public Animation_Run_Attack(BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition, string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	protected override bool _DoEvaluate (Animal input)
	{
		return input.IsAttack ();
	}
	// Enter code for the Terminal
	protected override void _DoEnter(Animal input)
	{
		input.Animation_RunAttack_Enter ();
	}
	
	// Execute code for the Terminal
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		if( input.IsAttack() )
		{
			return BevRunningStatus.k_BRS_Executing;
		}
		else
		{
			return BevRunningStatus.k_BRS_Finish;
		}
	}
	
	// Exit code for the Terminal
	protected override void _DoExit (Animal input, BevRunningStatus _ui_ExitID)
	{
		base._DoExit (input, _ui_ExitID);
	}
}

/// <summary>
/// Left-direction run. Each tick advances both the run and the turn animation, and the turn is
/// closed in _DoExit.
/// </summary>
public class Animation_Run_Left : BevNodeTerminal<Animal>
{
	public Animation_Run_Left (BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition, string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	protected override bool _DoEvaluate (Animal input)
	{
		return input.IsSpecDirection (Animal.MoveDirection.LEFT);
	}
	
	// Enter code for the Terminal
	protected override void _DoEnter(Animal input)
	{
		input.Animation_RunLeft_Enter ();
	}
	
	// Execute code for the Terminal
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		// Run_Execute comes before Animtion_Turn_Execute on each tick; both stop once the
		// direction leaves LEFT.
		if( input.IsSpecDirection (Animal.MoveDirection.LEFT) )
		{
			input.Run_Execute();
			input.Animtion_Turn_Execute();
			return BevRunningStatus.k_BRS_Executing;
		}
		else
		{
			return BevRunningStatus.k_BRS_Finish;
		}
	}
	
	// Exit code for the Terminal
	protected override void _DoExit (Animal input, BevRunningStatus _ui_ExitID)
	{
		// Closes the turn state driven by Animtion_Turn_Execute, before the base exit runs.
		input.Aniamtion_Turn_Exit ();
		base._DoExit (input, _ui_ExitID);
	}
}

/// <summary>
/// Mirror of Animation_Run_Left for RIGHT, with the same turn handling in execute and exit.
/// </summary>
public class Animation_Run_Right : BevNodeTerminal<Animal>
{
	public Animation_Run_Right (BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition, string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	protected override bool _DoEvaluate (Animal input)
	{
		return input.IsSpecDirection (Animal.MoveDirection.RIGHT);
	}
	
	// Enter code for the Terminal
	protected override void _DoEnter(Animal input)
	{
		input.Animation_RunRight_Enter ();
	}
	
	// Execute code for the Terminal
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		if( input.IsSpecDirection (Animal.MoveDirection.RIGHT) )
		{
			input.Run_Execute();
			input.Animtion_Turn_Execute();
			return BevRunningStatus.k_BRS_Executing;
		}
		else
		{
			return BevRunningStatus.k_BRS_Finish;
		}
	}
	
	// Exit code for the Terminal
	protected override void _DoExit (Animal input, BevRunningStatus _ui_ExitID)
	{
		input.Aniamtion_Turn_Exit();
		base._DoExit (input, _ui_ExitID);
	}
}

/// <summary>
/// Gate for the jump branch; passes only while IsJump holds.
/// </summary>
public class Animation_Jump_Precondition : BevNodePrecondition<Animal>
{
	public  Animation_Jump_Precondition()
	{

	}

	public override bool ExternalCondition(Animal input)
	{
		return input.IsJump ();
	}
}

/// <summary>
/// Jump does no per-tick work after its enter call; it only holds its place while IsJump stays
/// true.
/// </summary>
public class Animation_Jump : BevNodeTerminal<Animal>
{
	public Animation_Jump (BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition, string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	// Enter code for the Terminal
	protected override void _DoEnter(Animal input)
	{
		input.Animation_Jump_Enter ();
	}
	
	// Execute code for the Terminal
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		if( input.IsJump() )
		{
			return BevRunningStatus.k_BRS_Executing;
		}
		else
		{
			return BevRunningStatus.k_BRS_Finish;
		}
	}
	
	// Exit code for the Terminal
	protected override void _DoExit (Animal input, BevRunningStatus _ui_ExitID)
	{
		base._DoExit (input, _ui_ExitID);
	}
}

/// <summary>
/// Jump-attack variant following the same IsAttack-bounded pattern as the other attack terminals.
/// </summary>
public class Animation_Jump_Attack : BevNodeTerminal<Animal>
{
	public Animation_Jump_Attack(BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition, string _debugName)
	:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	protected override bool _DoEvaluate (Animal input)
	{
		return input.IsAttack ();
	}
	// Enter code for the Terminal
	protected override void _DoEnter(Animal input)
	{
		input.Animation_JumpAttack_Enter ();
	}
	
	// Execute code for the Terminal
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		if( input.IsAttack() )
		{
			return BevRunningStatus.k_BRS_Executing;
		}
		else
		{
			return BevRunningStatus.k_BRS_Finish;
		}
	}
	
	// Exit code for the Terminal
	protected override void _DoExit (Animal input, BevRunningStatus _ui_ExitID)
	{
		base._DoExit (input, _ui_ExitID);
	}
}

/// <summary>
/// Blow-up never returns Finish: _DoExecute reports Executing on every tick after calling
/// BlowUp_Excute, and BlowUp_Exit does the teardown when the node is left.
/// </summary>
public class Animation_BlowUp : BevNodeTerminal<Animal>
{
	public Animation_BlowUp(BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition, string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	protected override bool _DoEvaluate (Animal input)
	{
		return input.IsBlowUp ();
	}
	// Enter code for the Terminal
	protected override void _DoEnter(Animal input)
	{
		input.BlowUp_Enter();
	}
	
	// Execute code for the Terminal
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		input.BlowUp_Excute();
		return BevRunningStatus.k_BRS_Executing;
	}
	
	// Exit code for the Terminal
	protected override void _DoExit (Animal input, BevRunningStatus _ui_ExitID)
	{
		input.BlowUp_Exit();
		base._DoExit (input, _ui_ExitID);
	}
}

/// <summary>
/// Faint follows the blow-up pattern: admitted while IsFaint holds, always Executing, with
/// Faint_Exit as cleanup.
/// </summary>
public class Animation_Faint : BevNodeTerminal<Animal>
{
	public Animation_Faint(BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition, string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	protected override bool _DoEvaluate (Animal input)
	{
		return input.IsFaint ();
	}
	// Enter code for the Terminal
	protected override void _DoEnter(Animal input)
	{
		input.Faint_Enter ();
	}
	
	// Execute code for the Terminal
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		input.Faint_Excute ();
		return BevRunningStatus.k_BRS_Executing;
	}
	
	// Exit code for the Terminal
	protected override void _DoExit (Animal input, BevRunningStatus _ui_ExitID)
	{
		input.Faint_Exit ();
		base._DoExit (input, _ui_ExitID);
	}
}

/// <summary>
/// Collide follows the same pattern, admitted while IsCollide holds, with Collide_Exit as cleanup.
/// </summary>
public class Animation_Collide : BevNodeTerminal<Animal>
{
	public Animation_Collide(BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition, string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	protected override bool _DoEvaluate (Animal input)
	{
		return input.IsCollide ();
	}
	// Enter code for the Terminal
	protected override void _DoEnter(Animal input)
	{
		input.Collide_Enter();
	}
	
	// Execute code for the Terminal
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		input.Collide_Execute();
		return BevRunningStatus.k_BRS_Executing;
	}
	
	// Exit code for the Terminal
	protected override void _DoExit (Animal input, BevRunningStatus _ui_ExitID)
	{
		input.Collide_Exit();
		base._DoExit (input, _ui_ExitID);
	}
}

/// <summary>
/// Play-state gate; passes only in the PLAYING state.
/// </summary>
public class Animation_Playing_Precondition : BevNodePrecondition<Animal>
{
	public  Animation_Playing_Precondition()
	{
	
	}
	
	public override bool ExternalCondition(Animal input)
	{
		return input.IsSpecPlayState (Animal.PlayState.PLAYING);
	}
}

/// <summary>
/// Alternative playing gate; it ignores play state and passes whenever the Animal is not in
/// ragdoll.
/// </summary>
public class Animation_Playing_Precondition_Simulate : BevNodePrecondition<Animal>
{
	public  Animation_Playing_Precondition_Simulate()
	{
	
	}
	
	public override bool ExternalCondition(Animal input)
	{
		return (!input.IsRagdoll);
	}
}

/// <summary>
/// Passes only in the PERPARE play state.
/// </summary>
public class Animation_Perpare_Precondition : BevNodePrecondition<Animal>
{
	public  Animation_Perpare_Precondition()
	{
	
	}
	
	public override bool ExternalCondition(Animal input)
	{
		return input.IsSpecPlayState (Animal.PlayState.PERPARE);
	}
}

/// <summary>
/// Victory pose for a timed window, admitted only in the VICTORY play state. The default duration
/// is 5 seconds.
/// </summary>
public class Animation_Victory : BevNodeTerminal<Animal>
{
	private float startTime = 0.0f;
	
	private float duration = 0.0f; 
	
	public Animation_Victory (BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition, string _debugName)
		:this(_o_ParentNode, _o_NodePrecondition, 5.0f,_debugName)
	{
	}
	
	public Animation_Victory(BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition , float duration, string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		this.duration = duration;
		SetDebugName (_debugName);
	}
	
	/// <summary>
	/// Like Animation_Idle.SetDuration, this takes effect on the next tick, because duration is
	/// re-read there.
	/// </summary>
	public void SetDuration (float duration)
	{
		this.duration = duration;
	}
	
	// Evaluate code for the Terminal
	protected override bool _DoEvaluate(Animal input)
	{
		return input.IsSpecPlayState (Animal.PlayState.VICTORY);
	}
	
	protected override void _DoEnter(Animal input)
	{
		input.Animation_Victory_Enter ();
		// startTime is stamped after the enter animation starts and is reset on every entry.
		startTime = Time.time;
	}
	
	// Execute code for the Terminal
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		// Same window test as Animation_Idle with the operands swapped. With startTime 10.0 and
		// duration 5.0, Victory is called on ticks before 15.0 and the node finishes at 15.0 or
		// later.
		if (startTime + duration > Time.time) {
			input.Victory ();
			return BevRunningStatus.k_BRS_Executing;
		} else{
			return BevRunningStatus.k_BRS_Finish;
		}
	}
	
	// Exit code for the Terminal
	protected override void _DoExit (Animal input, BevRunningStatus _ui_ExitID)
	{
		base._DoExit (input, _ui_ExitID);
	}
}

/// <summary>
/// Counterpart of Animation_Victory for the FAILED play state; it calls Failed on each tick within
/// its window, 5 seconds by default.
/// </summary>
public class Animation_Failed : BevNodeTerminal<Animal>
{
	private float startTime = 0.0f;
	
	private float duration = 0.0f; 
	
	public Animation_Failed (BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition, string _debugName)
		:this(_o_ParentNode, _o_NodePrecondition,5.0f,_debugName)
	{
	}
	
	
	
	public Animation_Failed(BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition , float duration, string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		this.duration = duration;
		SetDebugName (_debugName);
	}
	
	public void SetDuration (float duration)
	{
		this.duration = duration;
	}
	
	// Evaluate code for the Terminal
	protected override bool _DoEvaluate(Animal input)
	{
		return input.IsSpecPlayState (Animal.PlayState.FAILED);
	}
	
	protected override void _DoEnter(Animal input)
	{
		input.Animation_Failed_Enter ();
		startTime = Time.time;
	}
	
	// Execute code for the Terminal
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		// Strict comparison: a zero duration finishes on the first tick after entry without
		// calling Failed.
		if (startTime + duration > Time.time) {
			input.Failed ();
			return BevRunningStatus.k_BRS_Executing;
		} else{
			return BevRunningStatus.k_BRS_Finish;
		}
	}
	
	// Exit code for the Terminal
	protected override void _DoExit (Animal input, BevRunningStatus _ui_ExitID)
	{
		base._DoExit (input, _ui_ExitID);
	}
}

/// <summary>
/// Glide follows the blow-up pattern: admitted while IsGlide holds, always Executing, with
/// Glide_Exit as cleanup.
/// </summary>
public class Animation_Glide : BevNodeTerminal<Animal>
{
	public Animation_Glide (BevNode<Animal> _o_ParentNode, BevNodePrecondition<Animal> _o_NodePrecondition, string _debugName)
		:base(_o_ParentNode, _o_NodePrecondition)
	{
		SetDebugName (_debugName);
	}
	
	protected override bool _DoEvaluate (Animal input)
	{
		return input.IsGlide ();
	}
	
	protected override void _DoEnter(Animal input)
	{
		input.Glide_Enter ();
	}
	
	protected override BevRunningStatus _DoExecute(Animal input, Animal output )
	{
		input.Glide_Execute ();
		return BevRunningStatus.k_BRS_Executing;
	}
	
	protected override void _DoExit (Animal input, BevRunningStatus _ui_ExitID)
	{
		input.Glide_Exit ();
		base._DoExit (input, _ui_ExitID);
	}
}
