/*
 * Settings dialog with acceleration, music and sound toggles. OnShow copies the saved settings
 * into the toggles and pauses the game, each toggle handler writes its value back, and OnClose
 * hides the dialog and resumes.
 */
using UnityEngine;

public class SettingPanelManager : MonoBehaviour
{
	UIToggle accelerationToggle;
	UIToggle musicToggle;
	UIToggle soundToggle;

	void Awake()
	{
		// Toggles are matched by child object name, so a child not named "Acceleration", "Music"
		// or "Sound" leaves its field null.
		UIToggle[] toggles = GetComponentsInChildren<UIToggle>();
		for (int i = 0; i < toggles.Length; i++) {
			if (toggles[i].name == "Acceleration") {
				accelerationToggle = toggles[i];
			}
			else if (toggles[i].name == "Music") { 
				musicToggle = toggles[i];
			}
			else if (toggles[i].name == "Sound") { 
				soundToggle = toggles[i];
			}
		}
	}

	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
    public void OnMusic()
    {
        GameData.Instance().settingData.musicOn = musicToggle.value;
    }
    public void OnSound()
    {
        GameData.Instance().settingData.soundOn = soundToggle.value;
    }
    public void OnAcceleration()
    {
        GameData.Instance().settingData.useAcceleration = accelerationToggle.value;
    }

	public void OnClose()
	{
		this.gameObject.SetActiveRecursively(false);
		GameInstance.Instance().Resume();

		if (MainPanelManager.Instance() != null)
        {
            MainPanelManager.Instance().SetPackBagIcon(true);
        }
	}

    public void OnShow()
    {
		this.gameObject.SetActiveRecursively(true);

		//音乐开关
		if (accelerationToggle != null) {
			accelerationToggle.value = GameData.Instance().settingData.useAcceleration;
		}
		musicToggle.value  =GameData.Instance().settingData.musicOn;
		soundToggle.value  =GameData.Instance().settingData.soundOn;

		GameInstance.Instance().Pause();

		if (MainPanelManager.Instance() != null)
        {
            MainPanelManager.Instance().SetPackBagIcon(false);
        }
    }


    public void OnBack()
    {
        // Resumes and returns to the menu without deactivating this panel.
        GameInstance.Instance().Resume();
        GameInstance.Instance().OnMenu();
    }
}
