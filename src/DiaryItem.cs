/*
 * Fills one diary row of the list from a Diary record and sends its buttons to the game. UpdateUI
 * stores the record and the DiaryPanelManager, then draws the tutorial layout for Id 0. Otherwise
 * it picks the retry, start or locked layout from the pass and play state, and adds the title,
 * time-line text, survival mark and stars. The button handlers use the stored diary and manager,
 * so UpdateUI must run before any button fires.
 */
using UnityEngine;

public class DiaryItem : MonoBehaviour {
	
	/// <summary>
	/// Background sprite names: the grey pair is for a locked row, and the other pair is for every
	/// other layout.
	/// </summary>
	public static string greyBg1 = "lock_bar_bg1";
	public static string greyBg2 = "lock_bar_bg2";
	
	public static string bg1 = "dairy_bar_bg3";
	public static string bg2 = "dairy_bar_bg2";
		
	public UISprite bg1_Sprite;
	public UISprite bg2_Sprite;
	public UILabel titleLabel;
	public UISprite survivedMarkSprite;
	public UISprite[] start_Sprites;
	public UISprite timeLineBg_Sprite;
	
	public UISprite timeLine_Sprite;
	public UISprite timePointBg_Sprite;
	public UISprite timePoint_Sprite;

	public UIWidget mode_Retry_Widget;
	public UIWidget mode_Start_Widget;
	public UIWidget mode_Unlock_Widget;
	
	public UILabel unlockCost_Label;
	public UILabel dsp_Label;
	public UILabel score_Label;
	public UILabel killAilen_Label;
	public UILabel task_Label;
	public UILabel hurt_Label;
	
	public UISprite parts1_Sprite;
	public UISprite parts1_Get_Sprite;
	public UILabel parts1_Label;
	public UISprite parts2_Sprite;
	public UISprite parts2_Get_Sprite;
	public UILabel parts2_Label;
	public UISprite parts3_Sprite;
	public UISprite parts3_Get_Sprite; 
	public UILabel parts3_Label;
	
	public UILabel timeLine_Label;
	public UILabel tutorial_Label;
	
	public Diary diary;
	private DiaryPanelManager diaryPanelMgr;	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Stores the record first because the layout methods read the diary field, not an argument.
	/// </summary>
	public void UpdateUI(Diary diary, DiaryPanelManager diaryPanelMgr)
	{
		this.diary = diary;
		this.diaryPanelMgr = diaryPanelMgr;
		
		// Id 0 is the tutorial and skips UpdateUI_State, so the title, time-line text and stars
		// keep their earlier values.
		if (diary.Id == 0)
		{
			UpdateUI_Tutorial();
		}
		else
		{
			UpdateUI_Mode(diary);
			UpdateUI_State(diary);
		}
	}
	
	private void UpdateUI_Tutorial()
	{
		Update_Mode_Start();
		dsp_Label.text = "Tutorial";
		M3DUtil.SetItemVisible(survivedMarkSprite, false, true);
		
		M3DUtil.SetItemVisible(timeLine_Sprite, true, false);
		M3DUtil.SetItemVisible(timePoint_Sprite, true, false);
		
	}
	
	private void UpdateUI_Mode(Diary diary)
	{
		// A passed diary shows retry even when IsCanPlayDiary is also true.
		if (diary.IsPass)
		{
			Update_Mode_Retry();
		}
		else if (diary.IsCanPlayDiary)
		{
			Update_Mode_Start();
		}
		else
		{
			Update_Mode_Lock();
		}
	}
	
	private void Update_Mode_Retry()
	{
		M3DUtil.SetItemVisible(mode_Retry_Widget, true, true);
		M3DUtil.SetItemVisible(mode_Start_Widget, false, true);
		M3DUtil.SetItemVisible(mode_Unlock_Widget, false, true);
		
		M3DUtil.SetItemVisible(timeLine_Sprite, true, false);
		M3DUtil.SetItemVisible(timePoint_Sprite, true, false);
		
		score_Label.text = diary.Score +"";
		killAilen_Label.text = diary.KillAlieNum +"";
		task_Label.text = diary.FinishTaskNum+ "";
		hurt_Label.text = diary.Hurt + "";
		
		// Part 1 is always shown as earned; part 2 needs more than one star and part 3 more than
		// two. With StarNum 2, part 3 shows a question mark and its count label is hidden.
		parts1_Sprite.spriteName = GetBoundsIconName(diary.Parts1Id, true);
		M3DUtil.SetItemVisible(parts1_Get_Sprite, true, false);
		parts1_Label.text = "x" + diary.Parts1IdNum;
		bool bonus1 = diary.StarNum > 1;
		parts2_Sprite.spriteName = GetBoundsIconName(diary.Parts2Id, bonus1);
		M3DUtil.SetItemVisible(parts2_Get_Sprite, bonus1, false);
		parts2_Label.text = "x" + diary.Parts2IdNum;
		M3DUtil.SetItemVisible(parts2_Label, bonus1, false);
		
		bool bonus2 = diary.StarNum > 2;
		parts3_Sprite.spriteName = GetBoundsIconName(diary.Parts3Id, bonus2);
		M3DUtil.SetItemVisible(parts3_Get_Sprite, bonus2, false);
		parts3_Label.text = "x" + diary.Parts3IdNum;
		M3DUtil.SetItemVisible(parts3_Label, bonus2, false);
		
		bg1_Sprite.spriteName = bg1;
		bg2_Sprite.spriteName = bg2;
	}
	
	/// <summary>
	/// An unearned part gives a question mark and GameData.GEM_ID gives the gem icon. Any other id
	/// is appended to the prefix, so part 7 gives weapon_parts7.
	/// </summary>
	private string GetBoundsIconName(int partId, bool isGet)
	{
		if (!isGet)
		{
			return "question_mark";
		}
		
		if (partId == GameData.GEM_ID)
		{
			return "gem_icon";
		}
		
		return "weapon_parts" + partId;
	}
	
	private void Update_Mode_Start()
	{
		M3DUtil.SetItemVisible(mode_Retry_Widget, false, true);
		M3DUtil.SetItemVisible(mode_Start_Widget, true, true);
		M3DUtil.SetItemVisible(mode_Unlock_Widget, false, true);
		
		dsp_Label.text = diary.Dsp;
		
		M3DUtil.SetItemVisible(timeLineBg_Sprite, true, false);
		M3DUtil.SetItemVisible(timePoint_Sprite, true, false);
		M3DUtil.SetItemVisible(timeLine_Sprite, false, false);	
		// Overrides the call above: the time-line background is hidden on the last diary and shown
		// on all others.
		M3DUtil.SetItemVisible(timeLineBg_Sprite, !diary.IsLastDiary, false);
		bg1_Sprite.spriteName = bg1;
		bg2_Sprite.spriteName = bg2;
		
		
	}
	 
	private void Update_Mode_Lock()
	{
		M3DUtil.SetItemVisible(mode_Retry_Widget, false, true);
		M3DUtil.SetItemVisible(mode_Start_Widget, false, true);
		M3DUtil.SetItemVisible(mode_Unlock_Widget, true, true);
		
		unlockCost_Label.text = diary.GemCost + "";
		
		M3DUtil.SetItemVisible(timeLineBg_Sprite, false, false);
		
		M3DUtil.SetItemVisible(timeLine_Sprite, false, false);	
		M3DUtil.SetItemVisible(timePoint_Sprite, false, false);
		
		M3DUtil.SetItemVisible(timePointBg_Sprite, true, false);
		bg1_Sprite.spriteName = greyBg1;
		bg2_Sprite.spriteName = greyBg2;
	}
	
	private void UpdateUI_State(Diary diary)
	{
		M3DUtil.SetItemVisible(survivedMarkSprite, diary.IsPass, false);
		
		UpdateUI_Star();
		
		titleLabel.text = diary.Title;
		timeLine_Label.text = diary.TimeLineDsp;
	}
	
	private void UpdateUI_Star()
	{
		// All three star slots are shown and the first StarNum of them are filled. StarNum 1
		// lights only star 0, and values above 3 light all three.
		for (int i = 0; i < 3; i++)
		{
			M3DUtil.SetItemVisible(start_Sprites[i].parent, true, false);
			if (i < diary.StarNum)
			{
				M3DUtil.SetItemVisible(start_Sprites[i], true, false);
			}
			else
			{
				M3DUtil.SetItemVisible(start_Sprites[i], false, false);
			}
		}
	}
	
	/// <summary>
	/// Saves this diary's Id as lastPlayDiaryId, which DiaryPanelManager also scrolls to, then
	/// closes the panel and restarts.
	/// </summary>
	public void OnRetry()
	{
		GameInstance.Instance().PlayBtnSound();
		GameData.Instance().depotData.lastPlayDiaryId = diary.Id;
		diaryPanelMgr.OnHideOver();
		GameInstance.Instance().OnRestart();
		

	}
	
	public void OnStart()
	{
		GameInstance.Instance().PlayBtnSound();
		GameData.Instance().depotData.lastPlayDiaryId = diary.Id;
		GameInstance.Instance().OnRestart();
		diaryPanelMgr.OnHideOver();
		
	}
	
	/// <summary>
	/// The gem check, payment and redraw are left to the manager.
	/// </summary>
	public void OnUnlock()
	{
		GameInstance.Instance().PlayBtnSound();
		diaryPanelMgr.UnlockNewDiary(diary);
	}
	
}
