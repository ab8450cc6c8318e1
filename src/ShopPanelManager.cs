/*
 * Drives the shop panel, which has three tabbed pages: coins, gems and hamburgers. Each page is a
 * grid of ShopItem tiles built from one prefab under its own parent transform. InitItems must run
 * after Awake, because layout uses the start position cached there. A page switch shows one
 * parent, refreshes its tiles from ShopManager's element arrays and highlights the tab. Coin and
 * gem purchases go to platform billing, while hamburgers are paid for with gems in-game. Showing
 * the panel hides the bag icon and hiding it restores that icon.
 */
using UnityEngine;

public class ShopPanelManager : AnimationPanel
{
	public Transform coinItemsTf;
	public Transform gemItemsTf;
	public Transform hamburgerItemsTf;

    public Transform baseStartTf;

	public PageBtnManager pageBtnMgr;

    public UISprite title_Sprite;



	/// <summary>
	/// World position of baseStartTf, captured in Awake; every tile position is an offset from it.
	/// </summary>
	private Vector3 baseStartPot;
	private ShopManager shopMgr;

	private ShopItem[] coinItems;
	private ShopItem[] gemItems;
	private ShopItem[] hamburgerItems;

	public float spanX = 240f;
	public float spanY = 182f;

	/// <summary>
	/// 0 = coins, 1 = gems, 2 = hamburgers; read by _UpdateUI and SetPageVisible.
	/// </summary>
	private int pageId;
	//Bag icon state
	private bool lastPackBagIconShowing;

    private void Awake()
	{
		baseStartPot = baseStartTf.position;

	}

    private void Start()
    {
        
    }

  
    private void Update()
    {
        
    }



	/// <summary>
	/// Creates the tile count from ShopManager's constants for each page, parents each tile, places
	/// it, and leaves it inactive until its page is shown.
	/// </summary>
	public void InitItems(ShopManager shopMgr ,GameObject item_Prefab)
	{
		this.shopMgr = shopMgr;
		
		coinItems = new ShopItem[ShopManager.COIN_NUM];
		gemItems = new ShopItem[ShopManager.GEM_NUM];
		hamburgerItems = new ShopItem[ShopManager.HAMBURGER_NUM];
		
		GameObject item;
		
		for (int i = 0; i < ShopManager.COIN_NUM; i++)
		{
			item = Instantiate(item_Prefab) as GameObject;
			coinItems[i] = item.GetComponent<ShopItem>();
			item.transform.parent = coinItemsTf;
			
			LayoutItem(coinItems[i], i);
			item.SetActiveRecursively(false);
		}
		
		for (int i = 0; i < ShopManager.GEM_NUM; i++)
		{
			item = Instantiate(item_Prefab) as GameObject;
			gemItems[i] = item.GetComponent<ShopItem>();
			item.transform.parent = gemItemsTf;
			
			LayoutItem(gemItems[i], i);
			item.SetActiveRecursively(false);
		}
		
		for (int i = 0; i < ShopManager.HAMBURGER_NUM; i++)
		{
			item = Instantiate(item_Prefab) as GameObject;
			hamburgerItems[i] = item.GetComponent<ShopItem>();
			item.transform.parent = hamburgerItemsTf;
			
			LayoutItem(hamburgerItems[i], i);
			item.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Two rows of three: ids 0 to 2 sit on the top row and ids 3 and up move down one row. For
	/// example, id 4 gets x = base + 1 * 240 and y = base - 182 with the default spans.
	/// </summary>
	private void LayoutItem(ShopItem item, int locId)
	{
		Vector3 pot = baseStartPot;
		
		if (locId < 3)
		{
			pot.x = baseStartPot.x + locId * spanX;
		}
		else
		{
			pot.x = baseStartPot.x + (locId - 3) * spanX;
			pot.y = baseStartPot.y - spanY;
		}
		// Sets the world position, not the local one, so the offset is independent of the parent's
		// transform.
		item.transform.position = pot;
	}

	public void OnBuy(ShopElement element)
	{
        switch (element.m_Type)
        {
            case ShopElementType.COIN: Platform.Billing(element.m_Id); break;
            // Gem ids are passed to billing shifted by 6, so gem 0 is billed as 6 and gem 2 as 8;
            // coin ids are passed unchanged.
            case ShopElementType.GEM: Platform.Billing(element.m_Id + 6); break;
            case ShopElementType.HAMBURGER:
            {
                // Hamburgers are bought locally: add m_Num to the stored count, deduct m_Price
                // gems, refresh the hamburger UI and log the purchase.
                if (GameData.Instance().HasEnoughGem(element.m_Price))
                {
                    GameData.Instance().permanentData.hamburger += element.m_Num;
                    
                    GameData.Instance().permanentData.CostGem(element.m_Price);
                    GameInstance.Instance().UpdateUI_Hamburg();

                    Platform.FlurryLogEvent(Platform.SHOP_HAMBURG, element.m_Num);
                }
                else
                {
                    // Not enough gems opens the gem page and records the hamburger purchase as the
                    // reason.
                    GameInstance.Instance().OnShopShow_Gem();

                    //Motivation
                    Platform.BUYGEMFROM = Platform.BUYGEMFROM_BUYHAMBURG;
                    Platform.FlurryLogEvent(Platform.PAYMOTIVATION_BUYGEMFROM, Platform.BUYGEMFROM);
                }
                    
                break;
            }
		}

        // Runs after every branch, including billing requests, so the displayed currency counts
        // are re-synced.
        MainPanelManager.Instance().CorrectionNum();
    }

	public void SetPage(ShopElementType type)
	{
		switch (type)
		{
			case ShopElementType.COIN: pageId = 0; break;
			case ShopElementType.GEM: pageId = 1; break;
			case ShopElementType.HAMBURGER: pageId = 2; break;
		}
		
		// Routes through _UpdateUI, which calls the page handler, so the button sound plays here
		// too.
		_UpdateUI();
	}
	
	public void OnCoinPage()
	{
        GameInstance.Instance().PlayBtnSound();
		pageId = 0;
		
		SetPageVisible();
		UpdateUI_CoinPage();
		
		pageBtnMgr.Selected(pageId);

        title_Sprite.spriteName = "Coins_title";
	}
	
	public void OnGemPage()
	{
        GameInstance.Instance().PlayBtnSound();
		pageId = 1;
		SetPageVisible();
		UpdateUI_GemPage();
		
		pageBtnMgr.Selected(pageId);

        title_Sprite.spriteName = "Gems_title";
	}
	
	public void OnHamburgerPage()
	{
        GameInstance.Instance().PlayBtnSound();
		pageId = 2;
		SetPageVisible();
		UpdateUI_HamburgerPage();
		
		pageBtnMgr.Selected(pageId);

        title_Sprite.spriteName = "Food_title";
	}
	
	/* 	
	 * 	AnimationPanel 
	 */
	public override void _UpdateUI()
	{
		if (pageId == 0)
		{
			OnCoinPage();
		}
		else if (pageId == 1)
		{
			OnGemPage();
		}
		else if (pageId == 2)
		{
			OnHamburgerPage();
		}
	}
	
	public override void _OnShow()
	{
		SetParent(UICamera.current.transform);

		if (MainPanelManager.Instance() != null)
		{
			// The bag state is captured only when MainPanelManager exists; otherwise the previous
			// saved value is kept for _OnHideOver.
			lastPackBagIconShowing = MainPanelManager.Instance().IsPackBagShowing();
			MainPanelManager.Instance().SetPackBagIcon(false);
		}
	}

	public override void _OnHideOver()
	{
		SetParent(null);

		if (lastPackBagIconShowing == true)
		{
			//need back
			MainPanelManager.Instance().SetPackBagIcon(true);
		}
	}
	
	private void SetPageVisible()
	{
		M3DUtil.SetItemVisible(coinItemsTf.gameObject, pageId == 0, true);
		M3DUtil.SetItemVisible(gemItemsTf.gameObject, pageId == 1, true);
		M3DUtil.SetItemVisible(hamburgerItemsTf.gameObject, pageId == 2, true);
	}
	/// <summary>
	/// Assumes shopMgr.coinElements has at least as many entries as coinItems; the same holds for
	/// the gem and hamburger arrays below.
	/// </summary>
	private void UpdateUI_CoinPage()
	{
		for (int i = 0; i < coinItems.Length; i++)
		{
			coinItems[i].UpdateUI(this, shopMgr.coinElements[i]);
		}
	}
	private void UpdateUI_GemPage()
	{
		for (int i = 0; i < gemItems.Length; i++)
		{
			gemItems[i].UpdateUI(this, shopMgr.gemElements[i]);
		}
	}
	private void UpdateUI_HamburgerPage()
	{
		for (int i = 0; i < hamburgerItems.Length; i++)
		{
			hamburgerItems[i].UpdateUI(this, shopMgr.hamburgerElements[i]);
		}
	}
}
