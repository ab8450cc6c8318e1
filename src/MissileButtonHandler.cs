/*
 * Wraps the in-game missile button: a click calls PlayUIManager.OnMissile and disables the button
 * until SetButtonEable re-enables it, while a child mask sprite shows progress through its fill
 * amount.
 */
using UnityEngine;

public class MissileButtonHandler : MonoBehaviour {

	private PlayUIManager playUIManager;
	private UIButton uiButton;
	private UISprite maskSprite;
	
	void Start () {
		uiButton = GetComponent<UIButton>();
		// Index 1 takes the second sprite found in the children, skipping the first; the mask
		// starts empty.
		maskSprite = GetComponentsInChildren<UISprite>()[1];
		maskSprite.fillAmount = 0;
	}
	
	void UpdateAmout(){
	}
	
	public void OnClick(){
		playUIManager.OnMissile();		
		
		uiButton.isEnabled = false;
	}
	
	public void SetPlayUIManager(PlayUIManager playUIManager){
		this.playUIManager = playUIManager;	
	}
	
	public void SetButtonEable(bool enable){
		uiButton.isEnabled = enable;	
	}

	public void UpdateFillAmout(float fillAmout){
		maskSprite.fillAmount = fillAmout;
	}
		
	public void SetMaskSpriteVisible(bool visible){
		if(maskSprite.gameObject.active == visible){
			return;	
		}
		
		maskSprite.gameObject.active = visible;	
	}
}
