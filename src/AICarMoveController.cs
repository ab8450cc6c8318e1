/*
 * Moves a car along a PatrolRoute by setting its transform directly. Update aims movementDirection
 * at the current waypoint and spins the car half a turn on even waypoint indices. FixedUpdate
 * eases velocity toward that direction times speed. Start registers the parent object with the
 * route and OnDestroy unregisters it.
 */
using UnityEngine;

public class AICarMoveController : MonoBehaviour {
	private Transform character;
	private int nextPatrolPoint;
	private int patrolDirection = 1;
	private float rd = 3f;
	private bool startR = false;
	private float r;
	public float startRotY;
	private float y;
	public PatrolRoute patrolRoute;
	private Vector3 facingDirection = Vector3.zero;
	private Vector3 movementDirection = Vector3.zero;
	private Vector3 velocity = Vector3.zero;
	public float speed = 10.0f;

    

	void Start () {
		character = transform;
		patrolRoute.Register (transform.parent.gameObject);
	}

	void OnEnable()  {
		nextPatrolPoint = patrolRoute.GetClosestPatrolPoint (transform.position);
	}
    void OnDestroy() {
        patrolRoute.UnRegister(transform.parent.gameObject);
    }
    void Update() {
       
        UpdateR();
        UpdateDirection();
    }

	void UpdateDirection ()  {
		if (patrolRoute == null || patrolRoute.patrolPoints.Count == 0) return;

		Vector3 dir = patrolRoute.patrolPoints[nextPatrolPoint].position - character.position;
		dir.y = 0;
		// The arrival radius is 3 units, compared squared (9) to skip a square root; the index
		// then steps by patrolDirection and wraps modulo the point count.
		if (dir.sqrMagnitude < (3f * 3f))
		{
			nextPatrolPoint += patrolDirection;
			nextPatrolPoint = nextPatrolPoint % patrolRoute.patrolPoints.Count;
		}
		// Only vectors longer than 1 are normalized; within 1 unit the shorter vector is kept,
		// which scales the target speed down.
		if (dir.sqrMagnitude > 1f)
		{
			dir.Normalize();
		}
		facingDirection = dir;
		movementDirection = dir;
	}

	void UpdateR() {

		// An odd index arms the spin. Once the index turns even, the car rotates 3 degrees per
		// frame at 60 fps until r passes 180; if r reaches 183, it turns back by 180 - 183 = -3 so
		// the total is exactly 180.
		if (nextPatrolPoint % 2 == 0) {

			if (startR) {
				float s = rd * Time.deltaTime * 60f;
				r += s;
				transform.RotateAround(transform.position, -Vector3.up, s);
                if (r > 180)
                {
                    startR = false;
                    transform.RotateAround(transform.position, -Vector3.up, 180 - r);
                    r = 0;
                }
            }
		} else {
			startR = true;
			r = 0;
		}

	}

	void FixedUpdate() {
		UpdatePositionByPhysic ();
	}
	/// <summary>
	/// 根据物理系统更新位置
	/// </summary>
	void UpdatePositionByPhysic() {
		Vector3 desiredVelocity = movementDirection * speed;
		Vector3 deltaVelocity = desiredVelocity - velocity;
		deltaVelocity.y = 0.0f;
		// Each step closes 5 * fixedDeltaTime of the gap, for example 10% at 0.02 s, and vertical
		// velocity is left unchanged.
		velocity += deltaVelocity * Time.fixedDeltaTime * 5f;
		transform.position += velocity * Time.fixedDeltaTime;
	}

	/// <summary>
	/// 未优化前
	/// </summary>
	void UpdatePosition() {
		Vector3 desiredVelocity = movementDirection * speed;
		Vector3 deltaVelocity = desiredVelocity - velocity;
		deltaVelocity.y = 0.0f;
		velocity += deltaVelocity * Time.deltaTime * 5f;
		transform.position += velocity * Time.deltaTime;
	}

	void ComputerY() {

	}

	void SetRotY(float y) {
		 
		transform.rotation = Quaternion.Euler(0,y,0);
	}
}
