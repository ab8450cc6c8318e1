/*
 * Timed hurt effect: Enter stamps the start time and calls HurtStart, Execute calls Hurt each tick
 * until the duration has passed, then Exit calls HurtOver.
 */
using UnityEngine;
public class Hurt_Property : Property<Animal>
{
	public Hurt_Property() : base()
	{
		
	}

	public override void Execute(Animal animal)
	{
		if(!active)
			return;
		if(Time.time > startTime + duration)
		{
			Exit(animal);
			return;
		}
		animal.Hurt();
	}
	
	public override void Enter(Animal animal)
	{
		active = true;
		startTime = Time.time;
		animal.HurtStart();
	}
	
	public override void Exit(Animal animal)
	{
		active = false;
		animal.HurtOver();
	}
	
	public override string ToString()
	{
		return "[Hurt_Property]";
	}
}
