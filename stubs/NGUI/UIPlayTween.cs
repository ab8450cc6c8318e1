// Stand-in for NGUI 3's UIPlayTween (NGUI is not rebuilt): Play starts every tween of its tweenGroup on its
// object and the objects below it, and runs onFinished when the last of them has finished. The art's tweens
// are not rebuilt, so a group with no tween to play finishes on the next frame.
using System.Collections.Generic;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	public int tweenGroup = 0;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	int mActive = 0;
	bool mFinishNextFrame = false;

	public void Play(bool forward)
	{
		mActive = 0;
		mFinishNextFrame = false;
		UITweener[] tweens = GetComponentsInChildren<UITweener>();
		for (int i = 0; i < tweens.Length; ++i)
		{
			UITweener tw = tweens[i];
			if (tw.tweenGroup != tweenGroup) continue;
			++mActive;
			EventDelegate.Add(tw.onFinished, OnFinished, true);
			tw.Play(forward);
		}
		if (mActive == 0) mFinishNextFrame = true;
	}

	void Update()
	{
		if (!mFinishNextFrame) return;
		mFinishNextFrame = false;
		EventDelegate.Execute(onFinished);
	}

	void OnFinished()
	{
		if (--mActive == 0) EventDelegate.Execute(onFinished);
	}
}
