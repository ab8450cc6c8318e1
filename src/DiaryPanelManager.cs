/*
 * Builds and refreshes the scrolling list of diary rows. InitDiary must run first, creating one
 * hidden DiaryItem per diary from the prefab under the grid. UpdateUI then draws rows up to one
 * past the highest playable id, rebuilds the grid when that id has changed, and scrolls to the
 * last played diary. UnlockNewDiary spends gems, raises the playable id, reveals the next row and
 * redraws.
 */
using UnityEngine;

public class DiaryPanelManager : ScrollAnimationPanel
{	
	
	private DiaryManager diaryMgr;
	/// <summary>
	/// Stays -1 until the first UpdateUI, so that first call never rebuilds the grid.
	/// </summary>
	private int lastShowMaxId = -1;
	private bool unlocking = false;
	DiaryItem[] m_DiaryItems;
	
	// Use this for initialization
	void Start ()
	{
		Vector3 pos = uIGrid.transform.localPosition;
		// A cellWidth of 200 with adjustScaleX 1.2 on a non-standard screen gives x = -237.6.
		pos.x = -uIGrid.cellWidth * (DeviceUtil.IsStandardScreen() ? 1 : DeviceUtil.adjustScaleX * 0.99f);
		uIGrid.transform.localPosition = pos;
	}	
	
	public override void UpdateUI()
	{
		int maxId = GameData.Instance().depotData.maxCanPlayDiaryId;
		
		if (NeedReLocation())
		{	
			ResetDiaryIteamNodeRelation();
		}
		
		for (int i = 0; i < diaryMgr.diarys.Length; i++)
		{
			Diary diary = diaryMgr.diarys[i];
			
			// With maxCanPlayDiaryId 3, rows 0 to 4 are drawn and later rows are deactivated.
			if (i <= maxId+1)
			{
				m_DiaryItems[i].UpdateUI(diary, this);
			}
			else
			{
				m_DiaryItems[i].gameObject.SetActiveRecursively(false);
			}
		}
		
		if (NeedReLocation())
		{
			RepositionGrid();
		}
		
		if (!unlocking)
		{
			OnLocated(GameData.Instance().depotData.lastPlayDiaryId, false);
		}

		lastShowMaxId = maxId;
	}	
	
	/// <summary>
	/// Detaches and reattaches every row in array order so that the grid's child order follows the
	/// diary index again.
	/// </summary>
	private void ResetDiaryIteamNodeRelation()
	{
		for (int i = 0 ; i < m_DiaryItems.Length; i++)
		{
			m_DiaryItems[i].transform.parent = null;
		}
		
		for (int i = 0 ; i < m_DiaryItems.Length; i++)
		{
			AddToGrid(m_DiaryItems[i]);
		}
	}
	
	private bool NeedReLocation()
	{
		if (lastShowMaxId == -1)
		{
			return false;
		}
		return (lastShowMaxId != GameData.Instance().depotData.maxCanPlayDiaryId) && !unlocking;
	}
	
	private bool IsMaxDiaryId(int id)
	{
		return (id >= DiaryManager.DIARY_NUM -1);
	}
	
	public void UnlockNewDiary(Diary diary)
	{
		// Set first so NeedReLocation returns false and the closing UpdateUI neither rebuilds nor
		// scrolls to the last played diary. It is cleared on both exits.
		unlocking = true;
		int gemCost = diary.GemCost;
		
		if (GameData.Instance().permanentData.gemNum >= gemCost)
		{
			GameData.Instance().permanentData.gemNum -= gemCost;
			MainPanelManager.Instance().CorrectionNum();
			MainPanelManager.Instance().UpdateUI();
		}
		else
		{			
			GameInstance.Instance().OnShopShow_Gem();
			Debug.Log(" not enough gem");
			unlocking = false;
			return;
		}
		
		diary.Unlock = true;
		GameData.Instance().depotData.maxCanPlayDiaryId = Mathf.Clamp(GameData.Instance().depotData.maxCanPlayDiaryId + 1, 0, DiaryManager.DIARY_NUM-1);
		
		if (!IsMaxDiaryId(diary.Id))
		{
			int newDiaryIndex = diary.Id + 1;
			m_DiaryItems[newDiaryIndex].gameObject.SetActiveRecursively(true);
			uIGrid.AddChild(m_DiaryItems[newDiaryIndex].transform);
		
			RepositionGrid();
		
			OnLocated(GameData.Instance().depotData.maxCanPlayDiaryId, true);
		}
		
		UpdateUI();

		unlocking = false;
		Debug.Log(" un lock");
	}
	
	/// <summary>
	/// Turns off smooth animation for this one call so the rows jump into place, then restores the
	/// setting.
	/// </summary>
	private void RepositionGrid()
	{
		bool smooth = uIGrid.animateSmoothly;
		uIGrid.animateSmoothly = false;
		uIGrid.Reposition();
		uIGrid.animateSmoothly = smooth;
	}
	
	public override void _LaterShow()
	{
		if (MainPanelManager.Instance() != null)
		{
			MainPanelManager.Instance().SetPackBagIcon(false);
		}
	}
	
	public void InitDiary(DiaryManager diaryMgr, GameObject diaryItem_Prefab)
	{
		this.diaryMgr = diaryMgr;
		m_DiaryItems = new DiaryItem[DiaryManager.DIARY_NUM];
		
		for (int i = 0; i < DiaryManager.DIARY_NUM; i++)
		{	
			GameObject go =  Object.Instantiate(diaryItem_Prefab) as GameObject;
			go.SetActiveRecursively(false);
			m_DiaryItems[i] = go.GetComponent<DiaryItem>();
			
			AddToGrid(m_DiaryItems[i]);
		}
		
	}
	
	private void AddToGrid(DiaryItem item)
	{
		item.transform.parent = uIGrid.transform;
		M3DUtil.InitLocalTf(item.transform);	
	}
	
	public override void _OnHideOver()
	{
		MainPanelManager.Instance().HideTop();
	}
}
