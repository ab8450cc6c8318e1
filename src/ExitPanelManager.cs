/*
 * Confirmation panel for quitting the game, optionally paired with a full-screen platform ad.
 * OnShow pauses the game, records whether the ad is shown and moves the title and buttons into the
 * layout for that mode. OnHide, reached through the back key, hides the ad if still flagged, hides
 * the panel and resumes the game. The showing flag blocks a second OnShow until the panel is
 * hidden or exit is confirmed.
 */
using UnityEngine;

public class ExitPanelManager : MonoBehaviour,IPanel
{
	public UIWidget titleWidget;
	public UIWidget btnWidget;
	private bool showAD;
	private bool showing;
	private float title_Y_NO_AD = 39.42506f;
	private float title_Y_AD = 178.4322f;
	private float btn_Y_NO_AD = -82.69717f;
	private float btn_Y_AD = -180.9635f;

	public void IOnShow(){
		
	}
	
	public bool IOnBack(){
		OnHide();
		return true;
	}
	
	public void IOnClose(){
	}
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public bool Showing
	{
		get
		{
			return showing;
		}
	}
	
	/// <summary>
	/// Returns false and does nothing when the panel is already open, so the game is paused only
	/// once per opening.
	/// </summary>
	public bool OnShow(bool showAD)
	{
		if(showing)
		{
			return false;
		}
		
		this.showAD = showAD;
		M3DUtil.SetItemVisible(this,true,true);
		LayOut();
		showing = true;
		
		//暂停游戏
		GameInstance.Instance().Pause();
		if(showAD){
			Platform.ShowFullScreenExitSmall();
		}
		
		return true;
	}
	
	/// <summary>
	/// Switches to the no-ad layout and clears showAD, which also stops OnHide from calling
	/// HideFullScreenSmall.
	/// </summary>
	public void OnLayOut_CloseAD()
	{
		showAD = false;
		LayOut();
	}
	
	private void LayOut()
	{
		Vector3 tPot = titleWidget.transform.localPosition;
		Vector3 bPot = btnWidget.transform.localPosition;
		tPot.y = showAD ? title_Y_AD : title_Y_NO_AD;
		bPot.y = showAD ? btn_Y_AD : btn_Y_NO_AD;
		titleWidget.transform.localPosition = tPot;
		btnWidget.transform.localPosition = bPot;
	}
	
	//更多游戏
	public void OnMoreGame()
	{
		MenuPanelManager.Instance().OnMoreGame();
	}
	
	//确认退出
	public void OnOk()
	{
		showing = false;
		GameInstance.Instance().ExitGame();
	}
	
	//返回
	public void OnCancel()
	{
		GameInstance.Instance().OnBack();
	}
	
	private void OnHide()
	{
		if(showAD){
			Platform.HideFullScreenSmall();
		}
		showing = false;
		M3DUtil.SetItemVisible(this,false,true);
		//继续游戏
		GameInstance.Instance().Resume();
	}
}
