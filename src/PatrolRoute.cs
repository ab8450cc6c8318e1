/*
 * A patrol route placed in the level: its points in order, walked round (or back and forth when
 * pingPong is set), and the walkers registered on it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PatrolRoute : MonoBehaviour {

	public bool pingPong = false;
	public List<Transform> patrolPoints = new List<Transform>();
	private List<GameObject> activePatrollers = new List<GameObject>();

	public void Register(GameObject go) {
		activePatrollers.Add(go);
	}

	public void UnRegister(GameObject go) {
		activePatrollers.Remove(go);
	}

	public List<Vector3> GetRoute() {
		List<Vector3> route = new List<Vector3>();
		foreach (Transform point in patrolPoints) {
			route.Add(point.position);
		}
		return route;
	}

	public Vector3 GetLastPot() {
		return patrolPoints[patrolPoints.Count - 1].position;
	}

	/// <summary>
	/// Index of the point closest to pos; when heading for it would turn the walker back (the
	/// next point lies more than 120 degrees off), the next point is taken instead.
	/// </summary>
	public int GetClosestPatrolPoint(Vector3 pos) {
		if (patrolPoints.Count == 0) {
			return 0;
		}
		float minDis = float.PositiveInfinity;
		int closestIndex = 0;
		for (int i = 0; i < patrolPoints.Count; i++) {
			float dis = (patrolPoints[i].position - pos).sqrMagnitude;
			if (dis < minDis) {
				minDis = dis;
				closestIndex = i;
			}
		}
		if (!pingPong || closestIndex < patrolPoints.Count - 1) {
			int nextIndex = (closestIndex + 1) % patrolPoints.Count;
			Vector3 closest = patrolPoints[closestIndex].position;
			if (Vector3.Angle(patrolPoints[nextIndex].position - closest, closest - pos) > 120f) {
				closestIndex = nextIndex;
			}
		}
		return closestIndex;
	}
}
