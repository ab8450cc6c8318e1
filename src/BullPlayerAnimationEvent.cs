/*
 * Forwards animation event callbacks to the stored BullPlayerController; SetBullPlayerController
 * must run before any event fires, since each handler calls it.
 */
using UnityEngine;

public class BullPlayerAnimationEvent : MonoBehaviour {
	#region Private Attribution
	private BullPlayerController bPC;
	#endregion
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	#region Public Functions
	public void SetBullPlayerController(BullPlayerController bPC){
		this.bPC = bPC;
	}

	
	#endregion
	#region  Attack Event
	public void AttackEvent_Start(){
		bPC.OnAttackStart ();
	}
	
	public void AttackEvent_Over(){
		bPC.OnAttackOver ();
		
	}
	#endregion
	#region jumo env
	public void JumpEvent_Over(){
		bPC.OnJump_OnGround_Over ();
	}
	#endregion
	
}
