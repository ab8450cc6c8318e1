/*
 * Bounces a colliding body upward using the force its parent MattressController computes from the
 * body's recorded fall speed. For a player with a BullPlayerController, it also scores and reports
 * achievement, task and dialog progress.
 */
using UnityEngine;

public class Mattress : MonoBehaviour {
    MattressController mC;
    
	// Use this for initialization
	void Start () {
        mC = transform.parent.GetComponent<MattressController>();
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    void OnCollisionEnter(Collision collision) {
        float force = mC.ComputerForce(collision.rigidbody);
        // With the default maxForce of 200, any recorded fall faster than 2 gives at least about
        // 26.7. So this threshold of 5 only filters out the zero returned for unrecorded or slow
        // bodies.
        if (force > 5f)
        {
            collision.rigidbody.AddForce(Vector3.up * force, ForceMode.VelocityChange);
            if (collision.gameObject.tag == "Player")
            {
                BullPlayerController bpc = collision.gameObject.GetComponent<BullPlayerController>();
                if (bpc != null)
                {
                    bpc.HandleScore_Mattress(name);
                    GameInstance.Instance().AchMgr.CheckNewUnlock(12, 1);
                    GameInstance.Instance().TaskMgr.challengeTaskMgr.CheckTaskProgress(4, 1);
                    SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(1);
                }
            }
        }
    }
}
