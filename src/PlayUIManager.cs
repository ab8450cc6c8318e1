/*
 * Links the on-screen skill and prop buttons to the player, the animal and the world controller.
 * Each frame it also updates each visible button's enabled state and cooldown mask.
 * SetPlayerController must run before Start, because Start shows the skill button that matches the
 * animal's skill. Update does nothing until an animal is set. Start gives each button handler a
 * back-reference so clicks reach the On* methods here. Init and Reset clear held directions, hide
 * every prop button and show the matching skill button again. Steering comes from the
 * accelerometer or from held left/right buttons, depending on the setting.
 */
using UnityEngine;

public class PlayUIManager : MonoBehaviour {
	WorldController worldController;
	Animal animal;
	
	PlayerController playerController;
	
	AttackButtonHandler attackButtonHandler;
	
	CollideButtonHandler collideBtnHandler;
	SlowdownButtonHandler slowdownBtnHandler;
	ReboundButtonHandler reboundBtnHandler;

	public GameObject collideBtn;
	public GameObject slowdownBtn;
	public GameObject reboundBtn;
	
	ButtonHandler missileButtonHandler;
	ButtonHandler unbeatableBtnHandler;
	ButtonHandler speedUpBtnHandler;
	ButtonHandler ufoButtonHandler;
	ButtonHandler rakeButtonHandler;
	public GameObject missileBtn;
	public GameObject speedUpBtn;
	public GameObject unbeatableBtn;
	public GameObject UFOBtn;
	public GameObject rakeBtn;

	bool onLeftBtnDown;
	bool onRightBtnDown;

	/// <summary>
	/// Needs animal, so SetPlayerController must have been called; exactly one of the three skill
	/// buttons ends up visible when the skill type matches one of them.
	/// </summary>
	public void InitSkillBtnVisible()
	{
		SkillManager.SkillType skillType=animal.GetSkillManager().GetSkillType();
		SetBtnVisible(collideBtn,SkillManager.SkillType.COLLIDE == skillType);
		SetBtnVisible(slowdownBtn,SkillManager.SkillType.SLOWDOWN == skillType);
		SetBtnVisible(reboundBtn,SkillManager.SkillType.REBOUND == skillType);
	}
	
	/// <summary>
	/// All prop buttons start hidden; PropBtnShow reveals one of them when a prop is picked up.
	/// </summary>
	public void InitPropBtnVisible()//每个道具一个按钮 不同关卡 不同设置
	{
		missileBtn.SetActiveRecursively(false);
		speedUpBtn.SetActiveRecursively(false);
		unbeatableBtn.SetActiveRecursively(false);
		UFOBtn.SetActiveRecursively(false);
		rakeBtn.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Shows the button for this type and hides all the others, so at most one prop button is
	/// visible at a time.
	/// </summary>
	public void PropBtnShow(UIPropManager.PropType type)
	{
		SetBtnVisible(missileBtn,UIPropManager.PropType.MISSILE == type);
		SetBtnVisible(unbeatableBtn,UIPropManager.PropType.UNBEATABLE == type);
		SetBtnVisible(speedUpBtn,UIPropManager.PropType.SPEEDUP == type);
		SetBtnVisible(UFOBtn,UIPropManager.PropType.UFO == type);
		SetBtnVisible(rakeBtn,UIPropManager.PropType.RAKE == type);
	}
	
	public void PropBtnHide(UIPropManager.PropType type)
	{
		switch(type)
		{
		case UIPropManager.PropType.MISSILE:
			SetBtnVisible(missileBtn,false);
			break;
		case UIPropManager.PropType.UNBEATABLE:
			SetBtnVisible(unbeatableBtn,false);
			break;
		case UIPropManager.PropType.SPEEDUP:
			SetBtnVisible(speedUpBtn,false);
			break;
		case UIPropManager.PropType.UFO:
			SetBtnVisible(UFOBtn,false);
			break;
		case UIPropManager.PropType.RAKE:
			SetBtnVisible(rakeBtn,false);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Does nothing when the object is already in the requested state.
	/// </summary>
	void SetBtnVisible(GameObject btn,bool visible)
	{
		if(btn.active==visible)
		{return ;}
		btn.SetActiveRecursively(visible);
	}
	
	void Awake()
	{
	}
	
	void InitSkillBtnHandler()
	{
		collideBtnHandler=collideBtn.GetComponent<CollideButtonHandler>();
		collideBtnHandler.SetPlayUIManager(this);
		
		slowdownBtnHandler=slowdownBtn.GetComponent<SlowdownButtonHandler>();
		slowdownBtnHandler.SetPlayUIManager(this);
		
		reboundBtnHandler=reboundBtn.GetComponent<ReboundButtonHandler>();
		reboundBtnHandler.SetPlayUIManager(this);
	}
	
	void InitPropBtnHandler()
	{
		// The attack handler is found among this object's children rather than through a public
		// field.
		attackButtonHandler=gameObject.GetComponentInChildren<AttackButtonHandler>();
		attackButtonHandler.SetPlayUIManager(this);
		
		missileButtonHandler=missileBtn.GetComponent<ButtonHandler>();
		missileButtonHandler.SetPlayUIManager(this);
		
		unbeatableBtnHandler=unbeatableBtn.GetComponent<ButtonHandler>();
		unbeatableBtnHandler.SetPlayUIManager(this);
		
		speedUpBtnHandler=speedUpBtn.GetComponent<ButtonHandler>();
		speedUpBtnHandler.SetPlayUIManager(this);
		
		ufoButtonHandler=UFOBtn.GetComponent<ButtonHandler>();
		ufoButtonHandler.SetPlayUIManager(this);
		
		rakeButtonHandler=rakeBtn.GetComponent<ButtonHandler>();
		rakeButtonHandler.SetPlayUIManager(this);
	}
	
	void Start () 
	{
		InitSkillBtnHandler();
		InitPropBtnHandler();
		InitSkillBtnVisible();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Until SetPlayerController assigns an animal, no button or steering update happens.
		if(animal==null)
		{return;}

		UpdateAttackBtn();
		// Only the skill button that InitSkillBtnVisible left visible is refreshed.
		if(collideBtn.active)
			UpdateCollideBtn();
		if(slowdownBtn.active)
			UpdateSlowdownBtn();
		if(reboundBtn.active)
			UpdateReboundBtn();
		
		UpdateAcceleration();
		UpdatePropBtns();
	}
	
	void UpdatePropBtns()//设置对应按钮是否可点击
	{
		//因为一次只能装备一个主动道具 故 采用if else
		if(missileBtn.active)
		{
			if(animal.HasMissileTarget())
			{
				missileButtonHandler.SetButtonEable(true);
			}
			else
			{
				missileButtonHandler.SetButtonEable(false);
			}
		}
		else if(UFOBtn.active)
		{
			if(animal.HasUFOTarget())
			{
				ufoButtonHandler.SetButtonEable(true);
			}
			else
			{
				ufoButtonHandler.SetButtonEable(false);
			}
		}
	}
	
	void UpdateAcceleration()
	{
		if(GameData.Instance().settingData.useAcceleration)
		{
			// Tilt is scaled so that a y of 0.5 gives a strength of 1; for example, y = -0.25
			// calls OnRight(0.5). A y of exactly 0 goes to OnRight(0).
			float direction = Mathf.Abs(Input.acceleration.y / 0.5f);
			if (Input.acceleration.y > 0)
				playerController.OnLeft(direction);
			else
				playerController.OnRight(direction);
		}
		else
		{
			// Held buttons steer only when accelerometer control is turned off.
			UpdateDirectionEvent();
		}
	}
	
	void UpdateAttackBtn()//更新攻击按钮冷却时间
	{
		// The button is enabled only when there is a target and no cooldown. During cooldown the
		// mask fills to 1 minus the time left; 30% left gives a fill of 0.7. With no target and no
		// cooldown the mask is hidden.
		if(animal.HasAttackTarget()&&!animal.GetAttackManager().IsCoolDown())
		{
			attackButtonHandler.SetButtonEable(true);
		}
		else
		{
			attackButtonHandler.SetButtonEable(false);
			if(animal.GetAttackManager().IsCoolDown())
			{
				attackButtonHandler.SetMaskSpriteVisible(true);
				attackButtonHandler.UpdateFillAmout(1.0f-animal.GetAttackManager().GetleftTimePercent());
			}
			else
			{
				attackButtonHandler.SetMaskSpriteVisible(false);
			}
		}
	}
	
	void UpdateCollideBtn()
	{
		if(animal.HasCollideTarget()&&!animal.GetCollideManager().IsCoolDown())
		{
			collideBtnHandler.SetButtonEable(true);
		}
		else
		{
			collideBtnHandler.SetButtonEable(false);
			if(animal.GetCollideManager().IsCoolDown())
			{
				collideBtnHandler.SetMaskSpriteVisible(true);
				collideBtnHandler.UpdateFillAmout(1.0f-animal.GetCollideManager().GetleftTimePercent());
			}
			else
			{
				collideBtnHandler.SetMaskSpriteVisible(false);
			}
		}
	}
	
	void UpdateSlowdownBtn()
	{
		if(animal.HasSlowdownTarget()&&!animal.GetSlowdownManager().IsCoolDown())
		{
			slowdownBtnHandler.SetButtonEable(true);
		}
		else
		{
			slowdownBtnHandler.SetButtonEable(false);
			if(animal.GetSlowdownManager().IsCoolDown())
			{
				slowdownBtnHandler.SetMaskSpriteVisible(true);
				slowdownBtnHandler.UpdateFillAmout(1.0f-animal.GetSlowdownManager().GetleftTimePercent());
			}
			else
			{
				slowdownBtnHandler.SetMaskSpriteVisible(false);
			}
		}
	}
	
	void UpdateReboundBtn()
	{
		// Rebound needs no target: it is enabled whenever it is not cooling down, and its fill is
		// set to 1 when it is ready.
		if(animal.GetReboundManager().IsCoolDown()){
			reboundBtnHandler.SetButtonEable(false);
			reboundBtnHandler.UpdateFillAmout(1.0f-animal.GetReboundManager().GetleftTimePercent());
		}
		else{
			reboundBtnHandler.SetButtonEable(true);
			reboundBtnHandler.UpdateFillAmout(1.0f);
		}
	}
	
	public void SetPlayerController(PlayerController playerController)
	{
		this.playerController = playerController;
		// Animal comes from the controller, and every animal-based button check depends on it.
		this.animal = playerController.GetAnimal();
	}
	
	public void SetWorldController(WorldController worldController)
	{
		this.worldController = worldController;
	}
	
	public void OnSlowDown()
	{
		animal.OnSlowdown(Animal.SlowdownType.SKILL);
	}

	public void OnRebound()
	{
		animal.OnRebound();
	}
	
	public void OnAttack()
	{
		animal.OnAttack();
	}

	public void OnJump()
	{
		animal.OnJump();
	}
	
	public void OnMissile()
	{
		// Missile fires through the controller's generic OnProp and then hides its button, so the
		// prop is single use.
		playerController.OnProp();//道具使用方法
		PropBtnHide(UIPropManager.PropType.MISSILE);
	}

	public void OnCollide()
	{
		playerController.OnCollide();
	}
	
	public void OnSpeedUp()
	{
		playerController.OnSpeedUp();
		PropBtnHide(UIPropManager.PropType.SPEEDUP);
	}
	
	public void OnUnbeatable()
	{
		playerController.OnUnbeatable();
		PropBtnHide(UIPropManager.PropType.UNBEATABLE);
	}
	
	public void OnRake()
	{
		animal.OnRake();
		PropBtnHide(UIPropManager.PropType.RAKE);
	}
	
	public void OnRestart()
	{
		worldController.OnRestart();
	}
	
	public void OnStart()
	{
		worldController.OnStart();
	}
	
	public void OnSwitchView()
	{
		worldController.OnSwitchView();
	}
	
	public void OnLeft()
	{
		// The flag stays set until OnLeftUp, and UpdateDirectionEvent steers on every frame it is
		// set. If both directions are held, OnLeft(1) and OnRight(1) are both called each frame.
		onLeftBtnDown = true;
	}
	
	public void OnLeftUp()
	{
		onLeftBtnDown = false;
	}
	
	public void OnRight()
	{
		onRightBtnDown = true;
	}
	public void OnRightUp()
	{
		onRightBtnDown = false;
	}
	
	void UpdateDirectionEvent()
	{
		if(playerController == null)
		{return;}
		
		if(onLeftBtnDown)
		{
			playerController.OnLeft(1);
		}
		if(onRightBtnDown)
		{
			playerController.OnRight(1);
		}
	}
	
	public void OnUFO()
	{
		animal.OnUFO();//玩家按下UFO 导弹等道具按钮 Animal如何调用 对应道具方法
		PropBtnHide(UIPropManager.PropType.UFO);
	}

	public void Init()
	{
		// Clearing the held flags stops a button that was held during a reset from continuing to
		// steer.
		onLeftBtnDown = false;
		onRightBtnDown = false;
		InitPropBtnVisible();
		InitSkillBtnVisible();
	}
	
	public void Reset()
	{
		Init();
	}
	
	public void OnShowSettingPanel()
	{
		worldController.GetSettingPanelManager().OnShow();
	}
}
