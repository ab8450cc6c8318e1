/*
 * One day cell of the daily bonus calendar. UpdateUI lights the cell when today's bonus is
 * unclaimed and matches its id, and shows the received mark for earlier days or a claimed today.
 * Clicking the cell passes its id and highlight position to the panel's GetBouns.
 */
using UnityEngine;

public class DailyBonusItem : MonoBehaviour {
	
	public int id;  // 0, 1, 2, 3, 4, 5, 6
	
	public UISprite light_Sprite;
	public UISprite received_Sprite;
		
	private DailyBonusPanelManager dailyBonusPanelMgr;
	
	void Start () {
	}
	
	void Update () {
	}
	
	public void OnBonus()
	{
		dailyBonusPanelMgr.GetBouns(id, light_Sprite.transform.position);
	}
	
	public void UpdateUI(int bonusId, DailyBonusPanelManager dailyBonusPanelMgr)
	{
		this.dailyBonusPanelMgr = dailyBonusPanelMgr;
		bool isBonused = GameData.Instance().permanentData.isDailyBonused;
		bool canBonus = !isBonused && id == bonusId;
		bool isReceived = (id < bonusId) || (isBonused && id == bonusId);
		
		M3DUtil.SetItemVisible(light_Sprite, canBonus, true);
		M3DUtil.SetItemVisible(received_Sprite, isReceived, true);

		//第七天奖励两次(六，七）
		if (bonusId == 6) {
			if (id == 6 || id == 7) {
				M3DUtil.SetItemVisible(light_Sprite, !isBonused, true);
				M3DUtil.SetItemVisible(received_Sprite, isBonused, true);
			}
		}
	}
}
