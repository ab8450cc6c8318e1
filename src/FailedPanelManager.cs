/*
 * Game-over panel: showing it pauses the game and hides the main panel's backpack icon, and
 * closing reverses both. OnBack resumes and switches to the menu without deactivating the panel
 * itself.
 */
using UnityEngine;

public class FailedPanelManager : MonoBehaviour
{
	
	void Awake()
	{
	}
	
	
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void OnClose()
	{
		gameObject.SetActiveRecursively(false);
		//继续游戏
		GameInstance.Instance().Resume();
		if (MainPanelManager.Instance() != null) {
			MainPanelManager.Instance().SetPackBagIcon(true);
		}
	}
	
	
	
	public void OnShow()
	{
		gameObject.SetActiveRecursively(true);
		//暂停游戏
		GameInstance.Instance().Pause();
		if (MainPanelManager.Instance() != null) {
			MainPanelManager.Instance().SetPackBagIcon(false);
		}
	}
	

	public void OnBack()
	{
		//继续游戏
		GameInstance.Instance().Resume();
		GameInstance.Instance().OnMenu();
	}
}
