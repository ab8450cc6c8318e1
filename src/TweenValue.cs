/*
 * An NGUI tween of a plain float: value goes from -> to; the caller reads value and applies it itself.
 */
using UnityEngine;

public class TweenValue : UITweener
{
	public float from = 0f;
	public float to = 1f;
	public float value;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}
}
