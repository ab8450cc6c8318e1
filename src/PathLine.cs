using UnityEngine;

public class PathLine : MonoBehaviour {
    public Transform t0;
    public Transform t1;

	// Use this for initialization
	void Awake () {
	
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void GetChildTransform() {
        Transform[] ts = gameObject.GetComponentsInChildren<Transform>();
        t0 = ts[1];
        t1 = ts[2];
    }
}
