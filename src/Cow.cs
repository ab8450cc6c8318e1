/*
 * Cow animal: sets its clip names; blow-up reuses animation_Jump, which is idle1, and faint reuses
 * idle1 as well.
 */
using UnityEngine;
public class Cow:Animal
{
	public Cow(int id, bool isAI, WorldController worldController):base(id, isAI, worldController)
	{
		animation_Jump = "idle1";
		animation_Attack = "pawL";
		animation_Collide = "ramAttack";
		animation_Idles = new string[3]{"idle1", "idle2", "idle3"};
		animation_BlowUp = animation_Jump;
		animation_Faint = animation_Idles[0];
	}
}
