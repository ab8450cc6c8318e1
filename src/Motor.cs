/*
 * Drives a rigidbody racer with forces on each physics step. It turns the body toward
 * facingDirection and pushes the velocity toward movementDirection times walkingSpeed. It also
 * adds a sideways force that bends the velocity toward the facing, and applies a one-shot jump
 * impulse when asked. OnClose stops all of this, while CloseDriveForce stops only steering and
 * driving and leaves jumps working. Init or OnStart turns both back on.
 */
using UnityEngine;

public class Motor : MonoBehaviour {

	public float maxAddForce = 10f;
	public float walkingSpeed	= 15;
	/// <summary>
	/// Gain on the velocity error; the drive force is deltaVelocity times this value.
	/// </summary>
	private float  walkingSnappyness= 1f;
	
	private float  turningSmoothing	= 0.3f;
	
	public Vector3 curVelocity;
	public float curVelocityMagnitude;
	
	public Vector3 movementDirection;		// The direction the character wants to move in
	public Vector3 facingDirection;		// The direction the character wants to face
	
	private bool addJumpForce = false;
	
	public float rotate;
	
	private Vector3 targetVelocity;
	
	private Vector3 deltaVelocity;
	
	private Vector3 turnForceDirection;
	
	private float oldSpeed = 0f;
	
	public Location location;
	private bool working = true;

	private float factor  = 1f;

	private Vector3 velocityZero = Vector3.zero;

	private bool dervieForceWorking = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Saves the speed and sets it to zero, so the drive and turn forces stop pushing during the
	/// jump. JumpOverResumeSpeed restores the saved speed, so the two calls must be paired. A
	/// second PrepareJump before resuming would save 0.
	/// </summary>
	public void PrepareJump()
	{
		oldSpeed = walkingSpeed;
		walkingSpeed = 0f;
	}
	
	public void JumpOverResumeSpeed()
	{
		walkingSpeed = oldSpeed;	
	}

	public void Init(){
		working = true;
		dervieForceWorking = true;
	}

	public void OnStart()
	{
		Init ();
	}
	
	public void OnClose()
	{
		working = false;
	}

	public void CloseDriveForce()
	{
		dervieForceWorking = false;
	}

	public void StartDriveForce()
	{
		dervieForceWorking = true;
	}
	public bool IsWorking()
	{
		return working;
	}
	
	public void SetWalkingSpeed(float walkingSpeed)
	{
		this.walkingSpeed = walkingSpeed;
	}
	
	public void SetWalkingSnappyness(float walkingSnappyness)
	{
		this.walkingSnappyness = walkingSnappyness;
	}
	
	public void SetTurningSmoothing(float turningSmoothing)
	{
		this.turningSmoothing = turningSmoothing;
	}


	/// <summary>
	/// Only sets a flag. The impulse is applied once, on the next FixedUpdate.
	/// </summary>
	public void AddJumpForce()
	{
		addJumpForce  = true;
	}
	
	public void FixedUpdate ()
	{
		if(!working)
		{
			return;
		}
		
		if(dervieForceWorking)
		{
			UpdateDirveForce ();
		}
		
		UpdateJumpForce();
		
		ShowDebug ();

	}

	void ShowDebug()
	{
		if (WorldController.playerSetting.debugTest) {
			Vector3 center = collider.bounds.center;
			Debug.DrawRay (center, transform.forward * 10, Color.grey);
			Debug.DrawRay (center, deltaVelocity, Color.black);
			Debug.DrawRay (center, turnForceDirection, Color.yellow);
			Debug.DrawRay (center, movementDirection * 2, Color.green);
			
			Debug.DrawRay (center, rigidbody.velocity, Color.blue);
		}
	}

	private void UpdateDirveForce()
	{
		Vector3 facingDirectionFinal = facingDirection;
		
		float mrotate = 0f;
		// With no facing wanted, any spin is stopped and rotate stays 0, which makes factor below
		// equal 1.
		if(facingDirectionFinal == Vector3.zero)
		{
			rotate = 0f;
			rigidbody.angularVelocity = Vector3.zero;
		}else{
			rotate = mrotate = MathUtil.AngleAroundAxis(transform.forward, facingDirectionFinal, Vector3.up);
		}
		
		float maxRotate = 1.5f;
		// Clamps the turn input to ±1.5, so large angle differences turn at a fixed maximum rate.
		if (Mathf.Abs (mrotate) > maxRotate) {
			if (mrotate > 0) {
				mrotate = maxRotate;
			} else {
				mrotate = -maxRotate;
			}
		}
		
		// The turn per step is mrotate * turningSmoothing * 0.02. With the default 0.3 and a full
		// 1.5, that is 0.009.
		rigidbody.transform.RotateAroundLocal (Vector3.up, mrotate * turningSmoothing * 0.02f);		

		
		// Reduces target speed in sharp turns: 0 gives 1, 30 gives 0.5, and 54 or more hits the
		// floor of 0.1.
		factor = Mathf.Clamp (1f - (Mathf.Abs (rotate) / 60) , 0.1f, 1f);

		
		targetVelocity = movementDirection * walkingSpeed * factor;
		
		deltaVelocity = targetVelocity - rigidbody.velocity;
		// With gravity on, the vertical error is dropped so the drive never works against falling
		// or jumping.
		if(rigidbody.useGravity) {
			deltaVelocity.y = 0;
		}
		


		Vector3 reV = rigidbody.velocity.normalized;
		reV.y = 0;

		// A constant horizontal drag of 10 against the current direction of travel.
		reV = reV * -10;
		rigidbody.AddForce (reV, ForceMode.Force);


		Vector3 negv = transform.forward.normalized * 10;
		// A constant forward push of 10, switched off while the speed is zero, as during a jump.
		if (walkingSpeed == 0) {
			negv = Vector3.zero;				
		}
		rigidbody.AddForce(deltaVelocity * walkingSnappyness + negv, ForceMode.Force);
		UpdateTurnForce();
	}


	
	
	private void UpdateJumpForce ()
	{
		if(addJumpForce)
		{
			rigidbody.AddForce(Vector3.up * 200, ForceMode.Impulse);
			addJumpForce = false;
		}
	}
		
	private void UpdateBrakeForce()
	{
		if(Mathf.Abs (rotate) > 5)
		{	
			Vector3 forcev = -rigidbody.transform.forward * (1f - factor);
			rigidbody.AddForce(forcev * 0.1f, ForceMode.Impulse);
		}



	}
	
	private void UpdateTurnForce ()
	{
		turnForceDirection = Vector3.zero;
		
		Vector3 vh = rigidbody.velocity.normalized;
		vh.y = 0;
		float curangle = MathUtil.AngleAroundAxis(vh, facingDirection, Vector3.up);
		
		// The force direction is perpendicular to the horizontal velocity, with its side chosen by
		// the sign of curangle.
		turnForceDirection = MathUtil.RotateOnUp(vh, (curangle > 0 ? -90 : 90));
		
		// Applied only when the velocity and facing differ by more than 0.2. The impulse is 10
		// times factor, and zero while walkingSpeed is 0.
		if(Mathf.Abs(curangle) > 0.2f)
		{
			rigidbody.AddForce(turnForceDirection * (walkingSpeed == 0 ? 0 : 10) * factor, ForceMode.Impulse);
		}
		
	}

	/// <summary>
	/// Zeroes the velocity on each selected axis and keeps the other axes unchanged.
	/// </summary>
	public void SetVelocityZeroOnAxis(bool onX, bool onY, bool onZ)
	{
		velocityZero.x = onX?0:rigidbody.velocity.x;
		velocityZero.y = onY?0:rigidbody.velocity.y;
		velocityZero.z = onZ?0:rigidbody.velocity.z;
		
		rigidbody.velocity = velocityZero;
	}
	
}
