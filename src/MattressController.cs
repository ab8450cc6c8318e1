/*
 * Records each rigidbody's vertical velocity at the moment it enters the trigger. ComputerForce,
 * which Mattress calls on collision, turns that speed into a bounce force. Entries are dropped on
 * exit, so a force is only available while the body is still inside the trigger.
 */
using UnityEngine;
using System.Collections.Generic;

public class MattressController : MonoBehaviour {
    Dictionary<Rigidbody, float> triggerRigidbodys = new Dictionary<Rigidbody, float>();

    public float maxForce = 200f;
    
	// Use this for initialization
	void Start () {
        triggerRigidbodys.Clear();
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    void OnTriggerEnter(Collider other) {
        if (other.rigidbody == null) return;
        // Three kinds of body are recorded: Player-tagged bodies, bodies whose parent is not
        // tagged Player, and the player part named Root_M. Other parts of a player are skipped.
        // Re-entering overwrites the stored speed.
        if (!triggerRigidbodys.ContainsKey(other.rigidbody)) {
            if (other.tag == "Player") {
                triggerRigidbodys.Add(other.rigidbody, other.rigidbody.velocity.y);
            } else if (M3DUtil.GetObjectParent(other.transform).tag != "Player") {
                triggerRigidbodys.Add(other.rigidbody, other.rigidbody.velocity.y);
            } else if (other.name == "Root_M") {
                triggerRigidbodys.Add(other.rigidbody, other.rigidbody.velocity.y);
            }
        } else {
            triggerRigidbodys[other.rigidbody] = other.rigidbody.velocity.y;
        }
    }

    void OnTriggerStay(Collider other) {

    }

    void OnTriggerExit(Collider other) {
        if (other.rigidbody == null) return;
        triggerRigidbodys.Remove(other.rigidbody);
    }

    public float ComputerForce(Rigidbody target) {
        if (triggerRigidbodys.ContainsKey(target)) {
            float velocity_Y = triggerRigidbodys[target];
            if (velocity_Y < -2f) {
                // Falling at -9 gives power 0.6, which is 120 with maxForce 200; Root_M quadruples
                // it to 480. Any fall faster than -15 is capped at power 1.
                float power = Mathf.Clamp(-velocity_Y / 15f, 0f, 1f);
                if (target.name == "Root_M" && power > 0.1f) {
                    power *= 4f;
                }
                return maxForce * power;
            }
        }
        return 0f;
    }
}
