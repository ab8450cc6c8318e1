/*
 * A number label that rises and disappears: StartAnimation starts it from its own place in the panel,
 * StartAnimation_ByWorldPot from where the caller has just put it (a point over the 3D scene). It shows
 * itself for the rise and hides again at the end; IsAnimationing says whether it is busy.
 */
using UnityEngine;

public class UpcastAnimation : MonoBehaviour
{
	public UILabel label;
	public float riseHeight = 60f;
	public float duration = 1f;

	private Vector3 homePot;
	private Vector3 startPot;
	private float time;
	private bool animationing;

	void Awake()
	{
		homePot = transform.localPosition;
	}

	public bool IsAnimationing()
	{
		return animationing;
	}

	public void StartAnimation()
	{
		transform.localPosition = homePot;
		StartAnimation_ByWorldPot();
	}

	public void StartAnimation_ByWorldPot()
	{
		startPot = transform.localPosition;
		time = 0;
		animationing = true;
		M3DUtil.SetItemVisible(gameObject, true);
	}

	void Update()
	{
		if (!animationing)
		{
			return;
		}
		time += RealTime.deltaTime;
		transform.localPosition = startPot + Vector3.up * (riseHeight * Mathf.Clamp01(time / duration));
		if (time >= duration)
		{
			animationing = false;
			M3DUtil.SetItemVisible(gameObject, false);
		}
	}
}
