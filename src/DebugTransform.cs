/*
 * Logs this object's name, world position, rotation, local scale and lossy scale every frame, with
 * both scales to four decimals.
 */
using UnityEngine;

public class DebugTransform : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        Debug.Log(" name=" + this.name + " : P=" + this.transform.position +
            " S=" + this.transform.localScale.ToString("f4") + " R=" + this.transform.rotation +
            " r s=" + this.transform.lossyScale.ToString("f4"));
    }
}
