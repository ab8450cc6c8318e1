/*
 * Wraps each movement or action mode of a BullPlayer as its own State<BullPlayer> subclass; none
 * of these classes declares a field or holds logic of its own. Every Enter, Execute and Exit
 * override forwards to the BullPlayer method with the matching prefix. Behaviour changes therefore
 * belong in BullPlayer, and a new state needs its player methods to exist first. Jump_Up_State,
 * Jump_Down_State and Jump_OnGround_State are the exceptions on leaving: their Exit bodies are
 * empty. ToString gives each state's bracketed class name as a fixed label.
 */
using UnityEngine;

/// <summary>
/// 站立
/// </summary>
public class Idle_State : State<BullPlayer>
{
    public override void Execute(BullPlayer player)
    {
        // Per-update idle work lives entirely in BullPlayer.Idle_Execute; this override passes the
        // player through and adds nothing.
        player.Idle_Execute();   


    }

    public override void Enter(BullPlayer player)
    {
        player.Idle_Enter();
    }


    public override void Exit(BullPlayer player)
    {
        player.Idle_Exit();
    }

    public override string ToString()
    {
        // string.Format with no placeholders just returns its argument, so this is the fixed label
        // "[Idle_State]"; every other state here follows the same pattern with its own name.
        return string.Format("[Idle_State]");
    }

}
/// <summary>
/// 跑步
/// </summary>
public class Walk_State : State<BullPlayer>
{


    public override void Execute(BullPlayer player)
    {
        player.Walk_Execute();
    }


    public override void Enter(BullPlayer player)
    {
        // Entry into walking is handled by the player; Walk_Exit below is its counterpart.
        player.Walk_Enter();
    }

    public override void Exit(BullPlayer player)
    {
        player.Walk_Exit();
    }

    public override string ToString()
    {
        return string.Format("[Walk_State]");
    }

}


/// <summary>
/// 奔跑
/// </summary>
public class Run_State : State<BullPlayer>
{



    public override void Execute(BullPlayer player)
    {
        player.Run_Execute();
    }


    public override void Enter(BullPlayer player)
    {
        // Running has its own Enter/Execute/Exit trio on the player, separate from the Walk_
        // methods.
        player.Run_Enter();
    }

    public override void Exit(BullPlayer player)
    {
        player.Run_Exit();
    }

    public override string ToString()
    {
        return string.Format("[Run_State]");
    }



}
/// <summary>
/// 跳跃
/// </summary>
public class Jump_State : State<BullPlayer>
{


    public override void Execute(BullPlayer player)
    {
        player.Jump_Execute();
    }


    public override void Enter(BullPlayer player)
    {
        // Jump_State uses the full Enter/Execute/Exit trio, unlike the jump phase states below.
        player.Jump_Enter();
    }

    public override void Exit(BullPlayer player)
    {
        player.Jump_Exit();
    }

    public override string ToString()
    {
        return string.Format("[Jump_State]");
    }

}

/// <summary>
/// 向上跳
/// </summary>
public class Jump_Up_State : State<BullPlayer>
{




    public override void Execute(BullPlayer player)
    {
        player.Jump_Up_Execute();
    }


    public override void Enter(BullPlayer player)
    {
        player.Jump_Up_Enter();
    }


    /// <summary>
    /// Left empty: leaving the upward jump phase calls no BullPlayer method, unlike Jump_State,
    /// whose Exit calls Jump_Exit.
    /// </summary>
    public override void Exit(BullPlayer player)
    {
        
    }

    public override string ToString()
    {
        return string.Format("[Jump_Up_State]");
    }


}
/// <summary>
/// 向下跳
/// </summary>
public class Jump_Down_State : State<BullPlayer>
{



    public override void Execute(BullPlayer player)
    {
        player.Jump_Down_Execute();
    }


    public override void Enter(BullPlayer player)
    {
        player.Jump_Down_Enter();
    }


    /// <summary>
    /// Also empty, so a transition out of the downward phase runs no player code on the way out.
    /// </summary>
    public override void Exit(BullPlayer player)
    {





    }




    public override string ToString()
    {
        return string.Format("[Jump_Down_State]");
    }





}

/// <summary>
/// 在地面上
/// </summary>
public class Jump_OnGround_State : State<BullPlayer>
{


    public override void Execute(BullPlayer player)
    {
        player.Jump_OnGround_Execute();
    }


    public override void Enter(BullPlayer player)
    {
        player.Jump_OnGround_Enter();
    }


    /// <summary>
    /// Empty like the other jump-phase exits, so cleanup after landing has no hook here and would
    /// have to go in Jump_OnGround_Execute or in the next state's Enter.
    /// </summary>
    public override void Exit(BullPlayer player)
    {



    }




    public override string ToString()
    {
        return string.Format("[Jump_OnGround_State]");
    }







}

/// <summary>
/// 布娃娃状态
/// </summary>
public class Ragdoll_State : State<BullPlayer>
{



    public override void Execute(BullPlayer player)
    {
        player.Ragdoll_Execute();
    }


    public override void Enter(BullPlayer player)
    {
        // Paired with Ragdoll_Exit below; both ends of the ragdoll mode are handled by the player.
        player.Ragdoll_Enter();




    }


    public override void Exit(BullPlayer player)
    {
        player.Ragdoll_Exit();

    }




    public override string ToString()
    {
        return string.Format("[Ragdoll_State]");
    }




}

/// <summary>
/// 攻击
/// </summary>
public class Attack_State : State<BullPlayer>
{



    public override void Execute(BullPlayer player)
    {
        player.Attack_Execute();
    }


    public override void Enter(BullPlayer player)
    {
        // Attack keeps the full trio; Attack_Exit is called when the state is left.
        player.Attack_Enter();





    }


    public override void Exit(BullPlayer player)
    {
        player.Attack_Exit();
    }




    public override string ToString()
    {
        return string.Format("[Attack_State]");
    }




}
public class Glide_State : State<BullPlayer>
{




    public override void Execute(BullPlayer player)
    {
        player.Glide_Execute();
    }


    public override void Enter(BullPlayer player)
    {
        // Gliding forwards all three calls to the Glide_ methods in the same way as the states
        // above.
        player.Glide_Enter();
    }



    public override void Exit(BullPlayer player)
    {
        player.Glide_Exit();
    }

    public override string ToString()
    {
        return string.Format("[Glide_State]");
    }
}
/// <summary>
/// 攀爬
/// </summary>
public class Climb_State : State<BullPlayer>
{




    public override void Execute(BullPlayer player)
    {
        player.Climb_Execute();

    }


    public override void Enter(BullPlayer player)
    {
        player.Climb_Enter();

    }

    public override void Exit(BullPlayer player)
    {
        player.Climb_Exit();
    }

    public override string ToString()
    {
        return string.Format("[Climb_State]");
    }


}
/// <summary>
/// 攀爬梯子
/// </summary>
public class ClimbLadder_State : State<BullPlayer>
{
    public override void Execute(BullPlayer player)
    {
        // Per-update ladder handling goes to the player's ClimbLadder_Excute; Enter and Exit use
        // ClimbLadder_Enter and ClimbLadder_Exit.
        player.ClimbLadder_Excute();


    }




    public override void Enter(BullPlayer player)
    {
        player.ClimbLadder_Enter();
    }




    public override void Exit(BullPlayer player)
    {
        player.ClimbLadder_Exit();
    }




    public override string ToString()
    {
        return string.Format("[ClimbLadder_State]");
    }
}

/// <summary>
/// 碰撞
/// </summary>
public class Collide_State : State<BullPlayer>
{



    public override void Execute(BullPlayer player)
    {
        player.Collide_Execute();
    }


    public override void Enter(BullPlayer player)
    {
        // Entering the collision state calls the player's Colldie_Enter; per-update work and
        // leaving go to Collide_Execute and Collide_Exit.
        player.Colldie_Enter();
    }



    public override void Exit(BullPlayer player)
    {


        player.Collide_Exit();
    }

    public override string ToString()
    {
        return string.Format("[Collide_State]");
    }
}

/// <summary>
/// 死亡
/// </summary>
public class Die_State : State<BullPlayer>
{

    public override void Execute(BullPlayer player)
    {
        player.Die_Execute();
    }


    public override void Enter(BullPlayer player)
    {
        player.Die_Enter();
    }




    public override void Exit(BullPlayer player)
    {
        // Leaving the death state hands off to the player's Die_Eixt, the counterpart of Die_Enter
        // above.
        player.Die_Eixt();
    }

    public override string ToString()
    {
        return string.Format("[Die_State]");
    }

}

/// <summary>
/// 舔舌头
/// </summary>
public class Tongue_State : State<BullPlayer>
{

    public override void Execute(BullPlayer player)
    {
        player.Tongue_Execute();
    }


    public override void Enter(BullPlayer player)
    {
        player.Tongue_Enter();
    }




    public override void Exit(BullPlayer player)
    {
        // Leaving calls Tongue_Eixt on the player, pairing with Tongue_Enter.
        player.Tongue_Eixt();
    }

    public override string ToString()
    {
        return string.Format("[Tongue_State]");
    }

}
