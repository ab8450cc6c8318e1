/*
 * Attack button that calls PlayUIManager.OnAttack on click and exposes its enabled state and mask
 * fill. SetPlayUIManager must be called before the first click.
 */
using UnityEngine;

public class AttackButtonHandler : MonoBehaviour {

	PlayUIManager playUIManager;
	
	private UIButton uiButton;
	private UISprite maskSprite;
	
	
	void Start () {
		uiButton = GetComponent<UIButton>();
		// Takes the second UISprite found in the children as the mask and starts it empty.
		maskSprite = GetComponentsInChildren<UISprite>()[1];//0 ui 1 mask
		maskSprite.fillAmount = 0;
	}

	//UIButton.onClick
	public void OnClick() {
		playUIManager.OnAttack();
		
	}
	
	public void SetPlayUIManager(PlayUIManager playUIManager) {
		this.playUIManager = playUIManager;
		
	}
	
	public void SetButtonEable(bool enable) {
		uiButton.isEnabled = enable;
	}
	
	public void UpdateFillAmout(float fillAmout) {
		maskSprite.fillAmount = fillAmout;
	}


	public void SetMaskSpriteVisible(bool visible) {
		if (maskSprite.gameObject.active == visible) {
			return;
		}
		
		maskSprite.gameObject.active = visible;
	}
	
}
