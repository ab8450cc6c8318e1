/*
 * Turns a head bone toward where this object has moved from its starting local position. Each
 * LateUpdate, while IsInfluenceBone is true, OnInfluenceBone turns that offset into a target yaw
 * and roll. It then eases from the bone's previous angles and writes the bone's local rotation;
 * those angles are sampled every frame either way. Collisions on this object go to
 * BPC.HandleCollide, so BPC must be assigned before any collision.
 */
using UnityEngine;

/// <summary>
/// 头部模拟控制器
/// </summary>
public class HeadSimulatorController : MonoBehaviour {
   private BullPlayerController bPC;
    public BullPlayerController BPC
    {
        get { return bPC; }
        set { bPC = value; }
    }

    public Transform influenceBoneTf;



    private Vector3 initLocPot;
    public Vector3 scale = new Vector3(1, 1, 1);
    public Vector3 rotate;
    public Vector3 position;
    private bool isInfluenceBone = true;
    private Vector3 targetAngles = Vector3.zero;
    private Vector3 lastAngles;
    public bool IsInfluenceBone
    {
        get { return isInfluenceBone;}
        set { isInfluenceBone = value; }
    }

	// Use this for initialization
	void Start () {
        initLocPot = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
       
	}

    private void LateUpdate()
    {
        if (isInfluenceBone)
        {
            OnInfluenceBone();
        }
        // Sampled after OnInfluenceBone writes the bone, so next frame's easing starts from the
        // angles actually applied, even while influence is off.
        lastAngles = influenceBoneTf.localRotation.eulerAngles;
    }

    private void Test()
    {
        influenceBoneTf.localRotation = Quaternion.Euler(rotate);
        Vector3 pot = influenceBoneTf.transform.position;
        pot += position;
        influenceBoneTf.transform.position = pot;
        influenceBoneTf.transform.localScale = scale;
    }

    public Vector3 TargetAngles
    {
        get { return targetAngles; }
    }

    public void OnInfluenceBone()
    {
        Vector3 forward = Vector3.forward;
        Vector3 current = transform.localPosition - initLocPot;
        current.z += 0.1f;
        // Roll is measured about the left axis and yaw about the down axis; only yaw goes through
        // ClampAngleInPI and is limited to -60..60 degrees, while roll is left unclamped.
        targetAngles.z = MathUtil.AngleAroundAxis(forward, current, Vector3.left);
        targetAngles.y = MathUtil.AngleAroundAxis(forward, current, Vector3.down);
        targetAngles.y = MathUtil.ClampAngleInPI(targetAngles.y);
        targetAngles.y = Mathf.Clamp(targetAngles.y,-60,60);
        Vector3 rotate= Vector3.zero;
        // The blend factor scales with frame time: at 60 fps it is 10/60, about 0.17, so the bone
        // covers roughly a sixth of the remaining angle per frame. The x rotation is forced to
        // zero.
        rotate.z = Mathf.LerpAngle(lastAngles.z, targetAngles.z, Time.deltaTime * 10);
        rotate.y = Mathf.LerpAngle(lastAngles.y, targetAngles.y, Time.deltaTime * 10);
        
       
        influenceBoneTf.localRotation = Quaternion.Euler(0, rotate.y, rotate.z);
    }



    void OnCollisionEnter(Collision collision)
    {
        bPC.HandleCollide(collision);
    }
}
