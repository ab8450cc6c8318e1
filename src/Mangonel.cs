/*
 * Launches objects caught in its trigger. While the animation is idle, OnTriggerEnter collects
 * non-kinematic rigidbodies. On the next Update, AddForceOnEffect throws them all upward and
 * forward, plays the "Take 001" clip and empties the list. A playing animation blocks both
 * collecting and launching, so one throw finishes before the next batch forms.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mangonel : MonoBehaviour {
    public Animation pAnimation;

    List<GameObject> effectGOs = new List<GameObject>();

    // Use this for initialization
    void Start() {
        
    }
	
	// Update is called once per frame
	void Update () {
        AddForceOnEffect();
	}

    /// <summary>
    /// reference explosin
    /// </summary>
    void OnTriggerEnter(Collider collider) {
        if (pAnimation.isPlaying) return;
        GameObject affectGO = collider.gameObject;
        if (M3DUtil.IsNoKimematicRigidbody(affectGO)) {
            // The object named HeadSimulator is ignored even though it has a non-kinematic
            // rigidbody.
            if (affectGO.name == "HeadSimulator") {
                return;
            }
            MainInteractObjectType type = InteractHandlerMananger.GetObjectType(collider.transform);
            if (type == MainInteractObjectType.BULL)
            {
                // Bull parts are replaced by the Bull root, so several colliders of one bull add a
                // single entry through the Contains check below.
                affectGO = M3DUtil.GetParentOfTheChild(collider.transform, "Bull");
                if (affectGO != null) {
                    SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(30);
                    SimulatorWorldController.instance.IHM.OnInteract(name, InteractAction.TREBUCHET_PROJECTILE);
                }
            }
            if (!effectGOs.Contains(affectGO)) effectGOs.Add(affectGO);
        }
    }

    void AddForceOnEffect() {
        if (effectGOs.Count == 0) return;
        if (pAnimation.isPlaying) return;
        for (int i = 0; i < effectGOs.Count; ++i) {
            if (effectGOs[i] == null) continue;
            if (effectGOs[i].name == "Bull") {
                BullPlayerController bpC = effectGOs[i].gameObject.GetComponent<BullPlayerController>();
                bpC._OpenRagdoll();
                bpC.AddBigForceOnRagoll((Vector3.up + transform.forward * 0.4f) * 2f);
            }
            else if (effectGOs[i].rigidbody != null) 
                effectGOs[i].rigidbody.AddForce((Vector3.up + transform.forward * 0.4f) * 50f, ForceMode.VelocityChange);
        }
        pAnimation.CrossFade("Take 001");
        effectGOs.Clear();
    }
}
