/*
 * Sets the walk animation clip to loop, once at start.
 */
using UnityEngine;

public class AnimationSetting : MonoBehaviour {

	// Use this for initialization
	void Start () {
        animation["walk"].wrapMode = WrapMode.Loop;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
