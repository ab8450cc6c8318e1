/*
 * Logs this object's name and the assigned NGUI widget's final alpha every frame; uiwidget must be
 * assigned in the inspector.
 */
using UnityEngine;

public class DebugWidget : MonoBehaviour {
    public UIWidget uiwidget;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        Debug.Log("name=" + this.name + " color alpha=" + uiwidget.finalAlpha);
	}
}
