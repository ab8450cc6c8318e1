using UnityEngine;

public class DynamicJoystick : MonoBehaviour {
	
	public GameObject joystickGO;
	
	// Use this for initialization
	void Start () {
		joystickGO.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			joystickGO.SetActiveRecursively(true);
		}
		else
		{
			joystickGO.SetActiveRecursively(false);
		}
	}
	
	public void OnDrag(Vector2 delta)
	{
		
	}
}
