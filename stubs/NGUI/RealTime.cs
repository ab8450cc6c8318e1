// Stand-in for NGUI 3's RealTime (NGUI is not rebuilt): the frame's unscaled time step, which keeps UI
// tweens and effects moving while Time.timeScale is 0.
using UnityEngine;

public static class RealTime
{
	static int mFrame = -1;
	static float mLast = 0f;
	static float mDelta = 0f;

	// realtimeSinceStartup advances once a frame; the step is its change per frame since the last read.
	static public float deltaTime
	{
		get
		{
			int frame = Time.frameCount;
			if (frame != mFrame)
			{
				float now = Time.realtimeSinceStartup;
				mDelta = (mFrame < 0 || frame < mFrame || now < mLast) ? 0f : (now - mLast) / (frame - mFrame);
				mLast = now;
				mFrame = frame;
			}
			return mDelta;
		}
	}
}
