using UnityEngine;

public class Basketball : MonoBehaviour {

	OnPlaneState state;
	
	public OnPlaneState State {
		get {
			return this.state;
		}
		set {
			state = value;
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Init(){
		state = OnPlaneState.EMPTY;
	}
	
}
