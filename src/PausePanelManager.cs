/*
 * Pause screen built on AnimationPanel: on show its overrides hide the bag icon, show the feature
 * view and pause music, and they reverse those steps when the hide finishes. The music and sound
 * toggles flip settingData and redraw both switch pairs and icons through _UpdateUI; menu and
 * restart leave the level.
 */
using UnityEngine;

public class PausePanelManager : AnimationPanel {
	
	public UISprite musicIcon_Sprite;
	public UISprite soundIcon_Sprite;
	
	public UISprite musicSwitchOn_Sprite;
	public UISprite musicSwitchOff_Sprite;
	
	public UISprite soundSwitchOn_Sprite;
	public UISprite soundSwitchOff_Sprite;

	private bool isShowing = false;
	
	private string musicIconOn_Name = "music_up";
	private string musicIconOff_Name = "music_down";
	
	private string soundIconOn_Name = "sound_up";
	private string soundIconOff_Name = "sound_down";
	
	public bool IsShowing{
		get{
			return isShowing;
		}
	}
	
	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void UpdateUI_Music(bool musicOn){
		TALSALIOUtil.SetItemVisible(musicSwitchOn_Sprite, musicOn, true);
		TALSALIOUtil.SetItemVisible(musicSwitchOff_Sprite, !musicOn, true);
		
		// Each switch shows exactly one of its on and off sprites, and the icon sprite name
		// follows the same flag.
		musicIcon_Sprite.spriteName = musicOn? musicIconOn_Name: musicIconOff_Name;
	}
	
	private void UpdateUI_Sound(bool soundOn){
		TALSALIOUtil.SetItemVisible(soundSwitchOn_Sprite, soundOn, true);
		TALSALIOUtil.SetItemVisible(soundSwitchOff_Sprite, !soundOn, true);
		
		soundIcon_Sprite.spriteName = soundOn? soundIconOn_Name: soundIconOff_Name;
	}
	
	public void OnMusic(){
		GameInstance.Instance().PlayBtnSound();
		GameData.Instance().settingData.musicOn = !GameData.Instance().settingData.musicOn;
		_UpdateUI();
		
		// Music is resumed or paused right away to match the new setting; the sound toggle only
		// changes the setting.
		if(GameData.Instance().settingData.musicOn){
			GameInstance.Instance().ResumeMusic();
		}else{
			GameInstance.Instance().PauseMusic();
		}
	}
	
	public void OnSound(){
		GameInstance.Instance().PlayBtnSound();
		GameData.Instance().settingData.soundOn = !GameData.Instance().settingData.soundOn;
		_UpdateUI();
	}
	
	public void OnMenu(){
		// In an endless run the record is saved from SimulatorWorldController's BPC transform
		// before leaving; Resume runs before OnMenu so the game is not left paused.
		if(GameState.Instance().M_SceneState == SceneState.ENDLESS && GameInstance.Instance().IsPlayEndlessing){
			GameData.Instance().depotData.GetEndlessRecord().Save(SimulatorWorldController.instance.BPC.transform);
			GameData.Instance().Save();
		}
		GameInstance.Instance().PlayBtnSound();
		GameInstance.Instance().Resume();
		GameInstance.Instance().OnMenu();
		Platform.HideFeatureView ();
	}
	
	public void OnRestart(){
		GameInstance.Instance().PlayBtnSound();
		GameInstance.Instance().OnRestart();
		Platform.HideFeatureView ();
	}
	
	public void OnReset()
	{
		SimulatorWorldController.instance.OnResetPosition();
	}
	
	public override void _UpdateUI(){
		bool musicOn = GameData.Instance().settingData.musicOn;
		bool soundOn = GameData.Instance().settingData.soundOn;
		UpdateUI_Music(musicOn);
		UpdateUI_Sound(soundOn);
	}
	
	public override void _OnShow(){
		if(MainPanelManager.Instance() != null){
			// Guarded because MainPanelManager.Instance() is null until that panel has awoken.
			MainPanelManager.Instance().SetPackBagIcon(false);
		}
		Platform.ShowFeatureView ();
		isShowing = true;
		
		GameInstance.Instance().PauseMusic();
	}
	
	public override bool _OnBack(){
		// The feature view shown in _OnShow is hidden before the base class handles back.
		Platform.HideFeatureView ();
		return base._OnBack();
	}
	
	public override void _OnHideOver(){
		if(MainPanelManager.Instance() != null){
			MainPanelManager.Instance().SetPackBagIcon(true);
		}
		isShowing = false;
		
		GameInstance.Instance().ResumeMusic();
	}
	
	public override void _OnHide(){
		GameInstance.Instance().PlayBtnSound();
	}
}
