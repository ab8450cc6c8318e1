using UnityEngine;

public class AIMotor : MonoBehaviour {

    [System.NonSerialized]
    private float speed;					// The current speed we are to reach
    public float slowWalkingSpeed = 1f;
    public float slowWalkingSnappyness = 1f;
    public float walkingSpeed = 5f;
    public float walkingSnappyness = 1f;
    public float runningSpeed = 15f;
    public float runningSnappyness = 1f;
    public float speedSnappyness;			// How quickly we reach the desired speed
    public Vector3 movementDirection;		// The current movement direction

    private Vector3 targetVelocity;
    private Vector3 deltaVelocity;

    private float turningSmoothing = 0.03f;
    // How quickly we are to align with the new direction.
    private Vector3 turnForceDirection;		// The direction the character is turning
    private bool working = true;
    public Vector3 facingDirection;
    public float rotate = 0f;




	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void SetStatic() {
        speed = walkingSpeed;
        speedSnappyness = walkingSnappyness;
        movementDirection = Vector3.zero;
        facingDirection = Vector3.zero;
    }

    public void SetWalking()
    {
        speed = walkingSpeed;
        speedSnappyness = walkingSnappyness;
    }
    public void SetSlowWalking()  {
        speed = slowWalkingSpeed;
        speedSnappyness = slowWalkingSnappyness;

    }
    public void SetRunning()  {
        speed = runningSpeed;
        speedSnappyness = runningSnappyness;

    }
    public void SetFree(float speed, float speedSnappyness)
    {
        this.speed = speed;
        this.speedSnappyness = speedSnappyness;
    }
    public void OnStart() {
        working = true;
    }
    public void OnClose() {
        working = false;
    }

    float factor = 1;
    private bool driveForceWorking = true;
    public void FixedUpdate() {
        if(!working)
        {
            return;
        }

        if (driveForceWorking)
        {
            UpdateDriveForce();
        }
    }

    private void UpdateDriveForce() {
        if(rigidbody.isKinematic)  {
            return;
        }
        Vector3 tempDirection = facingDirection;
        float tempRotateFactor = 0;
        if (tempDirection == Vector3.zero)
        {
            rotate = 0;
            rigidbody.angularVelocity = Vector3.zero;
        }
        else
        {
            rotate = tempRotateFactor = MathUtil.AngleAroundAxis(transform.forward, tempDirection, Vector3.up);
            if (!rigidbody.isKinematic)
            {
                rigidbody.angularVelocity = Vector3.up * tempRotateFactor * turningSmoothing;
            }
        }
        factor = Mathf.Clamp(1f - Mathf.Abs(rotate) / 60f,0.8f, 1f);
        
        targetVelocity = movementDirection * speed * factor;

        // Find the delta velocity and apply to object to reach speed
        deltaVelocity = targetVelocity - rigidbody.velocity;

        // When grounded we are not allowed to move infinitely by pushing a direction into the terrain surface, so remove the gravity from forces
        if (rigidbody.useGravity) {
            deltaVelocity.y = 0.0f;
        }
        // Apply the forces to speed the object up to the desired speed
            rigidbody.AddForce(deltaVelocity * speedSnappyness, ForceMode.Acceleration);


    }

    


}
