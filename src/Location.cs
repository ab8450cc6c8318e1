/*
 * Each frame casts a ray down from the collider's centre to decide whether the body stands on
 * ground, and records the hit collider and name. From that result and the vertical velocity it
 * sets isFallDownGround and isOnAirMinVelocity for other components to read. ComputerFriction
 * combines the ground's and the body's dynamic friction according to the ground material's combine
 * mode, then scales the result by mass.
 */
using UnityEngine;

public class Location : MonoBehaviour {

        public bool isOnGround;

	public bool isOnAirMinVelocity;

        public bool isFallDownGround;

        public string groundName;
        public float friction;

        public Collider groundCollider;

        #region Contact Points
        enum CollisionLocation
        {
                UP,
                DOWN,
                LEFT,
                RIGHT,
                FORWARD,
                BACK
        }
        #endregion
        /// <summary>
        /// A vertical speed below this value counts as at rest for isOnAirMinVelocity.
        /// </summary>
        private static float MINTHRESHOLDVELOCITY = 0.01f;
        void Start ()
        {
	
        }
	
        void Update ()
        {
                CheckOnGround ();
                // These checks run after CheckOnGround, so they use this frame's ground result.
                if (isOnGround && IsFall ()) {
                        isFallDownGround = true;
                } else {
                        isFallDownGround = false;
                }

		// True when the body is off the ground with almost no vertical speed, as at the top of a
		// jump arc.
		if (!isOnGround &&  IsMinThreholdVelocity ()) {
			isOnAirMinVelocity = true;
		} else {
			isOnAirMinVelocity = false;
		}
        }

        public bool IsFall ()
        {
                return rigidbody.velocity.y < 0;
        }

	public bool IsRise()
	{
		return rigidbody.velocity.y > 0;
	}

	public bool IsMinThreholdVelocity ()
	{
		return Mathf.Abs(rigidbody.velocity.y) < MINTHRESHOLDVELOCITY;
	}


        void OnCollisionStay (Collision collisioon)
        {

     
        }
	
        private void CheckOnGroundByVelocity ()
        {
                if (Mathf.Abs (rigidbody.velocity.y) < 0.01f) {
                        isOnGround = true;
                }
        }

        private void CheckOnGround ()
        {
                Vector3 startPos = rigidbody.collider.bounds.center;
                Ray ray = new Ray (startPos, Vector3.down);
                // The body's own collider is switched off during the cast so the ray cannot report
                // it, then switched back on straight away.
                rigidbody.collider.enabled = false;
                RaycastHit raycastHit;
                bool isOn = Physics.Raycast (ray, out raycastHit);
                rigidbody.collider.enabled = true;

                if (isOn) {
                        // downCenter is the bottom of the bounds, and the body counts as grounded
                        // if it is less than 0.22 above the hit point. For example, a centre y of
                        // 1.0 and a height of 1.0 put the bottom at 0.5. A hit at 0.35 is 0.15
                        // below, so the body is on the ground. A hit at 0.2 is 0.3 below, so it is
                        // in the air.
                        Vector3 downCenter = startPos + Vector3.down * rigidbody.collider.bounds.size.y * 0.5f;
                        if (downCenter.y - raycastHit.point.y < 0.22f) {
                                isOnGround = true;
                                groundCollider = raycastHit.collider;
                        } else {
                                isOnGround = false;
                                groundCollider = null;
                        }
                        // The name is recorded for any hit, even one too far below to count as
                        // ground.
                        groundName = raycastHit.collider.name;
                } else {
                        isOnGround = false;
                        groundName = string.Empty;
                        groundCollider = null;
                }
        }

        void ComputerFriction ()
        {

                float ret = 0;
	
                if (groundCollider != null) {
			
                        PhysicMaterial groundMaterial = groundCollider.material;
                        float selfPhysicMaterialFriction = collider.material.dynamicFriction;
                        ret = groundMaterial.dynamicFriction;
                        // For example, ground 0.6 and body 0.4 give 0.5 under Average and 0.24
                        // under Multiply. Any mode not listed keeps the ground's value.
                        switch (groundMaterial.frictionCombine) {
                        case PhysicMaterialCombine.Average:
                                ret = (ret + selfPhysicMaterialFriction) * 0.5f;
                                break;
                        case PhysicMaterialCombine.Maximum:
                                ret = Mathf.Max (ret, selfPhysicMaterialFriction);
                                break;
                        case PhysicMaterialCombine.Minimum:
                                ret = Mathf.Min (ret, selfPhysicMaterialFriction);
                                break;
                        case PhysicMaterialCombine.Multiply:
                                ret *= selfPhysicMaterialFriction;
                                break;
                        default:
                                break;
                        }
                }
                // With no ground collider, ret stays 0, so friction is 0 while airborne.
                friction = rigidbody.mass * ret;
        }
}
