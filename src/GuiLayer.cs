/*
 * Uses the same stretched 1024 by 768 layout as the game-controller demo, with the StartMenu
 * button near the bottom at y 700.
 */
using UnityEngine;

public class GuiLayer : MonoBehaviour {
	
	// Demonstrate how to load a new scene from a GUI button
	void OnGUI()
	{
		GUI.matrix = Matrix4x4.Scale (new Vector3 (Screen.width / 1024.0f, Screen.height / 768.0f, 1.0f));
		GUI.Box (new Rect (0, -4, 1024, 30), string.Empty);
		GUILayout.Label ("Multi layers example");
		
		
		if(GUI.Button(new Rect(412, 700, 200, 50), "Main menu"))
			Application.LoadLevel ("StartMenu");
	}
}
