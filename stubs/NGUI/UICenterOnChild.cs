// Stand-in for NGUI 3's UICenterOnChild (NGUI is not rebuilt): CenterOn springs the scroll view above it so the
// target sits at its panel's clip centre and calls onFinished on arrival. With no scroll view above there is
// nothing to scroll: the target counts as centred at once.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public SpringPanel.OnFinished onFinished;

	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	public void CenterOn(Transform target)
	{
		mCenteredObject = target.gameObject;

		UIScrollView sv = UIRect.FindInParents<UIScrollView>(transform);
		if (sv == null)
		{
			if (onFinished != null) onFinished();
			return;
		}
		Transform panelTrans = sv.transform;
		UIPanel panel = sv.GetComponent<UIPanel>();
		Vector2 clip = panel != null ? panel.clipOffset : Vector2.zero;
		Vector3 offset = panelTrans.InverseTransformPoint(target.position) - new Vector3(clip.x, clip.y, 0f);
		offset.z = 0f;
		SpringPanel.Begin(sv.gameObject, panelTrans.localPosition - offset, springStrength).onFinished = onFinished;
	}
}
