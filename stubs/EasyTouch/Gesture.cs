// Stand-in for EasyTouch 3's Gesture (the plugin is not rebuilt): the finger and screen position of a touch event.
using UnityEngine;

public class Gesture
{
	public int fingerIndex;
	public Vector2 position;

	// rect in screen pixels, origin bottom-left.
	public bool IsInRect(Rect rect)
	{
		return rect.Contains(position);
	}
}
