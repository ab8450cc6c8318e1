using UnityEngine;

public class TBASE_A: TBASE {

	int tid = 1;
	
	// Use this for initialization
	void Start () {
		TBASE ba = GetComponent<TBASE>();
		ba.DebugId ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void DebugId()
	{
		Debug.Log (" name="+name+" id="+tid);
	}
	

}
