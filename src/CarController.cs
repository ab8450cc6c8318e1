/*
 * Car bomb. Start caches the renderers and gives them carMtl. The _Explosion override keeps the
 * car in place, swaps every renderer to carDamageMtl, records achievement and task progress, and
 * shows a dialogue line.
 */
using UnityEngine;

public class CarController : BombController
{
	public Material carMtl;
	public Material carDamageMtl;
	Renderer[] renders;
	// Use this for initialization
	void Start()
	{
		renders = GetComponentsInChildren<Renderer>();

		for (int i = 0; i < renders.Length; i++)
		{
			renders[i].material = carMtl;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		CheckExplosion ();
	}
	
	
	private void SetExplosionTexture()
	{
		for (int i = 0; i < renders.Length; i++)
		{
			renders[i].material = carDamageMtl;
		}
	}
	
	public override void _Explosion()
	{
		SetExplosionTexture();

		GameInstance.Instance().AchMgr.CheckNewUnlock(8,1);
		GameInstance.Instance().TaskMgr.challengeTaskMgr.CheckTaskProgress(12,1);

		
		SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(32);
	}

}
