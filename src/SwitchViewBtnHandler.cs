/*
 * Touch button that calls WorldController.OnSwitchView when a touch starts on it. The controller
 * is found on "World" in Init.
 */
using UnityEngine;

public class SwitchViewBtnHandler : BtnHandler {

		WorldController worldController;

		void Start () {
				Init ();
		}
		
		void Update () {
		}



		public override void Init(){
				worldController = GameObject.Find ("World").gameObject.GetComponent <WorldController>();
				base.Init ();
		}
		
		public override bool OnTouchDown(){
				return base.OnTouchDown ();
		}
		
		public override bool OnTouchDownStart(){
				worldController.OnSwitchView ();
				return base.OnTouchDownStart();
		}
		
		public override bool OnTouchDownUp(){
				return base.OnTouchDownUp ();
		}
}
