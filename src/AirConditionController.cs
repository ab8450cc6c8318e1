/*
 * Acts as an upward air stream. Rigidbodies entering the trigger are tracked in a list. Each
 * physics step pushes every still-live tracked body upward, with an acceleration that weakens with
 * horizontal distance from the zone's center and with height above its floor. Leaving the trigger
 * stops the push, and a player entering also gets score, dialog and challenge-task progress.
 */
using UnityEngine;
using System.Collections.Generic;

public class AirConditionController : MonoBehaviour{
	List<Rigidbody> impactRigidbodys = new List<Rigidbody>();
	public float maxForce = 10f;
	// Use this for initialization
	void Start () {
		impactRigidbodys.Clear();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void FixedUpdate(){
		// Drops bodies destroyed or deactivated while inside, so AddForce is not called on them.
		impactRigidbodys.RemoveAll(r => r == null || !r.gameObject.active);
		for(int i=0;i<impactRigidbodys.Count;i++){
			impactRigidbodys[i].AddForce(Vector3.up * ComputerForce(impactRigidbodys[i]),ForceMode.Acceleration);
		}
	}
	
	void OnTriggerEnter(Collider other){
		if(other.rigidbody==null) return;
		impactRigidbodys.Add(other.rigidbody);
		
		if(other.tag == "Player"){
			BullPlayerController bPC = other.GetComponent<BullPlayerController>();
			if(bPC!=null){
				bPC.HandleScore_AirCondition(this.name);
				SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(2);
				GameInstance.Instance().TaskMgr.challengeTaskMgr.CheckTaskProgress(17,1);
			}
		}
	}
	
	void OnTriggerStay(Collider other){
	}
	
	void OnTriggerExit(Collider other){
		impactRigidbodys.Remove(other.rigidbody);
	}
	
	/// <summary>
	/// Measures between the bottom-centers of both bounds, and a target below the floor gets 0.
	/// With maxForce 10, zone size 2x4x2 and offset (1,1,0): r=1/8, h=1/4,
	/// force=10*0.875*0.75≈6.56.
	/// </summary>
	float ComputerForce(Rigidbody target){
		Vector3 size = collider.bounds.size;
		Vector3 center = collider.bounds.center;
		center.y = collider.bounds.min.y;
		
		Vector3 targetCenter = target.collider.bounds.center;
		targetCenter.y = target.collider.bounds.min.y;
		
		Vector3 dt = targetCenter - center;
		if(dt.y<0f) return 0f;
		
		float r = Mathf.Clamp01((dt.x*dt.x+dt.z*dt.z)/(size.x*size.x+size.z*size.z));
		float h = Mathf.Clamp01(dt.y/size.y);
		return maxForce*(1f-r)*(1f-h);
		
	}
	
}
