/*
 * Has empty Start and Update, so it adds no behaviour to its object.
 */
using UnityEngine;

public class GemItem : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
