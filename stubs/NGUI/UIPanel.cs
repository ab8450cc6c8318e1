// Stand-in for NGUI 3's UIPanel (NGUI is not rebuilt): the rect that holds widgets. Nothing is drawn, so
// SetDirty has nothing to rebuild; clipOffset follows the panel's scrolling (SpringPanel) as in NGUI.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;

	// Centre of the clip region in the panel's own space.
	internal Vector2 clipOffset = Vector2.zero;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	public void SetDirty() { }
}
