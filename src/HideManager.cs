/*
 * Hides the level objects under the hide nodes (HideNode) below this object while the camera is
 * farther from them than the node's range, and shows them again when it comes back within range.
 * A node's hide type is its path: Dynamic/HideNode0 is HideType.DYNAMIC_HIDENODE0.
 */
using UnityEngine;
using System.Collections.Generic;

public class HideManager : MonoBehaviour {

	private List<HideNode> hideNodes = new List<HideNode>();
	private List<List<GameObject>> nodeObjects = new List<List<GameObject>>();
	private List<GameObject> hiddenObjects = new List<GameObject>();

	public void Init() {
		hideNodes.Clear();
		nodeObjects.Clear();
		hiddenObjects.Clear();
		foreach (HideNode node in GetComponentsInChildren<HideNode>()) {
			List<GameObject> objects = new List<GameObject>();
			for (int i = 0; i < node.transform.childCount; i++) {
				objects.Add(node.transform.GetChild(i).gameObject);
			}
			hideNodes.Add(node);
			nodeObjects.Add(objects);
		}
	}

	void Update() {
		for (int i = 0; i < hideNodes.Count; i++) {
			Vector3 viewPot = Camera.main.transform.position;
			foreach (GameObject go in nodeObjects[i]) {
				bool inRange = Vector3.Distance(viewPot, go.transform.position) <= hideNodes[i].range;
				if (!inRange && go.active && !hiddenObjects.Contains(go)) {
					hiddenObjects.Add(go);
					go.SetActiveRecursively(false);
				} else if (inRange && hiddenObjects.Remove(go)) {
					go.SetActiveRecursively(true);
				}
			}
		}
	}

	/// <summary>
	/// Takes go off the node of the given hide type, so it is no longer shown again, and destroys it.
	/// </summary>
	public void DestoryGameObject_ByHideType(GameObject go, HideType hideType) {
		for (int i = 0; i < hideNodes.Count; i++) {
			Transform nodeTf = hideNodes[i].transform;
			if ((nodeTf.parent.name + "_" + nodeTf.name).ToUpper() == hideType.ToString()) {
				nodeObjects[i].Remove(go);
			}
		}
		hiddenObjects.Remove(go);
		Destroy(go);
	}
}
