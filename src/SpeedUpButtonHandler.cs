/*
 * Sends a speed-up button click to the play UI manager.
 */
using UnityEngine;

public class SpeedUpButtonHandler : ButtonHandler 
{
	public override void OnClick()
	{
		//调用播放场景UI的加速的方法
		playUIManager.OnSpeedUp();
	}
}
