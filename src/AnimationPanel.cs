/*
 * Shows and hides a panel through a UIPlayTween, pausing the game on show. OnShow activates the
 * object, refreshes the UI and plays tween group 0; OnHide plays group 1. OnAnimationOver reads
 * the current group to finish either the show or the hide, and subclasses hook in through the
 * virtual underscore methods.
 */
using UnityEngine;

public class AnimationPanel : MonoBehaviour, IPanel
{
    public delegate void OnPanelHandDelegate();

    public UIPlayTween uiPlayTween;
    public OnPanelHandDelegate
        OnShowOver_Delegate,
        onHideOver_Delegate;
    private bool showing;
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
    /// <summary>
    /// Back starts the hide animation and reports it as handled by returning true.
    /// </summary>
    public virtual bool _OnBack()
    {
        OnHide();
        return true;
    }

    void Awake()
    {
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public virtual void _UpdateUI()
    {

    }
    /// <summary>
    /// 点击按钮打开时，因为codeui的变化，OnShow执行太早
    /// </summary>
    public void OnOpen()
    {
        GameInstance.Instance().PlayBtnSound();
        OnShow();
    }
    public bool Showing
    {
        get { return showing; }
    }
    public bool OnShow()
    {
        return OnShow(true);
    }
    public bool OnShow(bool isAnimaiton)
    {
        // While showing, a repeat call returns false without clearing delegates or replaying the
        // tween.
        if (showing)
            return false;
        // Delegates are cleared on each successful show, so callers must assign them after OnShow
        // returns.
        OnShowOver_Delegate = null;
        onHideOver_Delegate = null;
        gameObject.SetActiveRecursively(true);
        GameInstance.Instance().Pause();
        _UpdateUI();
        if (isAnimaiton)
        {
            uiPlayTween.tweenGroup = 0;
            uiPlayTween.Play(true);
        }
        _OnShow();
        // Cleared only in OnHideOver, so the flag stays true during the hide tween and OnShow
        // refuses until it ends.
        showing = true;
        return true;
    }
    public virtual void _OnShow()
    {

    }

    public void OnShowOver()
    {
        _OnShowOver();
        if (OnShowOver_Delegate != null)
        {
            OnShowOver_Delegate();
        }
    }
    public virtual void _OnShowOver()
    {

    }
    public void OnClose()
    {
        GameInstance.Instance().OnBack();
    }

    public void OnHide()
    {
        // Group 1 makes OnAnimationOver route to OnHideOver.
        uiPlayTween.tweenGroup = 1;
        uiPlayTween.Play(true);
        _OnHide();
    }

    public void OnHideOver()
    {
        gameObject.SetActiveRecursively(false);
        _OnHideOver();
        showing = false;
        if (onHideOver_Delegate != null)
        {
            onHideOver_Delegate();
        }
    }
    public virtual void _OnHideOver()
    {

    }
    public virtual void _OnHide()
    {

    }
    public void OnAnimationOver()
    {
        // A group other than 0 or 1 does nothing.
        if (uiPlayTween.tweenGroup == 0)
        {
            OnShowOver();
        }
        else if (uiPlayTween.tweenGroup == 1)
        {
            OnHideOver();
        }
    }

    public void SetParent(Transform parent)
    {
        transform.parent = parent;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;

        ScreenAdaptor screenAdaptor = GetComponent<ScreenAdaptor>();
        if (screenAdaptor != null) screenAdaptor.Adjust();
    }
}
