// Stand-in for EasyTouch 3's EasyJoystick (the plugin is not rebuilt): holds the stick's axis (x, y in -1..1)
// and raises On_JoystickMove. UpdateDirectIn is the game's own addition to the plugin: it sends the current
// axis to the move listeners again while the stick is held off centre, so the direction is re-applied.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	public delegate void JoystickMoveHandler(MovingJoystick move);

	public static event JoystickMoveHandler On_JoystickMove;

	public string JoystickName = "New joystick";
	public Vector2 JoystickAxis = Vector2.zero;

	public void UpdateDirectIn()
	{
		if (JoystickAxis == Vector2.zero || On_JoystickMove == null) return;
		MovingJoystick move = new MovingJoystick();
		move.joystickName = JoystickName;
		move.joystickAxis = JoystickAxis;
		On_JoystickMove(move);
	}
}
