/*
 * Bull animal: sets the clip names its animation nodes play; blow-up reuses the jump pose and the
 * idle set includes the jump clip.
 */
using UnityEngine;
public class Bull:Animal
{
	public Bull(int id, bool isAI, WorldController worldController):base(id, isAI, worldController)
	{
		animation_Jump = "jumppose";
		animation_Attack = "attack";
		animation_Collide = "collide";
		animation_Run = "run";
		animation_Walk = "walk";
		animation_Idles = new string[2]{"idle", "jump"};
		animation_TurnLeft = "turnTL";
		animation_TrunRight = "turnTR";
		
		animation_BlowUp = animation_Jump;
		animation_Faint = "vertigo";
	}
}
