/*
 * Tracks one animal's race progress: rank, lap count, current track region and finish state, plus
 * one state for each guide line. Init resets all of it for a new race.
 */
using UnityEngine;

public class RunningData
{
	public int curRank;
	public int curCircleNum;

	public int inLineRegionNo;
	public float toNextLineDst;	// use to computer the velocity of animal. The closer preCircleProgress, the more velocity animal will has.
	
	// The state is from another animal view.
	public OnLinePlaneState[] states;
	// the progress of current circle if one circle ,0 ... 100.
	public float preCircleProgress;
	
	public bool isArrive;
	public float arriveTime;
	
	public RunningData()
	{
		states = null;
	}
	
	public void Init()
	{
		curRank = 0;
		curCircleNum = 0;
		inLineRegionNo = 0;
		toNextLineDst = 0;
		preCircleProgress = 0;
		isArrive = false;
		// The array is sized only once, on the first Init where Navigation reports a nonzero line
		// count; later calls keep that array and only reset every entry to FRONT.
		if(states == null)
		{
			if(Navigation.lineCount != 0)
			{
				states = new OnLinePlaneState[Navigation.lineCount];
			}
		}
		InitStates();
		
	}
	
	
	private void InitStates()
	{
		if(states == null)
			return;
		
		for(int i = 0; i < states.Length; ++i)
		{
			states[i] = OnLinePlaneState.FRONT;
		}
	}
}
