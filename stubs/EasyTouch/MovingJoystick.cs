// Stand-in for EasyTouch 3's MovingJoystick (the plugin is not rebuilt): the event data of a joystick move.
using UnityEngine;

public class MovingJoystick
{
	public string joystickName;
	public Vector2 joystickAxis;
}
