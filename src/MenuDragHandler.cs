/*
 * Relays NGUI press and drag events on the bull selection area to MenuPanelManager, which moves
 * and settles the bull carousel.
 */
using UnityEngine;

public class MenuDragHandler : MonoBehaviour {

	public MenuPanelManager menuPanelMgr;

	private VelocityTracker vT = new VelocityTracker();
	float maxFlingDelay = 0.15f;
	
	void Start () {
	}

	void Update () {
	}
	
	public void OnPress(bool state){
		if(state){
			vT.Start(Time.time);
			
			OnTouchDown();
		}else{
			// A release less than maxFlingDelay seconds after the tracker's last recorded time
			// counts as a fling, using velocities from the tracked drag deltas.
			if(Time.time - vT.lastTime < maxFlingDelay){
				OnFling(vT.GetVelocityX(), vT.GetVelocityY());	
			}
			
			OnTouchUp();
		}
	}
	
	public void OnDrag(Vector2 delta){
		vT.Update(delta, Time.time);
		
		_OnDrag(delta);
	}
	
	void OnFling(float velocityX, float velocityY){
	}
	
	void OnTouchDown(){
		menuPanelMgr.OnBullSelectPanel_TouchDown();
	}
	
	void OnTouchUp(){
		menuPanelMgr.OnBullSelectPanel_TouchUp();
	}
	
	void _OnDrag(Vector2 delta){
		menuPanelMgr.OnBullSelectPanel_Drag(delta);
	}
}
