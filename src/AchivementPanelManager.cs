/*
 * Achievement screen holding one AchItem row per achievement under uIGrid. InitAch must run first:
 * it stores the manager and creates AchivementManager.NUM inactive rows. UpdateUI then binds row i
 * to achs[i].
 */
using UnityEngine;

/// <summary>
/// 成就界面
/// </summary>
public class AchivementPanelManager : ScrollAnimationPanel {
	private AchivementManager achManager;

		public AchivementManager AchMgr {
				get {
						return achManager;
				}
				set {
						achManager = value;
				}
		}

		void Start () {
				Vector3 pos = uIGrid.transform.localPosition;
				// Shifts the grid left by one cell width on a standard screen; otherwise by
				// cellWidth * adjustScaleX * 0.99. For example, 200 * 1.2 * 0.99 gives x = -237.6.
				pos.x = -uIGrid.cellWidth * (DeviceUtil.IsStandardScreen() ? 1 : DeviceUtil.adjustScaleX * 0.99f);
				uIGrid.transform.localPosition = pos;
		}

		public override bool _OnBack ()
		{
				return base._OnBack ();
		}

		private AchItem[] m_achItem;



		/// <summary>
		/// 更新界面
		/// </summary>
		public override void UpdateUI ()
		{
				// Assumes achs holds at least as many entries as there are rows.
				for(int i=0; i<m_achItem.Length; i++){
						m_achItem[i].UpdateUI(achManager.achs[i], this);
				}
		}

		public void UpdateUI_AchItem_CoinAndGem(){
				// Refreshes only the gem and coin rows, addressed by their AchVisitId indices.
				m_achItem[AchVisitId.GEM_NUM].UpdateUI(achManager.achs[AchVisitId.GEM_NUM], this);
				m_achItem[AchVisitId.COIN_NUM].UpdateUI(achManager.achs[AchVisitId.COIN_NUM], this);
		}

		public void InitAch(AchivementManager achMgr, GameObject achItem_Prefab){
				
				achManager = achMgr;
		
				m_achItem = new AchItem[AchivementManager.NUM];
				
				for(int i=0; i<AchivementManager.NUM; i++){
						
						GameObject obj = Instantiate(achItem_Prefab) as GameObject;
						// Each clone starts fully inactive; it is then parented to the grid with
						// its local transform reset.
						obj.SetActiveRecursively(false);
						
						m_achItem[i] = obj.GetComponent<AchItem>();
						obj.transform.parent = uIGrid.transform;
						M3DUtil.InitLocalTf(obj.transform);
				}
		}
	
	public void OnRerawd(){
	}

}
