/*
 * A button that forwards its click to the play UI manager's collide action.
 */
using UnityEngine;

public class CollideButtonHandler : ButtonHandler {

	public override void OnClick ()
	{
		playUIManager.OnCollide();
	}
}
