/*
 * Reports the bull crossing over the wall. Start builds two planes from topBox, one using the
 * wall's forward as normal and one using its backward. Each plane passes through a point half of
 * topBox's z size from the box center, and Start also stores the bull controller. Each frame,
 * CheckOverWall remembers which side the bull was on while outside the box. When the bull leaves
 * the box, it reports a crossing if the bull came out on the opposite side from where it went in.
 */
using UnityEngine;

public class Wall : MonoBehaviour {
    public BoxCollider topBox;
    Vector3 bPlaneNormal;
    Vector3 fPlaneNormal;
    
    float bPlaneD;
    float fPlaneD;
    Vector3 bPlaneCenter;
    Vector3 fPlaneCenter;

    public GameObject testGO;

    public BullPlayerController bpc; 

    bool startCheck = true;
	// Use this for initialization
	void Start () {
	
        fPlaneNormal = transform.forward;
        fPlaneCenter = (topBox.center + topBox.size.z * 0.5f * topBox.transform.forward);
        fPlaneCenter = topBox.transform.TransformPoint(fPlaneCenter);
        fPlaneD = -Vector3.Dot(fPlaneNormal, fPlaneCenter);
    
        bPlaneNormal = -transform.forward;
        bPlaneCenter = (topBox.center + topBox.size.z * 0.5f * -topBox.transform.forward);
        bPlaneCenter = topBox.transform.TransformPoint(bPlaneCenter);
        bPlaneD = -Vector3.Dot(bPlaneNormal, bPlaneCenter);

        bpc = SimulatorWorldController.instance.BPC;
	} 


	// Update is called once per frame
	void Update () {
        if (bpc != null)
        {
            CheckOverWall(bpc.ActualCenter);
        }
	}


    bool isFrontFPlane;
    bool isFrontBPlane;
    bool lastInBounds;
    void CheckOverWall(Vector3 pot) {
        if (!startCheck) return;
        bool curInBounds = M3DUtil.IsInBoxColliderBounds(topBox, pot);
        if (!curInBounds)
        {
            if (lastInBounds)
            {
                // Example with forward (0,0,1) and plane points at z 0.5 and -0.5: a bull entering
                // from z 1 sets isFrontFPlane, and leaving at z -1 makes isbPlane true, so
                // OverWall runs. Leaving back out at z 1 matches neither pair, so nothing is
                // reported.
                bool isfPlane = (Vector3.Dot(pot, fPlaneNormal) + fPlaneD) > 0;
                bool isbPlane = (Vector3.Dot(pot, bPlaneNormal) + bPlaneD) > 0;                
                if ((isFrontFPlane && isbPlane) || (isFrontBPlane && isfPlane))
                {
                    OverWall();
                }
            }
            else
            {
                // These flags update only while outside the box, so they hold the side the bull
                // was on just before it entered.
                isFrontFPlane = (Vector3.Dot(pot, fPlaneNormal) + fPlaneD) > 0;
                isFrontBPlane = (Vector3.Dot(pot, bPlaneNormal) + bPlaneD) > 0;
            }
        }
          
        lastInBounds = curInBounds;
    }

    void OverWall()
    {
        // Crossings made while the bull is ragdolled are not reported.
        if (!bpc.isRagdoll)
        {
            SimulatorWorldController.instance.IHM.OnInteract(name, InteractAction.OVERTHEWALL);
        }      
    }
	
}
