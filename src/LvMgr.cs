/*
 * Drives the loaded level at run time. LoadLevel has the lvEditor build the scene, keeps the
 * returned data and the boss controller, and hides the boss. Once StartAssassination runs, Update
 * shows the living boss only while IsInBossAlerttRegion is true.
 */
using UnityEngine;

public class LvMgr {

	public LevelDatas levelDatas;
	public EnemyController bossEC;
	private bool isStartAssassination = false;

	public void LoadLevel(int lvId) {
		Debug.Log (" ****** load level lvId=" + lvId + " ****** ");
		this.levelDatas = SimulatorWorldController.instance.lvEditor.LoadLevel (lvId);
		if (SimulatorWorldController.instance.lvEditor.bossGO != null) {
			this.bossEC = SimulatorWorldController.instance.lvEditor.bossGO.GetComponentInChildren<EnemyController> ();
			// The boss is initialised and then hidden until the assassination begins.
			bossEC.Init ();
			bossEC.gameObject.SetActiveRecursively (false);
		}
		// Every level load requires StartAssassination to be called again before the boss can
		// appear.
		isStartAssassination = false;
		Debug.Log (" ****** end load level ******");
	}

	public void Save(int lvId) {

	}

	public void Update() {
		Update_HideOrShowBoss ();
	}

	/// <summary>
	/// Repeat calls return early, so the boss gets only one mark.
	/// </summary>
	public void StartAssassination() {
		if (isStartAssassination) {
			return;
		}
		isStartAssassination = true;
		// This assumes the load created a boss; bossEC is not set when none was spawned.
		this.bossEC.SetMark(ResourceMgr.Instance().GetMarkObject());
	}

	void Update_HideOrShowBoss() {
		if (!isStartAssassination) {
			return;
		}
		if (this.bossEC == null) {
			return;
		}
		if (bossEC.IsDied ()) { // boss is dead
			return;
		}

		// The boss's active state is changed only when it differs from the wanted visibility,
		// which avoids resetting the hierarchy every frame.
		bool visible = bossEC.IsInBossAlerttRegion();
		if (visible && !bossEC.gameObject.active) {
			bossEC.gameObject.SetActiveRecursively(true);
		}
		else if(!visible && bossEC.gameObject.active){
		    bossEC.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// A variant gated on task ids instead of the assassination flag: the current challenge task
	/// must have id 16, or else the current level task must have id 1.
	/// </summary>
	void Update_HideOrShowBoss_old() {
		if (this.bossEC == null) {
			return;
		}
		if (bossEC.IsDied ()) { // boss is dead
			return;
		}
		
		// 只在获取任务“击破复仇者”和未领取任务“刺杀目标”启用
		bool IsActive = false;
		MTask task = GameInstance.Instance().TaskMgr.challengeTaskMgr.CurTask;
		if(task!=null && task.m_Id==16) {
			IsActive = true;
		}
		else {
			task = GameInstance.Instance ().TaskMgr.lvTaskMgr.CurTask;
			if (task != null && task.m_Id == 1) {
				IsActive = true;
			}
		}
		
		if(!IsActive) {
			return;
		}
		
		bool visible = bossEC.IsInBossAlerttRegion();
		if (visible && !bossEC.gameObject.active) {
			bossEC.gameObject.SetActiveRecursively(true);
		}
		else if(!visible && bossEC.gameObject.active){
		    bossEC.gameObject.SetActiveRecursively(false);
		}
	}

}
