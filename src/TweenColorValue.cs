/*
 * An NGUI tween of a colour value (from -> to) that the caller reads, e.g. to set a material's emission.
 */
using UnityEngine;

public class TweenColorValue : UITweener
{
	public Color from = Color.black;
	public Color to = Color.white;
	public Color value;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = new Color(Mathf.Lerp(from.r, to.r, factor), Mathf.Lerp(from.g, to.g, factor), Mathf.Lerp(from.b, to.b, factor), Mathf.Lerp(from.a, to.a, factor));
	}
}
