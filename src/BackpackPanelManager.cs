/*
 * Drives a two-tab backpack panel, weapons and props, on top of ScrollAnimationPanel's show and
 * hide cycle. InitWeapon must run before the first show: it creates one inactive WeaponItem per
 * weapon slot under the weapon grid, and UpdateUI then pairs item i with backpackMgr.weapons[i].
 * The selected tab decides which scroll panel is visible and which grid and panel the base class
 * scrolls. After hiding, the panel either opens the platform feature view, when OpenOnFailedPanel
 * was set, or restores the main panel's backpack icon.
 */
using UnityEngine;

public class BackpackPanelManager : ScrollAnimationPanel
{
	public const int WEAPON_SELECTED = 0;
	public const int PROPS_SELECTED = 1;
	
	public UIPanel weaponScrollPanel;
	public UIGrid weaponUIGrid;
	public UIPanel propsScrollPanel;
	public UIGrid propsUIGrid;
	
	public UISprite weaponOn_Sprite;
	public UISprite weaponOff_Sprite;
	public UISprite propsOn_Sprite;
	public UISprite propsOff_Sprite;
	
	private WeaponItem[] weaponItems;
	
	private BackpackManager backpackMgr;
	
	private bool openOnFailedPanel;
	public bool OpenOnFailedPanel {
		get { return openOnFailedPanel; }
		set { openOnFailedPanel = value; }
	}
	
	private int selected = WEAPON_SELECTED;
	
	void Start () {
	}
	
	public void InitWeapon(BackpackManager backpackMgr, GameObject weaponItem_Prefab)
	{
		this.backpackMgr = backpackMgr;
		weaponItems = new WeaponItem[BackpackManager.WEAPON_NUM];
		for (int i = 0; i < BackpackManager.WEAPON_NUM; i++) {
			GameObject go = Instantiate(weaponItem_Prefab) as GameObject;
			go.SetActiveRecursively(false);
			weaponItems[i] = go.GetComponent<WeaponItem>();
			go.transform.parent = weaponUIGrid.transform;
			M3DUtil.InitLocalTf(go.transform);
		}		
	}
	
	/// <summary>
	/// Runs inside the base OnShow before UpdateUI and any OnLocated call, so uIGrid and
	/// scrollViewPanel already point at the current tab when those use them.
	/// </summary>
	public override void _PreShow ()
	{
		if (IsSelectedWeapon()) {
			ShowWeapon();
		} else {
			ShowProps();
		}
	}
	
	public override void UpdateUI ()
	{
		UpdateBtn();
		for (int i = 0; i < weaponItems.Length; i++)
		{
			weaponItems[i].UpdateUI(backpackMgr.weapons[i], this);
		}
		
		SetScrollPanel();
	}



    public override void _LaterShow()
    {
		if (MainPanelManager.Instance() != null) {
			MainPanelManager.Instance().SetPackBagIcon(false);
		}
    }
	
	public override void _OnHide ()
	{
		
	}
	
	public override void _OnHideOver ()
	{
		if (openOnFailedPanel) {
			Platform.ShowFeatureView();
		} else {
			if (MainPanelManager.Instance() != null) {
				MainPanelManager.Instance().SetPackBagIcon(true);
			}
		}
		
		// Cleared on every hide, so a later hide restores the icon unless the flag is set again.
		openOnFailedPanel = false;
	}
	
	public void EquipWeapon(Weapon weapon)
	{
		GameData.Instance().depotData.equipedWeaponId = weapon.Id;
		// Stores the equipped id first, then switches the in-scene player by weapon type, then
		// redraws every item.
		SimulatorWorldController.instance.BPC.EquipWeapon(weapon.Type);
		UpdateUI();
	}
	
	private bool IsSelectedWeapon()
	{
		return selected == WEAPON_SELECTED;
	}
	
	public void OnWeaponSelected()
	{
		selected = WEAPON_SELECTED;
		ShowWeapon();		
		UpdateUI();
	}
	
	private void ShowWeapon()
	{
		SetScrollPanel();
		uIGrid = weaponUIGrid;
		scrollViewPanel = weaponScrollPanel;
	}
	
	public void OnPropSelected()
	{
		selected = PROPS_SELECTED;
		ShowProps();
		UpdateUI();
	}
	
	private void ShowProps()
	{
		SetScrollPanel();
		uIGrid = propsUIGrid;
		scrollViewPanel = propsScrollPanel;
	}
	
	private void UpdateBtn()
	{
	}
	
	private void SetScrollPanel()
	{
		M3DUtil.SetItemVisible(weaponScrollPanel, IsSelectedWeapon(), true);
		M3DUtil.SetItemVisible(propsScrollPanel, !IsSelectedWeapon(), true);		
	}

	public WeaponItem GetFirstWeaponItem(){
		return weaponItems[0];
	}
	
	/// <summary>
	/// id indexes the item array directly, so it must lie in 0..WEAPON_NUM-1, and InitWeapon must
	/// have run first.
	/// </summary>
	public WeaponItem GetWeaponItem(int id){
		return weaponItems[id];
	}
	
	public override void _OnShowOver(){
		GameInstance.Instance().Tutorial_Weapon_UI_Region();
	}
  
  public override void _OnLocatedFinished() {
    GameInstance.Instance().Tutorial_ReloadWeapon_UI_Update();
  }
}
