/*
 * Turns press and drag events on a panel into calls on the target's BullPlayerController: drags
 * store the latest delta and feed a VelocityTracker, and presses forward a touch-down. Releases
 * may forward a fling, then notify GameInstance.
 */
using UnityEngine;

public class DragPanelHandler : MonoBehaviour {
	public GameObject target;
	

	private BullPlayerController bullPC;
    VelocityTracker vT=new VelocityTracker();
    private float maxFlingDelay = 0.15f;


	
	// Use this for initialization
	void Start () {
		bullPC = target.GetComponent<BullPlayerController>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnPress(bool state)
    {
        // Cleared on press and on release, so the drag flag stays true only between an OnDrag and
        // the next press event.
        bullPC.isOnDrageScreen = false;
        if (state)
        {
            vT.Start(Time.time);
            OnTouchDown();
        }
        else
        {
            
            // Release at 2.10 with the tracker's lastTime at 2.00 flings; at 2.20 it does not.
            if (Time.time - vT.lastTime < maxFlingDelay)
            {
               
                OnFling(vT.GetVelocityX(), vT.GetVelocityY());
            }
            GameInstance.Instance().OnDrageScreen();
            
        }

    }

    public void OnDrag(Vector2 delta)
    {
        bullPC.isOnDrageScreen = true;
        bullPC.dragDelta = delta;
        vT.Update(delta, Time.time); 
    }
    private void OnFling(float velocityX, float velocityY)
    {
        bullPC.OnFling(velocityX, velocityY);
    }

    private void OnTouchDown()
    {
        bullPC.OnTouchDown();
    }
}
