/*
 * Treats something as road ground when its name contains road_ground, using a case-sensitive
 * substring test.
 */
using UnityEngine;

public class MTerrain : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public static bool IsGround(string name)
	{
		if(name.Contains("road_ground"))
		{
			return true;
		}
		return false;
	}
}
