/*
 * Level task panel that slides between a start point given by PlayPanel and local zero and shows
 * the last played diary's task. On OK it hides, starts the task panel's show move, and resumes the
 * game once hiding ends.
 */
using UnityEngine;

public class LvTaskPanelManager : AnimationPanel
{
	public TaskDiaryItem taskDiaryItem;
	public Transform contentTf;
	
	private Vector3 startPot;
	private Vector3 endPot;
	
	// Use this for initialization
	void Start () 
	{
		startPot = PlayPanel.Instance().lvTaskPanelStartPot();
		endPot = Vector3.zero;
		
		TweenPosition[] tweenPositions = gameObject.GetComponentsInChildren<TweenPosition>();
		for(int i=0;i<tweenPositions.Length;i++)
		{
			// Group 0 tweens slide in from startPot; any other group slides back out.
			if(tweenPositions[i].tweenGroup == 0)
			{
				tweenPositions[i].from = startPot;
				tweenPositions[i].to = endPot;
			} else {
				tweenPositions[i].from = endPot;
				tweenPositions[i].to = startPot;
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	
	
	public void OnOK()
	{
		SoundManager.Instance().PlaySound2D(2,1);
		OnHide();
		PlayPanel.Instance().cTaskPanelMgr.StartMove_Show();
	}
	
	public override void _OnHideOver ()
	{
		//继续游戏
		GameInstance.Instance().Resume();
	}
	
	public override void _UpdateUI()
	{
		int dairyId = GameData.Instance().depotData.lastPlayDiaryId;
		Diary diary = GameInstance.Instance().DiaryMgr.GetDiary(dairyId);
		taskDiaryItem.UpdateUI(diary);
	}
	
	public void TweenPositionOver()
	{
		// Snaps the content to where the just-played group ends.
		if(uiPlayTween.tweenGroup == 0)
		{
			contentTf.localPosition = endPot;
		} else {
			contentTf.localPosition = startPot;
		}
	}
}
