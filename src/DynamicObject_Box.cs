/*
 * Drives a reward box in two phases inside DynamicObject's Update. First it glides toward endPot
 * while its scale eases to endScale. Once the scale is close, an NGUI TweenScale shrinks it to
 * 80%, and isOver is set when that shrink nearly completes; DynamicBonusEffect then opens the
 * box's contents.
 */
using UnityEngine;

public class DynamicObject_Box : DynamicObject
{
    public DBData dbData;
    /// <summary>移动是否结束</summary>
    public bool moveOver = false;
    public int internalNum = 0;
    public DynamicEffectType internalType = DynamicEffectType.EMPTY;


    public DynamicObject_Box() { }
    public DynamicObject_Box(GameObject go) : base(go)
    {
        
    }

    public override void _Update()
    {
        if (!moveOver)
        {
            UpdateTransformAndScale();
        }
        else
        {
            UpdateScale();
        }
    }

    /// <summary>更新大小和坐标</summary>
    private void UpdateTransformAndScale()
    {
        if (isScale)
        {
            go.transform.localScale = Vector3.Lerp(go.transform.localScale, endScale, RealTime.deltaTime * 4);
        }
        go.transform.position = Vector3.Lerp(go.transform.position, endPot, RealTime.deltaTime * 3);
        // This phase ends on scale, not on position: when the squared scale distance drops below
        // 0.01 the box switches phase even if it has not reached endPot. The position closes a
        // deltaTime*3 share of the gap each frame, about 5% at 60 fps.
        if(Vector3.SqrMagnitude(endScale - go.transform.localScale) < 0.01f)
        {
            moveOver = true;
            OpenTweenScale();
        }
    }

    /// <summary>更新大小</summary>
    private void UpdateScale()
    {
        if (Vector3.SqrMagnitude(endScale - go.transform.localScale) < 0.01f)
        {
            isOver = true; 
            go.GetComponent<TweenScale>().enabled = false;
        }
    }

    public void OpenTweenScale()
    {
        // endScale is reused as the tween target, so a scale of 1.5 shrinks to 1.2, and
        // UpdateScale compares against it.
        endScale = go.transform.localScale * 0.8f;
        TweenScale ts = go.GetComponent<TweenScale>();
        ts.from = go.transform.localScale;
        ts.to = endScale;
        ts.enabled = true;
        ts.ResetToBeginning(); ts.PlayForward();
    }

    /// <summary>
    /// Clears the box-only fields on top of the base reset; dbData is not cleared here.
    /// </summary>
    public override void _Reset()
    {
        base._Reset();
        moveOver = false;
        internalNum = 0;
        internalType = DynamicEffectType.EMPTY;
    }
}
