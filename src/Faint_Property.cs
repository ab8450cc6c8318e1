/*
 * Timed faint effect: Enter stamps the start time and starts the faint, Execute runs it each tick
 * until the duration has passed, then Exit ends it.
 */
using UnityEngine;
public class Faint_Property : Property<Animal>
{
	public Faint_Property() : base()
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
		animal.Faint_Property_Excute();
	}
	
	/// <summary>
	/// Calling Enter while the effect is already active restarts the timer from now.
	/// </summary>
	public override void Enter(Animal animal)
	{
		active = true;
		startTime = Time.time;
		animal.Faint_Property_Enter();
	}
	
	public override void Exit(Animal animal)
	{
		active = false;
		animal.Faint_Property_Exit();
	}
	
	public override string ToString()
	{
		return "[Faint_Property]";
	}
}
