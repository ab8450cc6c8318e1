/*
 * The play screen's floating joystick: a touch that starts in the lower-left quarter of the screen puts
 * the joystick's centre there; while it is held JoystickAxis is (touch - centre) / radius, at most 1 long.
 * Raises On_JoystickMoveStart on the first move, On_JoystickMove while held and On_JoystickMoveEnd on release
 * (a finished move also counts for the play tutorial).
 * Its child objects (the pad) show only while touched, unless SetAlwaysShowing(true).
 */
using UnityEngine;

public class MJoystick : MonoBehaviour
{
	public delegate void JoystickMoveHandler(MJoystick mJoystick);
	public static event JoystickMoveHandler On_JoystickMoveStart;
	public static event JoystickMoveHandler On_JoystickMove;
	public static event JoystickMoveHandler On_JoystickMoveEnd;

	// 屏幕像素
	public float radius = 60f;

	private Vector2 joystickAxis;
	private Vector2 centre;
	private bool touching;
	private bool moving;
	private bool alwaysShowing;

	public Vector2 JoystickAxis
	{
		get { return joystickAxis; }
	}

	public void SetAlwaysShowing(bool alwaysShowing)
	{
		this.alwaysShowing = alwaysShowing;
		ShowPad(touching);
	}

	void Start()
	{
		ShowPad(false);
	}

	void OnEnable()
	{
		EasyTouch.On_TouchStart += On_TouchStart;
		EasyTouch.On_TouchDown += On_TouchDown;
		EasyTouch.On_TouchUp += On_TouchUp;
	}

	void OnDisable()
	{
		EasyTouch.On_TouchStart -= On_TouchStart;
		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchUp -= On_TouchUp;
	}

	void ShowPad(bool show)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			M3DUtil.SetItemVisible(transform.GetChild(i).gameObject, show || alwaysShowing);
		}
	}

	void On_TouchStart(Gesture gesture)
	{
		if (gesture.position.x < Screen.width * 0.5f && gesture.position.y < Screen.height * 0.5f)
		{
			centre = gesture.position;
			touching = true;
			ShowPad(true);
		}
	}

	void On_TouchDown(Gesture gesture)
	{
		if (!touching)
		{
			return;
		}
		Vector2 axis = (gesture.position - centre) * (1f / radius);
		joystickAxis = axis.sqrMagnitude > 1f ? axis * (1f / axis.magnitude) : axis;
		if (!moving && joystickAxis != Vector2.zero)
		{
			moving = true;
			if (On_JoystickMoveStart != null) On_JoystickMoveStart(this);
		}
		if (moving && On_JoystickMove != null)
		{
			On_JoystickMove(this);
		}
	}

	void On_TouchUp(Gesture gesture)
	{
		if (!touching)
		{
			return;
		}
		touching = false;
		joystickAxis = Vector2.zero;
		ShowPad(false);
		if (moving)
		{
			moving = false;
			if (On_JoystickMoveEnd != null) On_JoystickMoveEnd(this);
			GameInstance.Instance().OnJoystickOver();
		}
	}
}
