/*
 * Moves this object to target's position every frame but pins its height at 0.5, so it trails
 * target along the ground.
 */
using UnityEngine;

public class AnimalShadow : MonoBehaviour {
    public GameObject target;
    private Vector3 position;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        position = target.transform.position;
        position.y = 0.5f;
        gameObject.transform.position = position;
	}
}
