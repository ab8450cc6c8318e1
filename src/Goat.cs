/*
 * Goat animal: sets its clip names; attack and collide share ramAttack, and blow-up and faint both
 * reuse idleEat.
 */
using UnityEngine;

public class Goat:Animal
{
	public Goat(int id, bool isAI, WorldController worldController):base(id, isAI, worldController)
	{
		animation_Jump = "idleEat";
		animation_Attack = "ramAttack";
		animation_Collide = "ramAttack";
		animation_Idles = new string[2]{"idleEat", "idleBreathe"};
		animation_BlowUp = animation_Jump;
		animation_Faint = animation_Idles[0];
	}
}
