// Stand-in for EasyTouch 3's EasyTouch (the plugin is not rebuilt): raises its static touch events each
// frame, before the Update calls, from the host's touches: On_TouchStart when a finger goes down, On_TouchDown
// while it is down (that first frame included) and On_TouchUp when it is lifted.
using UnityEngine;

public static class EasyTouch
{
	public delegate void TouchStartHandler(Gesture gesture);
	public delegate void TouchDownHandler(Gesture gesture);
	public delegate void TouchUpHandler(Gesture gesture);

	public static event TouchStartHandler On_TouchStart;
	public static event TouchDownHandler On_TouchDown;
	public static event TouchUpHandler On_TouchUp;

	static EasyTouch()
	{
		EngineHost.BeforeUpdate += RaiseTouchEvents;
	}

	static void RaiseTouchEvents()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			Gesture gesture = new Gesture();
			gesture.fingerIndex = touch.fingerId;
			gesture.position = touch.position;
			switch (touch.phase)
			{
			case TouchPhase.Began:
				if (On_TouchStart != null) On_TouchStart(gesture);
				if (On_TouchDown != null) On_TouchDown(gesture);
				break;
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				if (On_TouchDown != null) On_TouchDown(gesture);
				break;
			case TouchPhase.Ended:
				if (On_TouchUp != null) On_TouchUp(gesture);
				break;
			}
		}
	}
}
