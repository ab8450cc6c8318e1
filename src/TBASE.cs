using UnityEngine;

public class TBASE: MonoBehaviour {
	
	int id;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public virtual void DebugId()
	{
		Debug.Log (" name="+name+" id="+id);
	}

}
