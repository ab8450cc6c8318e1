/*
 * Estimates touch-drag velocity from the last ten movement samples. Start clears the buffers and
 * sets the reference time. Each Update stores one delta together with the time since the previous
 * call. GetVelocityX and GetVelocityY divide the mean delta by the mean interval.
 */
using UnityEngine;

public class VelocityTracker
{
	private static int sampleSize = 10;
	
	private float[] meanX = new float[sampleSize];
	private float[] meanY = new float[sampleSize];
	private float[] meanTime = new float[sampleSize];
	public float lastTime;
	
	private	int numSamples;
	
	public void Start(float timeStamp)
	{
		numSamples = 0;
		
		for (int i = 0; i < sampleSize; i++)
		{
			this.meanX[i] = 0f;
			this.meanY[i] = 0f;
			this.meanTime[i] = 0f;	
		}
		lastTime = timeStamp;
	}
	
	public void Update(Vector2 delta,float timeStamp)
	{
		float	curTime;
		float	deltaTime;
		
		curTime = timeStamp;
		
		deltaTime = curTime - lastTime;
		lastTime = curTime;

		int	index;
		
		// Ring buffer: once ten samples exist the oldest slot is overwritten, so sample 11 lands
		// in slot 0.
		index = numSamples % sampleSize;
		this.meanX[index] = delta.x;
		this.meanY[index] = delta.y;
		this.meanTime[index] = deltaTime;
		
		numSamples++;
	}
	
	public float GetVelocityX()
	{
		float	meanX;
		float	meanTime;
		
		meanX = this.GetAverage(this.meanX,this.numSamples);
		meanTime = this.GetAverage(this.meanTime,this.numSamples);
		
		if (meanTime == 0f)
		{
			return 0f;
		}
		
		// This equals total movement over total time; deltas of 5 and 5 over 0.1 s each give 50
		// units per second.
		return meanX/meanTime;
	}
	
	public float GetVelocityY()
	{
		float	meanY;
		float	meanTime;
		
		meanY = this.GetAverage(this.meanY,this.numSamples);
		meanTime = this.GetAverage(this.meanTime,this.numSamples);
		
		if (meanTime == 0f)
		{
			return 0f;
		}
		
		return meanY/meanTime;
	}
	
	private	float GetAverage(float[] values,int numSamples)
	{
		float	avg;
		
		// With no samples the clamp still reads slot 0, which Start zeroed, so the velocity comes
		// out 0.
		numSamples = Mathf.Clamp(numSamples,1,sampleSize);
		avg = 0f;
		for (int i = 0; i < numSamples; i++)
		{
			avg += values[i];
		}
		return avg/numSamples;	
	}
}
