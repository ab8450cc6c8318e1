/*
 * Draws a title bar and a button that loads the StartMenu scene, laid out on a 1024 by 768 canvas
 * stretched to fit the screen.
 */
using UnityEngine;

public class GuiGameController : MonoBehaviour
{
	//Demonstrate how to load a new scene from a GUI button
	
	void OnGUI()
	{
		GUI.matrix = Matrix4x4.Scale (new Vector3 (Screen.width / 1024.0f, Screen.height / 768.0f, 1.0f));
		GUI.Box (new Rect (0, -4, 1024, 30), string.Empty);
		GUILayout.Label ("Game Controller example");
		
		
		if(GUI.Button(new Rect(412, 30, 200, 50), "Main menu"))
			Application.LoadLevel ("StartMenu");
	}
}
