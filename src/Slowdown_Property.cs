/*
 * Timed slowdown of one kind: Enter stamps the start time, Execute applies the slowdown each tick
 * until the duration has elapsed, then Exit ends it on the animal.
 */
using UnityEngine;
public class Slowdown_Property : Property<Animal>
{
	/// <summary>
	/// Fixed when the object is built and passed on every Animal call, so one instance only ever
	/// covers one kind.
	/// </summary>
	private Animal.SlowdownType type;
	public Slowdown_Property(Animal.SlowdownType type)
	{
		this.type = type;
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
		animal.SlownDown_Execute(type);
	}
	
	public override void Enter(Animal animal)
	{
		active = true;
		startTime = Time.time;
		animal.Slowdown_Start(type);
	}
	
	public override void Exit(Animal animal)
	{
		active = false;
		animal.Slowdown_Over(type);
	}
	
	public override string ToString()
	{
		return "[Slowdown_Property]" + type;
	}
}
