/*
 * Picks one of four performance tiers once per run and writes matching values into shared static
 * settings. Init is guarded by isInited, calls CheckConfigure to derive configure from screen
 * width and the chosen quality, then runs that tier's setter. The setter writes the view-range
 * rate, the camera far clip and the sound limit, and for the lower tiers also the asset counts and
 * the Unity quality level.
 */
using UnityEngine;

public class PerformanceUtil {
	
	/*
	 * 描述: 控制性能设置的优先级:
	 * 由高到低依序
	 * WORST:
	 * LOW:
	 * MEDIUM:
	 * HIGH:
	 * 
	 * 另外，MEDIUM与HIGH 要区分不同分辨手机
	 * */
	
	public enum Configure
	{
		WORST = 0,
		LOW = 1, //IPhone4及一下
		MEDIUM = 2,
		HIGH = 3
	};
	public static bool isInited = false;
	
	//能见数据调整系数
	public static float hideRange_AdjustRate = 1f;
	
	//cam
	public static float cam_ClippingPlane_Near = 0.1f;
	public static float cam_ClippingPlane_Far = 500f;
	
	public static int LOAD_ENEMY_TYPE_NUM = 1; //N7
	public static int LOAD_ENEMY_SHELL_TYPE_NUM = 1; //N7
	public static int LOAD_FOOD_TYPE_NUM = 2;
	
	/// <summary>
	/// Starts as LOW and is rewritten by CheckConfigure; the Is... properties compare against it.
	/// </summary>
	public static Configure configure = Configure.LOW;
	
	public static bool IsWorstConfigure{
		get{
			return configure == Configure.WORST;
		}
	}
	
	public static bool IsLowConfigure{
		get{
			return configure == Configure.LOW;
		}
	}
	
	public static bool IsMediumConfigrue{
		get{
			return configure == Configure.MEDIUM;
		}
	}
	
	public static void Init()
	{
		// Repeat calls return early, so a later quality change does not re-tier unless isInited is
		// reset.
		if(isInited) return;
		
		Debug.Log(" ****** performance configure init *****");
		
		isInited = true;
		
		CheckConfigure();
		
		switch(configure){
		case Configure.WORST:
			SetWorstConfigureParam();
			Debug.Log(" ****** worst configure *****");
			break;
		case Configure.LOW:
			SetLowConfigureParam();
			Debug.Log(" ****** low configure *****");
			break;
		case Configure.MEDIUM:
			SetMediumConfigureParam();
			Debug.Log(" ****** medium configure *****");
			break;
		case Configure.HIGH:
			SetHighConfigureParam();
			Debug.Log(" ****** high configure *****");
			break;
		}
	}
	
	/*
	 * 描述: 参考Unity默认的qualitySetting
	 * 进行调整
	 * */
	public static void CheckConfigure()
	{
		//screen adjustfactor
		int sizeQuality = 0; //  0:iphone4及以下    1:480-800   2:800以上
		// Width buckets: below 480 gives 0, 480 to 799 gives 1, and 800 or more gives 2; for
		// example, width 720 gives 1.
		if(DeviceUtil.width < 480){
			sizeQuality = 0;
		}
		else if(DeviceUtil.width < 800){
			sizeQuality = 1;
		}
		else{
			sizeQuality = 2;
		}
		
		Debug.Log(" sizeQuality=" + sizeQuality + " width=" + DeviceUtil.width);
		
		Quality qua = QualityManager.CurrentQuality;
		switch(qua){
		case Quality.Worst:
			configure = Configure.WORST;
			break;
		case Quality.Low:
			configure = Configure.LOW;
			break;
		case Quality.Medium:
			// A Medium or High choice on a bucket-1 screen is capped at LOW; bucket 0 is settled
			// after the switch.
			if(sizeQuality == 1){
				configure = Configure.LOW;
			}
			else if(sizeQuality == 2){
				configure = Configure.MEDIUM;
			}
			break;
		case Quality.High:
			if(sizeQuality == 1){
				configure = Configure.LOW;
			}
			else if(sizeQuality == 2){
				configure = Configure.HIGH;
			}
			break;
		}
		
		// Small screens override every quality choice, so a 320-wide device set to High ends as
		// WORST.
		if(sizeQuality == 0){
			configure = Configure.WORST;
		}
	}
	
	/*
	 * 设置最糟配置参数
	 * */
	private static void SetWorstConfigureParam()
	{
		// WORST reuses all LOW values and only adds the simplified survival scene.
		SetLowConfigureParam();
		
		GameInstance.survivalSceneName = GameInstance.survialSceneName_Simple; //加生存场景设置
	}
	
	/*
	 * 设置慢速配置参数
	 * */
	private static void SetLowConfigureParam()
	{
		hideRange_AdjustRate = 0.5f;
		
		//camera
		cam_ClippingPlane_Far = 0.1f;
		cam_ClippingPlane_Far = 200f;
		
		//音效
		SoundManager.MAX_NUM = 2;// 最大允许播放音效数
		
		//敌人资源控制
		LOAD_ENEMY_TYPE_NUM = 1;
		LOAD_ENEMY_SHELL_TYPE_NUM = 1; //N7
		
		LOAD_FOOD_TYPE_NUM = 2;
		
		// Only the two lower tiers force Unity quality level 0, with expensive changes applied;
		// MEDIUM and HIGH leave the Unity level as it is.
		QualitySettings.SetQualityLevel(0, true);
	}
	
	/*
	 * 设置中速配置参数
	 * */
	private static void SetMediumConfigureParam()
	{
		hideRange_AdjustRate = 0.6f;
		
		//camera
		cam_ClippingPlane_Far = 0.1f;
		cam_ClippingPlane_Far = 300f;
		
		//音效
		SoundManager.MAX_NUM = 3;// 最大允许播放音效数	
	}
	
	/*
	 * 设置高速配置参数
	 * */
	private static void SetHighConfigureParam()
	{
		
		hideRange_AdjustRate = 1f;
		
		//camera
		cam_ClippingPlane_Far = 0.1f;
		cam_ClippingPlane_Far = 500f;
		
		//音效
		SoundManager.MAX_NUM = 3;// 最大允许播放音效数
	}
}
