/*
 * Fills one shop tile from a ShopElement and forwards a purchase click to the owning
 * ShopPanelManager. UpdateUI must run before OnBuy, because it stores both the panel and the
 * element that OnBuy passes back. UpdateUI first switches the labels by element type. It then
 * writes the count, the price, an optional savings badge and a background sprite taken from
 * ShopManager's static tables.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    /**
    *	UI element 
    */
    public UISprite addFree_Sprite;
    public UISprite item_Bg_Sprite;
    public UILabel item_Num_UILabel;
    public UILabel item_Gem_Num_UILabel;
    public UILabel item_Save_UILabel;
    public UILabel item_Price_UILabel;
    public UIWidget food_Price_Widget;
    public UILabel food_Price_UILabel;

	/// <summary>
	/// Set by UpdateUI; OnBuy relies on both this and element being assigned first.
	/// </summary>
	private ShopPanelManager shopPanelMgr;
    private ShopElement element;

    public void OnBuy()
    {
        GameInstance.Instance().PlayBtnSound();
        shopPanelMgr.OnBuy(element);
    }
    
    public void UpdateUI(ShopPanelManager shopPanelManager,ShopElement element)
    {
        shopPanelMgr = shopPanelManager;
        this.element = element;

        // Only gem tiles use the gem count label, and only hamburger tiles use the food price
        // widget instead of the dollar price label.
        M3DUtil.SetItemVisible(item_Num_UILabel, element.m_Type != ShopElementType.GEM, true);
        M3DUtil.SetItemVisible(item_Gem_Num_UILabel, element.m_Type == ShopElementType.GEM, true);
        M3DUtil.SetItemVisible(food_Price_Widget, element.m_Type == ShopElementType.HAMBURGER, true);
        M3DUtil.SetItemVisible(item_Price_UILabel, element.m_Type != ShopElementType.HAMBURGER, true);

        switch (element.m_Type)
        {
            case ShopElementType.COIN:
                {
                    // Id 0 hides the free and savings badges; any other id shows the percentage
                    // from ShopManager.save at that id.
                    if (element.m_Id == 0)
                    {
                        M3DUtil.SetItemVisible(addFree_Sprite, false, true);
                        M3DUtil.SetItemVisible(item_Save_UILabel, false, true);
                    }
                    else
                    {
                        // Ids index straight into the static arrays, so each id must be in range
                        // for save and the type's price array.
                        item_Save_UILabel.text = "save " + ShopManager.save[element.m_Id]+"%";
                    }
                    item_Num_UILabel.text = "X" + element.m_Num;
                    item_Price_UILabel.text = "$" + ShopManager.coin_Pirce[element.m_Id];
                    SetItemSprite(item_Bg_Sprite, "Coin_bg");
                }
                break;
            case ShopElementType.GEM:
                {
                    if (element.m_Id == 0)
                    {
                        M3DUtil.SetItemVisible(addFree_Sprite, false, true);
                        M3DUtil.SetItemVisible(item_Save_UILabel, false, true);
                    }
                    else
                    {
                        item_Save_UILabel.text = "save " + ShopManager.save[element.m_Id] + "%";
                    }
                    item_Gem_Num_UILabel.text = "X" + element.m_Num;
                    item_Price_UILabel.text ="$"+ ShopManager.gem_Pirce[element.m_Id];
					SetItemSprite(item_Bg_Sprite, "Gem_bg");
                }
                break;
            case ShopElementType.HAMBURGER:
                {
                    M3DUtil.SetItemVisible(addFree_Sprite, false, true);
                    M3DUtil.SetItemVisible(item_Save_UILabel, false, true);
                    item_Num_UILabel.text = "X" + element.m_Num;
                    // Hamburger prices come from the element itself, not from a ShopManager table,
                    // and have no dollar sign.
                    food_Price_UILabel.text = string.Empty + element.m_Price;
					SetItemSprite(item_Bg_Sprite, "food_bg");
                }
                break;
            default: break;
        }
    }

	/// <summary>
	/// Switches the atlas sprite and resizes the widget to that sprite's width and height in the
	/// atlas, so backgrounds of different sizes are not stretched.
	/// </summary>
	private void SetItemSprite(UISprite sprite, string spriteName)
	{
		sprite.spriteName = spriteName;
		UISpriteData spriteData = sprite.GetAtlasSprite();
		sprite.SetDimensions(spriteData.width,spriteData.height);
	}
}
