/*
 * Steers an AIMotor along a patrol route or an escape route by writing a flat heading into the
 * motor's movementDirection and facingDirection each frame. StartPatrol and StartEscape set a
 * flag, switch the motor on and choose walking or running speed. EndPatrol and EndEscape clear the
 * flag and switch the motor off. If both flags are set, the escape heading is written last and
 * wins for that frame.
 */
using UnityEngine;

public class AIMoveController : MonoBehaviour {

    public AIMotor motor;
	private Transform character;
	private int nextPatrolPoint;
	private int patrolDirection = 1;
	private int nextEscapePoint;
	private int escapeDirection = 1;
    public float patrolPointRadius = 0.5f;
	public PatrolRoute patrolRoute;
    public PatrolRoute escapeRoute;
	private bool isPatrol;
	private bool isEscape;

    

	void Start () {
		// Distances to waypoints are measured from the motor's transform, not this component's.
		character = motor.transform;
        patrolRoute.Register(transform.parent.gameObject);
	}

	void OnEnable()  {
		nextPatrolPoint = patrolRoute.GetClosestPatrolPoint (transform.position);
	}
    void OnDestroy()
    {
        patrolRoute.UnRegister(transform.parent.gameObject);
    }

    
	void Update () {
		if (isPatrol) {
			UpdatePatrol();
		}
		if (isEscape) {
			UpdateEscape();
		}
	}

	void UpdatePatrol ()  {
		if (patrolRoute == null || patrolRoute.patrolPoints.Count == 0) return;
		
		Vector3 dir = patrolRoute.patrolPoints[nextPatrolPoint].position - character.position;
		dir.y = 0;
		// On arrival the index steps along the route. With pingPong and 4 points it goes 2, 3,
		// then 4 is out of range so it turns back to 2; after 0 it reaches -1 and turns forward to
		// 1. Without pingPong it wraps to 0.
		if (dir.sqrMagnitude < (patrolPointRadius * patrolPointRadius))
		{
			nextPatrolPoint += patrolDirection;
			if (nextPatrolPoint < 0) {
				nextPatrolPoint = 1;
                patrolDirection = 1;
			}
			if (nextPatrolPoint >= patrolRoute.patrolPoints.Count)
			{
                if (patrolRoute.pingPong) {
                    patrolDirection = -1;
                    nextPatrolPoint = patrolRoute.patrolPoints.Count - 2;
                } else {
				    nextPatrolPoint = 0;
                }
			}
		}
		if (dir.sqrMagnitude > 1f)
		{
			dir.Normalize();
		}
        motor.movementDirection = dir;
        motor.facingDirection = dir;
	}

	void UpdateEscape() {
		if (escapeRoute == null || escapeRoute.patrolPoints.Count == 0) return;
		
		Vector3 dir = escapeRoute.patrolPoints[nextEscapePoint].position - character.position;
		dir.y = 0;
		if (dir.sqrMagnitude < (patrolPointRadius *patrolPointRadius))
		{
			nextEscapePoint += escapeDirection;
			if (nextEscapePoint < 0) {
				nextEscapePoint = 1;
				escapeDirection = 1;
			}
			if (nextEscapePoint >= escapeRoute.patrolPoints.Count)
			{
				if (escapeRoute.pingPong) {
					escapeDirection = -1;
					nextEscapePoint = escapeRoute.patrolPoints.Count - 2;
				} else {
					nextEscapePoint = 0;
				}
			}
		}
		if (dir.sqrMagnitude > 1f)
		{
			dir.Normalize();
		}
		motor.movementDirection = dir;
		motor.facingDirection = dir;
	}

	public void StartPatrol() {
        isPatrol = true;
		motor.OnStart ();
		motor.SetWalking ();
	}
	
	public void EndPatrol() {
		isPatrol = false;
        motor.OnClose();
	}

	public void StartEscape() {
		isEscape = true;
		// Each escape restarts from the escape point nearest this object and runs forward.
		nextEscapePoint = escapeRoute.GetClosestPatrolPoint (transform.position);
		escapeDirection = 1;
		motor.OnStart ();
		motor.SetRunning ();
	}
	
	public void EndEscape() {
        isEscape = false;
		motor.OnClose ();
	}
}
