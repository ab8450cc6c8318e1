/*
 * Component whose start, per-frame and trigger handlers all do nothing.
 */
using UnityEngine;

public class PropHandler : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	}
	
	void OnTriggerEnter(Collider other)
	{
		
	}
}
