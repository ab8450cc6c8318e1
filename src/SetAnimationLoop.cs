/*
 * On start, makes the animation clip named walk on this object repeat endlessly.
 */
using UnityEngine;

public class SetAnimationLoop : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		this.animation["walk"].wrapMode = WrapMode.Loop;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
