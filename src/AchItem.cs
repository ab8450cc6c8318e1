/*
 * Shows one achievement row and hands out its reward. UpdateUI stores the achievement and the
 * panel, then redraws the reward icons, the stars, the progress bar with its button, and the text.
 * OnReward grants the coin or gem reward by RewardId and, when RewardBox is set, the box content
 * as well. It then marks the achievement as rewarded, redraws the row, refreshes the menu tip and
 * saves. UpdateUI must have run before OnReward, because every reward method reads the stored ach.
 */
using UnityEngine;

/// <summary>
/// 成就显示接口
/// </summary>
public class AchItem : MonoBehaviour {

		//成就描述
		public UILabel title;
		/// <summary>
		/// Description label; UpdateUI_TitleAndDsp replaces its "[num]" placeholder with the next
		/// unlock count.
		/// </summary>
		public UILabel dsp;

		//宝石奖励
		public UISprite gem;
		/// <summary>
		/// The gem and box pairs are shown only when the reward includes a box; otherwise only the
		/// gem_Mid pair is shown.
		/// </summary>
		public UILabel gemNum;

		//零件header
		public UISprite box;
		public UILabel boxNum;

		//中间显示的
		public UISprite gem_Mid;
		public UILabel gemNum_Mid;
	
		//领奖按钮
		public UIButton bonusBtn;
		//进度
		public UIProgressBar progress;
		public UILabel progressValue;
		/// <summary>
		/// Foreground of the bar, hidden while the percent is exactly 0.
		/// </summary>
		public UISprite progressFg;
		//等级星星
		public UISprite[] stars;
		public UISprite[] unStars;

		//成就
		Achivement ach;

		/// <summary>
		/// Kept so that OnReward can pass the same panel back into UpdateUI.
		/// </summary>
		AchivementPanelManager achPanelMgr;

		void Start () {
	
		}
	
		void Update () {
	
		}

		/// <summary>
		/// 更新UI
		/// </summary>
		/// <param name="ach">Ach.</param>
		public void UpdateUI(Achivement ach, AchivementPanelManager achPanelMgr){
				this.ach = ach;
				this.achPanelMgr = achPanelMgr;
				UpdateUI_Reward ();
				UpdateUI_Stars ();
				UpdateUI_Btn ();
				UpdateUI_TitleAndDsp ();
		}
		/// <summary>
		/// 更新UI描述
		/// </summary>
		void UpdateUI_TitleAndDsp () {
				title.text = ach.Name;
				// Adding string.Empty turns the number into text: Dsp "Win [num] games" with
				// NextUnlockNum 10 becomes "Win 10 games".
				dsp.text = ach.Dsp.Replace("[num]",ach.NextUnlockNum + string.Empty);
		}


		/// <summary>
		/// 更新UI按钮 
		/// </summary>
		void UpdateUI_Btn(){
				
				progress.value = ach.GetPercent ();
				SetItemVisible (progressFg, !(ach.GetPercent () == 0), true);
				progressValue.text = ach.GetPercentStr ();

				//是否激活
				if (!ach.IsUnlock) {
						//未激活,关闭领奖按钮
						SetItemVisible (bonusBtn, false, true);
				} else {
						//激活了,检查是否已经领过奖
						SetItemVisible (bonusBtn, !ach.IsRewarded, true);
				}
		}

		/// <summary>
		/// 更新奖励
		/// </summary>
		void UpdateUI_Reward(){
				bool isRandomReward = ach.RewardBox;
				int rewardId = ach.RewardId;
				// A RewardId other than coin or gem leaves both sprite names as they were.
				switch(rewardId){
				case GameData.COIN_ID:
						gem.spriteName = "gold";
						gem_Mid.spriteName = "gold";
						break;
				case GameData.GEM_ID:
						gem.spriteName = "gem";
						gem_Mid.spriteName = "gem";
						break;
				}

				// Counts get an "X" prefix, so RewardNum 20 displays "X20".
				gemNum.text = "X" + ach.RewardNum;
				gemNum_Mid.text = "X" + ach.RewardNum;
				boxNum.text = "X" + ach.BoxNum;

				// RewardBox true shows the top gem and box pairs and hides the middle pair; false
				// does the reverse.
				M3DUtil.SetItemVisible (gem, isRandomReward, true);
				M3DUtil.SetItemVisible (gemNum, isRandomReward, true);
				M3DUtil.SetItemVisible (box, isRandomReward, true);
				M3DUtil.SetItemVisible (boxNum, isRandomReward, true);

				M3DUtil.SetItemVisible (gem_Mid, !isRandomReward, true);
				M3DUtil.SetItemVisible (gemNum_Mid, !isRandomReward, true);
		}

	
		/// <summary>
		/// 更新UI星级
		/// </summary>
		void UpdateUI_Stars(){
				// Star i shows when Lv > i; stars at or above Lv show only once the achievement is
				// both unlocked and rewarded. With Lv 1 and LV_NUM 3, unlocked but unclaimed, only
				// star 0 shows; after claiming, all three show.
				for (int i=0; i<AchivementManager.LV_NUM; i++) {
						bool showStar = false;
						
						if (ach.Lv > i) {
								showStar = true;
						} else {
								showStar = (ach.IsRewarded && ach.IsUnlock) ? true : false;
						}
						//播放星星出现动画
						if(showStar && !stars[i].gameObject.active){
								stars[i].gameObject.GetComponent<TweenScale>().PlayForward();
						}
						
						// false toggles only the star's own object, not its children.
						SetItemVisible (stars [i], showStar, false);
				}
		}


		/// <summary>
		/// 检测奖励类型
		/// </summary>
		/// <param name="isRandomReward">If set to <c>true</c> is random reward.</param>
		void SetRewardNum(bool isRandomReward){
				// Applies the same gem/box versus middle visibility rule as UpdateUI_Reward,
				// through this class's own SetItemVisible.
				SetItemVisible (gem, isRandomReward, true);
				SetItemVisible (gemNum, isRandomReward, true);
				SetItemVisible (box, isRandomReward, true);
				SetItemVisible (boxNum, isRandomReward, true);
				SetItemVisible (gem_Mid, !isRandomReward, true);
				SetItemVisible (gemNum_Mid, !isRandomReward, true);
		}

		/// <summary>
		/// 设置item的可视属性
		/// </summary>
		/// <param name="behavior">Behavior.</param>
		/// <param name="visible">If set to <c>true</c> visible.</param>
		/// <param name="all">If set to <c>true</c> all.</param>
		void SetItemVisible(MonoBehaviour behavior, bool visible,bool all){
				// Returns early when the object is already in the requested state, so no redundant
				// activation calls are made.
				if (behavior.gameObject.active == visible) {
						return;
				}
				if (all) {
						// all=true also switches every child object; otherwise only this object's
						// active flag changes.
						behavior.gameObject.SetActiveRecursively (visible);
				} else {
						behavior.gameObject.active= visible;
				}
		}

		/////////////////////////////////////// achieventmanager/////////////////////////////////
		void RewardGem(){
				// Pooled effect data; the fly-in starts from whichever gem icon is visible for
				// this reward layout.
				DBData dbData = DynamicBonusEffect.Instance().pool_DBData.Obtain();
				dbData.num = ach.RewardNum;
				if (ach.RewardBox) {
						dbData.startPot = gem.transform.position;		
				} else {
						dbData.startPot = gem_Mid.transform.position;
				}
				//设置终点
				dbData.endPot = MainPanelManager.Instance().GetDynamicEffectEndPot(DynamicEffectType.GEM);
				dbData.startScale = Vector3.one;
				dbData.endScale = Vector3.one;
				dbData.type = DynamicEffectType.GEM;	
				
				DynamicBonusEffect.Instance().StartAnimation(dbData);

				// Gems are credited right away, independently of the animation.
				GameData.Instance ().permanentData.AddGemNum (ach.RewardNum);
		}
		
		void RewardCoin(){
				DBData dbData = DynamicBonusEffect.Instance().pool_DBData.Obtain();
				dbData.num = ach.RewardNum;
				if (ach.RewardBox) {
						dbData.startPot = gem.transform.position;		
				} else {
						dbData.startPot = gem_Mid.transform.position;

				}



				//设置终点
				dbData.endPot = MainPanelManager.Instance().GetDynamicEffectEndPot(DynamicEffectType.COIN);
				dbData.startScale = Vector3.one;
				dbData.endScale = Vector3.one;
				dbData.type = DynamicEffectType.COIN;
				
				DynamicBonusEffect.Instance().StartAnimation(dbData);
				
				GameData.Instance ().permanentData.AddCoinNum (ach.RewardNum);
		}
		
		/// <summary>
		/// Sets one of every weapon part slot, then credits that same array to the depot.
		/// </summary>
		void RewardParts(){
				DBData dbData = DynamicBonusEffect.Instance().pool_DBData.Obtain();
				dbData.num = ach.RewardNum;
				dbData.startPot = box.transform.position;
				//设置终点
				dbData.endPot = MainPanelManager.Instance().GetDynamicEffectEndPot(DynamicEffectType.BOX);
				
				dbData.startScale = Vector3.one * 0.5f;
				dbData.endScale = Vector3.one * 1.5f;
				dbData.type = DynamicEffectType.BOX;
				dbData.internalType = DynamicEffectType.PARTS;
				for(int i=0; i<dbData.weaponPartsNums.Length; i++){
						dbData.weaponPartsNums[i] = 1;
				}
				DynamicBonusEffect.Instance().StartAnimation(dbData);
				
				GameData.Instance ().depotData.Add_Parts (dbData.weaponPartsNums);
		}
		void RewardBox(){
				DBData dbData = DynamicBonusEffect.Instance().pool_DBData.Obtain();
				// The box animation and grant use the internal reward id and count, not RewardNum.
				dbData.num = ach.RewardInternalNum;
				dbData.startPot = box.transform.position;
				//设置终点
				dbData.endPot = MainPanelManager.Instance().GetDynamicEffectEndPot(DynamicEffectType.BOX);
				
				dbData.startScale = Vector3.one * 0.5f;
				dbData.endScale = Vector3.one * 1.5f;
				dbData.type = DynamicEffectType.BOX;
				
				// Coin and gem ids credit currency; any other internal id is treated as a part id
				// and credited to the depot.
				switch(ach.RewardInternalId){
				case GameData.COIN_ID:
						dbData.internalType = DynamicEffectType.COIN;
						//增加金币
						GameData.Instance().permanentData.AddCoinNum(ach.RewardInternalNum);
						break;
				case GameData.GEM_ID:
						dbData.internalType = DynamicEffectType.GEM;
						//增加宝石
						GameData.Instance().permanentData.AddGemNum(ach.RewardInternalNum);
						break;
				default:
						dbData.internalType = DynamicEffectType.PARTS;
						//增加部件
						GameData.Instance().depotData.Add_Parts_Num(ach.RewardInternalId, ach.RewardInternalNum);
	
						break;
				}
				dbData.internalId = ach.RewardInternalId;
				dbData.showDlg = true;
		
				//启动宝箱动画
				DynamicBonusEffect.Instance().StartAnimation(dbData);
		}

		/// <summary>
		/// 响应成就按钮
		/// </summary>
		public void OnReward(){
				Debug.Log (" **** start ach get reward ");
				// Grant sequence: pay RewardId, then the box if any, mark as rewarded, redraw,
				// refresh the menu tip, save.
				SoundManager.Instance().PlaySound2D(5 ,1);
				int rewardId = ach.RewardId;
				
				// A RewardId that is neither coin nor gem grants nothing in this switch.
				switch (rewardId) {
				case GameData.COIN_ID:
						RewardCoin ();
						break;
				case GameData.GEM_ID:
						RewardGem ();
						break;
				}
				

				//领取宝箱
				if (ach.RewardBox) {
						RewardBox ();
				}
				//碰主界面按钮
				ach.GetRewardOver ();
				// Redrawing after GetRewardOver hides the claim button and updates the stars to
				// the new state.
				UpdateUI (ach, achPanelMgr);
				//是否有未领取的按钮
				MenuPanelManager.Instance().UpdateUI_AchTip();
				// Saves after every grant so that the rewards and the rewarded flag persist
				// together.
				GameData.Instance().Save();
				Debug.Log (" **** end  ach get reward ");
		}


	

		public void OnPress(bool state){
				// Forwards press state to the achievement panel held by GameInstance.
				GameInstance.Instance().AchPanelMgr.OnPress(state);
		}

		////////////////////////////////
}
