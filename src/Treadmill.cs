/*
 * Throws back whatever lands on it. A Player-tagged body is ragdolled and pushed along the belt's
 * backward direction, with scoring, achievement, task and dialog updates, and level task 6 can end
 * the level with victory. Any other body gets a backward impulse of 50.
 */
using UnityEngine;

public class Treadmill : MonoBehaviour {
   
    
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
       
	}

    void OnCollisionEnter(Collision collision) {
        if (collision.transform.tag == "Player")
        {
            BullPlayerController bpc = collision.transform.GetComponent<BullPlayerController>();
            bpc._OpenRagdoll();
            bpc.AddBigForceOnRagoll(-transform.forward);
            bpc.HandleScore_Treadmill();
            GameInstance.Instance().AchMgr.CheckNewUnlock(17, 1);
            GameInstance.Instance().TaskMgr.challengeTaskMgr.CheckTaskProgress(6, 1);
            SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(0);
            if (GameInstance.Instance().TaskMgr.lvTaskMgr.CheckLvTaskCompleted(6, 1))
            {
                SimulatorWorldController.instance.OnVictory();
            }
        }
        else
        {
            collision.rigidbody.AddForce(-transform.forward * 50f, ForceMode.Impulse);
        }
    }
}
