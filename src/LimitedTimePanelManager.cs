/*
 * Limited-time gem offer panel: one purchase for 400 gems grants a fixed bundle of coins, a weapon
 * and hamburgers. It parents itself under the NGUI camera while shown and detaches after hiding.
 * UpdateUI_LeftTime refreshes the countdown text and disables the buy button once the offer has
 * been bought.
 */
using UnityEngine;
using System.Collections.Generic;

public class LimitedTimePanelManager : AnimationPanel
{		
	public UILabel leftTime_Label;
	public UIButton buy_Btn;

	/// <summary>
	/// itemIds and itemNums are parallel arrays; the switch in OnBuy and GetBoundsIconName both map
	/// these ids to items.
	/// </summary>
	private int[] itemIds = new int[]{GameData.COIN_ID,GameData.WEAPON_ID + GameData.LIMITED_WEAPON_ID,GameData.HUMBARG_ID};
	private int[] itemNums = new int[]{20000,1,30};
	private int price = 400;
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
	
	}
	
	public override bool _OnBack()
	{	
		//处理返回键模块
		return base._OnBack();
	}
	
	public override void _OnShow()
	{
		GameObject cameraGo = GameObject.FindGameObjectWithTag("NguiMainCamera");
		SetParent(cameraGo.transform);
	}
	
	public override void _OnHideOver()
	{
		SetParent(null);
	}
	
	public void OnBuy()
	{
		GameInstance.Instance().PlayBtnSound();
		bool result = GameData.Instance().HasEnoughGem(price);
		// Without enough gems it opens the gem shop and logs this offer as the purchase source,
		// granting nothing.
		if(!result){
			GameInstance.Instance().OnShopShow_Gem();	
			
			Platform.BUYGEMFROM = Platform.BUYGEMFROM_LIMITEDTIME;
			Platform.FlurryLogEvent(Platform.PAYMOTIVATION_BUYGEMFROM, Platform.BUYGEMFROM);
			
			return;
		}
		
		List<RewardDlgData> list = new List<RewardDlgData>();
		for(int i=0;i<itemIds.Length;i++)
		{
			RewardDlgData rd = RewardDlgData.Instance().pool.Obtain();
			rd.name = GetBoundsIconName(itemIds[i]);
			rd.num = itemNums[i];
			list.Add(rd);
			
			switch(itemIds[i])
			{
			case GameData.GEM_ID: GameData.Instance().permanentData.AddGemNum(itemNums[i]); break;
			case GameData.COIN_ID: GameData.Instance().permanentData.AddCoinNum(itemNums[i]); break;
			case GameData.HUMBARG_ID: GameData.Instance().permanentData.hamburger += itemNums[i]; break;
			case GameData.WEAPON_ID + GameData.LIMITED_WEAPON_ID: 
				// Weapon 2 is both unlocked and equipped.
				GameInstance.Instance().BackpackMgr.GetWeaponById(GameData.LIMITED_WEAPON_ID).Obtained();
				GameData.Instance().depotData.equipedWeaponId = GameData.LIMITED_WEAPON_ID; break;
			}
		}
		
		GameInstance.Instance().OnBack();
		MainPanelManager.Instance().rewardDlgMgr.StartShowRewardData(list);
		GameData.Instance().permanentData.isOverLimitedTime = true;
		// Gems are charged only after all items are granted and the offer is marked used; Save
		// then persists everything at once.
		GameData.Instance().permanentData.CostGem(price);
		
		//Update
		MenuPanelManager.Instance().UpdateUI_LimitedTime(string.Empty);
		
		//Flurry
		Platform.FlurryLogEvent(Platform.SHOP_LIMITEDTIME, 1);
		
		//Save!!!
		GameData.Instance().Save();
	}
	
	private string GetBoundsIconName(int itemId)
	{
		if(itemId == GameData.GEM_ID){return "gem_icon";}
		if(itemId == GameData.COIN_ID){return "Coins_icon";}
		if(itemId == GameData.HUMBARG_ID){return "humberger_icon";}
		if(itemId == GameData.WEAPON_ID + GameData.LIMITED_WEAPON_ID){return "weapon_icon" + GameData.LIMITED_WEAPON_ID;}
		return string.Empty;
	}
	
	public void UpdateUI_LeftTime(string leftTime)
	{
		leftTime_Label.text = "TimeLeft: " + leftTime;
		if(GameData.Instance().permanentData.isOverLimitedTime)
		{
			buy_Btn.isEnabled = false;
		}
	}
}
