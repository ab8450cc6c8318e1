/*
 * Detects baskets. Balls named "_basketball" entering the trigger are tracked and reset to EMPTY.
 * Each frame, any tracked ball within the hoop radius in the hoop's local XZ plane is classified
 * against the hoop plane, and a change from front to back counts as a goal that fires scoring,
 * task, dialog and sound updates.
 */
using UnityEngine;
using System.Collections.Generic;

public class BasketballFrame : MonoBehaviour {

	public Transform hoopTf;
	Vector3 hoopCenter;
	Vector3 hoopNormal;
	float planeD;
	float hoopRaduis;
	List<Basketball> basketballs = new List<Basketball>();
	
	void Init (){
		hoopNormal = hoopTf.up;
		hoopCenter = hoopTf.position;
		hoopRaduis = hoopTf.renderer.bounds.extents.z;
		// With the unit normal from up, Dot(n,p)+planeD is the signed distance of p from the hoop
		// plane; GetState treats zero as front.
		planeD = -Vector3.Dot(hoopNormal,hoopCenter);
	}
	
	void Awake () {
		
	}
	
	// Use this for initialization
	void Start () {
		Init();
	}
	
	// Update is called once per frame
	void Update () {
		CheckGoal();
	}
	
	void OnTriggerEnter(Collider other){
		GameObject ball = other.gameObject;
		if("_basketball" == ball.name){
			Basketball b = ball.GetComponent<Basketball>();
			if(!basketballs.Contains(b)){
				basketballs.Add(b);
			}
			b.Init();
		}
	}
	
	void OnTriggerExit(Collider other){
		if("_basketball" == other.gameObject.name){
			basketballs.Remove(other.gameObject.GetComponent<Basketball>());
		}
	}
	
	void CheckGoal(){
		for(int i=0;i<basketballs.Count;i++){
			Basketball ball = basketballs[i];
			Vector3 pot = ball.transform.position;
			Vector3 posInHoop = hoopTf.InverseTransformPoint(pot);
			
			float r2 = posInHoop.x*posInHoop.x+posInHoop.z*posInHoop.z;
			if(r2<=hoopRaduis*hoopRaduis){
				OnPlaneState state = GetState(pot);
				// A freshly reset EMPTY ball cannot score on its first in-radius frame; it must be
				// seen in front, then behind.
				if(ball.State == OnPlaneState.FROANT && state == OnPlaneState.BACK){
					OnGoal();
				}
				ball.State = state;
			}
		}
	}
	
	OnPlaneState GetState(Vector3 pot){
		if(Vector3.Dot(hoopNormal,pot)+planeD >= 0){
			return OnPlaneState.FROANT;
		}else{
			return OnPlaneState.BACK;
		}
	}
	
	/**进球回调*/
	void OnGoal(){
		Debug.Log("**********  onGoal  ***********");
		SimulatorWorldController.instance.IHM.OnInteract("_basketball",InteractAction.SHOTSUCCESS);
		
		GameInstance.Instance().AchMgr.CheckNewUnlock(6,1);
		
		GameInstance.Instance().TaskMgr.challengeTaskMgr.CheckTaskProgress(9,1);
		// A squared distance over 100 means the player was more than 10 units from the hoop.
		if((SimulatorWorldController.instance.BPC.ActualPot - hoopTf.transform.position).sqrMagnitude >100){
			GameInstance.Instance().TaskMgr.challengeTaskMgr.CheckTaskProgress(10,1);
		}
		
		SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(4);
		
		if(GameInstance.Instance().TaskMgr.lvTaskMgr.CheckLvTaskCompleted(2,1)){
			
			SimulatorWorldController.instance.OnVictory();
		}
		
		SoundManager.Instance().PlaySound2D(14,1f);
		
	}
}
