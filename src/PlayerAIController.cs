/*
 * Drives a racer round a loop of waypoints, which are the children of waypointContainer. Each
 * frame it moves on to the next waypoint once the current one is within 10 units along the racer's
 * forward axis, then aims at that waypoint. It casts a short ray forward. If the ray hits anything
 * except the "Track" collider, it probes sideways for a free side and blends that side into the
 * heading. firstAdjust and leftAdjust carry that chosen side across frames until the forward ray
 * is clear again.
 */
using UnityEngine;

public class PlayerAIController : PlayerController {
		
	public GameObject waypointContainer;
	Transform[] waypoints;
	int currentWaypoint;
	Vector3 targetDirection;
	/// <summary>
	/// This is true while a sideways detour is in progress. Later frames then reuse the stored side
	/// instead of probing again.
	/// </summary>
	bool firstAdjust = false;
	/// <summary>
	/// Picks which of the two recomputed side vectors the ongoing detour follows.
	/// </summary>
	bool leftAdjust = false;
	// Use this for initialization
	void Start () {
		InitComponent();
		GetWaypoints();
	}
	
	// Update is called once per frame
	void Update () {
		NavigateTowardsWaypoint();
		PrintState();
	}
	
	void GetWaypoints()
	{
		// GetComponentsInChildren returns the container itself plus every descendant in hierarchy
		// order. That is why the array is one shorter and the container is skipped.
		Transform[] allChildren = waypointContainer.GetComponentsInChildren<Transform>();
		waypoints = new Transform[allChildren.Length-1];
		int i=0;
		foreach (Transform child in allChildren)
	    {
			if(waypointContainer.transform != child)
			{
				waypoints[i++]=child;
			}
	    }
		Debug.Log("waypoints[0]="+waypoints[0].position+" length="+allChildren.Length);
	}
	
	void NavigateTowardsWaypoint()
	{
		// The waypoint is lifted to the racer's own height, and only the local z distance is
		// tested. A waypoint 30 units to the side but 5 ahead therefore counts as reached.
		Vector3 targetRelative=transform.InverseTransformPoint( new Vector3(waypoints[currentWaypoint].position.x,transform.position.y,waypoints[currentWaypoint].position.z) );
		if(Mathf.Abs(targetRelative.z)<10)
		{
			currentWaypoint++;
			// Wrapping to 0 makes the waypoints a closed loop.
			if(currentWaypoint >= waypoints.Length)
			{
				currentWaypoint=0;
			}
		}
		targetDirection=waypoints[currentWaypoint].position-transform.position;
		targetDirection.Normalize();
		AdjustDirection();
	}
	
	public void AdjustDirection()
	{
		float distanceForward = 10.0f;
		Ray rayForward=new Ray(rigidbody.collider.bounds.center,transform.forward);
		// The racer's own collider is turned off so the probes cannot hit it. It is turned back on
		// before this method returns.
		rigidbody.collider.enabled=false;
		Debug.DrawRay(rayForward.origin,rayForward.direction*distanceForward,Color.white);
		RaycastHit hitInfo; 
		bool isHit= Physics.Raycast(rayForward,out hitInfo,distanceForward);
		// Hits on the collider named "Track" are treated as a clear path.
		if (isHit&&hitInfo.collider.name=="Track")
		{
			isHit=false;
		}
		if(!isHit)
		{
			motor.movementDirection=targetDirection;
			motor.facingDirection=targetDirection;
			firstAdjust = false;
		}
		else
		{
			Vector3 rayLeft=MathUtil.RotateOnUp(transform.forward,90);
			Vector3 rayRight=MathUtil.RotateOnUp(transform.forward,-90);
			bool isFirstGoLeft=false;
			if(!firstAdjust)
			{
				// This swaps so that the first probe tries the side more aligned with the target.
				// For example, with dots of 0.2 for rayLeft and 0.6 for rayRight, they are swapped
				// and isFirstGoLeft becomes true.
				if(Vector3.Dot(targetDirection,rayLeft)<Vector3.Dot(targetDirection,rayRight))
				{
					Vector3 temp=rayLeft;
					rayLeft=rayRight;
					rayRight=temp;
					isFirstGoLeft=true;
				}
				
				rayForward.direction=rayLeft;
				if(!Physics.Raycast(rayForward,out hitInfo,distanceForward))
				{
					motor.movementDirection=targetDirection+rayForward.direction;
					motor.facingDirection=targetDirection+rayForward.direction;
					// The values in later frames are computed unswapped, so inverting
					// isFirstGoLeft here keeps steering toward the same physical side that this
					// probe found free.
					leftAdjust=!isFirstGoLeft;
					isHit=false;
				}
				else
				{
					rayForward.direction=rayRight;
					if(!Physics.Raycast(rayForward,out hitInfo,distanceForward))
					{
						motor.movementDirection=targetDirection+rayForward.direction;
						motor.facingDirection=targetDirection+rayForward.direction;
						leftAdjust=isFirstGoLeft;
						isHit=false;
					}
					else
					{
						// Both sides are blocked, so the motor directions stay as they were this
						// frame. firstAdjust is still set, so later frames follow the last stored
						// leftAdjust.
						isHit=true;
					}
				}
				firstAdjust=true;
			}
			else
			{
				if(leftAdjust)
				{
					rayForward.direction=rayLeft;
				}
				else
				{
					rayForward.direction=rayRight;
				}
				// Weights the heading 20% to the target and 80% to the side. Target (0,0,1) with
				// side (1,0,0) gives (0.8,0,0.2) before normalizing.
				motor.movementDirection=0.2f*targetDirection+0.8f*rayForward.direction;
				motor.facingDirection=0.2f*targetDirection+0.8f*rayForward.direction;
			}		
		}
		rigidbody.collider.enabled=true;
		// The summed and blended directions above are not unit length, so they are normalized
		// last.
		NormalizeMotorDirection();
	}
}
