/*
 * Base for clickable HUD buttons. On Awake it caches the UIButton and, when at least two UISprites
 * are found on the object or its children, keeps the second one returned as a mask whose fill
 * starts at zero. Subclasses override OnClick and call into the PlayUIManager passed to
 * SetPlayUIManager.
 */
using UnityEngine;

public class ButtonHandler : MonoBehaviour {
	
	protected PlayUIManager playUIManager;
	private UIButton uiButton;
	
	private UISprite maskSprite;
	
	void Awake()
	{
		InitComponent();
	}
	
	// Use this for initialization
	void Start () {
	}
	
	private void InitComponent()
	{
		Debug.Log("start button handler name=" + name);
		uiButton = GetComponent<UIButton>();
		UISprite[] uiSprites = GetComponentsInChildren<UISprite>();
		if (uiSprites != null && uiSprites.Length > 1) {
			maskSprite = uiSprites[1];
			maskSprite.fillAmount = 0f;			
		}
	}
	
	public virtual void OnClick()
	{
	}
	
	public void SetPlayUIManager(PlayUIManager playUIManager)
	{
		this.playUIManager = playUIManager;
	}
	
	public void SetButtonEable(bool enable)
	{
		uiButton.isEnabled = enable;
	}

	public void UpdateFillAmout(float fillAmout){
		maskSprite.fillAmount = fillAmout;
	}
	
	public void SetMaskSpriteVisible(bool visible)
	{
		if (maskSprite.gameObject.active == visible) {
			return;
		}
		maskSprite.gameObject.active = visible;
	}
}
