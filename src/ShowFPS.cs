/*
 * Counts frames and, after each second of real time, shows the average rate with the day time and
 * the current level.
 */
using UnityEngine;

public class ShowFPS : MonoBehaviour {
	
	public UILabel label;
	
	private float updateInterval = 1f;
	private float lastInterval;
	private int frames;
	
	void Start()
	{
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}
	
	void Update()
	{	
		++ frames;
		float timeNow = Time.realtimeSinceStartup;
		if ( timeNow > lastInterval + updateInterval && label != null) {
			// Averages over the real time that has passed, so 75 frames in 1.25 s shows 60.00.
			float fps = frames / (timeNow - lastInterval);
			label.text = fps.ToString("f2") + "FPS DayTime=" + GameData.OneDayTime + " curLv=" + GameData.Instance().CurLv;
			frames = 0;
			lastInterval = timeNow;
		}
	}
}
