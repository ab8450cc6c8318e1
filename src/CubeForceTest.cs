/*
 * Compares Rigidbody force modes by pushing four bodies, found by name, with the same vector each
 * physics step and logging D's velocity.
 */
using UnityEngine;

public class CubeForceTest : MonoBehaviour
{
    public Rigidbody A;
    public Rigidbody B;
    public Rigidbody C;
    public Rigidbody D;

    public Rigidbody Body;

    public Vector3 forces = new Vector3(0, 0, 2);
    bool isset = false;
    void Update()
    {
        D.rigidbody.isKinematic = false;
        
    }
	// Use this for initialization
	void Start ()
    {
        // Start overwrites any bodies assigned in the inspector, so objects named A to D must
        // exist in the scene.
        A = GameObject.Find("A").rigidbody;
        B = GameObject.Find("B").rigidbody;
        C = GameObject.Find("C").rigidbody;
        D = GameObject.Find("D").rigidbody;
        
	}

    void FixedUpdate()
    {
        A.AddForce(forces, ForceMode.Force);
        B.AddForce(forces, ForceMode.Acceleration);
        C.AddForce(forces, ForceMode.Impulse);
        if (!isset)
        {
            // VelocityChange adds forces straight to velocity and ignores mass, so D gains 2 on z
            // once; Update keeps D non-kinematic so that it can move.
            D.AddForce(forces, ForceMode.VelocityChange);
            isset = true;
        }
        Debug.Log("ForceMode.VelocityChange=" + D.velocity + "  " + Time.fixedDeltaTime);
    }
}
