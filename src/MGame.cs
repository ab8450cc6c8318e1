/*
 * Computes static scale factors once in Awake, relating the real screen to an 800 by 480 design
 * size for other code to use.
 */
using UnityEngine;

public class MGame : MonoBehaviour {

	public static float fullscreenWidth = 800f;
	
	public static float fullscreenHeight = 480f;
	
	public static float scaleX = 1f;
	
	public static float scaleY = 1f;
	
	public static float  ngui_Scale = 1f;
	
	public static float ngui_Scale_Height = 480f;
	
	public static  float adjustScaleX = 1f;
	public static  float adjustScaleY = 1f;
	
	public static bool IsStandardScreen ()
	{
		return Screen.width == fullscreenWidth && Screen.height == fullscreenHeight;
	}
	
	void Awake ()
	{
		scaleX = Screen.width / fullscreenWidth;
		scaleY = Screen.height / fullscreenHeight;
		ngui_Scale = Screen.height / ngui_Scale_Height;
		
		// The width scale divided by the height-based UI scale. For example, a 1280 by 720 screen
		// gives scaleX 1.6, ngui_Scale 1.5 and adjustScaleX about 1.07.
		adjustScaleX = scaleX / ngui_Scale;
		adjustScaleY = scaleY / ngui_Scale;
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
