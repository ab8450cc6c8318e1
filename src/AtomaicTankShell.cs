/*
 * Pooled atomic-tank projectile. Shot activates the shell, stores the owning controller and fixes
 * a direction. FixedUpdate holds that velocity. Any collision runs the inherited Explosion, whose
 * override here deactivates the shell, clears its exploded flag and returns it to the owner's
 * shells list.
 */
using UnityEngine;

public class AtomaicTankShell : BombController
{
	float vy = 0.01f;

	Vector3 vf;

	AtomicTankController aTC;

	// Use this for initialization
	 void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	void FixedUpdate()
	{
		// VelocityChange of the difference sets velocity to exactly vf*20 whatever the mass;
		// facing (0,0,1) gives (0,0.2,20).
		Vector3 v = vf * 20 - rigidbody.velocity;
		rigidbody.AddForce(v, ForceMode.VelocityChange);
	}

	public void Shot(AtomicTankController aTC)
	{
		gameObject.SetActiveRecursively(true);
		this.aTC = aTC;
		vf = transform.forward;
		vf.y = vy;
		rigidbody.freezeRotation = true;
	}

	void OnCollisionEnter(Collision col)
	{
		Effect();
	}

	void OnCollisionStay(Collision col)
	{

		Effect();
	}

	void Effect()
	{
		Explosion();
	}

	public override void _Explosion()
	{
		gameObject.SetActiveRecursively(false);
		IReset ();
		aTC.shells.Add (this);
	}

}
