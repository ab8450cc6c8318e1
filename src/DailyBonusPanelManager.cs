/*
 * Runs the seven-day daily login bonus. The day index comes from (dailyBonusDays - 1) % 7, and
 * each child DailyBonusItem redraws from it. Claiming goes through GetBouns, which refuses any
 * cell but today's, grants coins, gems or a box with a flying reward animation, then marks the day
 * claimed and counts it. Back navigation is blocked until today's bonus is claimed. The panel is
 * parented under the NGUI main camera when shown and detached once hidden.
 */
using UnityEngine;

public class DailyBonusPanelManager : AnimationPanel {
	
	public Transform boxTf;
	public Transform gemTf;
	
	private DailyBonusItem[] dailyBonusItems;
	
	// { 0, 1, 2, 3, 4, 5, 6}
	private int[] bonusNums = new int[] {1000, 2000, 150, 4000, 5000, 6000, 300};
	//随机的领盒子id
	private int[] boxRandomId = new int[]{10, 11, 12, 13, 200};
	//领盒子的内部数量
	private int boxInternalNum = 2;
	
	void Awake() {
		dailyBonusItems = GetComponentsInChildren<DailyBonusItem>();
	}
	
	void Start () {
	}
	
	void Update () {
	}
	
	public override bool _OnBack()
	{
		// Returning false keeps the panel open, so today's bonus has to be claimed first.
		if (!GameData.Instance().permanentData.isDailyBonused) {
			return false;
		}
		return base._OnBack();
	}
	
	public void OnClaim()
	{
		if (GameData.Instance().permanentData.isDailyBonused) {
			return;
		}
		
		int bonusId = BonusId();
		DailyBonusItem item = GetDailyBonusItem(bonusId);
		if (item != null) {
			item.OnBonus();
		}
	}
	
	private int BonusId()
	{
		// Day 1 maps to index 0 and day 8 wraps back to 0; a count of 0 gives -1, which matches no
		// item.
		int bonusId = (GameData.Instance().permanentData.dailyBonusDays - 1) % 7;
		Debug.Log(" bounsId=" + bonusId);
		return bonusId; 
	}
	
	private DailyBonusItem GetDailyBonusItem(int bonusId)
	{
		for (int i = 0; i < dailyBonusItems.Length; i++) {
			if (dailyBonusItems[i].id == bonusId) {
				return dailyBonusItems[i];
			}
		}
		return null;
	}
	
	public void GetBouns(int id, Vector3 uiPosition)
	{
		GameInstance.Instance().PlayBtnSound();
		if (GameData.Instance().permanentData.isDailyBonused) {
			return;
		}
		
		int bonusId = BonusId();
		//  0-6 && 0-6
		Debug.Log(" bonusId=" + bonusId);
		//第7天 领两次
		if (id == 6 || id == 7) {
			if (bonusId != 6) {
				return;
			}
			
			int gemNum = bonusNums[6];
		    RewardGem(gemNum, gemTf.position);

			int boxId = boxRandomId[Random.Range(0, boxRandomId.Length)];
			RewardBox(boxTf.position, boxId, boxInternalNum);
			SoundManager.Instance().PlaySound2D((int)SoundType.DAILY_BOX_APPEAR, 1f);
		} else {
			//前面几天如果不是当天不让领
			if (bonusId != id) {
				return;
			}
			
			if (id == 2) {
				int gemNum = bonusNums[id];				
				RewardGem(gemNum, gemTf.position);
			} else {
				int coinNum = bonusNums[id];
				RewardCoin(coinNum, uiPosition);
			}
			SoundManager.Instance().PlaySound2D((int)SoundType.COIN_ADD, 1f);
		}
		
		// Reached only after a grant, so every early return leaves the day claimable; the redraw
		// then shows the received marks.
		GameData.Instance().permanentData.isDailyBonused = true;
		GameData.Instance().permanentData.dailyBonusTimes++;
		_UpdateUI();
		
		Platform.FlurryLogEvent(Platform.DAILYBONUS_DAY,bonusId);
	}
	
	public override void _OnShow ()
	{
        GameObject guieCam = GameObject.FindGameObjectWithTag("NguiMainCamera");
        SetParent(guieCam.transform);
	}
	
	public override void _OnHideOver ()
	{
		SetParent(null);
	}
	
	public override void _UpdateUI()
	{
		int bonusId = BonusId();
		foreach(DailyBonusItem item in dailyBonusItems)
		{
			item.UpdateUI(bonusId, this);
		}
	}
	
	private void RewardCoin(int coinNum, Vector3 startPot){
		DBData data = DynamicBonusEffect.Instance().pool_DBData.Obtain();
		data.num = coinNum;
		data.startPot = startPot;
		data.endPot = MainPanelManager.Instance().GetDynamicEffectEndPot(DynamicEffectType.COIN);
		data.startScale = Vector3.one;
		data.endScale = Vector3.one;
		data.type = DynamicEffectType.COIN;
		DynamicBonusEffect.Instance().StartAnimation(data);
		GameData.Instance().permanentData.AddCoinNum(coinNum);
	}
	
	private void RewardGem(int gemNum, Vector3 startPot){
		DBData data = DynamicBonusEffect.Instance().pool_DBData.Obtain();
		data.num = gemNum;
		data.startPot = startPot;
		data.endPot = MainPanelManager.Instance().GetDynamicEffectEndPot(DynamicEffectType.GEM);
		data.startScale = Vector3.one;
		data.endScale = Vector3.one;
		data.type = DynamicEffectType.GEM;
		DynamicBonusEffect.Instance().StartAnimation(data);
		GameData.Instance().permanentData.AddGemNum(gemNum);
	}
	
	private void RewardBox(Vector3 startPot, int internalId, int internalNum){
		DBData data = DynamicBonusEffect.Instance().pool_DBData.Obtain();
		data.num = internalNum;
		data.startPot = startPot;
		data.endPot = MainPanelManager.Instance().GetDynamicEffectEndPot(DynamicEffectType.BOX);
		data.startScale = Vector3.one * 0.5f;
		data.endScale = Vector3.one * 1.5f;
		data.type = DynamicEffectType.BOX;
		// The box id decides both the animation's inner icon and which store is credited; any
		// unmatched id is treated as a part.
		switch(internalId){
		case GameData.HUMBARG_ID:
			data.internalType = DynamicEffectType.HAMBURGER;
			GameData.Instance().permanentData.hamburger += internalNum;
			break;
		case GameData.GEM_ID:
			data.internalType = DynamicEffectType.GEM;
			GameData.Instance().permanentData.AddGemNum(internalNum);
			break;
		default:
			data.internalType = DynamicEffectType.PARTS;
			GameData.Instance().depotData.Add_Parts_Num(internalId, internalNum);
			break;
		}
		data.internalId = internalId;
		data.showDlg = true;
		DynamicBonusEffect.Instance().StartAnimation(data);
	}
	
}
