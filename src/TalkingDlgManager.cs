/*
 * Shows a timed speech bubble. A repeating timer shows a self line every selfTimeSpan seconds, and
 * outside callers can trigger outer lines through ShowOuter, which are rate-limited by
 * outerTimeSpan. EndAnimation chains the tweens: when the show tween (group 0) ends, the hide
 * tween starts, and when the hide tween ends, the widget is hidden.
 */
using UnityEngine;

public class TalkingDlgManager : MonoBehaviour
{
    public UIWidget dlg_Widget;
    public UILabel dsp_UILabel;
    
    private TalkingType talkingType;
    /// <summary>
    /// Stores the id of the last outer line shown.
    /// </summary>
    private int lastOuterId;
    private float lastShowTime;

	public UIPlayTween uiPlayTween;

    private MTime showSelfTimer;

    public float selfTimeSpan = 30f;
    public float outerTimeSpan = 10f;
    
    private void OnShowSelf()
    {
		lastShowTime = Time.time;

        talkingType = TalkingType.SELF;
        OnShow(TalkingManager.GetSelfTalking(0));
    }
    
    /// <summary>
    /// The timer is created and wired even on the tutorial level, but it is only started outside
    /// it, so no self lines appear there.
    /// </summary>
    private void Init()
    {
        showSelfTimer = new MTime(selfTimeSpan);
        showSelfTimer.Init();
        showSelfTimer.OnTime += OnShowSelf;
        
        if (GameInstance.Instance().IsTutorialLv())
        {
            return;
        }
        
        showSelfTimer.Restart(false);
    }
    
	// Use this for initialization
	void Start () {
        Init();
	}
	
	// Update is called once per frame
	void Update () {
        if (showSelfTimer != null)
        {
	        showSelfTimer.Update();
        }
	}
    
    public void ShowOuter(int id)
    {
        if (GameInstance.Instance().IsTutorialLv())
        {
            return;
        }

        // Outer lines are dropped while fewer than outerTimeSpan seconds have passed since any
        // line was shown. With lastShowTime 20, a call at 25 is ignored and one at 31 is shown.
        if (lastShowTime + outerTimeSpan < Time.time)
        {
            lastOuterId = id;
            talkingType = TalkingType.OUTER;
            lastShowTime = Time.time;
            // Restarting the self timer pushes the next self line a full selfTimeSpan past this
            // outer line.
            showSelfTimer.Restart(false);
            OnShow(TalkingManager.GetOuterTalking(id));
        }
        
    }

	public void EndAnimation()
	{
		// tweenGroup tells which tween just ended: 0 means the show tween, which hands off to the
		// hide tween; otherwise the bubble is hidden.
		if(uiPlayTween.tweenGroup == 0)
		{
			OnShowOver();
		}
		else
		{
			OnHideOver();
		}
	}
	
	
	private void OnShow(string dsp)
	{
        dsp_UILabel.text = dsp;
		M3DUtil.SetItemVisible(dlg_Widget, true, true);

		uiPlayTween.tweenGroup = 0;
		uiPlayTween.Play(true);

        // Alpha is forced to full after the tween starts, so the text appears opaque at once.
        dlg_Widget.alpha = 1f;
	}
    
	private void OnHide()
	{
		uiPlayTween.tweenGroup = 1;
		uiPlayTween.Play(true);
	}

	private void OnShowOver()
	{
		OnHide();
	}

    private void OnHideOver()
    {
        M3DUtil.SetItemVisible(dlg_Widget, false, true);
    }
}
