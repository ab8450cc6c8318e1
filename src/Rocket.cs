/*
 * Turns into a ride when the bull touches it. OnTriggerEnter ragdolls the bull, kicks the ragdoll
 * along the rocket's starting forward direction, attaches the rocket to the ragdoll and turns on
 * the particles. FixedUpdate then keeps pushing the ragdoll with a fading thrust until maxFlyTime.
 * After that it releases the forced ragdoll, reports task progress and destroys the rocket.
 */
using UnityEngine;

public class Rocket : MonoBehaviour {
    public GameObject particlesGO;
    public float flyTime;
    public float startAddVelocity = 20f;
    public float acceleration = 20f;
    public float maxFlyTime = 5f;

    GameObject affectGO;
    
    Vector3 forceDircetion = Vector3.zero;

    bool effecting;

	// Use this for initialization
    void Awake() {
        flyTime = 0;
        particlesGO.SetActiveRecursively(false);
    }

	void Start () {
        // The direction is captured once here, so later rotation from riding on the ragdoll does
        // not change where the thrust points.
        forceDircetion = transform.forward;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void FixedUpdate() {
        AddForceOnAffectGO();
    }

    void OnTriggerEnter(Collider collider) {
        // effecting is set once a bull is caught, so every later trigger is ignored.
        if (effecting) return;
        MainInteractObjectType type = InteractHandlerMananger.GetObjectType(collider.transform);
        if (type == MainInteractObjectType.BULL)
        {
            GameObject root = M3DUtil.GetParentOfTheChild(collider.transform, "Bull");
            if (root != null) {
                affectGO = root;
                BullPlayerController bpC = affectGO.GetComponent<BullPlayerController>();
                bpC._OpenRagdoll(true);
                bpC.RagdollRigidbody.AddForce(forceDircetion * startAddVelocity, ForceMode.VelocityChange);
                bpC.RagdollRigidbody.angularVelocity = new Vector3(0.01f, 0.2f, 0.01f);
                flyTime = 0;
                AttachToBull(bpC.RagdollRigidbody.transform);
                particlesGO.SetActiveRecursively(true);
                effecting = true;
            }

        }
    }

    void AddForceOnAffectGO() {
        if (affectGO != null) {
            if (flyTime < maxFlyTime) {
                BullPlayerController bpC = affectGO.GetComponent<BullPlayerController>();
                // Thrust falls by 4 per second of flight. With the defaults of 20 and maxFlyTime 5
                // it is 20 at launch, 12 after 2 s, and 0 exactly when the flight ends. Inside
                // FixedUpdate, Time.deltaTime is the fixed step.
                float tempAcceleration = acceleration - flyTime * 4f;
                bpC.RagdollRigidbody.AddForce(forceDircetion * tempAcceleration, ForceMode.Acceleration);
                flyTime += Time.deltaTime;
            } else {
                BullPlayerController bpC = affectGO.GetComponent<BullPlayerController>();
                bpC.ForceRagodll = false;
                GameInstance.Instance().TaskMgr.challengeTaskMgr.CheckTaskProgress(19, 1);
                Destory();
            }
        }
    }

    void AttachToBull(Transform tf) {
        transform.parent = tf;
        // Fixed local pose relative to the ragdoll transform. Attaching also counts as a ride for
        // level task 9, which can end the level with victory.
        transform.localPosition = new Vector3(-0.5378668f, -0.2987961f, 0.04145805f);
        transform.localRotation = Quaternion.Euler(3.202805f, -98.62f, -77.82483f);
        SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(7); 
        if (GameInstance.Instance().TaskMgr.lvTaskMgr.CheckLvTaskCompleted(9, 1))
        {
            SimulatorWorldController.instance.OnVictory();
        }
        SimulatorWorldController.instance.IHM.OnInteract(name, InteractAction.ROCKET_RIDE);
    }


    void Destory() {
        gameObject.SetActiveRecursively(false);  
        Destroy(gameObject);
    }
}
