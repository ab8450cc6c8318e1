/*
 * Steers an AIMotor along a list of points by setting its movement and facing directions toward
 * the next point each frame. StartMove sets the route, speed and mode, and a point counts as
 * reached within checkNextPointRadius on the horizontal plane. Patrol routes loop or ping-pong
 * without end, while other routes finish through EndMove, which fires onArriveTargetPot. PauseMove
 * and ResumeMove hold and restart movement without clearing the route.
 */
using UnityEngine;
using System.Collections.Generic;
public class PeopleMoveController : MonoBehaviour {

    public delegate void OnArriveTargetPot();

    public float checkNextPointRadius = 0.5f;
    public AIMotor motor;
    private List<Vector3> route;
    private Transform character;
    private bool isStop;
    public OnArriveTargetPot onArriveTargetPot;
    private bool isPatrol = true;
    private bool moveToTarget;

    void Awake() {
        character = motor.transform;
    }

	void Start () {
	
	}

    private bool isPingPong;
    private bool over;
    private int nextPoint;
    private int direction = 1;

	/// <summary>
	/// Route steering runs until over is set; isStop then zeroes the motor directions, so a paused
	/// mover keeps stepping through points it already sits on but does not move.
	/// </summary>
	void Update () {
        if (!over)
        {
            if (moveToTarget)
            {
                UpdateMove_ByTarget();
            }
            else
            {
                UpdateMove_ByRoute();
            }
        }

        if (isStop)
        {
            Stop();
        }
	}

    /// <summary>
    /// Starts from the point GetClosestPoint picks rather than index 0; GetClosestPoint reads
    /// isPingPong, so it is assigned first.
    /// </summary>
    public void StartMove(List<Vector3> route, bool isPingPong, bool isPatrol, MoveType moveType)
    {
        over = false;
        isStop = false;
        moveToTarget = false;

        this.route = route;
        this.isPingPong = isPingPong;
        this.isPatrol = isPatrol;
        direction = 1;
       
        SetMotorSpeed(moveType);
        nextPoint = GetClosestPoint(this.route, character.transform.position);
    }

    public void StartMoveToTarget(MoveType moveType)
    {
        over = false;
        isStop = false;
        moveToTarget = true;

        SetMotorSpeed(moveType);
    }

    private void SetMotorSpeed(MoveType moveType) {
        switch (moveType)
        {
            case MoveType.SLOW_WALK:
                motor.SetSlowWalking();
                break;
            case MoveType.WALK:
                motor.SetWalking();
                break;
            case MoveType.RUN:
                motor.SetRunning();
                break;
        }
    }

    /// <summary>
    /// onArriveTargetPot is invoked without a null check, so it must be set before a non-patrol
    /// route can end.
    /// </summary>
    public void EndMove()
    {
        over = true;
        isStop = true;
        onArriveTargetPot();
    }
    /// <summary>
    /// Keeps the route and index, so ResumeMove can continue from the nearest point.
    /// </summary>
    public void PauseMove()
    {
        isStop = true;
        motor.SetStatic();
    }

    public void ResumeMove()
    {
        isStop = false;

        if (route != null)
        {
            nextPoint = GetClosestPoint(route, character.transform.position);
        }
        
    }
    private void Stop()
    {
        motor.facingDirection = Vector3.zero;
        motor.movementDirection = Vector3.zero;
    }

    private void UpdateMove_ByTarget()
    { 
    }

    /// <summary>
    /// Height differences are ignored. On reaching a point the index moves by direction; past the
    /// end, patrol routes turn back to Count - 2 when ping-pong or wrap to 0, and other routes end.
    /// Example with 4 ping-pong points: 0, 1, 2, 3, 2, 1, 0, then index -1 resets to 1 going
    /// forward. The direction still aims at the reached point for this frame.
    /// </summary>
    private void UpdateMove_ByRoute() {
        if (route == null || route.Count == 0)
        {
            return ;
        }

         Vector3 dir = route[nextPoint] - character.position;
         dir.y = 0;

         if (dir.sqrMagnitude < checkNextPointRadius * checkNextPointRadius)
         {
             nextPoint += direction;
             if (nextPoint < 0)
             {
                 nextPoint = 1;
                 direction = 1;
             }

             if (nextPoint >= route.Count)
             {
                 if (isPatrol)
                 {
                     if (isPingPong)
                     {
                         direction = -1;
                         nextPoint = route.Count - 2;
                     }
                     else
                     {
                         nextPoint = 0;
                     }
                 }
                 else
                 {
                     EndMove();
                 }
             }
         }

        // Directions longer than 1 are normalized, so within 1 unit of the point the direction
        // shrinks with the distance.
        if (dir.sqrMagnitude > 1.0f)
        {
            dir.Normalize();
        }

        motor.movementDirection = dir;
        motor.facingDirection = dir;
        if (isStop)
        {
            Stop();
        }
    }

    /// <summary>
    /// Returns 0 for an empty route. Finds the nearest point by squared distance, then moves on to
    /// the next point when pos is already past it: if the angle between next - closest and closest
    /// - pos exceeds 120 degrees. Example: closest (0,0,0), next (10,0,0), pos (1,0,0) gives 180
    /// degrees, so next is chosen. On a ping-pong route the last point is not checked, since it has
    /// no forward neighbour.
    /// </summary>
    public int GetClosestPoint(List<Vector3> route, Vector3 pos) {

        if (route.Count == 0)
        {
            return 0;
        }

        float minDis = float.PositiveInfinity;
        int closestPointIndex = 0;

        for (int i = 0; i < route.Count; i++) {
            float curDistance = (route[i] - pos).sqrMagnitude;
            if (curDistance < minDis)
            {
                minDis = curDistance;
                closestPointIndex = i;
            }
        }

        if (!isPingPong || closestPointIndex < route.Count - 1)
        {
            int nextPointIndex = (closestPointIndex + 1) % route.Count;
            float rad = Vector3.Angle((route[nextPointIndex] - route[closestPointIndex]), (route[closestPointIndex] - pos));
            if (rad > 120.0f)
            {
                closestPointIndex = nextPointIndex;
            }
        }
       
        return closestPointIndex; 
    }
}
