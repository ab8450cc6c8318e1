/*
 * Pulses the button's scale from a TweenValue while animating, and turns off UIButtonScale for
 * that time. Pressing pauses the pulse. Releasing resumes it unless EndAnimation has been called,
 * which restores normal button scaling.
 */
using UnityEngine;

public class AnimationBtn : MonoBehaviour {
		public TweenValue tweenValue;
		public UIButtonScale uiButtonScale;
		bool isAnimation = false;
		Vector3 initScale;
		public float s = 0.2f;
		bool isOverAnimation = true;

		void Awake(){
				initScale = transform.localScale;
		}


		public void StartAnimation(){
				isAnimation = true;
				isOverAnimation = false;
				tweenValue.enabled = true;
				uiButtonScale.enabled = false;
				
		}
		
		public void EndAnimation(){
				isAnimation = false;
				isOverAnimation = true;
				tweenValue.enabled = false;
				uiButtonScale.enabled = true;
		}

		void UpdateAnimation(){
				// Scale is (1 + value * s) times the Awake scale; with s 0.2 and value 1 it is
				// 1.2x, and with value 0 it is the original.
				transform.localScale = (1 + tweenValue.value * s) * initScale ;
		}

		// Update is called once per frame
		void Update () {
				if (isAnimation) {
						UpdateAnimation();
				}
		}

		/// <summary>
		/// Press stops the pulse; release restarts it only while isOverAnimation is false.
		/// </summary>
		void OnPress(bool isPressed){
				if (isPressed == true) {
						isAnimation = false;
						tweenValue.enabled = false;
				} else if(!isOverAnimation){
						isAnimation = true;
						tweenValue.enabled = true;
				}
		}
}
