/*
 * Switches a character between animation-driven movement and a physics ragdoll. Awake collects
 * every Rigidbody and Collider under this object, caches the parent's own body and collider, and
 * starts in animation mode. Opening stops animation and hands motion to the child bodies while
 * freezing the parent. Closing reverses that, cross-fades to an animation through
 * RagdollSmothToAnimation and moves the parent under the fallen body so the character resumes
 * where it landed. ComputerTransform relies on its step order to keep the fallen pose in place
 * while the parent moves.
 */
using UnityEngine;

public class RagdollController : MonoBehaviour {
    private bool isDie;
    private Rigidbody[] rigidbodys;
    private Collider[] colliders;
    private Rigidbody parentRigibody;
    private Collider parentCollider;

    public Transform parentTf;
    public Transform rootTf;

    public RagdollSmothToAnimation RagdollSTA
    {
        get { return ragdollSTA; }
    }

    public bool IsSmoothRagdollToAnimationOver
    {
        get { return ragdollSTA.IsSmoothFromRagollOver; }
    }
    

    private RagdollSmothToAnimation ragdollSTA;

    public Transform[] toeTfs;

    public Transform[] dirTfs;


    private Vector3 oldRootPos;
    private float parentRotateY;




    private Vector3 rootOldPos;
    private Quaternion rootOldRotation;
    private bool isRagdoll;

    public bool IsRagdoll
    {
        get { return isRagdoll; }
    }

    public bool IsMiddleCenter;

    public void OnRagdoll()
    {
        // Making the parent body kinematic stops physics from moving it, and turning its collider
        // into a trigger stops it colliding, while the limbs become simulated.
        parentRigibody.isKinematic = true;
        parentCollider.isTrigger = true;
        SetRigidbodyKinematic(false);
        
        isRagdoll = true;


    }

    public void CloseRagdoll()
    {
        parentRigibody.isKinematic = false;
        parentCollider.isTrigger = false;
        SetRigidbodyKinematic(true);
        isRagdoll = false;
    }

    void Awake()
    {
        // GetComponentsInChildren also returns components on this GameObject itself; the arrays
        // are fixed here, so bodies added later are never toggled.
        rigidbodys = GetComponentsInChildren<Rigidbody>();
        colliders = GetComponentsInChildren<Collider>();

        parentRigibody = parentTf.rigidbody;
        parentCollider = parentTf.gameObject.collider;

        ragdollSTA = gameObject.GetComponent<RagdollSmothToAnimation>();

        // Starting closed makes each non-ignored child kinematic with a trigger collider and
        // leaves the parent physical, whatever the prefab's settings were.
        CloseRagdoll();
    }




    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {


    }
    void FixedUpdate()
    {
    }

    public void OnDie()
    {

        animation.Stop();

        OnRagdoll();
        RecordOldInf();
        // VelocityChange ignores mass: the root bone gets 10 units/s forward plus 10 up in world
        // axes, about 14.1 units/s diagonally.
        rootTf.transform.rigidbody.AddForce(Vector3.forward * 10f + Vector3.up * 10f, ForceMode.VelocityChange);

        Debug.Log("on die....");
        
    }

    private void RecordOldInf()
    {
        oldRootPos = rootTf.position;
    }

    public void OnRevive()
    {
        CloseRagdoll();

        ragdollSTA.CrossFadeAnim("walk", 2f);
        ComputerTransform();



    }

    public void OpenRagdoll()
    {
        animation.Stop();
        OnRagdoll();
        RecordOldInf();
    }


    /// <summary>
    /// Same sequence as OnRevive but with a caller-chosen animation and fade time; OpenRagdoll
    /// above is its counterpart, opening without OnDie's launch.
    /// </summary>
    public void CloseRagdoll(string toAnimationName, float fadeTime)
    {
        CloseRagdoll();
        ragdollSTA.CrossFadeAnim(toAnimationName, fadeTime);
        ComputerTransform();
    }

    public void AddFroceOnRagdoll(Vector3 dir, ForceMode mode)
    {
        rootTf.transform.rigidbody.AddForce(dir, mode);
    }



    /// <summary>
    /// 计算位置
    /// </summary>
    private void ComputerPosition()
    {
        // Captured before parentTf moves, so Apply can put the root bone back where physics left
        // it.
        rootOldPos = rootTf.position;
        Vector3 distance = rootTf.transform.position - oldRootPos;
        Vector3 finalPot = parentTf.localPosition + distance;
        finalPot.y += -0.64f;//Define the offset in the animation of this ragdoll, these data will changed when the animation is changed
        Vector3 pos = Vector3.zero;
        // Averages the toe positions: toes at (0,0,0) and (2,0,2) put the parent at (1,0,1).
        // toeTfs must not be empty, since dividing by a zero length gives NaN coordinates.
        for (int i = 0; i < toeTfs.Length; i++)//计算出平均的脚掌的位置
        {
            pos += toeTfs[i].position;
        }
        pos /= toeTfs.Length;
        if (IsMiddleCenter)
        {
            // Lifts the parent by half its collider's world height, e.g. 1 unit for a collider 2
            // units tall.
            pos.y += parentTf.collider.bounds.size.y * 0.5f;//中间物体
        }
        parentTf.position = pos;
    }

    /// <summary>
    /// 计算旋转
    /// </summary>
    private void ComputerRotation()
    {
        rootOldRotation = rootTf.rotation;
        // Removes the vertical part of the forward direction: (1, 1, 0) becomes (1, 0, 0), so only
        // the heading around Y feeds the angle.
        Vector3 dir = RootForwardDir - Vector3.up * Vector3.Dot(Vector3.up, RootForwardDir);
        parentRotateY = MathUtil.AngleAroundAxis(Vector3.forward, dir, Vector3.up);



    }

    /// <summary>
    /// 计算
    /// </summary>
    public Vector3 RootForwardDir
    {
        get {
            // Needs at least two dirTfs; the direction runs from the first to the second and is
            // recomputed, and stored in the field, on every read.
            return rootForwardDir = dirTfs[1].position - dirTfs[0].position; 
        }
    }

    private Vector3 rootForwardDir;
    /// <summary>
    /// 父物体旋转的角度(围绕y旋转)
    /// </summary>
    public float rootRotateEulerY;
    public float RootRotateEulerY
    {
        get { 
            
            proRootFoward = RootForwardDir - Vector3.up * Vector3.Dot(Vector3.up, RootForwardDir);
            rootRotateEulerY = MathUtil.AngleAroundAxis(Vector3.forward, proRootFoward, Vector3.up);
            return rootRotateEulerY; 
        }
    }
    private Vector3 proRootFoward;


    /// <summary>
    /// 应用设定到各个骨骼上
    /// </summary>
    private void Apply()
    {
        Vector3 rotateEuler = new Vector3(0, parentRotateY, 0);
        // Rotating the parent and then restoring the root's saved world pose keeps the fallen body
        // where it lay while the parent turns to its heading.
        parentTf.rotation = Quaternion.Euler(rotateEuler);
        rootTf.position = rootOldPos;
        rootTf.rotation = rootOldRotation;
        ragdollSTA.UpdateBoneImmeditaly(rootTf);
    }

    private void ComputerTransform()
    {
        ComputerPosition();
        ComputerRotation();
        Apply();
    }

    private void SetRigidbodyKinematic(bool isKinematic)
    {
        for (int i = 0; i < rigidbodys.Length; i++)
        {
            // Bodies and colliders tagged Ingroe_Ragdoll keep their settings in both modes. The
            // same flag drives isTrigger, so kinematic parts also stop colliding physically.
            if (rigidbodys[i].tag != "Ingroe_Ragdoll")
            {
                rigidbodys[i].isKinematic = isKinematic;
            }

        }
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].tag != "Ingroe_Ragdoll")
            {
                colliders[i].isTrigger = isKinematic;
            }
        }



    }

    public void SetVelocityForAllRigidbody(Vector3 velocity)
    {
        // Unlike SetRigidbodyKinematic, this sets every collected body, tagged ones included.
        for (int i = 0; i < rigidbodys.Length; i++)
        {
            rigidbodys[i].velocity = velocity;
        }
    }

    public void OnChangeState()
    {
        // isDie starts false, so the first call dies and the next revives, alternating from then
        // on.
        if (isDie)
        {
            OnRevive();
        }
        else
        {
            OnDie();
        }
        isDie = !isDie;
    }

    private void UpdateTheParentTf()
    {


        if (isRagdoll)
        {
            ComputerPosition();
            ComputerRotation();
            Vector3 rotateEuler = new Vector3(0, parentRotateY, 0);
            parentTf.rotation = Quaternion.Euler(rotateEuler);
            rootTf.position = rootOldPos;
            rootTf.rotation = rootOldRotation;

        }
    }
}
