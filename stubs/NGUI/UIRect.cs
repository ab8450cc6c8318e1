// Stand-in for NGUI 3's UIRect (NGUI is not rebuilt): the base of widgets and panels, with the four
// edge anchors, the alpha inherited down the hierarchy (finalAlpha) and the parent rect.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public int absolute = 0;
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();

	public abstract float alpha { get; set; }

	// The nearest UIRect above this one.
	public UIRect parent { get { return FindInParents<UIRect>(transform.parent); } }

	public float finalAlpha
	{
		get
		{
			UIRect pt = parent;
			return (pt != null ? pt.finalAlpha : 1f) * alpha;
		}
	}

	// Anchors follow their targets every frame, as NGUI's default update mode does.
	protected virtual void Update() { UpdateAnchors(); }

	public void UpdateAnchors()
	{
		if (leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null)
			OnAnchor();
	}

	protected virtual void OnAnchor() { }

	static internal T FindInParents<T>(Transform t) where T : Component
	{
		for (; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}
