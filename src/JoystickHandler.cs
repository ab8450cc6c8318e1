/*
 * Forwards MJoystick start, move and end events to the BullPlayerController set by
 * SetBullPlayerController. That controller must be set before any joystick event arrives.
 */
using UnityEngine;

public class JoystickHandler : MonoBehaviour {

	BullPlayerController bullPC;

	void Start () {
	
	}
	
	void Update () {
	
	}


	public void SetBullPlayerController(BullPlayerController bullPC){
		this.bullPC = bullPC;
	}

	/// <summary>
	/// Subscribed while enabled and removed on disable and destroy.
	/// </summary>
	void OnEnable (){
		MJoystick.On_JoystickMoveStart += On_JoystickMoveStart;
		MJoystick.On_JoystickMove += On_JoystickMove;
		MJoystick.On_JoystickMoveEnd += On_JoystickMoveEnd;
	}

	void OnDisable () {
		MJoystick.On_JoystickMoveStart -= On_JoystickMoveStart;
		MJoystick.On_JoystickMove -= On_JoystickMove;
		MJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
	}
	
	void OnDestroy(){

		MJoystick.On_JoystickMoveStart -= On_JoystickMoveStart;
		MJoystick.On_JoystickMove -= On_JoystickMove;
		MJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
	}

	void On_JoystickMoveEnd(MJoystick mJoystick){
		bullPC.On_JoystickMoveEnd (mJoystick);
	}

	void On_JoystickMove(MJoystick mJoystick){
		bullPC.On_JoystickMove (mJoystick);
	}

	void On_JoystickMoveStart(MJoystick mJoystick){
		bullPC.On_JoystickMoveStart (mJoystick);
	}
}
