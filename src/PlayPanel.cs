/*
 * Drives the in-game HUD: HP and hunger bars with a warning tip, bullet and food counts, the level
 * label and experience bar, day and time displays, and the task panel. Awake stores the instance
 * for global access. UpdateUI refreshes every section from GameData and GameInstance. InitUIShow
 * first switches widgets between endless and story layouts. Start_Lv_Animation and
 * End_Lv_Animation bracket an experience tween; while it runs, Update draws the bar from the tween
 * instead of from the data.
 */
using UnityEngine;

public class PlayPanel : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake; Instance() returns null until then.
	/// </summary>
	public static	PlayPanel g_intance;
	
	public UIProgressBar hp_Progress;	
	// Hunger Progress
	public UIProgressBar hunger_Progress;

	public UILabel bulletNumLabel;

	public UILabel foodNumLabel;

	// 天数
    public UIProgressBar dayTimesProgress;
	public UILabel	     dayTimesLable;

	// 任务 和 升级 Panel
	public CTaskPanelManager	cTaskPanelMgr;

	// 人物Level
	public UILabel 	lv_Label;   // lv等级表签
	public UISprite	lv_Progress;  // 经验条
	public TweenValue 	lv_TweenValue;   // 经验条

	public HpHungerTipHandler	hpHungerTipHandler;
	
	public UIButton				lvTaskBtn;

	private bool				lv_Animation;


	// 最左上角 的圆形 模块
	public UIWidget				roleWidget;
	// 最中间 5 day 模块
	public UIWidget				dayWidget;
	// Task 和 小弹窗 模块
	public UIWidget				taskWidget;
	// 右上 羊肉 与 枪支 模块
	public UIWidget				hamburgerWidget;
	// 剩余时间
	public UIWidget				time_Widget;
	public UILabel				time_Label;

	public UIWidget				resetPositionBtn;
	public UIWidget				roleBg_Widget;

	public MJoystick			mJoystick;
	public UIButton 			jump_UIButton;
	public UIButton				tongue_UIButton;

	public Vector3  	lvTaskPanelStartPot()
	{
		return cTaskPanelMgr.bg.transform.localPosition;
	}

	// 初始化UI的显示
	public void  InitUIShow()
	{
		// Endless mode shows the day widget; any other state shows the time widget and the task
		// button instead.
		bool isEndless = GameState.Instance ().M_SceneState == SceneState.ENDLESS;
		TALSALIOUtil.SetItemVisible (dayWidget, isEndless, true);
		TALSALIOUtil.SetItemVisible (time_Widget, !isEndless, true);
		TALSALIOUtil.SetItemVisible (lvTaskBtn, !isEndless, true);

		if(!isEndless)
		{
			int lastDiaryId = GameData.Instance().depotData.lastPlayDiaryId;
			// With a last diary id of 0, the time widget, task button and reset button are also
			// hidden, and the joystick is kept always visible.
			if(lastDiaryId == 0)
			{
				TALSALIOUtil.SetItemVisible(time_Widget, false, true);
				TALSALIOUtil.SetItemVisible(lvTaskBtn, false, true);
				TALSALIOUtil.SetItemVisible(resetPositionBtn, false, true);
				mJoystick.SetAlwaysShowing(true);
			}
			else if (lastDiaryId == 1)
			{
				
			}
			
			// The right anchor is changed and then reapplied at once with UpdateAnchors.
			roleBg_Widget.rightAnchor.absolute = 260;
			roleBg_Widget.UpdateAnchors();
		}

		UpdateUI ();
	}

	

	public static PlayPanel Instance()
	{
		return g_intance;
	}

	void Awake()
	{
		g_intance = this;
	}

	// Use this for initialization
	void Start () 
	{
		UpdateUI ();
	}

	void Update()
	{
		UpdateUI_Lv_Animation();
	}

	void TestLv()
	{
		GameData.Instance().depotData.dataRole.AddExp(50);
		UpdateUI_Lv ();
	}

		

	public void  UpdateUI()
	{
		UpdateUI_HpAndHunger ();
		UpdateUI_Btn ();
		UpdateUI_Lv ();

		UpdateUI_Task ();
	}

	public void  UpdateUI_Btn()
	{
		bool showBullet = GameData.Instance().depotData.IsEquipedWeapon();

		// This method only ever switches the bullet label on, never off, and it leaves it alone in
		// the tutorial level.
		if(showBullet && !GameInstance.Instance().IsTutorialLv())
			bulletNumLabel.gameObject.SetActiveRecursively(true);

		// The equipped weapon data is read even when showBullet is false, but the text is only
		// written when a weapon is equipped.
		int bulletNum = GameData.Instance().depotData.GetCurEquipedWeaponData().bullet;
		if (showBullet) 
		  bulletNumLabel.text = bulletNum > 0 ? ("" + bulletNum) : "+";

		// 羊肉
		int hamburgerNum = GameData.Instance().permanentData.hamburger;
		// A count of 0 shows "+" in place of a number, the same as for bullets.
		foodNumLabel.text = hamburgerNum > 0 ? ("" + hamburgerNum) : "+";
	}

	public void		UpdateUI_HpAndHunger()
	{
		hp_Progress.value = GameData.Instance().gRunningData.hpPercent;
		hunger_Progress.value = GameData.Instance().gRunningData.hungerPercent;

		// Tip priority works like this. HP of exactly 0 shows no tip. HP below 0.3 shows the HP
		// tip. Hunger between 0 and 0.2 shows the hunger tip. Hunger of exactly 0 shows the HP tip
		// with the HP value; for example, HP 0.6 with hunger 0 gives an HP tip at 0.6.
		if (hp_Progress.value == 0) 
		{
			hpHungerTipHandler.SetTipEffect(HpHungerTipType.NONE, 1f);
		} 
		else if (hp_Progress.value < 0.3f)  // 血少 , 特效优先级高于饥饿
		{
			hpHungerTipHandler.SetTipEffect (HpHungerTipType.HP, hp_Progress.value);
		} 
		else if (hunger_Progress.value > 0) // 饱食度 > 0
		{
			if (hunger_Progress.value < 0.2f) 
			{
				hpHungerTipHandler.SetTipEffect (HpHungerTipType.HUNGER, hunger_Progress.value);
			} 
			else
			{
				hpHungerTipHandler.SetTipEffect (HpHungerTipType.NONE, 1f);
			}
		} 
		else // hunger = 0
		{
			hpHungerTipHandler.SetTipEffect (HpHungerTipType.HP, hp_Progress.value);
		}
	}

	public void  UpdateUI_DayTimes(int times)
	{
		// day = 1 + times 时间 = 关卡 - 1
		int		day;
		// A times value of 0 shows day 1. In endless mode times is ignored and the label shows
		// EndlessPlayDay + 1.
		day = times + 1;
		
		if(GameState.Instance().M_SceneState == SceneState.ENDLESS)
		{
        	day = GameInstance.Instance().EndlessPlayDay + 1;
		}
		dayTimesLable.text = string.Empty + day;
	}
    
	public void  UpdateDayUI_TimesProgress(float progress)
	{
        dayTimesProgress.value = progress;
	}
	
	public	void  UpdateUI_Task()
	{
		MTask  curTask = null;
		switch(GameState.Instance ().M_SceneState)
		{
		case SceneState.ENDLESS:
			curTask = GameInstance.Instance().TaskMgr.challengeTaskMgr.CurTask;
			break;
		case SceneState.STORY:
			curTask = GameInstance.Instance().TaskMgr.lvTaskMgr.CurTask;
			break;
		}
		// Scene states other than ENDLESS and STORY leave the task panel unchanged.
		if (curTask == null) 
		{
			return;
		}
		cTaskPanelMgr.UpdateUI (curTask);
	}

	// 人物Level
	public		   void		UpdateUI_Lv()
	{
		// The stored level starts at 0, so the label shows it plus 1.
		lv_Label.text = (GameData.Instance().depotData.dataRole.lv + 1) + "";
        lv_Progress.fillAmount = GameData.Instance ().depotData.dataRole.GetLvProgress ();
	}

	public void Start_Lv_Animation(float progress_From, float progress_To, int lastLv, int curLv)
	{
		lv_TweenValue.from = progress_From;
		// The target adds the whole levels gained so the tween can run past 1. For example, from
		// 0.8 to progress 0.4 going from level 2 to level 3 gives a target of 1.4.
		// UpdateUI_Lv_Animation then fills the bar from 0.8 to 1, wraps and fills to 0.4.
		lv_TweenValue.to = curLv - lastLv + progress_To;
		lv_TweenValue.ResetToBeginning ();
		lv_TweenValue.PlayForward ();
		lv_Animation = true;
	}

	public void End_Lv_Animation()
	{
		// Sets the bar from the real data, replacing the tween's final fractional value.
		UpdateUI_Lv ();
		lv_Animation = false;
	}

	public void UpdateUI_Lv_Animation()
	{
		if (lv_Animation) 
		{
			// Only the fractional part is drawn, so each whole level crossed shows as one full bar
			// followed by a wrap back to empty.
			lv_Progress.fillAmount = lv_TweenValue.value % 1;
		}
	}

	public void  UpdateUI_TimeLabel(string timeStr)
	{
		time_Label.text = timeStr;
	}

}
