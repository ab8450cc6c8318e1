/*
 * Lists the daily tasks. InitItems must run first, creating one row per entry of
 * DailyTaskManager.validDailyTaskId under the base grid. UpdateUI then gives row i the task whose
 * id is the i-th valid id.
 */
using UnityEngine;

public class DailyTaskPanelManager : ScrollAnimationPanel {
	
	private DailyTaskManager dailyTaskMgr;
	private DailyTaskItem[] m_dailyTaskItem;
	
	void Start () {
	}

	
	public override void UpdateUI()
	{
		for (int i = 0; i < m_dailyTaskItem.Length; i++) {
			int id = DailyTaskManager.validDailyTaskId[i];
			m_dailyTaskItem[i].UpdateUI(dailyTaskMgr.tasks[id]);
		}
	}

	public void InitItems(DailyTaskManager dailyTaskMgr, GameObject item_Prefab)
	{
		this.dailyTaskMgr = dailyTaskMgr;
		int len = DailyTaskManager.validDailyTaskId.Length;
		m_dailyTaskItem = new DailyTaskItem[len];
		for (int i = 0; i < len; i++) {
			GameObject item_Go = Instantiate(item_Prefab) as GameObject;
			item_Go.SetActiveRecursively(false);
			m_dailyTaskItem[i] = item_Go.GetComponent<DailyTaskItem>();
			item_Go.transform.parent = uIGrid.transform;
			M3DUtil.InitLocalTf(item_Go.transform);
		}
	}
}
