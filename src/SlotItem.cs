/*
 * Shows one prize cell of the slot wheel as an icon and an "X" count taken from a Slot.
 */
using UnityEngine;

public class SlotItem : MonoBehaviour {
	public UISprite icon_Sprite;
	public UILabel num_Label;

	private Slot m_Slot;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void UpdateUI(Slot slot)
	{
		m_Slot = slot;

		num_Label.text = "X" + slot.Num + "";
		// Coin, gem and hamburger ids have fixed icons; any other id is treated as a weapon part,
		// so id 3 shows "weapon_parts3".
		int objectId = slot.ObjectId;
		if (objectId == (int)SlotObjType.Coin)
		{
			icon_Sprite.spriteName = "Coins_icon";
		}
		else if (objectId == (int)SlotObjType.Gem)
		{
			icon_Sprite.spriteName = "gem_icon";
		}
		else if (objectId == (int)SlotObjType.Humberger)
		{
			icon_Sprite.spriteName = "humberger_icon";
		}
		else 
		{
			icon_Sprite.spriteName = "weapon_parts"+objectId;
		}
	}
}
