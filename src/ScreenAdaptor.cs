/*
 * On start, sets this object's X scale to 0.99 times the device adjust factor, unless the screen
 * is standard.
 */
using UnityEngine;

/*
 * 描述: 屏幕自适应
 * */
public class ScreenAdaptor : MonoBehaviour {
	
	void Start () {
		Adjust();
	}
	
	void Update () {
		
	}
	
	
	public void Adjust()
	{
		if(!DeviceUtil.IsStandardScreen()){
			Vector3 scale = transform.localScale;
			scale.x = DeviceUtil.adjustScaleX * 0.99f;
			
			transform.localScale = scale;
		}
	}
}
