// Stand-in for NGUI 3's UIScrollView (NGUI is not rebuilt): marks the panel that scrolls; a drag moves the content
// by MoveRelative, as NGUI's drag does (no momentum); the content also moves by SpringPanel and UICenterOnChild.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	// Moves the panel by relative, its clip region staying where it was on screen.
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset -= new Vector2(relative.x, relative.y);
	}
}
