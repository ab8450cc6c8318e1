// Stand-in for NGUI 3's UIWidget (NGUI is not rebuilt): a centred rectangle of width x height that holds
// its color, alpha and depth. Nothing is drawn; anchored edges move and resize it as in NGUI.
using UnityEngine;

public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public int width { get { return mWidth; } set { mWidth = value; } }

	public int height { get { return mHeight; } set { mHeight = value; } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public void SetDimensions(int w, int h)
	{
		mWidth = w;
		mHeight = h;
	}

	// Bottom-left, top-left, top-right, bottom-right, in world space.
	public Vector3[] worldCorners
	{
		get
		{
			float x0 = -0.5f * mWidth, y0 = -0.5f * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
			Transform t = transform;
			return new Vector3[] {
				t.TransformPoint(new Vector3(x0, y0, 0f)), t.TransformPoint(new Vector3(x0, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y1, 0f)), t.TransformPoint(new Vector3(x1, y0, 0f)) };
		}
	}

	// An anchored pair of edges sets the position and size along its axis: each edge is the same side of its
	// target (a target without a widget is a point) plus absolute pixels.
	protected override void OnAnchor()
	{
		Transform par = transform.parent;
		Vector3 pos = transform.localPosition;
		int w = mWidth, h = mHeight;
		if (leftAnchor.target != null && rightAnchor.target != null)
		{
			float l = Edge(leftAnchor, par, true, false), r = Edge(rightAnchor, par, true, true);
			pos.x = (l + r) * 0.5f;
			w = Mathf.RoundToInt(r - l);
		}
		if (bottomAnchor.target != null && topAnchor.target != null)
		{
			float b = Edge(bottomAnchor, par, false, false), t = Edge(topAnchor, par, false, true);
			pos.y = (b + t) * 0.5f;
			h = Mathf.RoundToInt(t - b);
		}
		transform.localPosition = pos;
		SetDimensions(w, h);
	}

	static float Edge(AnchorPoint ap, Transform par, bool horizontal, bool far)
	{
		UIWidget tw = ap.target.GetComponent<UIWidget>();
		Vector3 p = tw != null ? tw.worldCorners[far ? 2 : 0] : ap.target.position;
		if (par != null) p = par.InverseTransformPoint(p);
		return (horizontal ? p.x : p.y) + ap.absolute;
	}
}
