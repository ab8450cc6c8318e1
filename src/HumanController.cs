/*
 * Shared base for people-style interactive characters. It holds the ragdoll controller, the
 * animation component, the speed thresholds the AI reads, the patrol settings and the starting
 * pose. Init records the pose that ResetPotAndRotation later restores, and OnOpenRagdoll and
 * OnCloseRagdoll wrap ragdoll changes around virtual hooks that subclasses override.
 */
using UnityEngine;
using System.Collections.Generic;
public class HumanController : IInteract{

	public PeopleMoveController pMC;
	public Animation pAnimation;

	protected RagdollController rC;
	/// <summary>
	/// Speed thresholds in units per second; PeopleAI compares rigidbody speed against them to
	/// switch between idle, walk and run and to scale animation playback.
	/// </summary>
	public float walk_Speed_Treshold = 0.1f;
	public float run_Speed_Treshold = 5.0f;
	public float run_Speed_Max = 10.0f;

	public float maxEscapeTime = 120;
	public float maxBackTime = 120;

	public PatrolRoute patrolRoute;
	public MoveType patrolType;
	protected List<Vector3> patrolRoute_Points;
	protected List<Vector3> backRoute_Points = new List<Vector3> ();

	protected float ragdollStartTime;

	protected Vector3 initPot;
	protected Quaternion initRotate;

	public Rigidbody JointRgidbody {
		get {
			return rC.rootTf.rigidbody;
		}
	}

	public Rigidbody RagdollRigidbody {
		get {
			return rC.rootTf.rigidbody;
		}
	}
	
	public GameObject InteractGameObject {
		get {
			return rC.rootTf.gameObject;
		}
	}

	public bool IsRagdoll {
		get {
			return rC.IsRagdoll;
		}
	}
	public Vector3 ActualPot {
		get {
			if(IsRagdoll){
				return rC.rootTf.renderer.collider.bounds.center;
			}
		
			return transform.position;
		}
	}
	public Vector3 ActualCenter {
		get{
			if(IsRagdoll){
				return rC.rootTf.renderer.collider.bounds.center;
			}
			
			return collider.bounds.center;
		}
	}

	public bool IsJointByPlayer()
	{
		SpringJoint sJoint = JointRgidbody.GetComponent<SpringJoint>();
		
		if (sJoint == null) {
			return false;
		}
		
		if (sJoint.connectedBody == null) {
			return false;
		}
		
		return true;
	}
	
	public void PlayAnimation(string name, float crossTime)
	{
	
		pAnimation.CrossFade (name, crossTime);
	}
	public void OnOpenRagdoll()
	{
		rC.OpenRagdoll ();
		// The ragdoll timer restarts before the subclass hook runs, so the hook sees a fresh
		// value.
		ragdollStartTime = 0;
		_OnOpenRagdoll ();
	}
	public virtual void _OnOpenRagdoll()
	{
		
	}
	
	public void OnCloseRagdoll()
	{
		_OnCloseRagdoll ();
	}
	
	public virtual void _OnCloseRagdoll()
	{
		
	}

	public void AddBigForceOnRagoll(Vector3 dir)
	{
		rC.AddFroceOnRagdoll (dir * 50, ForceMode.Impulse);
	}
	public void OnBombed(Vector3 dir){
		OnOpenRagdoll ();
		AddBigForceOnRagoll (dir);
	}
	public void SetAnimationSpeed(string name, float speed)
	{
		pAnimation[name].speed = speed;
	}
	public bool IsMoveStop()
	{
		if (IsRagdoll) {
			// A body counts as stopped below 0.25 units per second, measured on the root bone in
			// ragdoll mode and on the main body otherwise.
			return rC.rootTf.rigidbody.velocity.magnitude < 0.25f;
		}
		return rigidbody.velocity.magnitude < 0.25f;
	}

	public bool IsPatrol()
	{
		return patrolRoute != null;
	}



	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}

	public virtual void Init()
	{
		initPot = transform.position;
		initRotate = transform.rotation;
	}

	public void ResetPotAndRotation()
	{
		// Init must have run first; otherwise the pose resets to the default zero position and
		// identity rotation.
		transform.position = initPot;
		transform.rotation = initRotate;
		// Velocity is cleared only on a non-kinematic body.
		if (!rigidbody.isKinematic) {
			rigidbody.velocity = Vector3.zero;
		}
	}
}
