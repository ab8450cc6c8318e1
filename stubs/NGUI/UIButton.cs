// Stand-in for NGUI 3's UIButton (NGUI is not rebuilt). isEnabled switches the button on and off; as in
// NGUI for a button without a collider, that is the component's enabled flag. A click runs its onClick list.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled { get { return enabled; } set { enabled = value; } }
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick() { if (enabled) EventDelegate.Execute(onClick); }
}
