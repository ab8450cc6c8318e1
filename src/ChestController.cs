/*
 * Pooled chest prop. Show places it at a world point and activates it. Using it starts a box bonus
 * animation from the chest's on-screen position, then returns the chest to its pool, whose reset
 * deactivates it.
 */
using UnityEngine;

public class ChestController : SProps
{
	DBData dbData;
	
	public DBData GetDBData()
	{
		dbData = DynamicBonusEffect.Instance().pool_DBData.Obtain();
		return dbData;
	}
	
	public void Show(Vector3 pot)
	{
		SetParentNode(null,pot);
		gameObject.SetActiveRecursively(true);
	}

	public bool IsShow()
	{
		// Depends on dbData having been assigned by GetDBData or _OnUse.
		return dbData.IsShowBox();
	}

	public override void _OnUse()
	{
		if (dbData == null)
		{
			GetDBData();
		}
    	Vector3 pot = transform.position;
		// Projecting through the main camera and back through the UI camera makes the effect start
		// where the chest appears on screen.
		Vector3 screenPot = Camera.mainCamera.WorldToScreenPoint(pot);
		pot = UICamera.mainCamera.ScreenToWorldPoint(screenPot);
		
		dbData.startPot = pot;
		dbData.endPot = MainPanelManager.Instance().GetDynamicEffectEndPot(DynamicEffectType.BOX);
		dbData.startScale = Vector3.one * 0.5f;
		dbData.endScale = Vector3.one * 1.5f;
		dbData.type = DynamicEffectType.BOX;
		dbData.internalType = DynamicEffectType.PARTS;

		DynamicBonusEffect.Instance().StartAnimation(dbData);

		ResourceMgr.Instance().m_ChestController_Pools.Free (this);
	}

	private void RewardParts()
	{

	}
	public override void _IReset()
	{
		base._IReset ();
		
		if (gameObject != null && this != null)
		{
			gameObject.SetActiveRecursively(false);
		}
	}

}
