/*
 * World-space health slider that sits Y units above a given point and faces the main camera.
 */
using UnityEngine;

public class HPProgress : MonoBehaviour {
	public UISlider uiSlider;
	
	public float Y = 1f;
	
	public void UpdatePosition(Vector3 pot)
	{
		pot.y += Y;
		transform.position = pot;
		transform.LookAt(Camera.main.transform.position, Vector3.down);
	}
	
	public void UpdateProgress(float value)
	{
		uiSlider.value = value;
	}
}
