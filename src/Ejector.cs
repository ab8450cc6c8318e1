/*
 * Trigger launcher for the Bull. On entry it opens the Bull's ragdoll and throws it in a random
 * direction near the ejector's forward axis, then ignores triggers for one second. Launchers
 * parented under Cannon also record achievement and task progress and may end the level in
 * victory. One named Eject shows a dialogue and reports a conveyor hit instead. Update only counts
 * down the cooldown.
 */
using UnityEngine;

public class Ejector : MonoBehaviour
{
	GameObject affectGO;
    private float inValidingTime = 0;
    Vector3 forceDirection = Vector3.zero;
    private bool isValid = true;
    private float inValidTime = 1;

	// Use this for initialization
	void Start () 
	{
		// The direction is captured once, so rotating the ejector later does not change its
		// launches.
		forceDirection = transform.forward;
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (isValid)
        {
            return;
        }

        // Cooldown: after more than inValidTime (1 s) without firing, the ejector accepts triggers
        // again.
        inValidingTime += Time.deltaTime;
        if (inValidingTime > inValidTime)
        {
            isValid = true;
            inValidingTime = 0;
        }
	}

	void OnTriggerEnter(Collider collider)
	{
        if (!isValid)
        {
            return;
        }

        MainInteractObjectType objectType = InteractHandlerMananger.GetObjectType(collider.transform);

		if (objectType == MainInteractObjectType.BULL)
		{
			GameObject bullGO = TALSALIOUtil.GetParentOfTheChild(collider.transform,"Bull");
			
			if ( bullGO != null)
			{
				affectGO = bullGO;
				BullPlayerController bpc = affectGO.GetComponent<BullPlayerController>();
				bpc._OpenRagdoll();
			    bpc.AddBigForceOnRagoll(GetRandomDir() * 1.5f);
                bpc.RagdollRigidbody.angularVelocity = new Vector3(0.01f, 0.2f, 0.01f);

				if (TALSALIOUtil.IsTheChildOfParent(transform,"Cannon"))
				{
					GameInstance.Instance().AchMgr.CheckNewUnlock(7,1);
					GameInstance.Instance().TaskMgr.challengeTaskMgr.CheckTaskProgress(1,1);
					SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(6);
					if (GameInstance.Instance().TaskMgr.lvTaskMgr.CheckLvTaskCompleted(5,1))
					{
						SimulatorWorldController.instance.OnVictory();
					}
                    SimulatorWorldController.instance.IHM.OnInteract("Cannon", InteractAction.CANNON_LAUNCH);
				}
				else if (name == "Eject")
				{
					SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(11);
                    SimulatorWorldController.instance.IHM.OnInteract("Eject", InteractAction.HIT_CONVEYOR);
				}
                // The cooldown starts only when a Bull was actually launched; other colliders
                // leave the ejector ready.
                isValid = false;
                inValidingTime = 0;
			}
		}
	}

	private Vector3 GetRandomDir()
	{
        return MathUtil.GetRandomDirInCone(transform.position, forceDirection, 7.0f, 0.5f);
	}
}
