/*
 * Base of the timed effects (properties) an owner carries: Enter starts the effect and stamps the
 * start time, Execute ends it (Exit) once its duration has passed, Exit stops it.
 */
using UnityEngine;

public class Property<T>
{
	protected bool active;
	protected float startTime;
	protected float duration;
	protected float value;

	public void SetValueAndDuration(float value, float duration)
	{
		this.value = value;
		this.duration = duration;
	}

	public virtual void Enter(T owner)
	{
		active = true;
		startTime = Time.time;
	}

	public virtual void Execute(T owner)
	{
		if (active && Time.time > startTime + duration)
		{
			Exit(owner);
		}
	}

	public virtual void Exit(T owner)
	{
		active = false;
	}
}
