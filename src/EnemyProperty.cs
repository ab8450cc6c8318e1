/*
 * Holds per-enemy editor settings: level, patrol flag, id, and a refresh time that defaults to 30.
 */
using UnityEngine;

public class EnemyProperty : MonoBehaviour {
    public int lv;
    public bool isPatrol;
    public int id;
    public float refreshTime = 30; 

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


}// End of class
