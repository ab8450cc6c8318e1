// Stand-in for NGUI 3's SpringPanel (NGUI is not rebuilt): springs a panel's local position to target
// with NGUI's spring (unscaled time), keeps the panel's clip centre in place, and calls onFinished on arrival.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	static public SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		// NGUIMath.SpringLerp: one Lerp by strength/1000 per millisecond of the frame.
		int ms = Mathf.RoundToInt(Mathf.Min(RealTime.deltaTime, 1f) * 1000f);
		float t = 1f - (float)System.Math.Pow(1f - 0.001f * strength, ms);
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, t);
		bool arrived = (after - target).sqrMagnitude < 0.01f;
		if (arrived)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;

		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset -= new Vector2(after.x - before.x, after.y - before.y);

		if (arrived && onFinished != null) onFinished();
	}
}
