/*
 * Base for popup panels that slide in and out with a UIPlayTween and scroll their content. OnShow
 * runs _PreShow, parents the panel under the NGUI main camera, activates it, calls UpdateUI, plays
 * tween group 0, pauses the game and then calls _LaterShow; OnHide plays group 1 and resumes the
 * game. The tween's finish must call OnAnimationOver, which routes by group to OnShowOver or
 * OnHideOver. The showing flag stays set from OnShow until the hide finishes, so a second OnShow
 * in that time returns false.
 */
using UnityEngine;

public class ScrollAnimationPanel : MonoBehaviour, IPanel {
	
	public UIPlayTween uiPlayTween_Content;
	
	public UIPanel scrollViewPanel;
	public UIGrid uIGrid;
	
	private bool isAnimationing = false;
	
	private UIScrollView scrollView;
	
	private bool showing = false;
	
	#region IPanel
	public void IOnShow()
	{
	}
	public bool IOnBack()
	{
		return _OnBack();
	}
	public void IOnClose()
	{
	}
	#endregion
	
	public virtual bool _OnBack()
	{
		OnHide();
		return true;
	}
	
	public virtual void UpdateUI()
	{
		
	}
	
	public virtual void _PreShow()
	{
		
	}
	public virtual void _LaterShow()
	{
		
	}
	public virtual void _OnHide()
	{
		
	}
	public virtual void _OnHideOver()
	{
		
	}	
	
	void Start () 
	{

	}
	
	void Update () 
	{
		if (isAnimationing) {
			// While the tweens move the content, the panel is marked dirty every frame so it
			// redraws at the new positions.
			scrollViewPanel.SetDirty();
		}
	}
	
	private void SetParent(Transform parent)
	{
		transform.parent = parent;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		transform.localRotation = Quaternion.identity;	
		
		ScreenAdaptor screenAdaptor = GetComponent<ScreenAdaptor>();
		if (screenAdaptor != null) {
			screenAdaptor.Adjust();
		}
	}
	
	public bool IsShowing{
		get{return showing;}
	}
	
	public bool OnShow()
	{
		if (showing) {
			return false;
		}
		showing = true;
		
		_PreShow();
		GameObject guieCam = GameObject.FindGameObjectWithTag("NguiMainCamera");
		SetParent(guieCam.transform);
		this.gameObject.SetActiveRecursively(true);
		// The scroll view is looked up on each show because subclasses can swap scrollViewPanel
		// between shows.
		scrollView = scrollViewPanel.GetComponent<UIScrollView>();
		uiPlayTween_Content.tweenGroup = 0;
	    isAnimationing = true;
		UpdateUI();
		uiPlayTween_Content.Play(true);
		GameInstance.Instance().Pause();
		_LaterShow();
		return true;
	}
	
	//上架武器定位到对应的武器位置
	public bool OnShow(int id)
	{
		if (showing) {
			return false;
		}
		showing = true;
		
		_PreShow();
		GameObject guieCam = GameObject.FindGameObjectWithTag("NguiMainCamera");
		SetParent(guieCam.transform);
		this.gameObject.SetActiveRecursively(true);
		scrollView = scrollViewPanel.GetComponent<UIScrollView>();
		uiPlayTween_Content.tweenGroup = 0;
	    isAnimationing = true;
		UpdateUI();
		uiPlayTween_Content.Play(true);
		GameInstance.Instance().Pause();
		_LaterShow();
		
		OnLocated(id, true);
		
		return true;
	}
	
	private void OnShowOver()
	{
		isAnimationing = false;
		scrollViewPanel.SetDirty();
		_OnShowOver();
	}
	
	public virtual void _OnShowOver(){}
	
	public void OnHide()
	{
		uiPlayTween_Content.tweenGroup = 1;
		uiPlayTween_Content.Play(true);
		isAnimationing = true;
		GameInstance.Instance().Resume();
		_OnHide();
	}
	
	public void OnAnimationOver()
	{
		if (uiPlayTween_Content.tweenGroup == 0) {
			OnShowOver();
		} else if (uiPlayTween_Content.tweenGroup == 1) {
			OnHideOver();
		}
	}
	
	public void OnHideOver()
	{
		SetParent(null);
		gameObject.SetActiveRecursively(false);
		isAnimationing = false;
		_OnHideOver();
		showing = false;
	}
	
	public void OnPress(bool state)
	{
		if (state)
		{
			OnTouchDown();
		}else
		{
			OnTouchUp();
		}
	}
	
	private void OnTouchDown()
	{
	}
	
	private void OnTouchUp()
	{
	}
	
	//滑动到具体的某一项View
	//id 为武器ID 也为该物体在武器格子中的顺序
	public void OnLocated(int Id, bool smooth)
	{
		Vector3 loc = scrollView.transform.localPosition;
		switch (uIGrid.arrangement) {
			//水平摆放，即WEAPON_NUM个物品，一行摆放的
			case UIGrid.Arrangement.Horizontal:
				// Horizontal grids scroll left by one cell less than the id. For example, id 3
				// with a cellWidth of 200 gives x = -400 before device scaling, while ids 0 and 1
				// both give 0.
				float x = (Id == 0 ? 0 : -(Id - 1)) * uIGrid.cellWidth;
				x*=DeviceUtil.adjustScaleX;
				loc.x = x + 2f;
				break;
			//垂直摆放，即一列摆放完所有的武器
			case UIGrid.Arrangement.Vertical:
				float y = Id * uIGrid.cellHeight + 2f;
				loc.y = y;
				break;
		}
		if( !smooth )
		{
			scrollView.transform.localPosition = loc;
		}
		else
		{
			// add smooth animation.
			SpringPanel springPanel = SpringPanel.Begin(scrollView.gameObject, loc, 5f);
			springPanel.onFinished = OnLocatedFinished;
		}
	}

	//解决新手指引部分，没有回调问题
	public void OnLocatedFinished()
	{
		_OnLocatedFinished();
	}

	//子类继承保证武器定位到在中心线位置重写该方法
	public virtual void _OnLocatedFinished()
	{
	}

}
