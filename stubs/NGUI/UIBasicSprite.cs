// Stand-in for NGUI 3's UIBasicSprite (NGUI is not rebuilt): a widget with a fill amount (0..1).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	[SerializeField] protected float mFillAmount = 1.0f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}
