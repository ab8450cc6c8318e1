/*
 * Starts the menu music only when the music setting is on, while pausing and resuming always act
 * on the source.
 */
using UnityEngine;

public class MenuSceneMusicManager : MonoBehaviour {
	
	public AudioSource source;
	
	public void PlayMusic()
	{
		if(!GameData.Instance().settingData.musicOn)
		{
			return;
		}
		source.Play();
	}
	
	public void PauseMusic()
	{
		source.Pause();
	}
	
	public void ResumeMusic()
	{
		source.Play();
	}
}
