// Stand-in for NGUI 3's UIWrapContent (NGUI is not rebuilt), vertical as the game uses it: children are
// stacked itemSize apart, and a child scrolled more than half the stack away from its scroll view's clip centre
// wraps round to the other end. isWrapContent is the game's own addition: false stops the wrapping.
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;
	public bool isWrapContent = true;

	List<Transform> mChildren = new List<Transform>();

	// Orders the children top to bottom by where they are now and restacks them from y = 0 down.
	public void SortBasedOnScrollMovement()
	{
		mChildren.Clear();
		for (int i = 0; i < transform.childCount; ++i) mChildren.Add(transform.GetChild(i));
		mChildren.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		for (int i = 0; i < mChildren.Count; ++i) mChildren[i].localPosition = new Vector3(0f, -i * itemSize, 0f);
	}

	void LateUpdate()
	{
		if (!isWrapContent || mChildren.Count == 0) return;
		UIScrollView sv = UIRect.FindInParents<UIScrollView>(transform);
		if (sv == null) return;
		UIPanel panel = sv.GetComponent<UIPanel>();
		Vector2 clip = panel != null ? panel.clipOffset : Vector2.zero;
		Vector3 center = transform.InverseTransformPoint(sv.transform.TransformPoint(new Vector3(clip.x, clip.y, 0f)));
		float extents = itemSize * mChildren.Count * 0.5f;
		for (int i = 0; i < mChildren.Count; ++i)
		{
			Transform t = mChildren[i];
			if (t == null) continue;
			Vector3 pos = t.localPosition;
			float distance = pos.y - center.y;
			if (distance < -extents) pos.y += extents * 2f;
			else if (distance > extents) pos.y -= extents * 2f;
			else continue;
			t.localPosition = pos;
		}
	}
}
