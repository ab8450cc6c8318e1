/*
 * Runs the slot-machine panel. It builds a ring of SlotItem cells, charges a free play, coins or
 * gems, and then spins a selector around the ring. The spin follows a TweenValue: each frame,
 * tween progress is mapped to a cell index, and the tween's end settles on a target chosen by
 * SlotManager. After a 0.6 second delay the prize is granted, shown in the reward dialog and
 * saved. m_Sloting gates Update, both play buttons and back navigation while a spin runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlotPanelManager : AnimationPanel
{
    private SlotManager slotMgr;
    private SlotItem[] slotItems;

	public Transform itemsNodeTf;

	public Transform selectedTf;
    public UILabel cost_Label;
    public UILabel cost_Coin_Label;

    /// <summary>
    /// Position of selectedTf at Awake; the ring is laid out from it.
    /// </summary>
    private Vector3 baseStartPot;

    public TweenValue tweenValue;
    /// <summary>
    /// Total number of cell steps for the current spin; Update_Sloting scales it by tween progress.
    /// </summary>
    private int targetTurnNum;
    private int curTurnNum;

    private int targetId;
    /// <summary>
    /// Cell where the selector rests; the next spin counts forward from it.
    /// </summary>
    private int curId;
    /// <summary>
    /// Last cell highlighted, used to play a tick only when the selector moves.
    /// </summary>
    private int old_LocId;
    private float turnAmout;
    
    public int spanX = 100;
    public int spanY = 100;
    
    private int minLoopNum = 10;
    private int maxLoopNum = 12;

    private bool m_Sloting;

	private Slot curSlot;

    private void Awake()
    {
        baseStartPot = selectedTf.transform.position;
		
    }
    
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (m_Sloting)
        {
            Update_Sloting();
        }		
	}
		
	/// <summary>
	/// Cells are deactivated at creation and laid out in the same pass; baseStartPot from Awake
	/// must already be set.
	/// </summary>
	public void InitItems(SlotManager slotMgr,GameObject slotItem_Prefab)
	{
        this.slotMgr = slotMgr;

        slotItems = new SlotItem[SlotManager.NUM];

        GameObject item;
        for (int i = 0; i < SlotManager.NUM; i++)
        {
            item = Instantiate(slotItem_Prefab) as GameObject;
            slotItems[i] = item.GetComponent<SlotItem>();
            item.SetActiveRecursively(false);
            item.transform.parent = itemsNodeTf;

            LayoutItem(slotItems[i], i);
        }
	}
	
	/// <summary>
	/// Places ids on a clockwise rectangle 8 wide and 4 tall: 0 to 7 run along the top row, 8 and 9
	/// go down the right column, 10 to 17 run back along the bottom row, and 18 and 19 rise up the
	/// left column. For example, id 18 gets y = base - 2 * spanY.
	/// </summary>
	private void LayoutItem(SlotItem item, int locId)
	{
		Vector3 pot = baseStartPot;
		
		if (locId <= 7)
		{
			pot.x = baseStartPot.x + locId * spanX;
		}
		else if (locId <= 9)
		{
			pot.x = baseStartPot.x + 7 * spanX;
			pot.y = baseStartPot.y + (7 - locId) * spanY;
		}
		else if (locId <= 17)
		{
			pot.x = baseStartPot.x + (17 - locId) * spanX;
			pot.y = baseStartPot.y - 3 * spanY;
		}
		else
		{
			pot.x = baseStartPot.x;
			pot.y = baseStartPot.y + (locId - 20) * spanY;
		}
		item.transform.position = pot;
	}
	
	/* 	
	 * 	AnimationPanel 
	 */
    public override void _UpdateUI()
    {
        for(int i=0; i<slotItems.Length; i++)
        {
            slotItems[i].UpdateUI(slotMgr.slots[i]);
        }

        UpdateUI_Cost();
    }

    private void UpdateUI_Cost()
    {
        // The free flag swaps both price labels to "FREE" at once; the slot tip in the menu is
        // refreshed with them.
        cost_Label.text = IsFree() ? "FREE" : GameData.PLAY_SLOT_COST + string.Empty;
        cost_Coin_Label.text = IsFree() ? "FREE" : GameData.PLAY_SLOT_COST_COIN + string.Empty;

        MenuPanelManager.Instance().UpdateUI_SlotTip();
    }
	
	public override void _OnShow()
	{
		GameObject camera = GameObject.FindGameObjectWithTag("NguiMainCamera");
		SetParent(camera.transform);
	}
	
	public override void _OnHideOver()
	{
		SetParent(null);
	}

	public override bool _OnBack()
	{
		// Refuses back navigation while a spin is in progress, so the reward step cannot be
		// skipped.
		if (m_Sloting == true)
		{
			return false;
		}
		
		return base._OnBack();
	}

    private bool IsFree()
    {
        return GameData.Instance().IsSlotFree();
    }
    //To shitf the coin for the play times
    public void OnPlayCoin()
    {
        GameInstance.Instance().PlayBtnSound();
        // The button sound plays even when a spin is already running; the click is then ignored.
        if (m_Sloting == true)
        {
            return;
        }
        if (IsFree())
        {
            // Using the free play clears the flag, so the next play is charged.
            GameData.Instance().permanentData.freeSlot = false;
            UpdateUI_Cost();

            //Flurry:
            Platform.FlurryLogEvent(Platform.SLOT_FREETIMES, 1);
        }
        else
        {
            if (GameData.Instance().HasEnoughCoin(GameData.PLAY_SLOT_COST_COIN))
            {
                GameData.Instance().permanentData.CostCoin(GameData.PLAY_SLOT_COST_COIN);
                MainPanelManager.Instance().CorrectionNum();
                //Flurry~~~~~~~~~~~~
                int num;
                // Post-increment logs the count from before this play; a stored 4 is logged as 4
                // and saved as 5.
                num = GameData.Instance().permanentData.playSlotTimes_UseCoin++;
                Platform.FlurryLogEvent(Platform.SLOT_PLAYTIMES_USECOIN, num);
            }
            else
            {
                GameInstance.Instance().OnShopShow_Coin();
                //Motivation
                Platform.BUYGEMFROM = Platform.BUYCOINFORM_PLAYSLOT_USECOIN;
                Platform.FlurryLogEvent(Platform.PAYMOTIVATION_BUYGEMFROM, Platform.BUYGEMFROM);
                return;
            }
        }

        OnPlay();
        
    }

    /// <summary>
    /// Same flow as OnPlayCoin, but it charges PLAY_SLOT_COST gems and sends short players to the
    /// gem shop.
    /// </summary>
    public void OnPlayGem()
    {
        GameInstance.Instance().PlayBtnSound();
        if (m_Sloting == true)
        {
            return;
        }
        if (IsFree())
        {
            GameData.Instance().permanentData.freeSlot = false;
            UpdateUI_Cost();

            //Flurry:
            Platform.FlurryLogEvent(Platform.SLOT_FREETIMES, 1);
        }
        else
        {
            if (GameData.Instance().HasEnoughGem(GameData.PLAY_SLOT_COST))
            {
                GameData.Instance().permanentData.CostGem(GameData.PLAY_SLOT_COST);
                MainPanelManager.Instance().CorrectionNum();
                //Flurry~~~~~~~~~~~~
                int num;
                num = GameData.Instance().permanentData.playSlotTimes_UseGem++;
                Platform.FlurryLogEvent(Platform.SLOT_PLAYTIMES, num);

            }
            else
            {
                GameInstance.Instance().OnShopShow_Gem();

                //Motivation
                Platform.BUYGEMFROM = Platform.BUYGEMFROM_PLAYSLOT;
                Platform.FlurryLogEvent(Platform.PAYMOTIVATION_BUYGEMFROM, Platform.BUYGEMFROM);
                return;
            }
        }

        OnPlay();
    }

    /// <summary>
    /// Starts a spin that lands on SlotManager's random pick. Callers have already charged for it.
    /// </summary>
    public void OnPlay()
    {
        GameInstance.Instance().TaskMgr.dailyTaskMgr.CheckTaskProgress((int)TargetType.TYPE_CLICK_SLOT, 1);

        targetId = slotMgr.GetRandomId();

        // Int Random.Range excludes the upper bound, so the spin makes 10 or 11 full laps.
        int loopNum = Random.Range(minLoopNum, maxLoopNum);
        int disNum = targetId - curId;
        // Adds the forward distance from curId to targetId, wrapping negatives. With 20 cells,
        // curId 15 and targetId 3, disNum is -12, so 8 steps are added; with 10 laps the total is
        // 208.
        targetTurnNum = loopNum * SlotManager.NUM + (disNum >= 0 ? disNum : (SlotManager.NUM + disNum));

        m_Sloting = true;

        turnAmout = 0;

        tweenValue.ResetToBeginning();
        tweenValue.PlayForward();

        DebuggerUtil.Log(" target id="+targetId);
    }

    /// <summary>
    /// At tween value 1, the step count reaches targetTurnNum, and (targetTurnNum + curId) % NUM
    /// equals targetId, so the selector ends on the target.
    /// </summary>
    private void Update_Sloting()
    {
        float interp = tweenValue.value;
        turnAmout = targetTurnNum * interp;
        curTurnNum = (int)turnAmout;

        int targetLocId = (curTurnNum + curId) % SlotManager.NUM;

        selectedTf.transform.position = slotItems[targetLocId].transform.position;

        if (old_LocId != targetLocId)
        {
            SoundManager.Instance().PlaySound2D(SoundType.SLOTING);
        }

        old_LocId = targetLocId;

    }

    /// <summary>
    /// Public entry used to end the spin once the tween completes.
    /// </summary>
    public void TweenOver()
    {
       	SlotingOver();
    }

    private void SlotingOver()
    {
        SoundManager.Instance().PlaySound2D(SoundType.SLOTING);

		m_Sloting = false;
		// Storing the result as curId makes the next spin start from this cell.
		curId = targetId;

		curSlot = slotMgr.slots[curId];

		selectedTf.transform.position = slotItems[curId].transform.position;

		// The reward dialog is deferred by 0.6 seconds through a pooled DelayEvent.
		DelayEvent de = DelayEvent.Instance().pools.Obtain();
		de.delayTime = 0.6f;
		de.OnDelay = RewardDlg;
		GameInstance.Instance().DelayEventMgr.AddDelayEvent(de);
    }

    /// <summary>
    /// Grants the landed slot's prize by type, queues it for the reward dialog and saves the game
    /// data.
    /// </summary>
    private void RewardDlg()
    {
        List<RewardDlgData> list = new List<RewardDlgData>();

        RewardDlgData data = RewardDlgData.Instance().pool.Obtain();
        
        switch (curSlot.ObjectId)
        {
		    case (int)SlotObjType.Coin: data.name = "Coins_icon";
                GameData.Instance().permanentData.AddCoinNum(curSlot.Num);
                break;
		    case (int)SlotObjType.Gem: data.name = "gem_icon";
                GameData.Instance().permanentData.AddGemNum(curSlot.Num);
                break;
		    case (int)SlotObjType.Humberger: data.name = "humberger_icon";
                GameData.Instance().permanentData.hamburger += curSlot.Num;
                break;
            // Other ids count as weapon parts only within 0 to PARTSNUM - 1; other ids add nothing
            // to storage.
            default: if (curSlot.ObjectId >= 0 && curSlot.ObjectId <= GameData.PARTSNUM - 1)
                {
                    data.name = "weapon_parts" + curSlot.ObjectId;
                    GameData.Instance().depotData.Add_Parts_Num(curSlot.ObjectId, curSlot.Num);
                }
                break;
		}

        data.num = curSlot.Num;
        list.Add(data);
        MainPanelManager.Instance().rewardDlgMgr.StartShowRewardData(list);

        GameData.Instance().Save();
    }
}
