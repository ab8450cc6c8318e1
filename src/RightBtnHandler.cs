/*
 * Right-steer button: calls OnRight(1.0f) when a touch starts and on every touch-down event after
 * it. A held touch therefore keeps steering.
 */
using UnityEngine;

public class RightBtnHandler : BtnHandler {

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
				
				playerController.OnRight (1.0f);

				return base.OnTouchDown ();
		}
		public override bool OnTouchDownStart(){
				playerController.OnRight (1.0f);
				return base.OnTouchDownStart();
		}
		
		public override bool OnTouchDownUp(){
				return base.OnTouchDownUp ();
		}
}
