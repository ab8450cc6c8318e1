/*
 * Queues tips and shows one at a time. AddTip appends, and HandleTips takes the oldest only while
 * none is showing, fills the icon and text, and restarts the fade and move tweens. EndAnimation
 * hides the widget, and HandleTips must be called again afterwards for the queue to advance.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicTipWidget : MonoBehaviour {

	public UISprite icon;
	public UILabel dsp;
	public TweenAlpha tweenAlpha;
	public TweenPosition tweenPosition;
	
	private List<TipData> tips = new List<TipData>();
	
	private bool isShowing = false;
	
	public void AddTip(string name, string dsp)
	{
		tips.Add(new TipData(name, dsp));
	}
	
	public void HandleTips()
	{
		if (!isShowing && tips.Count > 0)
		{	
			TipData tip = tips[0];
			tips.Remove(tip);
			UpdateUI(tip);
			StartAnimation();
		}
	}
	
	private void UpdateUI(TipData tipData)
	{
		icon.spriteName = tipData.name;
		dsp.text = tipData.dsp;
	}
	
	private void StartAnimation()
	{
		isShowing = true;
		tweenAlpha.ResetToBeginning();
		tweenPosition.ResetToBeginning();
		
		tweenAlpha.enabled = true;
		tweenPosition.enabled = true;

		M3DUtil.SetItemVisible(this, true, true);
	}
	
	public void EndAnimation()
	{
		isShowing = false;
		M3DUtil.SetItemVisible(this, false, true);
	}
}
