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
		int objectId = slot.ObjectId;
		if (objectId == 101)
		{
			icon_Sprite.spriteName = "Coins_icon";
		}
		else if (objectId == 100)
		{
			icon_Sprite.spriteName = "gem_icon";
		}
		else if (objectId == 200)
		{
			icon_Sprite.spriteName = "humberger_icon";
		}
		else 
		{
			icon_Sprite.spriteName = "weapon_parts"+objectId;
		}
	}
}
