/*
 * Button handler that sends clicks to the rebound skill.
 */
using UnityEngine;

public class ReboundButtonHandler : ButtonHandler {

	public override void OnClick()
	{
		playUIManager.OnRebound();
	}
}
