// Stand-in for NGUI 3's UIKeyBinding (NGUI is not rebuilt): a key press clicks its object, as the phone's back
// key clicks the back button.
using UnityEngine;

public class UIKeyBinding : MonoBehaviour
{
	public KeyCode keyCode;

	void Update() { if (Input.GetKeyDown(keyCode)) SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); }
}
