/*
 * Sends a slow-down button click to the play UI manager.
 */
using UnityEngine;

public class SlowdownButtonHandler : ButtonHandler
{
	public override void OnClick()
	{
		playUIManager.OnSlowDown();
	}
}
