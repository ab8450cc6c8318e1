/*
 * Destroys its own GameObject in LateUpdate once the attached particle system is no longer alive.
 */
using UnityEngine;

public class AutoDestructParticleSystem : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void LateUpdate()
    {
        if (!particleSystem.IsAlive())
        {
            Destroy(gameObject);
        }
    }
}
