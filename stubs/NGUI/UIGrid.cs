// Stand-in for NGUI 3's UIGrid (NGUI is not rebuilt): Reposition lays the active children out in one row
// (Horizontal: x = cellWidth * i) or one column (Vertical: y = -cellHeight * i), in child order. Positions
// are set at once (animateSmoothly is kept but there is no spring animation).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool animateSmoothly = false;

	void Start() { Reposition(); }

	public void Reposition()
	{
		Transform myTrans = transform;
		int x = 0;
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, 0f, depth) : new Vector3(0f, -cellHeight * x, depth);
			++x;
		}
	}

	public void AddChild(Transform trans)
	{
		if (trans == null) return;
		trans.parent = transform;
		Reposition();
	}
}
