/*
 * Cooldown timer paired with a stored value: StartCoolDown begins a countdown of pan seconds,
 * Update must be called each frame to advance it, and IsCoolDown turns false once the countdown
 * expires.
 */
using UnityEngine;

public class InteractManager
{
	private float mValue = 2;	// value
	private float pan = 2;
	private float time;
	private float leftTimePercent;
	private bool coolDown;
	
	public InteractManager()
	{
		
	}
	/// <summary>
	/// Unlike Init, this leaves a running cooldown untouched.
	/// </summary>
	public void SetValue(float mValue, float pan)
	{
		this.mValue = mValue;
		this.pan = pan;
	}
	
	public float GetValue()
	{
		return mValue;
	}
	
	public float GetleftTimePercent()
	{
		return leftTimePercent;
	}
	
	public void Update()
	{
		if(coolDown)
		{
			time += Time.deltaTime;
			if(time >= pan)
			{
				time = pan;
				coolDown = false;
			}
			
			// This is the fraction of the cooldown still left: with pan 2 and 0.5 s elapsed it is
			// (2 - 0.5) / 2 = 0.75, and it reaches 0 at expiry.
			leftTimePercent = (pan - time) / pan;
		}	
	}
	public bool IsCoolDown()
	{
		return coolDown;
	}
	
	public void StartCoolDown()
	{
		coolDown = true;
		leftTimePercent = 1;
		time = 0;
	}
	
	public void Init(float mValue, float attackPan)
	{
		this.mValue = mValue;
		this.pan = attackPan;
		this.time = 0;
		this.leftTimePercent = 0;
		this.coolDown = false;
	}
	
	public void Reset()
	{
		time = 0;
		leftTimePercent = 0;
		coolDown = false;
	}
}
