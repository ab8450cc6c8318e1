/*
 * Pickup that pays addCoin to the Bull once. The first trigger from a Bull-type collider that has
 * a Bull ancestor adds the coins, may end the level in victory, then hides the coin and blocks
 * later triggers.
 */
using UnityEngine;

public class CoinContoller : MonoBehaviour 
{
	bool used;
	public bool BigCoin;

	public int addCoin = 1000;
	// Use this for initialization
	void Start () 
	{
		used = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnTriggerEnter(Collider other)
	{
		if (used)
		{
			return;
		}

		MainInteractObjectType objectType = InteractHandlerMananger.GetObjectType(other.transform);

		if (objectType == MainInteractObjectType.BULL)
		{
			GameObject bullGO = TALSALIOUtil.GetParentOfTheChild(other.transform,"Bull");
			
			// If no Bull ancestor is found, the coin stays active and can still be collected.
			if ( bullGO != null)
			{
				BullPlayerController bpc = bullGO.transform.GetComponent<BullPlayerController>();

				bpc.AddCoin(addCoin,0);
				if (GameInstance.Instance().TaskMgr.lvTaskMgr.CheckLvTaskCompleted(11,1))
				{
					SimulatorWorldController.instance.OnVictory();
				}

				gameObject.SetActiveRecursively(false);
				used = true;
			}
		}
	}
}
