/*
 * Help screen: OnShow opens it once and hides the platform feature view. The back key and the
 * continue button both close it through OnHide, which calls delegate_Hide if set.
 */
using UnityEngine;

public class HelpPanelManager : MonoBehaviour,IPanel
{
	public delegate void delegate_Back();
	
	public HelpPanelManager.delegate_Back delegate_Hide;
	
	private bool showing = false;
	
	public void IOnShow(){}
	public bool IOnBack(){
		return _OnBack();
	}
	public void IOnClose(){}
	
	public virtual bool _OnBack(){
		OnHide();
		return true;
	}
	
	public bool Showing
	{
		get
		{
			return showing;
		}
	}
	
	public void OnShow()
	{
		if(showing)
		{
			return;
		}
		
		showing = true;
		gameObject.SetActiveRecursively(true);
		// Cleared on each show, so callers assign the callback after OnShow.
		delegate_Hide = null;
		Platform.HideFeatureView();
	}
	
	public void OnHide()
	{
		showing = false;
		gameObject.SetActiveRecursively(false);
		if(delegate_Hide != null)
		{
			delegate_Hide();
		}
	}
	
	//继续
	public void OnTapContinue()
	{
		OnHide();
		GameInstance.Instance().Tutorial_OnHelpStepOver();
	}
}
