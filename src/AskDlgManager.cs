/*
 * Modal dialog that shows a message with either an OK button or YES/NO buttons. OnShow activates
 * it, pauses the game, plays tween group 0 and picks the buttons. Each button plays a sound, calls
 * its delegate if one is set, then closes when auto-close is on. Closing with animation plays
 * tween group 1. CloseOver deactivates the dialog, resumes the game and clears isShowing.
 */
using UnityEngine;

public class AskDlgManager : MonoBehaviour {
	public delegate void delegate_Result();
	
	/// <summary>
	/// Callbacks run before any auto-close; a null delegate is skipped.
	/// </summary>
	public AskDlgManager.delegate_Result delegate_OK ;
	public AskDlgManager.delegate_Result delegate_YES ;
	public AskDlgManager.delegate_Result delegate_NO ;
	
	public UILabel dsp_Label;
	
	public UIPlayTween uiPlayTween;
	
	public UIButton OKBtn;
	public UIButton NOBtn;
	public UIButton YESBtn;
	
	
	bool isShowing = false;
	
	//是否开启关闭动画
	bool isCloseAnimation = true;
	
	bool isAutoClose = true;

	public bool IsAutoClose {
		get {
			return isAutoClose;
		}
		set {
			isAutoClose = value;
		}
	}


	void Start () {
	
	}
	
	void Update () {
	
	}
	public void OnOK(){
		GameInstance.Instance().PlayBtnSound();
		if (delegate_OK != null) {
			delegate_OK();
		}
		
		if (isAutoClose) {
			Close();
		}
	}
	public void OnYES(){
		GameInstance.Instance().PlayBtnSound();
		if (delegate_YES != null) {
			delegate_YES();
		}
		
		if (isAutoClose) {
			Close();
		}
	}
	public void OnNO(){
		GameInstance.Instance().PlayBtnSound();
		if (delegate_NO != null) {
			delegate_NO();
		}
		
		if (isAutoClose) {
			Close();
		}
	}
	
	
	/// <summary>
	/// 打开对话框spirit (for invitefriend)
	/// </summary>
	/// <param name="dsp"></param>
	public void OnShow(string dsp){
		// Defaults to a YES/NO question with a closing animation.
		OnShow (dsp, true);
	}
	
	/// <summary>
	/// 打开对话框 ;
	/// </summary>
	/// <param name="dsp">Dsp.</param>
	/// <param name="ask">If set to <c>true</c> ask.</param>
	public void OnShow(string dsp, bool ask){
		OnShow (dsp, ask, true);
		
	}
	
	public void OnShow(string dsp, bool ask, bool isCloseAnimation){
		gameObject.SetActiveRecursively(true);
		dsp_Label.text = dsp;
		
		// The game stays paused until CloseOver resumes it.
		GameInstance.Instance().Pause();
		
		uiPlayTween.tweenGroup = 0;
		uiPlayTween.Play(true);
		
		// ask true shows YES and NO and hides OK; ask false shows only OK.
		M3DUtil.SetItemVisible(OKBtn, !ask, true);
		M3DUtil.SetItemVisible(YESBtn, ask, true);
		M3DUtil.SetItemVisible(NOBtn, ask, true);
		isShowing = true;
		
		this.isCloseAnimation = isCloseAnimation;
	}
	
	private void Close(){
		// With animation, isShowing stays true until CloseOver runs; without it, only the flag is
		// cleared here.
		if (isCloseAnimation) {
			uiPlayTween.tweenGroup = 1;
			uiPlayTween.Play(true);
		} else {
			isShowing = false;
		}
	}
	
	
	public void CloseOver(){
		gameObject.SetActiveRecursively(false);
		GameInstance.Instance().Resume();
		isShowing = false;
		
	}
	
	public bool IsShowing{
		get{
			return isShowing;
		}
	}
}
