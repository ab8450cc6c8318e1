/*
 * A span timer driven by Update (Time.deltaTime): while Active it raises OnTime each time span seconds
 * have passed, again and again, or once and then stops when made with loop false. It starts stopped;
 * Restart(true) makes the first OnTime come at the next Update instead of after a whole span.
 */
using UnityEngine;

public class MTime
{
	public delegate void OnTimeDelegate();
	public event OnTimeDelegate OnTime;

	private float span;
	private bool loop;
	private float time;
	private bool active;

	public MTime(float span, bool loop = true)
	{
		this.span = span;
		this.loop = loop;
	}

	public bool Active
	{
		get { return active; }
	}

	/// <summary>
	/// 停止并清零
	/// </summary>
	public void Init()
	{
		active = false;
		time = 0;
	}

	public void Update()
	{
		if (!active)
		{
			return;
		}
		time += Time.deltaTime;
		if (time >= span)
		{
			time -= span;
			if (!loop)
			{
				active = false;
			}
			if (OnTime != null)
			{
				OnTime();
			}
		}
	}

	public void Pause()
	{
		active = false;
	}

	public void Restart()
	{
		Restart(false);
	}

	/// <summary>
	/// 从头计时; atOnce: 下次Update就触发OnTime
	/// </summary>
	public void Restart(bool atOnce)
	{
		time = atOnce ? span : 0;
		active = true;
	}
}
