/*
 * Touch button that calls PlayerController.OnSpeedUp when a touch starts on it. The player is
 * found by the "Player" tag in Init.
 */
using UnityEngine;

public class SpeedUpHandler : BtnHandler {

		PlayerController playerController;

		void Start () {
				Init ();
		}
		
		void Update () {
		}

		public override void Init(){
				playerController = (PlayerController)GameObject.FindWithTag ("Player").gameObject.GetComponent ("PlayerController");
				base.Init ();
		}
		
		public override bool OnTouchDown(){
				return base.OnTouchDown ();
		}
		
		public override bool OnTouchDownStart(){
				playerController.OnSpeedUp ();
				return base.OnTouchDownStart();
		}
		
		public override bool OnTouchDownUp(){
				return base.OnTouchDownUp ();
		}

}
