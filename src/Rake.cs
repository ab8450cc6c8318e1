/*
 * Rake trap: StartAnimation plays the rakeup clip once and adds an event at 0.5 s (once per clip) that calls
 * OnAnimationEnd. OnAnimationEnd faints the animal unless it was unbeatable when the rake was
 * triggered, removes the trap's obstacle region from navigation and destroys the parent object.
 */
using UnityEngine;

public class Rake : MonoBehaviour {
	
	private Animal animal;
	
	private AnimationState rakeUP;
	
	private bool vailidate = true;
	
	private bool effect = true;
	
	// The clip is shared by every rake, so its event is added once.
	private static AnimationClip eventClip;
	
	void Start () {
	
	}
	
	void Update () {
	}
	
	public void StartAnimation(Animal animal)
	{
		// Further triggers are ignored until the animation ends.
		if(!vailidate)
			return;
		
		this.animal = animal;
		rakeUP = animation["rakeup"];
		rakeUP.wrapMode = WrapMode.Once;
		rakeUP.time = 0;
		animation.Play("rakeup");
		
		if(animal.IsUnbeatable())
			effect = false;
		
		AddEvent();
		vailidate = false;
		
	}
	
	public void OnAnimationEnd()
	{
		vailidate = true;
		transform.localRotation = Quaternion.identity;
		
		if(effect)
			animal.OnFaint(transform.position);
		
		ObstacleMonitor obs = transform.parent.gameObject.GetComponent<ObstacleMonitor>();
		
		Debug.Log("remove ...0m=" + (obs == null));
		
		if(obs != null)
			Navigation.RemoveObstacleRegion(obs.GetObstacleRegion());
		
		Object.DestroyImmediate(transform.parent.gameObject);
		
	}
	
	public void AddEvent()
	{
		if(rakeUP.clip == eventClip)
			return;
		eventClip = rakeUP.clip;
        AnimationEvent ae = new AnimationEvent();
        ae.functionName = "OnAnimationEnd";
        ae.time = 0.5f;
        rakeUP.clip.AddEvent(ae);
	}
}
