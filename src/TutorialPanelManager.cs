/*
 * Drives the game's on-screen tutorials. It handles the main play tutorial and the weapon,
 * hamburger, day, buy-bull, reload and level-task tips, all through one panel that other game code
 * reaches via the static Instance(). A tutorial starts with a Start_* method, which records the
 * tutorial type and step and runs that step. It moves forward when the player taps (OnClickEvent)
 * or when game code reports that a step's action is done (the *_NextStep methods). All tutorials
 * share a single step counter, a framed highlight region (bg_Center), a text label and an animated
 * hand sprite. Finishing a tutorial sets a flag in GameData settings, which Init reads on later
 * runs.
 */
using UnityEngine;

public class TutorialPanelManager : MonoBehaviour {

    /// <summary>
    /// Tutorial type ids held in curTutorialType. They choose which dispatcher reads the shared
    /// tutorialStep.
    /// </summary>
    private const int tutorialType_Play = 0;
    private const int tutorialType_Weapon = 1;
    private const int tutorialType_Hamburger= 2;
    private const int tutorialType_Day= 3;
    private const int tutorialType_ReloadWeapon= 4;
    private const int tutorialType_BuyBull= 5;
    private const int tutorialType_LvTask= 6;
    
    //play tutorial
    public const int STEP_ShowHelp = 0;
    public const int STEP_DragScreen = 1;
    public const int STEP_MoveBtn = 2;
    public const int STEP_TipEatFood = 3;
    public const int STEP_EatFood = 4;
    public const int STEP_TipKillEnemy = 5;
    public const int STEP_KillEnemy = 6;
    public const int STEP_TipTask = 7;
    public const int STEP_Task = 8;
    public const int STEP_PlayTutorialOver = 9;
    
/// weapon tutorial
    public const int STEP_PickUp = 0;
    public const int STEP_Bag = 1;
    public const int STEP_ComposeWeapon = 2;
    public const int STEP_EquipWeapon = 3;
    public const int STEP_UseWeapon = 4;
    
/// eat hamburger tutorial
    public const int STEP_Eat = 0;
    
/// Day Tutorial
     public const int STEP_TipDay = 0;
     public const int STEP_TipDay_Over = 1;
     public const int STEP_DayTutorial_Over = 2;

/// buybull
    public const int STEP_BuyBull = 0;
    public const int STEP_BuyBull_Tutorial_Over = 1;
    
/// reload weapon tip
    public const int STEP_ReloadTip = 0;

/// Lv task tip
    public const int STEP_LvTask_Tip = 0;
    public const int STEP_LvTaskTutorial_Over = 1;
    

    /// <summary>
    /// Set in Awake. Instance() returns null until this component has awoken.
    /// </summary>
    private static TutorialPanelManager g_Instance;
    /// <summary>
    /// Current step of whichever tutorial is running. It is shared by every tutorial type, and step
    /// methods index their text arrays with it rather than with their parameter, so it must already
    /// hold the step number before a step method runs.
    /// </summary>
    public int tutorialStep;

    /// <summary>
    /// Framed region that Update_Bg_Center moves and resizes to highlight the control each step is
    /// about.
    /// </summary>
    public UISprite bg_Center;
    public UISprite  hand_Sprite;
    public UILabel  dsp_Label;

    public Vector3 debugPot;
    public Vector2 debugWH;

    public UIWidget role_Widget;

    public UIWidget day_Widget;
    public UIWidget power_Btn;
    public UIWidget jump_Btn;
    public UIWidget tongue_Btn;
    public UIWidget attack_Btn;
    public UIWidget food_Btn;
    public UIWidget bag_Widget;
    public UIWidget setting_Btn;
    public UIWidget main_bag_Widget;
    public UIWidget clickEvent_Panel;
    public UIWidget BuyBullRegion;
    public UIWidget RoleHPRegion;
    public UIWidget RoleHungerRegion;
    public UIWidget RoleLvRegion;
    public UIWidget RoleMoveBtnRegion;
    public UIWidget ScreenRightRegion;
    public UIWidget TaskRegion;
    public UIWidget joystick_Btn;
    
    /// <summary>
    /// Padding added around highlighted buttons. Step_MoveBtn adds three times this to the joystick
    /// size, and the other buttons get it once.
    /// </summary>
    public int PadX = 10;
    public int PadY = 10;

    private int curTutorialType;
    private bool isTutorialing;
    /// <summary>
    /// True only while the weapon or reload tutorial runs. Other code can read it through
    /// IsLockBack.
    /// </summary>
    private bool isLockBack;
    private bool  isPreStepBag;
    

    /// <summary>
    /// One entry per play step, index equal to the step id. Entry 0 is empty because STEP_ShowHelp
    /// opens the help panel instead of showing text.
    /// </summary>
    public static string[] PLAY_TUTORIAL_DSP = 
    {
        string.Empty,
        "Slide the right of screen to rotate the camera.",
        "Press and drag forward, backward, left and right.",
        "Try to find something to eat.",
        "\n [e3fd85]Find some food to eat.",
        "Aliens appeared in the town, kill them.",
        "\n [e3fd85]Try to kill the alien around.",
        "Complete the mission to pass the game.",
        "\n [e3fd85]Complete the mission.",
        "You have learned basic survival skills."
    };

    /// <summary>
    /// Indexed by day steps 0 and 1. Step 2 ends the tutorial and shows no text.
    /// </summary>
    public static string[] DAY_TUTORIAL_DSP =
    {
        "This is time of the game, there will be something new every five days.",
        "Survive with your intelligence, good luck!"
    };

    /// <summary>
    /// Indexed by weapon step ids 0 to 4, even though the weapon tutorial starts at STEP_Bag.
    /// </summary>
    public static string[] WEAPON_TUTORIAL_DSP =
    {
        "Pick up the Box",  
        "Tap on the button to open the backpack.",
        "Use materials to make weapons, or buy with gems.",
        "Tap to equip weapons,weapons greatly enhance you.",
        "Different attack effects for different weapons."
    };

    public static string[] BUYBULL_TUTORIAL_DSP =
    {
        "Slide to choose new bull, new bull will not cover the game diary."
    };

    public static string EATHAMBURG_TUTORIAL_DSP = 
        "Hamburger can recover full Life and few Hungry immediately.";

    public static string RELOADWEAPON_TUTORIAL_DSP =
    "Attack will cost mana of weapon,Tap to supply manna for weapons.";

    public static string LVTASK_TUTORIAL_DSP =
        "Pass game after you complete the mission.";
    

    /// <summary>
    /// Appended by SetDsp when addContinue is true, to mark steps that wait for a tap instead of a
    /// game action.
    /// </summary>
    public static string TAP_CONTINUE = "\n[99ff00]TAP TO CONTINUE";
    

    /// <summary>
    /// Tap handler for the tutorial's click panel. It pre-increments the shared step and dispatches
    /// to the running tutorial's handler. For example, with the play tutorial at STEP_TipEatFood
    /// (3), a tap runs step 4, STEP_EatFood. Taps during the reload and hamburger tutorials do
    /// nothing here.
    /// </summary>
    public void OnClickEvent()
    {
        switch(curTutorialType)
        {
            case tutorialType_Play:
                OnPlayTutorial_Step(++tutorialStep);
            break;
            
            case tutorialType_Weapon:
                OnWeaponTutorial(++tutorialStep);
            break;

            case tutorialType_ReloadWeapon:
            break;

            case tutorialType_Day:
                OnDayTutorial(++tutorialStep);
            break;
            
            case tutorialType_Hamburger:
            break;

            case tutorialType_BuyBull:
                OnBuyBullTutorial(++tutorialStep);
            break;

            case tutorialType_LvTask:
                OnLvTaskTutorial(++tutorialStep);
            break;
        }
    }

    public static TutorialPanelManager Instance()
    {
        return g_Instance;
    }

    public void OpenTutorial()
    {
        // Shows the panel as a whole. Individual widgets are then shown or hidden by each step.
        M3DUtil.SetItemVisible(this, true);
    }

    public void CloseTutorial()
    {
        M3DUtil.SetItemVisible(this, false);
    }

    /// <summary>
    /// Sets up the HUD at level start. The food button stays hidden until the hamburger tutorial is
    /// done. The bag and power widgets stay hidden until the weapon tutorial is done or weapon 0 is
    /// owned. On the tutorial level it also starts the play tutorial and holds the level task back
    /// until PreStepTask sets IsStarting again.
    /// </summary>
    public void Init()
    {
        if (!GameData.Instance().settingData.tutorial_Hamburger_Over)
        {
            M3DUtil.SetItemVisible(food_Btn, false);
        }
        if (!GameData.Instance().settingData.tutorial_Weapon_Over && 
            !GameData.Instance().depotData.GetData_Weapon(0).own)
        {
            M3DUtil.SetItemVisible(bag_Widget, false);
            M3DUtil.SetItemVisible(power_Btn, false);   
            MainPanelManager.Instance().SetPackBgIcon_EnableSate(false);
        }
        if (GameInstance.Instance().IsTutorialLv())
        {
            Start_PlayTutorial();
            MainPanelManager.Instance().HideTop();
            GameInstance.Instance().TaskMgr.lvTaskMgr.IsStarting = false;
        }
    }

    public bool IsTutorialing
    {
        get { return isTutorialing; }
    }

    public bool IsLockBack
    {
        get { return isLockBack;  }
    }

    /// <summary>
    /// The type is set before the first step runs. Step 0 does not read tutorialStep, and later
    /// taps increment it from its current value.
    /// </summary>
    public void Start_PlayTutorial()
    {
        curTutorialType = tutorialType_Play;
        OpenTutorial();
        Init_PlayTutorial();
        OnPlayTutorial_Step(0);
        isTutorialing = true;
    }

    public void End_PlayTutorial()
    {
        isTutorialing = false;
        GameData.Instance().settingData.tutorial_Play_Over = true;
    }

    /// <summary>
    /// Advances the play tutorial only when the caller's step equals the current one, so repeated
    /// or stale reports are ignored. For example, two reports of step 6 (kill enemy) move it to 7
    /// once; the second report sees 7 and returns.
    /// </summary>
    public void OnTutorialPlay_NextStep(int curStep)
    {
        if (curTutorialType != tutorialType_Play) return;
        if (curStep != tutorialStep) return;

        OnPlayTutorial_Step(++tutorialStep);
    }

    /// <summary>
    /// Same guard as the one-argument version, but jumps straight to nextStep instead of the
    /// following step.
    /// </summary>
    public void OnTutorialPlay_NextStep(int curStep, int nextStep)
    {
        if (curTutorialType != tutorialType_Play) return;
        if (curStep != tutorialStep) return;

        tutorialStep = nextStep;
        OnPlayTutorial_Step(nextStep);
    }

    /// <summary>
    /// Dispatches a play step. A number outside 0 to 9 matches no case, but it is still logged as a
    /// NEWBIE_STEP analytics event.
    /// </summary>
    void OnPlayTutorial_Step(int step)
    {
        switch(step)
        {
            case STEP_ShowHelp: Step_ShowHelp();break;
            case STEP_DragScreen: Step_DragScreen(); break;
            case STEP_MoveBtn: Step_MoveBtn(); break;
            case STEP_TipEatFood: Step_TipEatFood(); break;
            case STEP_EatFood: Step_EatFood(); break;
            case STEP_TipKillEnemy: Step_TipKillEnemy(); break;
            case STEP_KillEnemy: Step_KillEnemy(); break;
            case STEP_TipTask: Step_TipTask(); break;
            case STEP_Task: Step_Task(); break;
            case STEP_PlayTutorialOver: Step_PlayOver(); break;
        }
        Platform.FlurryLogEvent(Platform.NEWBIE_STEP, step);
    }

    /// <summary>
    /// Hides every HUD element the play tutorial reveals step by step, including the click panel,
    /// so the first steps cannot be tapped past.
    /// </summary>
    void Init_PlayTutorial()
    {
        M3DUtil.SetItemVisible(day_Widget, false);
        M3DUtil.SetItemVisible(power_Btn, false);
        M3DUtil.SetItemVisible(food_Btn, false);
        M3DUtil.SetItemVisible(bag_Widget, false);
        M3DUtil.SetItemVisible(setting_Btn, false);
        M3DUtil.SetItemVisible(main_bag_Widget, false);
        M3DUtil.SetItemVisible(clickEvent_Panel, false);
    }

    /// <summary>
    /// Opens the help panel and hides this tutorial panel while the game is paused. The next step
    /// resumes the game and shows the panel again.
    /// </summary>
    void Step_ShowHelp()
    {
        SimulatorWorldController.instance.helpPanelMgr.OnShow();
        M3DUtil.SetItemVisible(this.gameObject, false);

        GameInstance.Instance().Pause();
    }

    void Step_DragScreen()
    {
        GameInstance.Instance().Resume();
        M3DUtil.SetItemVisible(this.gameObject, true);
        M3DUtil.SetItemVisible(clickEvent_Panel, false);

        // Highlights the right-hand drag area, 492 wide and centred at x 144, so it spans x -102
        // to 390. The hand then sweeps from x -60 to 339 over 2 seconds, inside that span.
        Update_Bg_Center(144, -57, 492, 316);
        pot_Dsp.Set(128, 162, 0);
        SetDsp(PLAY_TUTORIAL_DSP[tutorialStep], pot_Dsp);

        startPot_Hand.Set(-60, -57, 0);
        endPot_Hand.Set(339, -57, 0);
        M3DUtil.SetItemVisible(hand_Sprite, true);
        HandAnimation(startPot_Hand, endPot_Hand, Vector3.zero, 2);
    }

    void Step_MoveBtn()
    {
        // The window is the joystick size plus 3 × PadX. With PadX 10, a 100-wide joystick gets a
        // 130-wide window.
        Update_Bg_Center(joystick_Btn.transform.localPosition, joystick_Btn.width + PadX * 3, joystick_Btn.height + PadY * 3, true);
        pot_Dsp.Set(  77, -44, 0);
        SetDsp(PLAY_TUTORIAL_DSP[tutorialStep], pot_Dsp);

        startPot_Hand.Set(-184, -138, 0);
        endPot_Hand.Set(  -208, -102, 0);
        rotate_Hand.Set(0, 0, 20);
        // The hand is tilted 20 degrees about z and moves a short diagonal over 1 second.
        HandAnimation(startPot_Hand, endPot_Hand, rotate_Hand, 1);
    }

    /// <summary>
    /// Pauses on the role level region and waits for a tap, showing the text with the tap prompt
    /// and no text background.
    /// </summary>
    void Step_Role_lv()
    {
        Update_Bg_Center(RoleLvRegion.transform.localPosition, RoleLvRegion.width, RoleLvRegion.height, true);
        pot_Dsp.Set(0, 121f, 0);
        SetDsp(PLAY_TUTORIAL_DSP[tutorialStep], pot_Dsp, true, false);
        M3DUtil.SetItemVisible(role_Widget, true);
        M3DUtil.SetItemVisible(hand_Sprite, false);
        M3DUtil.SetItemVisible(clickEvent_Panel, true);

        GameInstance.Instance().Pause();
    }

    void Step_Role_HP()
    {
        Update_Bg_Center(RoleHPRegion.transform.localPosition, RoleHPRegion.width, RoleHPRegion.height, true);
        pot_Dsp.Set(0, 121f, 0);
        SetDsp(PLAY_TUTORIAL_DSP[tutorialStep], pot_Dsp, true, false);

        GameInstance.Instance().Pause();
    }

    void Step_Role_Hunger()
    {
        Update_Bg_Center(RoleHungerRegion.transform.localPosition, RoleHungerRegion.width, RoleHungerRegion.height, true);
        pot_Dsp.Set(0, 121f, 0);
        SetDsp(PLAY_TUTORIAL_DSP[tutorialStep], pot_Dsp, true, false);

        GameInstance.Instance().Pause();
    }

    /// <summary>
    /// Highlights the same day-display rectangle used by Step_TipDay and reveals the day widget
    /// while paused.
    /// </summary>
    void Step_Day()
    {
        Update_Bg_Center(-10, 217, 300, 70);
        pot_Dsp.Set(0, 121f, 0);
        SetDsp(PLAY_TUTORIAL_DSP[tutorialStep], pot_Dsp);
        M3DUtil.SetItemVisible(day_Widget, true);

        GameInstance.Instance().Pause();
    }

    /// <summary>
    /// Tip steps follow one pattern: pause, show the text with TAP_CONTINUE, and enable the click
    /// panel so a tap moves on through OnClickEvent.
    /// </summary>
    void Step_TipEatFood()
    {
        M3DUtil.SetItemVisible(hand_Sprite, false);
        SetBgFullBlack();
        pot_Dsp.Set(0, 11, 0);
        SetDsp(PLAY_TUTORIAL_DSP[tutorialStep], pot_Dsp, true, false);
        M3DUtil.SetItemVisible(clickEvent_Panel, true);

        GameInstance.Instance().Pause();
    }

    /// <summary>
    /// Action steps follow the opposite pattern: resume, widen the highlight to 1000x1000, hide the
    /// text background and disable the click panel, so the player plays until game code calls
    /// OnTutorialPlay_NextStep.
    /// </summary>
    void Step_EatFood()
    {
        GameInstance.Instance().Resume();
        SetBgCenterHide();
        pot_Dsp.Set(0, 121, 0);
        SetDsp(PLAY_TUTORIAL_DSP[tutorialStep], pot_Dsp, false, true);
        M3DUtil.SetItemVisible(clickEvent_Panel, false);
    }

    void Step_JumpBtn()
    {
        Update_Bg_Center(jump_Btn.transform.localPosition, jump_Btn.width + PadX, jump_Btn.height + PadY, true);
        pot_Dsp.Set(0, 121f, 0);
        SetDsp(PLAY_TUTORIAL_DSP[tutorialStep], pot_Dsp);
        M3DUtil.SetItemVisible(jump_Btn, true);
        M3DUtil.SetItemVisible(hand_Sprite, false);
    }

    void Step_TongueBtn()
    {
        Update_Bg_Center(tongue_Btn.transform.localPosition, tongue_Btn.width + PadX, tongue_Btn.height + PadY, true);
        pot_Dsp.Set(0, 121, 0);
        SetDsp(PLAY_TUTORIAL_DSP[tutorialStep], pot_Dsp);
        M3DUtil.SetItemVisible(tongue_Btn, true);
    }

    /// <summary>
    /// Returns true once tutorialStep equals STEP_PlayTutorialOver (9), whatever tutorial type is
    /// running.
    /// </summary>
    public bool IsStep_AttackBtn()
    {
        return tutorialStep == STEP_PlayTutorialOver;
    }

    void Step_AttackBtn()
    {
        Update_Bg_Center(attack_Btn.transform.localPosition, attack_Btn.width + PadX, attack_Btn.height + PadY, true);
        pot_Dsp.Set(0, 121, 0);
        SetDsp(PLAY_TUTORIAL_DSP[tutorialStep], pot_Dsp);
        M3DUtil.SetItemVisible(attack_Btn, true);
    }

    /// <summary>
    /// Only compares the step number, so another tutorial sitting at step 6 also returns true.
    /// </summary>
    public bool IsStep_KillEnemy()
    {
        return tutorialStep == STEP_KillEnemy;
    }

    void Step_TipKillEnemy()
    {
        SetBgFullBlack();
        pot_Dsp.Set(0, 121f, 0);
        SetDsp(PLAY_TUTORIAL_DSP[tutorialStep], pot_Dsp, true, false);
        M3DUtil.SetItemVisible(clickEvent_Panel, true);

        GameInstance.Instance().Pause();
    }

    void Step_KillEnemy()
    {
        // Starts the attack button animation, which keeps running through the task steps until
        // Step_PlayOver ends it.
        attack_Btn.GetComponent<AnimationBtn>().StartAnimation();

        GameInstance.Instance().Resume();
        SetBgCenterHide();
        pot_Dsp.Set(0, 121f, 0);
        SetDsp(PLAY_TUTORIAL_DSP[tutorialStep], pot_Dsp, false, true);
        M3DUtil.SetItemVisible(clickEvent_Panel, false);
    }

    /// <summary>
    /// Shows and slides in the task panel, lets the level task begin and turns on enemy marks. It
    /// is called by Step_TipTask before that step pauses the game.
    /// </summary>
    public void PreStepTask()
    {
        PlayPanel.Instance().UpdateUI_Task();
        PlayPanel.Instance().cTaskPanelMgr.Show();
        PlayPanel.Instance().cTaskPanelMgr.StartMove_Show();
        GameInstance.Instance().TaskMgr.lvTaskMgr.IsStarting = true;
        SimulatorWorldController.instance.lvEditor.SetEnemyMark(true);
    }

    void Step_TipTask()
    {
        attack_Btn.GetComponent<AnimationBtn>().StartAnimation();
        PreStepTask();
        
        // Frames the task panel area, 330x108 at (250, 168).
        Update_Bg_Center(250, 168, 330, 108);
        pot_Dsp.Set(0, 11, 0);
        SetDsp(PLAY_TUTORIAL_DSP[tutorialStep], pot_Dsp, true, false);
        M3DUtil.SetItemVisible(clickEvent_Panel, true);

        GameInstance.Instance().Pause();
    }

    void Step_Task()
    {
        GameInstance.Instance().Resume();
        SetBgCenterHide();
        
        pot_Dsp.Set(0, 122, 0);
        SetDsp(PLAY_TUTORIAL_DSP[tutorialStep], pot_Dsp, false, true);
        M3DUtil.SetItemVisible(clickEvent_Panel, false);
    }

    /// <summary>
    /// Ends the attack animation, records the play tutorial as finished and hides the panel.
    /// </summary>
    void Step_PlayOver()
    {
        attack_Btn.GetComponent<AnimationBtn>().EndAnimation();
        End_PlayTutorial();
        M3DUtil.SetItemVisible(this, false);
    }

    void OnLoadNextLv()
    {
        // The diary id is advanced before OnStart so the restarted game picks up the next entry.
        GameData.Instance().depotData.lastPlayDiaryId++;
        GameInstance.Instance().OnStart();
    }

    
    public void HidDsp()
    {
        M3DUtil.SetItemVisible(dsp_Label, false);
    }
   
    

//  ============================== weapon tutorial

    public void Start_WeaponTutorial()
    {
        // Starts at STEP_Bag, skipping STEP_PickUp. tutorialStep is set before dispatch because
        // Step_Bag reads WEAPON_TUTORIAL_DSP[tutorialStep].
        OpenTutorial();
        curTutorialType = tutorialType_Weapon;
        tutorialStep = STEP_Bag;
        OnWeaponTutorial(STEP_Bag);
        isTutorialing = true;
        // Back navigation is locked until End_WeaponTutorial clears it.
        isLockBack = true;
        Debug.Log(" start weapon Tutorial");
    }

    public void End_WeaponTutorial()
    {
        isTutorialing = false;
        // Makes Init stop hiding the bag and power widgets on later runs.
        GameData.Instance().settingData.tutorial_Weapon_Over = true;
        isLockBack = false;
        CloseTutorial();
        Debug.Log(" end weapon Tutorial");   
    }
    
    /// <summary>
    /// Returns to the play tutorial at its task tip. The step runs before the type is switched
    /// back, which works because Step_TipTask does not read curTutorialType.
    /// </summary>
    void Resume2PlayTutorial()
    {
        tutorialStep = STEP_TipTask;
        OnPlayTutorial_Step(tutorialStep);
        curTutorialType = tutorialType_Play;
        isTutorialing = true;
    }

    public void OnWeaponTutorial_NextStep(int curStep)
    {
        if (curTutorialType != tutorialType_Weapon) return;
        if (curStep != tutorialStep) return;

        OnWeaponTutorial(++tutorialStep);
    }

    public void OnWeaponTutorial(int step)
    {
        switch(step)
        {
            case STEP_PickUp: Step_PickUp(); break;
            case STEP_Bag: Step_Bag(); break;
            case STEP_ComposeWeapon: Step_ComposeWeapon(); break;
            case STEP_EquipWeapon: Step_EquipWeapon(); break;
            case STEP_UseWeapon: Step_UseWeapon(); break;
        }
    }

    /// <summary>
    /// Only raises the flag readable through IsPreStepBag. Nothing here clears it.
    /// </summary>
    public void Show_Bag()
    {
        isPreStepBag = true;
    }

    public bool IsPreStepBag
    {
        get { return isPreStepBag; }
    }

    void Step_PickUp()
    {
        SetBgCenterHide();
        pot_Dsp.Set(0, 121f, 0);
        SetDsp(WEAPON_TUTORIAL_DSP[tutorialStep], pot_Dsp, false, true);
    }

    /// <summary>
    /// Reveals the bag widget and enables its icon, then frames it with PadX/PadY added and pauses
    /// until the player opens the backpack.
    /// </summary>
    void Step_Bag()
    {
        M3DUtil.SetItemVisible(clickEvent_Panel, false);
        M3DUtil.SetItemVisible(hand_Sprite, false);

        Update_Bg_Center(bag_Widget.transform.localPosition, bag_Widget.width + PadX, bag_Widget.height + PadY, true);
        pot_Dsp.Set(-92,123, 0);
        SetDsp(WEAPON_TUTORIAL_DSP[tutorialStep], pot_Dsp);
        M3DUtil.SetItemVisible(bag_Widget, true);
        MainPanelManager.Instance().SetPackBgIcon_EnableSate(true);

        GameInstance.Instance().Pause();
    }

    void Step_ComposeWeapon()
    {
        // Fetches the first weapon item's upgrade sprite, but the frame here is a fixed 134x102
        // rectangle. Update_ComposeWeapon_Region later snaps it to the real button.
        UISprite tmp_Sprite = GameInstance.Instance().BackpackPanelMgr.GetFirstWeaponItem().upgradeBtn.upgradeSprite;
        Update_Bg_Center(12, 58, 134, 102);
        pot_Dsp.Set(26, -26, 0);
        SetDsp(WEAPON_TUTORIAL_DSP[tutorialStep], pot_Dsp);
    }

    /// <summary>
    /// Reframes the first weapon's upgrade button only while the weapon tutorial is on the compose
    /// step. It uses world position because the button belongs to the backpack panel, not this one.
    /// </summary>
    public void Update_ComposeWeapon_Region()
    {
        if (tutorialStep == STEP_ComposeWeapon && curTutorialType == tutorialType_Weapon)
        {
            UISprite tmp_Sprite = GameInstance.Instance().BackpackPanelMgr.GetFirstWeaponItem()
                .upgradeBtn.gameObject.GetComponent<UISprite>();
            Update_Bg_Center(tmp_Sprite.transform.position, tmp_Sprite.width + PadX, tmp_Sprite.height + PadY, false);
        }
    }

    /// <summary>
    /// Frames the first weapon's equip button in world space, padded by PadX/PadY.
    /// </summary>
    void Step_EquipWeapon()
    {
        UISprite tmp_Sprite = GameInstance.Instance().BackpackPanelMgr.GetFirstWeaponItem()
            .equipBtn.gameObject.GetComponent<UISprite>();
        Update_Bg_Center(tmp_Sprite.transform.position, tmp_Sprite.width + PadX, tmp_Sprite.height + PadY, false);
        pot_Dsp.Set(145f ,-29, 0);
        SetDsp(WEAPON_TUTORIAL_DSP[tutorialStep], pot_Dsp);
    }

    /// <summary>
    /// Same re-alignment as Update_ComposeWeapon_Region, for the equip button on the equip step.
    /// </summary>
    public void Update_EquipWeapon_Region()
    {
        if (tutorialStep == STEP_EquipWeapon && curTutorialType == tutorialType_Weapon)
        {
            UISprite tmp_Sprite = GameInstance.Instance().BackpackPanelMgr.GetFirstWeaponItem()
                .equipBtn.gameObject.GetComponent<UISprite>();
            Update_Bg_Center(tmp_Sprite.transform.position, tmp_Sprite.width + PadX, tmp_Sprite.height + PadY, false);
        }
    }

    /// <summary>
    /// Closes the depot through the tutorial path, reveals and frames the power button, and resumes
    /// play so the weapon can be used.
    /// </summary>
    void Step_UseWeapon()
    {
        GameInstance.Instance().OnDepotClose_Tutorial();

        UIWidget tmp_Sprite = power_Btn;
        Update_Bg_Center(tmp_Sprite.transform.position, tmp_Sprite.width + PadX, tmp_Sprite.height + PadY, false);
        pot_Dsp.Set(12f, -91, 0);
        SetDsp(WEAPON_TUTORIAL_DSP[tutorialStep], pot_Dsp);  
        M3DUtil.SetItemVisible(power_Btn,true);

        GameInstance.Instance().Resume();
    }

//  ======================== eat hamburger tutorial

    public void Start_HamburgerTutorial()
    {
        // Step_Eat uses a single string, not tutorialStep, so setting the step and type after
        // dispatch does not change what is shown.
        OpenTutorial();
        OnHamburgerTutorial(STEP_Eat);
        isTutorialing = true;
        tutorialStep = STEP_Eat;
        curTutorialType = tutorialType_Hamburger;
    }

    /// <summary>
    /// Besides recording completion, this resumes the game paused by Step_Eat.
    /// </summary>
    public void End_HamburgerTutorial()
    {
        isTutorialing = false;
        GameData.Instance().settingData.tutorial_Hamburger_Over = true;
        CloseTutorial();
        GameInstance.Instance().Resume();
    }
    
    public void OnHamburgerTutorial_NextStep(int curStep)
    {
        if (curTutorialType != tutorialType_Hamburger) return;
        if (curStep != tutorialStep) return;

        OnHamburgerTutorial(++tutorialStep);
    }

    public void OnHamburgerTutorial(int step)
    {
        switch(step)
        {
            case STEP_Eat: Step_Eat();break;
        }
    }


    /// <summary>
    /// Reveals the food button, frames it with padding, and pauses with the click panel hidden, so
    /// only the button itself can end the tip.
    /// </summary>
    public void Step_Eat()
    {
        Update_Bg_Center(food_Btn.transform.localPosition, food_Btn.width + PadX, food_Btn.height + PadY, true);
        pot_Dsp.Set(-87,-179, 0);
        SetDsp(EATHAMBURG_TUTORIAL_DSP, pot_Dsp);
        M3DUtil.SetItemVisible(food_Btn,true);
        M3DUtil.SetItemVisible(hand_Sprite, false);
        M3DUtil.SetItemVisible(clickEvent_Panel, false);
        
        GameInstance.Instance().Pause();
    }
    
//  =========================== Day Tutorial
    public void Start_DayTutorial()
    {
        OpenTutorial();
        // The step is set before dispatch because Step_TipDay reads
        // DAY_TUTORIAL_DSP[tutorialStep].
        tutorialStep = STEP_TipDay;
        OnDayTutorial(STEP_TipDay);
        curTutorialType = tutorialType_Day;
        isTutorialing = true;
    }

    public void End_DayTutorial()
    {
        isTutorialing = false;
        GameData.Instance().settingData.tutorial_Day_Over = true;
        CloseTutorial();
        GameInstance.Instance().Resume();
    }
    
    public void OnDayTutorial_NextStep(int curStep)
    {
        if (curTutorialType != tutorialType_Day) return;
        if (curStep != tutorialStep) return;

        OnDayTutorial(++tutorialStep);
    }

    public void OnDayTutorial(int step)
    {
        switch(step)
        {
            case STEP_TipDay: Step_TipDay();break;
            case STEP_TipDay_Over: Step_TipDay_Over(); break;
            case STEP_DayTutorial_Over: Step_DayTutorial_Over(); break;
        }
    }

    /// <summary>
    /// Frames the day display at (-10, 217), 300x70, and pauses until a tap advances to the closing
    /// text.
    /// </summary>
    public void Step_TipDay()
    {
        Update_Bg_Center(-10, 217, 300, 70);
        pot_Dsp.Set(0, 121f, 0);
        SetDsp(DAY_TUTORIAL_DSP[tutorialStep], pot_Dsp, true, false);
        M3DUtil.SetItemVisible(hand_Sprite, false);

        GameInstance.Instance().Pause();
    }

    /// <summary>
    /// The second tap after this step reaches STEP_DayTutorial_Over, which ends the tutorial and
    /// resumes the game.
    /// </summary>
    public void Step_TipDay_Over()
    {
        SetBgFullBlack();
        pot_Dsp.Set(0, 11, 0);
        SetDsp(DAY_TUTORIAL_DSP[tutorialStep], pot_Dsp, true, false);

        M3DUtil.SetItemVisible(hand_Sprite, false);

        GameInstance.Instance().Pause();
    }

    public void Step_DayTutorial_Over()
    {
        End_DayTutorial();
    }

   

/// buyBull  ==============================
    public bool IsBuyBullTutorialing()
    {
        return isTutorialing && curTutorialType == tutorialType_BuyBull;
    }
        
    public void Start_BuyBullTutorial()
    {
        OpenTutorial();
        // The step is set before dispatch because Step_BuyBull reads
        // BUYBULL_TUTORIAL_DSP[tutorialStep].
        tutorialStep = STEP_BuyBull;
        OnBuyBullTutorial(STEP_BuyBull);
        isTutorialing = true;
        curTutorialType = tutorialType_BuyBull;
    }

    public void End_BuyBullTutorial()
    {
        isTutorialing = false;
        GameData.Instance().settingData.tutorial_BuyBullOver = true;
        CloseTutorial();
        GameInstance.Instance().Resume();
    }
    
    public void OnBuyBullTutorial_NextStep(int curStep)
    {
        if (curTutorialType != tutorialType_BuyBull) return;
        if (curStep != tutorialStep) return;

        OnBuyBullTutorial(++tutorialStep);
    }

    /// <summary>
    /// Step 1 ends the tutorial directly, so the next advance after the tip closes it.
    /// </summary>
    public void OnBuyBullTutorial(int step)
    {
        switch(step)
        {
            case STEP_BuyBull: Step_BuyBull();break;
            case STEP_BuyBull_Tutorial_Over: End_BuyBullTutorial(); break;            
        }
    }


    /// <summary>
    /// Frames a 448x330 area centred at x -146, spanning x -370 to 78. The hand sweeps from -304 to
    /// 22 over 2 seconds to show the slide gesture.
    /// </summary>
    public void Step_BuyBull()
    {
        Update_Bg_Center(-146, -74, 448, 330);
        pot_Dsp.Set(-161, 135, 0);
        SetDsp(BUYBULL_TUTORIAL_DSP[tutorialStep], pot_Dsp);
        
        startPot_Hand.Set(-304, -64, 0);
        endPot_Hand.Set(22, -64, 0);
        M3DUtil.SetItemVisible(hand_Sprite, true);
        HandAnimation(startPot_Hand, endPot_Hand, Vector3.zero, 2);
        M3DUtil.SetItemVisible(clickEvent_Panel, false);
        
        GameInstance.Instance().Pause();
    }
   
///  ============================== reload weapon tip
    
    int weaponId = -1;
    /// <summary>
    /// Hides the text and frame until Update_ReloadTip_Region can locate the weapon's reload
    /// button, and locks back navigation until End_ReloadTutorial.
    /// </summary>
    public void Start_ReloadTutorial(int weaponId)
    {
        OpenTutorial();
        OnReloadTutorial(STEP_ReloadTip);
        isTutorialing = true;
        tutorialStep = STEP_ReloadTip;
        curTutorialType = tutorialType_ReloadWeapon;
        this.weaponId = weaponId;
        isLockBack = true;
    }

    /// <summary>
    /// Does nothing unless the reload tutorial is active, so repeated calls only record completion
    /// once and never close another tutorial's panel.
    /// </summary>
    public void End_ReloadTutorial()
    {
        if(!IsReloadTipTutorial())
            return;

        isTutorialing = false;
        GameData.Instance().settingData.tutorial_ReloadWeapon_Over = true;                
        CloseTutorial();
        weaponId = -1;
        isLockBack = false;
    }

    public void OnReloadTutorial_NextStep(int curStep)
    {
        if (curTutorialType != tutorialType_ReloadWeapon) return;
        if (curStep != tutorialStep) return;

        OnReloadTutorial(++tutorialStep);
    }

    public void OnReloadTutorial(int step)
    {
        switch(step)
        {
            case STEP_ReloadTip: Step_ReloadTip();break;
        }
    }
    
    /// <summary>
    /// Widens the frame and hides the label and hand, leaving only the click panel active until the
    /// reload button is located.
    /// </summary>
    public void Step_ReloadTip()
    {
        SetBgCenterHide();
        M3DUtil.SetItemVisible(dsp_Label, false);
        M3DUtil.SetItemVisible(hand_Sprite, false);
        M3DUtil.SetItemVisible(clickEvent_Panel, true);
    }

    /// <summary>
    /// Once a weapon is set, frames its reload sprite at world position with no padding, shows the
    /// text 60 units below the panel centre, and turns the click panel off.
    /// </summary>
    public void Update_ReloadTip_Region()
    {
        if (weaponId != -1)
        {
            UISprite tmp_Sprite = GameInstance.Instance().BackpackPanelMgr.GetWeaponItem(weaponId).reloadBtn.selfSprite;
            Update_Bg_Center(tmp_Sprite.transform.position, tmp_Sprite.width, tmp_Sprite.height, false);
            M3DUtil.SetItemVisible(dsp_Label, true);
            pot_Dsp.Set(0, -60, 0);
            SetDsp(RELOADWEAPON_TUTORIAL_DSP, pot_Dsp);
            M3DUtil.SetItemVisible(clickEvent_Panel, false);
        }
    }

    /// <summary>
    /// True only while the reload tutorial is the running one.
    /// </summary>
    public bool IsReloadTipTutorial()
    {
        return isTutorialing && curTutorialType == tutorialType_ReloadWeapon; 
    }

    public void Start_LvTaskTutorial()
    {
        OpenTutorial();
        tutorialStep = STEP_LvTask_Tip;
        OnLvTaskTutorial(STEP_LvTask_Tip);
        curTutorialType = tutorialType_LvTask;
        isTutorialing = true;
    }

    public void End_LvTaskTutorial()
    {
        isTutorialing = false;
        GameData.Instance().settingData.tutorial_LvTask_Over = true;   
        CloseTutorial();
    }
    
    public void OnLvTaskTutorial_NextStep(int curStep)
    {
        if (curTutorialType != tutorialType_LvTask) return;
        if (curStep != tutorialStep) return;

        OnLvTaskTutorial(++tutorialStep);
    }

    /// <summary>
    /// Step 1 ends the tutorial, so the first advance after the tip closes it.
    /// </summary>
    public void OnLvTaskTutorial(int step)
    {
        switch(step)
        {
            case STEP_LvTask_Tip: Step_LvTaskTip();break;
            case STEP_LvTaskTutorial_Over: Step_LvTaskTutorial_Over(); break;
        }
    }

    public void Step_LvTaskTip()
    {
        // Frames a 502x124 band at (0, 116) and pauses until a tap.
        Update_Bg_Center(0, 116, 502, 124);
        pot_Dsp.Set(0, 26, 0);
        SetDsp(LVTASK_TUTORIAL_DSP, pot_Dsp, true, false);
        M3DUtil.SetItemVisible(hand_Sprite, false);

        GameInstance.Instance().Pause();        
    }

    public void Step_LvTaskTutorial_Over()
    {
        End_LvTaskTutorial();
    }

    // -----------------------------------
    private Vector3 pot_Dsp;

    /// <summary>
    /// Registers the singleton and starts hidden. Init and the Start_* methods open the panel when
    /// needed.
    /// </summary>
    void Awake()
    {
        g_Instance = this;
        CloseTutorial();
    }

    void Start () {
    }

    // Update is called once per frame
    void Update() {
    }

    ///  =================================== helper
    public TweenPosition hand_TweenPosition;
    /// <summary>
    /// Tween endpoints and hand rotation, reused by each step that animates the hand.
    /// </summary>
    private Vector3 startPot_Hand;
    private Vector3 endPot_Hand;
    private Vector3 rotate_Hand;
    Vector3 tmp = Vector3.zero;


    /// <summary>
    /// Places a 1000x1000 frame at the origin, used by steps where the player acts freely.
    /// </summary>
    void SetBgCenterHide()
    {
        Update_Bg_Center(Vector3.zero, 1000, 1000, true);
    }

    /// <summary>
    /// Moves the frame to (0, 800) with zero width and height, used by tip steps that frame no
    /// control.
    /// </summary>
    void SetBgFullBlack()
    {
        Update_Bg_Center(0, 800, 0, 0);
    }

    void SetDsp(string text, Vector3 pot)
    {
        SetDsp(text, pot, false, false);
    }

    /// <summary>
    /// addContinue appends the tap prompt. hideBg hides the label's first child, which must exist
    /// or GetChild(0) throws.
    /// </summary>
    void SetDsp(string text, Vector3 pot, bool addContinue, bool hideBg)
    {
        dsp_Label.transform.localPosition = pot;
        dsp_Label.text = addContinue? text + TAP_CONTINUE : text;
        M3DUtil.SetItemVisible(dsp_Label.transform.GetChild(0).gameObject, !hideBg);
    }

    void HandAnimation(Vector3 startPot, Vector3 endPot)
    {
        HandAnimation(startPot, endPot, Vector3.zero, 1);
    }

    /// <summary>
    /// Sets the hand's rotation from Euler angles, then restarts its position tween from startPot
    /// to endPot lasting duration seconds.
    /// </summary>
    void HandAnimation(Vector3 startPot, Vector3 endPot, Vector3 rotate, float duration)
    {
        hand_Sprite.transform.localRotation = Quaternion.Euler(rotate);
        hand_TweenPosition.enabled = true;
        hand_TweenPosition.ResetToBeginning();
        hand_TweenPosition.from = startPot;
        hand_TweenPosition.to = endPot;
        hand_TweenPosition.duration = duration;
    }

    void Update_Bg_Center(float x, float y, int w, int h)
    {
        Update_Bg_Center(x, y, w, h, true);
    }

    /// <summary>
    /// Copies the coordinates into a scratch vector with z 0 before applying them.
    /// </summary>
    void Update_Bg_Center(float x, float y, int w, int h, bool local)
    {
        tmp.Set(x, y, 0);
        Update_Bg_Center(tmp, w, h, local);
    }

    /// <summary>
    /// local chooses between position relative to the parent, for HUD widgets on this panel, and
    /// world position, for backpack buttons under other panels.
    /// </summary>
    void Update_Bg_Center(Vector3 pot, int w, int h, bool local)
    {
          if(local)
             bg_Center.transform.localPosition = pot;
          else
              bg_Center.transform.position = pot;
        bg_Center.width = w;
        bg_Center.height = h;
    }
}
