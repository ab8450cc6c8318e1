/*
 * Timed ability effects applied to an Animal. Enter marks the effect active, stamps Time.time and
 * calls the Animal's start hook. Execute then runs the per-tick hook until duration has passed and
 * calls Exit. The three classes differ only in which Animal hooks they call; they share active,
 * startTime and duration from Property<Animal>.
 */
using UnityEngine;

public class Unbeatable_Property : Property<Animal>
{
	public override void Execute (Animal animal)
	{
		if (!active) 
		{
			return;
		}
		
		// Strict greater-than: with startTime 10 and duration 4, a tick at exactly 14 still runs
		// the effect and the first tick after 14 exits. Once inactive, Execute returns at once
		// until Enter runs again.
		if (Time.time > (startTime + duration)) 
		{
			Exit (animal);
		} 
		else 
		{
			animal.Unbeatable_Execute();
		}
	}
	
	/// <summary>
	/// Calling Enter on an already active effect restarts its window from the current time.
	/// </summary>
	public override void Enter (Animal animal)
	{
		active = true;
		startTime = Time.time;
		animal.Unbeatable_Enter();
	}
	
	public override void Exit (Animal animal)
	{
		active = false;
		animal.Unbeatable_Eixt();
	}
	
	public override string ToString ()
	{
		return string.Format ("[Unbeatable_Property]");
	}
}

public class Rebound_Property : Property<Animal>
{
	public override void Execute (Animal animal)
	{
		if (!active) 
		{
			return;
		}
		
		if (Time.time > (startTime + duration)) 
		{
			Exit (animal);
		} 
		else 
		{
			animal.ReboundExecute();
		}
	}
	
	public override void Enter (Animal animal)
	{
		active = true;
		startTime = Time.time;
		animal.ReboundStart();
	}
	
	public override void Exit (Animal animal)
	{
		active = false;
		animal.ReboundOver();
	}
	
	public override string ToString ()
	{
		return string.Format ("[Rebound_Property]");
	}
}

public class SpeedUp_Property : Property<Animal>
{
	public override void Execute (Animal animal)
	{
		if (!active) 
		{
			return;
		}
		
		if (Time.time > (startTime + duration)) 
		{
			Exit (animal);
		} 
		else 
		{
			animal.SpeedUp();
		}
	}
	
	public override void Enter (Animal animal)
	{
		active = true;
		startTime = Time.time;
		animal.SpeedUpStart();
	}
	
	public override void Exit (Animal animal)
	{
		active = false;
		animal.SpeedUpOver();
	}
	
	public override string ToString ()
	{
		return string.Format ("[SpeedUp_Property]");
	}
}
