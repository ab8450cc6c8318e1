/*
 * Plays the assigned Animation once when the object starts; Update does nothing.
 */
using UnityEngine;

public class LoadingLogo : MonoBehaviour
{
	public Animation pAnimation;
	// Use this for initialization
	void Start ()
	{
		Debug.Log (" start ... loging logo");
		pAnimation.Play();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
