/*
 * Marks a scene point: logs its parent's name on wake, and when selected draws a half-transparent
 * red sphere of radius range.
 */
using UnityEngine;

public class HideNode : MonoBehaviour {

    public float range = 10f;

    private Color red = Color.red;
    
	void Awake () {
        DebuggerUtil.Log(" hide node awake: parent=" + transform.parent.name);
	}
	
	void Start () {
	}

    void Update() {
    }

    void OnDrawGizmosSelected() {
        red.a = 0.5f;
        Gizmos.color = red;
        Gizmos.DrawSphere(transform.position, range);
    }
}
