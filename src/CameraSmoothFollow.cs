/*
 * Keeps the camera orbiting its target every LateUpdate. For the player it keeps the current yaw
 * while moving with the target and applies drag, fling and joystick rotation. It then aims at the
 * target, pulls in before blocking terrain and fades the player when too close. Other targets are
 * only followed and watched. A tweened shake offset is added last and removed at the start of the
 * next frame.
 */
using UnityEngine;

public class CameraSmoothFollow : MonoBehaviour {
	/// <summary>
	/// Taken from the target only in Start, so SetFollowTarget does not change which controller
	/// drives player mode.
	/// </summary>
	private BullPlayerController bullPC;
	private float rotationAngle;
	//-------------------------------------
	public Transform target;
	public Transform targetCenter;
	private bool isFollowBullPlayer = true;
	public float distance =10.0f;
	public float height=5.0f;
	public float preferDistance =10.0f;
	public float preferHeight=5.0f;
	public float heightDamping=2.0f;
	public float rotationDamping=5.0f;
	
	/// <summary>
	/// Offset from the target's collider center to targetCenter's collider center.
	/// </summary>
	private Vector3 deltaPot;						//target to targetCenter
	
	/// <summary>
	/// For non-player targets, chooses whether the camera swings to the target's yaw or keeps its
	/// own.
	/// </summary>
	private bool   isFollowTargetByTargetDir;

	private float viewRaduis;

	public Vector3 adjustPosition;
	float footY;
	
	private Ray ray = new Ray(Vector3.zero,Vector3.zero);
	RaycastHit hit;
	int lay_ForAdjustPot;
	
	private Vector3 target2Cam;
	private Vector3 targetFoot2Cam;
	private Vector3 interactPotOnFootPlane;

	private Vector3 goodPosition;

	/// <summary>
	/// True while the camera sits at a collision-adjusted point; cleared once it snaps back to
	/// goodPosition.
	/// </summary>
	private bool isAdjust = false;
	
	public void SetFollowTarget(Transform target, bool isFollowBullPlayer,bool isFollowTargetByTargetDir)
	{
		this.isFollowBullPlayer        =   isFollowBullPlayer;
		this.target                    =   target;
		this.isFollowTargetByTargetDir =   isFollowTargetByTargetDir;
	}
	private Vector3 targetPosition
	{
		get{
			
			if (!isFollowBullPlayer)
			{
				return target.position;
			}
			else
			{
				if ( targetCenter != null)
				{
					// During ragdoll or its blend back to animation, the aim follows targetCenter
					// and records deltaPot; afterwards that offset is added to the collider
					// center, so the aim point does not jump.
					return bullPC.isRagdoll || !bullPC.IsSmoothRagdollToAnimationOver ? GetCenterPot() : deltaPot+target.collider.bounds.center;
				}
				else
				{
					return target.position;
				}
			}
		}
	}
	
	private Vector3 GetCenterPot()
	{
		deltaPot = targetCenter.renderer.collider.bounds.center - target.collider.bounds.center;
		return targetCenter.renderer.collider.bounds.center;
	}
	void Start ()
	{
		// target must be assigned before Start; with a targetCenter, GetCenterPot then seeds deltaPot
		// for the first frames.
		bullPC = target.gameObject.GetComponent<BullPlayerController>();
		ComputerViewRaduis();
		Init();
        if (targetCenter != null) GetCenterPot();
	}
	
	void LateUpdate ()
	{
		if (!target)
			return;
		UpdateByBPC();
	}
	
	private void ComputerViewRaduis()
	{
		// Example: preferHeight 5 and preferDistance 10 give sqrt(125), about 11.18.
		viewRaduis = Mathf.Sqrt(preferHeight*preferHeight + preferDistance*preferDistance);
	}
	
	private void CheckTargetToTheCameraDir()
	{
		rotationAngle = MathUtil.AngleAroundAxis(target.transform.forward,this.transform.forward,Vector3.up);
	}
	
	private void RotateTargetToCameraDir()
	{
		float v = Mathf.Clamp(Time.deltaTime,0f,0.05f);
		// The angle is in degrees and the turn in radians, so a frame turns 0.3 × deltaTime × 57.3 of
		// the angle (0.57 at 30 fps, at most 0.86 with deltaTime capped at 0.05): the player keeps to
		// the camera heading without overshooting it.
		target.transform.RotateAroundLocal(Vector3.up,rotationAngle*0.3f*v);
	}
	/// <summary>
	/// 设置初始化的观察角度 目前就是为了cover住大鸟的机械摄像头
	/// </summary>
	public void SetInitCameraDir()
	{
		ComputerPosition_Imeditately(target.eulerAngles.y);
		LookAtTarget();
	}
	void FollowTargetByTargetDir()
	{
		ComputerPosition(target.eulerAngles.y);
	}
	
	void FollowTargetByCurDir()
	{
		ComputerPosition(this.transform.eulerAngles.y);
	}
	
	void RotateCamare(Vector2 delta)
	{
		this.transform.RotateAround(targetPosition, Vector3.up, delta.x * Time.deltaTime*3f);
		float angle = MathUtil.AngleAroundAxis(this.transform.forward,Vector3.up,Vector3.Cross(this.transform.forward,Vector3.up));
		// Pitch is applied only while the angle MathUtil reports between view direction and world
		// up lies between 20 and 170; afterwards, whenever it lies outside that band, a rotation
		// of opposite sign is applied.
		if (Mathf.Abs(angle)<170 && Mathf.Abs(angle)>20)
		{
			this.transform.RotateAround(targetPosition, this.transform.right, -delta.y * Time.deltaTime*3f);
		}
		angle = MathUtil.AngleAroundAxis(this.transform.forward,Vector3.up,Vector3.Cross(this.transform.forward,Vector3.up));
		
		if (Mathf.Abs(angle)>=170 || Mathf.Abs(angle)<=20)
		{
			this.transform.RotateAround(targetPosition, this.transform.right, delta.y * Time.deltaTime*3f);
		}
		
		// Puts the camera at exactly viewRaduis along its new direction; SetToGoodPosition then
		// rewrites height and distance so the next ComputerPosition keeps this orbit.
		goodPosition = targetPosition + Target2Cam.normalized*viewRaduis;
		SetToGoodPosition();
		
	}
	
	void Init()
	{
		// Bit mask of the Terrain and CameraFollowAdjust layers; only these count in the camera
		// raycasts.
		lay_ForAdjustPot = (1<<LayerMask.NameToLayer("Terrain")) | (1<<LayerMask.NameToLayer("CameraFollowAdjust"));
	}
	private bool ComputerTheFootPlane()
	{
		int lay = lay_ForAdjustPot;
		
		ray.origin = targetPosition;
		ray.direction = Vector3.down;
		// Looks at most 2 units below the aim point; footY sits 0.2 above the hit.
		bool isHit = Physics.Raycast(ray,out hit,2f,lay);
		if (isHit)
		{
			footY = hit.point.y+0.2f;
			return true;
		}

		return false;
	}
	
	private Vector3 TargetFootPostion
	{
		get
		{
			return targetPosition;
		}
	}
	
	private Vector3 Target2Cam
	{
		get{
			return target2Cam = this.transform.position - targetPosition;
		}
	}
	
	private void SetTargetCamDir()
	{
		target2Cam = this.transform.position - targetPosition;
		target2Cam.Normalize();
		
		targetFoot2Cam = this.transform.position - TargetFootPostion;
		targetFoot2Cam.Normalize();
	}
	
	private bool ComputeTarget2CamInteractWithFootPlane()
	{
		bool success = ComputerTheFootPlane();
		if (!success)
		{
			return false; 
		}

		Vector3 vDir = this.transform.position - targetPosition;

		float y = this.footY;
		// Intersects the target-to-camera line with the plane y = footY: camera y 5, target y 1
		// and footY 0 give vDir.y 4 and len 1.25, so the point is at y 0.
		float len = (this.transform.position.y - y)/vDir.y;
		interactPotOnFootPlane.x = this.transform.position.x - vDir.x*len;
		interactPotOnFootPlane.z = this.transform.position.z - vDir.z*len;
		interactPotOnFootPlane.y = y;
		
		return true;
	}
	
	private void PreCompute()
	{
		ComputerViewRaduis();
		return;
	}

	private void AdjustPosition()
	{
		SetTargetCamDir();
		// goodPosition is the unobstructed spot at full viewRaduis along the current direction.
		goodPosition = targetPosition + target2Cam*viewRaduis;

		int lay = lay_ForAdjustPot;
		
		ray.origin = targetPosition;//target to cam
		ray.direction = target2Cam;
		float opeCorr = 1f;
		
		// The ray reaches 1 unit past viewRaduis, so obstacles slightly beyond the preferred
		// radius still count.
		bool isHit = Physics.Raycast(ray,out hit,viewRaduis+opeCorr,lay);
		if (isHit)
		{
			Vector3 pot = hit.point;
			// Backs off 1 unit toward the target, or holds 0.5 out if that lands nearer or behind
			// it; with viewRaduis 11.18, a wall at 6 gives 5 and a wall at 1.2 gives 0.5.
			pot -= ray.direction * opeCorr;
			if (Vector3.Distance(ray.origin,pot) < 0.5f ||  Vector3.Dot(pot - ray.origin, target2Cam) < 0 )
			{
				pot = ray.origin + ray.direction*0.5f;
			}
			hit.point = pot;
		}
		
		if (isHit)
		{
			SetToHitPosition();
			isAdjust = true;
		}
		else
		{
			// With nothing in the way, the camera returns to goodPosition once, and only after an
			// adjustment; otherwise the follow result stands.
			if (isAdjust)
			{
				SetToGoodPosition();
				isAdjust = false;
			}
		}

		Debug.DrawLine(ray.origin,ray.origin+ray.direction*viewRaduis);
		if (isHit)
		{
			Debug.DrawLine(ray.origin,hit.point,Color.red);
		}
	}
	
	
	
	/// <summary>
	/// Variant that casts from TargetFootPostion with a ray of only viewRaduis, backs off 0.5 and
	/// keeps at least 0.3 from the origin.
	/// </summary>
	private void AdjustPosition_old()
	{
		SetTargetCamDir();
		goodPosition = targetPosition + target2Cam*viewRaduis;

		int lay = lay_ForAdjustPot;
		
		ray.origin = TargetFootPostion;
		ray.direction = targetFoot2Cam;
		float opeCorr = 0.5f;
		
		bool isHit = Physics.Raycast(ray,out hit,viewRaduis,lay);
		if (isHit)
		{
			Vector3 pot = hit.point;
			pot -= ray.direction * opeCorr;
			if (Vector3.Distance(ray.origin,pot) < 0.3f)
			{
				pot = ray.origin + ray.direction*0.3f;
			}
			hit.point = pot;
		}
		
		if (isHit)
		{
			SetToHitPosition();
			isAdjust = true;
		}
		else
		{
			if (isAdjust)
			{
				SetToGoodPosition();
				isAdjust = false;
			}
		}
		
		Debug.DrawLine(ray.origin,ray.origin+ray.direction*viewRaduis);
		if (isHit)
		{
			Debug.DrawLine(ray.origin,hit.point,Color.red);
		}
	}
	
	private void SetToGoodPosition()
	{
		this.transform.position = goodPosition;
		// height is the vertical offset and distance the horizontal one: an offset of (3, 4, 4)
		// gives height 4 and distance sqrt(41 - 16) = 5.
		height = this.transform.position.y - targetPosition.y;
		distance = Mathf.Sqrt((this.transform.position - targetPosition).sqrMagnitude - height*height);
	}
	
	private void SetToHitPosition()
	{
		this.transform.position = hit.point;
		height = this.transform.position.y - targetPosition.y;
		distance = Mathf.Sqrt((this.transform.position - targetPosition).sqrMagnitude - height*height);

	}
	
	private void LookAtTarget()
	{
		transform.LookAt(targetPosition + adjustPosition);
	}
	
	private void ComputerPosition(float eulerAngleY)
	{
		float wantedRotationAngle = eulerAngleY;
		float wantedHeight = targetPosition.y + height;
		
		float currentRotationAngle = this.transform.eulerAngles.y;
		float currentHeight = this.transform.position.y;
		
		// Only yaw is damped, by rotationDamping × deltaTime; height follows at once. Given the
		// camera's own yaw, the lerp changes nothing and only translation follows.
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping*Time.deltaTime);
		currentHeight  = wantedHeight; 
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = targetPosition;
		// Example: yaw 0, distance 10, height 5 and a target at the origin put the camera at (0,
		// 5, -10).
		transform.position -= currentRotation * Vector3.forward * distance;
		
		// Set the height of the camera
		Vector3 pot = transform.position;
		pot.y =  currentHeight;
		transform.position = pot;
	}
	
	private void ComputerPosition_Imeditately(float eulerAngleY)
	{
		float wantedRotationAngle = eulerAngleY;
		float wantedHeight = targetPosition.y + height;
		
		float currentRotationAngle = this.transform.eulerAngles.y;
		float currentHeight = this.transform.position.y;
		
		currentRotationAngle = wantedRotationAngle;
		currentHeight  = wantedHeight; 
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = targetPosition;
		transform.position -= currentRotation * Vector3.forward * distance;
		
		// Set the height of the camera
		Vector3 pot = transform.position;
		pot.y =  currentHeight;
		transform.position = pot;
	}
	Quaternion oldQuaternion;
	Vector3 oldPot;

    bool shocking = false;
    /// <summary>
    /// shockSpanTime and shockTime only drive the debugShock auto-trigger, which restarts the shake
    /// every shockTime seconds.
    /// </summary>
    private float shockSpanTime = 0f;
    private float shockTime = 3f;
    public bool shockOnScreenUpDown = false;
    /// <summary>
    /// Camera position without the shake; UpdateByBPC restores it first, so the follow math never
    /// sees the offset and offsets do not pile up.
    /// </summary>
    Vector3 preShockPot = Vector3.zero;

    public TweenPosition tp;
    public bool debugShock = false;
	private void UpdateByBPC()
	{
        if (shocking)
        {
            transform.position = preShockPot;
        }

	

		PreCompute();


	
        if (isFollowBullPlayer)
        {
            FollowBullPlayer();
        }
        else
        {
            FollowOtherObject();
        }

        ShockEffect();
	}

    void FollowBullPlayer()
    {
        // Placement comes first, then user rotation, then aiming, then the obstacle check, so its
        // correction wins; the fade test uses the final position.
        FollowTargetByCurDir();
        if (bullPC.isOnDrageScreen)
        {
            RotateCamare(bullPC.dragDelta);
        }
        else if (bullPC.isStartFling)
        {
            UpdateFling();
        }

        if (bullPC.isOnJoystick)
        {
            OnJoystickRotateCamera();
            // The player turns toward the camera heading only when not ragdolled and the blend
            // back to animation is over.
            if (!bullPC.isRagdoll && bullPC.IsSmoothRagdollToAnimationOver)
            {
                CheckTargetToTheCameraDir();
                RotateTargetToCameraDir();
            }
        }

        LookAtTarget();

        AdjustPosition();
        SetTargetColor();
    }

    void ShockEffect()
    {
        if (debugShock)
        {
            shockSpanTime += Time.deltaTime;
            if (shockSpanTime > shockTime)
            {
                StartShockEffect();
            }
        }
        if (shocking)
        {
            preShockPot = transform.position;
            // With shockOnScreenUpDown only the tween's y is used, along the camera's up;
            // otherwise the whole tween local position is added in world axes.
            transform.position = preShockPot + (shockOnScreenUpDown ? tp.cachedTransform.localPosition.y * transform.up : tp.cachedTransform.localPosition);
        }
    }

    void ShockFinished()
    {
        shocking = false;
    }

    public void StartShockEffect()
    {
        tp.enabled = true;
        tp.ResetToBeginning();
        tp.PlayForward();
        shockSpanTime = 0f;
        shocking = true;
      tp.SetOnFinished(ShockFinished);
    }

    void FollowOtherObject()
    {
        if (isFollowTargetByTargetDir)
        {
            FollowTargetByTargetDir();
        }
        else
        {
            FollowTargetByCurDir();
        }

        LookAtTarget();
    }

	void SetTargetColor()
	{
		float diff = (transform.position-targetPosition).sqrMagnitude;
		// A sqrMagnitude under 4 means closer than 2 units, which switches the player to the alpha
		// shader.
		if (diff < 4f)
		{
			bullPC.SetMaterialShader(BullPlayerController.g_AphaColor,true);
		}
		else
		{
			bullPC.SetMaterialShader(BullPlayerController.g_InitColor,false);
		}
	}

	public void OnJoystickRotateCameraDown()
	{
	}

	void OnJoystickRotateCamera_Test()
	{

		//恢复之前的角度 相机拉回原位
		transform.rotation = oldQuaternion;
		transform.position = oldPot;
		Vector3 ray1 = new Vector3(0f,0f,1f);
		Vector3 ray2 = new Vector3(bullPC.joystickValue.x,0,bullPC.joystickValue.y);
		
		float angle = MathUtil.AngleAroundAxis(ray1,ray2,Vector3.up);

		transform.RotateAround(targetPosition, Vector3.up, angle);

		
		Debug.Log(" joystick move angle=" + angle + " oldQuaternion="+ oldQuaternion + " curQuaternion="+transform.rotation);
	}
	
	void OnJoystickRotateCamera()
	{

		float v = Mathf.Clamp(Time.deltaTime,0f,0.05f);
		v *= 100f*GameData.MOVECONTROLLER_SENSETIVITY;
		float c = bullPC.joystickValue.x;
		// Squaring while keeping the sign softens small deflections: 0.5 becomes 0.25, and -1
		// stays -1.
		c = c * Mathf.Abs(c);
		// With sensitivity 1 at 60 fps, full deflection orbits about 1.67 degrees per frame, near
		// 100 per second.
		transform.RotateAround(targetPosition, Vector3.up, c*v);
	}

	void UpdateFling()
	{
		Vector2 fling = bullPC.flingVector2*0.03f;
		// After scaling by 0.03 the fling is ignored below a length of 0.5, i.e. a raw fling under
		// about 16.7.
		if (fling.sqrMagnitude < 0.25f)
		{
			return;
		}
		RotateCamare(fling);
		// Each frame the stored fling decays toward zero by deltaTime × 2, about 3.3% at 60 fps.
		bullPC.flingVector2 = Vector2.Lerp(bullPC.flingVector2,Vector2.zero,Time.deltaTime*2f);
	}
}
