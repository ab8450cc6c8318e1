/*
 * Holds screen metrics as static fields. Init uses the longer screen side as width and derives
 * scale factors against an 800 x 480 reference. It also computes an NGUI scale based on height.
 */
using UnityEngine;

public class DeviceUtil
{
	public static  float fullscreenWidth = 800f;
	public static  float fullscreenHeight = 480f;
	
	public static float width = 800f;
	public static float height = 480f;

	public static float scaleX = 1f;
	public static float scaleY = 1f;
	
	public static float ngui_Scale = 1f;
	public static float ngui_Scale_Height = 480f;

	public static float adjustScaleX = 1f;
	public static float adjustScaleY  = 1f;


	public static bool IsStandardScreen()
	{
		return width == fullscreenWidth && height == fullscreenHeight;
	}
	public static void Init()
	{
		width = Screen.width > Screen.height ? Screen.width : Screen.height;
		height = Screen.width > Screen.height ? Screen.height : Screen.width;
		
		scaleX = width/fullscreenWidth;
		scaleY = height/fullscreenHeight;
		
		ngui_Scale = height/ngui_Scale_Height;
		
		// Example: 1920 x 1080 gives scaleX 2.4 and both scaleY and ngui_Scale 2.25, so
		// adjustScaleX is about 1.067 and adjustScaleY is 1.
		adjustScaleX = scaleX/ngui_Scale;
		adjustScaleY = scaleY/ngui_Scale;

		DebuggerUtil.Log(" Device: adjustScaleX=" + adjustScaleX+ " adjustScaleY=" + adjustScaleY);
		PerformanceUtil.Init();
		
	}
}
