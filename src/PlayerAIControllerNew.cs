/*
 * Steers a racer along guide lines held in the static Navigation data. The racer aims at a target
 * on the current line. If an obstacle region lies between the racer and that target, it either
 * detours round it through a middle point or jumps it in START, EXECUTE, END stages, as the
 * Decision chooses. Update only prints state and draws debug rays. The navigation steps run
 * through the public methods, starting with IsCanArriveTarget, which must run first each step to
 * refresh center, the target and the obstacle region. A good pickup within 30 units overrides
 * either heading. Once the racer comes within 5 units of a line's center across that line, the
 * next line becomes current.
 */
using UnityEngine;

public class PlayerAIControllerNew : PlayerController {
		
	public GameObject lineContainer;
    public NavigationInfo navigationInfo;
	/// <summary>
	/// When this is false, the next check calls StartNavigate to choose a fresh target on the
	/// current line.
	/// </summary>
	bool isSartNavigate;
	/// <summary>
	/// This caches the collider's bounds center. It is refreshed only in IsCanArriveTarget and
	/// Navigating, and the other steering methods use the cached value.
	/// </summary>
	Vector3 center;
	Ray targetRay;
	Ray midleTargetRay;
	Ray jumpCheckRay;
	RaycastHit hit;
	Vector3 towardsMidTarget;
	Vector3 toWardsTarget;
	/// <summary>
	/// Persists across frames. Its choice and jump stage change only when a different obstacle
	/// region comes up.
	/// </summary>
	Decision descison;
	/// <summary>
	/// Holds the nearest obstacle region found by the last CheckTargetCanArrive, or null when the
	/// way to the target was clear.
	/// </summary>
	ObstacleRegion or ;
	/// <summary>
	/// Name of the obstacle being jumped, which CheckJumpSuccess compares against after landing.
	/// </summary>
	string jumpOverObstacleName;
	// Use this for initialization
	void Start () {
        navigationInfo = new NavigationInfo();
        navigationInfo.selfObstacleRegin = gameObject.GetComponent<ObstacleMonitor>().obstacleRegion;
        // The index may exceed the line count at this point. It is wrapped modulo lineCount before
        // use, so start 4 with 5 lines gives 5, then 0.
        navigationInfo.curLineIndex = Navigation.startLineIndex + 1;
		InitComponent();
        descison = new Decision();		
	}

   public override void _ResetAll()
    {
        isSartNavigate = false;
        navigationInfo.curLineIndex = Navigation.startLineIndex + 1;
        navigationInfo.ResetUsePosState();
        navigationInfo.lastHitObjectName = string.Empty;
        base._ResetAll();
    }

	public void GetLines()
	{
        // The line array is static and shared, so it is built only by the first racer that finds
        // it empty.
        if(Navigation.lines==null)
        {
		    Transform[] allChildren = lineContainer.GetComponentsInChildren<Transform>();
            // Each line adds three transforms (the line, p0 and p1) besides the container. So 13
            // transforms give (13-1)/3 = 4 lines, and p1 must come right after p0 in hierarchy
            // order.
            Navigation.lineCount=(allChildren.Length-1)/3;
            Navigation.lines = new Line[Navigation.lineCount];
            int aindex=0;
            for (int i=0;i<allChildren.Length;++i)
            {
                if (allChildren[i].name=="p0")
                {
                    Navigation.lines[aindex]=new Line();
                    Navigation.lines[aindex].startPosition=allChildren[i].transform.position;
                    Navigation.lines[aindex].endPosition=allChildren[i+1].transform.position;
                    Navigation.lines[aindex].Init();
                    aindex++;
                }
            }
            Navigation.InitTrackLengths();
        }
	}
	
	/// <summary>
	/// Returns true when no obstacle region blocks the straight way from the collider center to the
	/// current target.
	/// </summary>
	public bool IsCanArriveTarget()
	{
		if(!isSartNavigate)
		{
			StartNavigate();	
			isSartNavigate=true;
		}
		
		center=rigidbody.collider.bounds.center;
		if(CheckTargetCanArrive())
		{
			return true;
		}
		return false;
	}
	
	public void DecisionAvoidType()
	{
		descison.MakeDecision(animal,or );
	}
	
	public bool IsMoveRoundType()
	{
		return descison.avoidType==AvoidType.MOVEROUND;
	}
	
	public bool IsJumpOverType()
	{
		return descison.avoidType==AvoidType.JUMPOVER;
	}
	
	public bool IsNotAvoidType()
	{
		return descison.avoidType==AvoidType.NOTAVOID;
	}
	
	// Update is called once per frame
	void Update () {
        PrintState();
		ShowDebug();
	}

    void UpdateNavigete()
    {
        if (!isSartNavigate)
        {
            StartNavigate();
            isSartNavigate = true;
        }
        Navigating();
    }
	
	void StartNavigate()
	{
        navigationInfo.curLineIndex=navigationInfo.curLineIndex%Navigation.lineCount;
		Line line=Navigation.lines[navigationInfo.curLineIndex];
		
		Vector3 forward;
		// Aims by the travel direction once moving faster than 0.1, and otherwise by facing. y is
		// zeroed so the heading stays flat.
		if(rigidbody.velocity.magnitude>0.1f)
		{
			forward=rigidbody.velocity.normalized;
		}
		else
		{
			forward=transform.forward.normalized;
		}
		forward.y=0;
        line.GetTarget(navigationInfo, forward, transform);
	}
	void Navigating()
	{
		center=rigidbody.collider.bounds.center;
        if (CheckTargetCanArrive())
		{
			NavigateToTarget();
		}
		else
		{
			AvoidObstacle();
		}
	}
	
	void EndNavigate()
	{
		isSartNavigate=false;
        navigationInfo.curLineIndex++;
	}
	
	public void NavigateToMidTarget()
	{
		if(IsNeedMoveToProp(false))
		{
			return;
		}
		motor.movementDirection=towardsMidTarget.normalized;
		motor.facingDirection=towardsMidTarget.normalized;
		
		// Once within 0.2 units of the middle point, the detour is over and the main target is
		// used again.
		float magenitude=towardsMidTarget.magnitude;
		if (Mathf.Abs(magenitude)<0.2f)
		{
			navigationInfo.useMidTarget=false;
		}
	}
	
	public void NavigateToTarget()
	{
		if(IsNeedMoveToProp(true))
		{
			return;
		}
		motor.movementDirection=toWardsTarget.normalized;
		motor.facingDirection=toWardsTarget.normalized;
        Line line = Navigation.lines[navigationInfo.curLineIndex];
		Vector3 lineDir=line.direction;
		// This is the horizontal perpendicular of the line, and the dot product below is the
		// distance to the line center along it. With line direction (1,0,0) the perpendicular is
		// (0,0,1), so a center 3 units away in z gives 3 < 5 and the line ends.
		Vector3 perpendicularDir=new Vector3(-lineDir.z,0,lineDir.x).normalized;
		Vector3 toCenterDir=line.centerPosition-center;
		toCenterDir.y=0;
		
		if(Mathf.Abs(Vector3.Dot(perpendicularDir,toCenterDir))<5)
		{
            EndNavigate();
		}
		// Heading straight for the target clears any middle-point detour.
		navigationInfo.useMidTarget=false;
	}
	
	bool IsNeedMoveToProp(bool isTarget)
	{
		Vector3 propPosition=Vector3.zero;		
		// Asks the prop manager for a good pickup within 30 units in the racer's line region,
		// relative to the current heading. When one is found, the normal steering is skipped.
		bool isGet=animal.worldController.propManager.GetGoodPropPosition(animal,animal.GetInLineRegionNo(),30f, isTarget?toWardsTarget:towardsMidTarget, ref propPosition);
		if(isGet)
		{
            navigationInfo.propPosition = propPosition;
            // The pickup is lowered to the racer's height so the resulting direction is
            // horizontal.
            navigationInfo.propPosition.y = center.y;
            Vector3 propDir = navigationInfo.propPosition-center;
            propDir.Normalize();
			motor.movementDirection=propDir;
			motor.facingDirection=propDir;
		}
		return isGet;
	}
	
	void AvoidObstacle()
	{
		// With NOTAVOID neither branch runs, so the racer keeps its last motor directions and goes
		// at the obstacle.
		descison.MakeDecision(animal, or );
		
		switch (descison.avoidType)
		{
		case AvoidType.JUMPOVER:
			JumpOverObstacle();
			break;
		case AvoidType.MOVEROUND:
			MoveRoundObstacle();
			break;
		}
	}
	
	public void MoveRoundObstacle()
	{
		SelectMidleTarget();
		NavigateToMidTarget();
	}
	
	public void JumpOverObstacle()
	{
		switch(descison.jumpOverState)
		{
		case JumpOverState.START:
			JumpOverStart();
			break;
		case JumpOverState.EXECUTE:
			JumpOverExcute();
			break;
		case JumpOverState.END:
			JumpOverEnd();
			break;
		}
	}
	
	void SetJumpCheckRay()
	{
		Vector3 center =this.center;
		// The probe is lowered 0.3 below the center, so it checks nearer the racer's lower body
		// for something to jump.
		center.y-=0.3f;
		jumpCheckRay.origin=center;
		jumpCheckRay.direction=transform.forward;
	}
	
	bool HitObastacle(bool isHit, RaycastHit hit)
	{
		// Only non-ground colliders that carry an ObstacleMonitor count as obstacles.
		return isHit&&!MTerrain.IsGround(hit.collider.name)&&HasObstacleMonitor(hit.collider);
	}
	void JumpOverStart()
	{
		SetJumpCheckRay();
		
		// The look-ahead grows with speed, clamped to 0..20. A walking speed of 25 gives 10 units,
		// and 60 gives 24, clamped to 20.
		float jumpAheadDis=Mathf.Clamp(4*motor.walkingSpeed/10f,0,20);
		bool isHit=Physics.Raycast(jumpCheckRay, out hit, jumpAheadDis);		
		if(HitObastacle(isHit,hit))
		{
			descison.jumpOverState=JumpOverState.EXECUTE;
			jumpOverObstacleName=hit.collider.name;
		}
		
		descison.jumpForceTimes=0;
		// Until an obstacle is close enough to trigger EXECUTE, the racer keeps heading for the
		// target.
		NavigateToTarget();
		
		if(rigidbody.name=="GOAT")
		{
			Debug.Log("jump over start");
		}
	}
	void JumpOverExcute()
	{
		// The jump force is applied once only. After that, the frames wait for the landing or
		// falling checks to end the jump.
		if(descison.jumpForceTimes<1)
		{
			motor.AddJumpForce();
			descison.jumpForceTimes++;
			
			// If the body is already moving downward, the motor clears the y axis so the jump
			// starts from zero vertical speed.
			SetVelocityYPositive();
		}
		else if(IsFallDownGound()||(IsOnAirMinVelocity()&&IsFall()))
		{
			descison.jumpOverState=JumpOverState.END;
		}
	}
	void SetVelocityYPositive()
	{
		if (rigidbody.velocity.y<0)
		{
			motor.SetVelocityZeroOnAxis(false,true,false);
		}
	}
	
	void JumpOverEnd()
	{
		if(rigidbody.name=="GOAT")
		{
			Debug.Log ("end...");
		}
		if(CheckJumpSuccess())
		{
			NavigateToTarget();
		}
		else
		{
			// The same obstacle is still within 3 units ahead, so the jump restarts from START and
			// runs again once the obstacle is within the look-ahead.
			JumpOverStart();
		}
	}
	
	bool CheckJumpSuccess()
	{
		SetJumpCheckRay();
		bool isHit=Physics.Raycast(jumpCheckRay, out hit, 3);
		if(HitObastacle(isHit,hit))
		{
			if(jumpOverObstacleName==hit.collider.name)
			{
				return false;
			}
		}
		return true;
	}
	
	void SelectMidleTarget()
	{
        navigationInfo.ResetUsePosState();
        navigationInfo.useMidTarget=true;
        // GetBestPot writes the detour point for getting from center toward the target into
        // midTargetPosition. That point is then flattened to the racer's height.
        or.GetBestPot(center, navigationInfo.targetPosition, ref navigationInfo.midTargetPosition);
        navigationInfo.midTargetPosition.y = center.y;
		towardsMidTarget=navigationInfo.midTargetPosition-center;
	}
	
	bool HasObstacleMonitor(Collider collider)
	{
		return collider.gameObject.GetComponent<ObstacleMonitor>()!=null;
	}
	
	void SetTargetRay()
	{
        // The index is wrapped here as well, because EndNavigate increments it without bound.
        navigationInfo.curLineIndex=navigationInfo.curLineIndex%Navigation.lineCount;
		Line line=Navigation.lines[navigationInfo.curLineIndex];
		
		// Line.CheckTargetValidate receives navigationInfo and transform before the target is
		// flattened and used.
		line.CheckTargetValidate(navigationInfo, transform);
		
		navigationInfo.targetPosition.y=center.y;
        toWardsTarget = navigationInfo.targetPosition - center;
		targetRay.origin=center;
		targetRay.direction=toWardsTarget.normalized;
	}
	bool CheckTargetCanArrive()
	{
		SetTargetRay();
        // A null result means no obstacle region lies between center and the target, and the racer
        // can head straight there.
        or = Navigation.GetNeastIntersectObstacleRegion(center, navigationInfo.targetPosition, navigationInfo);
        return or == null;
	}
	void SetMidleTargetRay()
	{
        navigationInfo.midTargetPosition.y = center.y;
        towardsMidTarget = navigationInfo.midTargetPosition - center;
		midleTargetRay.origin=center;
		midleTargetRay.direction=towardsMidTarget.normalized;
	}
	bool CheckMideTargetCanArrive()
	{
		SetMidleTargetRay();
		// The ray is limited to the exact distance to the middle point, so obstacles beyond that
		// point are ignored.
		bool isHit=Physics.Raycast(midleTargetRay, out hit, towardsMidTarget.magnitude);
		if(HitObastacle(isHit,hit))
		{
			return false;
		}
		return true;
	}
	
	void OnDrawGizmos()
	{
        // Gizmos can draw before Start has created navigationInfo, hence the null check.
        if (navigationInfo != null)
        {
            Gizmos.DrawSphere(navigationInfo.midTargetPosition, 1f);
        }
	}
	
	void ShowDebug()
	{
		if(WorldController.playerSetting.debugTest)
		{
			// These setters also wrap the line index and validate the target, so debug mode
			// updates that state every frame.
			SetTargetRay();
			Debug.DrawRay(targetRay.origin,targetRay.direction*toWardsTarget.magnitude,Color.red);
			SetMidleTargetRay();
			Debug.DrawRay(midleTargetRay.origin,midleTargetRay.direction*towardsMidTarget.magnitude,Color.white);
			SetJumpCheckRay();
			Debug.DrawRay(jumpCheckRay.origin,jumpCheckRay.direction*3,Color.gray);
		}
	}
	
}
