/*
 * Flies this object from a start point toward a target, lets the main camera follow it, holds for
 * viewTime, flies back, and then returns the camera to the BPC transform of
 * SimulatorWorldController.instance. The outbound tween finishes into OnArrive, which queues a
 * delayed OnBackCamera. OnBackCamera reruns the same tween with EndView as its finish.
 * ObjectMetadata is the per-type reflection record that ParseData caches.
 */
using UnityEngine;

public class LvTargetViewTracker : MonoBehaviour
{
	public Vector3 startPot;
	public Vector3 endPot;
	bool isViewing = false;
	public TweenValue tweenValue;
	public float movingTime = 1;
	public float viewTime = 1;

	public void StartView(Vector3 startPot, Vector3 endpot, float dst)
	{
		Vector3 dir = endpot - startPot;
		this.startPot = startPot;
		// The stop point lies dst short of the target on the start-to-target line; for example,
		// start (0,0,0), target (10,0,0) and dst 2 give (8,0,0).
		this.endPot = endpot - dir.normalized * dst;
		isViewing = true;
		transform.position = startPot;
		transform.LookAt(endPot);
		tweenValue.enabled = true;
		tweenValue.ResetToBeginning();
		tweenValue.SetOnFinished(OnArrive);

		// The camera aims at the real target, not at the stop point.
		Camera.mainCamera.transform.LookAt(endpot);
		Camera.mainCamera.GetComponent<CameraSmoothFollow>().SetFollowTarget(transform, false, true);
	}

	public void EndView()
	{
		isViewing = false;
		tweenValue.enabled = false;
		Camera.mainCamera.GetComponent<CameraSmoothFollow>().SetFollowTarget(SimulatorWorldController.instance.BPC.transform, true, true);
	}

	void OnArrive()
	{
		DelayEvent de = DelayEvent.Instance().pools.Obtain();
		de.delayTime = viewTime;
		de.OnDelay = OnBackCamera;
		GameInstance.Instance().DelayEventMgr.AddDelayEvent(de);

	}

	void OnBackCamera()
	{
		// Swapping the two points makes the unchanged tween run the return leg, from the stop
		// point back to the start.
		Vector3 tmp = startPot;
		startPot = endPot;
		endPot = tmp;
		tweenValue.enabled = true;
		tweenValue.ResetToBeginning();
		tweenValue.SetOnFinished(EndView);

		Camera.mainCamera.GetComponent<CameraSmoothFollow>().SetFollowTarget(transform, false, false);
	}

	void Start()
	{

	}

	void Update()
	{
		// Position follows the tween value only between StartView and EndView.
		if (isViewing)
			transform.position = Vector3.Lerp(startPot, endPot, tweenValue.value);
	}
}

internal struct ObjectMetadata
{
    private System.Type element_type;
    private bool is_dictionary;
    private System.Collections.Generic.IDictionary<string, PropertyMetadata> properties;

    public System.Type ElementType
    {
        get { return element_type; }
        set { element_type = value; }
    }

    public bool IsDictionary
    {
        get { return is_dictionary; }
        set { is_dictionary = value; }
    }

    public System.Collections.Generic.IDictionary<string, PropertyMetadata> Properties
    {
        get { return properties; }
        set { properties = value; }
    }
}
