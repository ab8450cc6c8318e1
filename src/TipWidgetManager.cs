/*
 * Shows queued tips one at a time. AddTip appends a tip, Update pops the oldest when nothing is
 * showing, and a tween slides the background in. EndAnimation clears isShowing, and the next
 * queued tip is picked up on the following frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class TipWidgetManager : MonoBehaviour
{

    public TweenValue tweenValue;

    public UISprite icon;
    public UILabel dsp;
    public UISprite bg;

    /// <summary>
    /// FIFO queue; tips wait here while another is showing.
    /// </summary>
    private List<TipData> tips = new List<TipData>();

    private bool isShowing;

    private float relative_Top;
    private float relative_Bottom;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (isShowing == true)
        {
            UpdateUI_Position();
        }

        HandleTips();
    }

    public void AddTip(string name, string dsp)
    {
        tips.Add(new TipData(name, dsp));
    }

    private void HandleTips()
    {
        if (isShowing == false && tips.Count > 0)
        {
            TipData tipData = tips[0];
            // Removes the first matching reference, which is the item at index 0.
            tips.Remove(tipData);
            UpdateUI(tipData);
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

        tweenValue.ResetToBeginning();

        tweenValue.enabled = true;
    }

    public void EndAnimation()
    {
        isShowing = false;
    }

    /// <summary>
    /// Moves both anchors together, so the background keeps its 58-unit height while it slides up
    /// to 102 units. At a tween value of 0.5, top is 51 and bottom is -7.
    /// </summary>
    private void UpdateUI_Position()
    {
        relative_Top = 102f * tweenValue.value;
        relative_Bottom = -58f + 102f * tweenValue.value;

        bg.topAnchor.absolute = (int)relative_Top;
        bg.bottomAnchor.absolute = (int)relative_Bottom;
    }

}

public class TipData
{
    public string name;
    public string dsp;

    public TipData(string name, string dsp)
    {
        this.name = name;
        this.dsp = dsp;
    }
}
