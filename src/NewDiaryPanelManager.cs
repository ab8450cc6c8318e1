/*
 * Runs the level picker as a wheel of LOOPITEM_NUM recycled NewDiaryItem cells. Each frame Update
 * finds the active cell nearest itemCenterPot. When that cell changes, OnCenterItemChanged shows
 * only in-range cells within three levels, refills every cell with the level at its ring offset
 * from the center, and refreshes the detail panel. When UICenterOnChild finishes snapping, the detail
 * panel follows the snapped cell. Showing pauses the game and hiding resumes it.
 */
using UnityEngine;

public class NewDiaryPanelManager : MonoBehaviour , IPanel{
	public const int LOOPITEM_NUM = 9;
	
	private bool showing = false;
	private int updateToCenterCount = 0;
	
	public NewDiaryItem[]	newDiaryItems;
	public Transform itemCenterTf;
	private Vector3	itemCenterPot;
	
	public UIScrollView uiScrollView;
	public UICenterOnChild uiCenterOnChild;
	public int centerId = 0;
	public int centerDiaryId;
	public int lastCenterId;
	private NewDiaryItem centerDiaryItem;
	
	public DiaryItemContent diaryItemContent;
	
	private bool isInited = false;
	
	public Transform uiGridHideNodeTf;
	public Transform uiGridShowNodeTf;
	
	public UIWrapContent uiWrapContent;
	public UIPanel scrollView_Panel;
	
	public UISprite itemBg;
	
	public void IOnShow(){
		
	}
	
	public bool IOnBack(){
		return _OnBack();
	}
	
	public void IOnClose(){
		
	}
				
	public virtual bool _OnBack(){
		OnHide();
		return true;
	}
	
	public bool OnShow(){
		// Returns false and does nothing when the panel is already showing.
		if(showing){
			return false;	
		}
		
		showing = true;
		GameInstance.Instance().Pause();
		gameObject.SetActiveRecursively(true);
		Init();
		
		centerDiaryId = GameData.Instance().depotData.lastPlayDiaryId;
		// The center slot is seeded with the last played level before the ring is filled around
		// it.
		newDiaryItems[centerId].DiaryId = centerDiaryId;
		centerDiaryItem = newDiaryItems[centerId];
		
		OnCenterItemChanged(centerDiaryItem);
		
		uiCenterOnChild.CenterOn(centerDiaryItem.transform);
		
		updateToCenterCount = 0;
		
		return true;
	}
	
	private void SetGridToCenter(){
		Vector3[] vs = itemBg.worldCorners;
		// Corners 0 and 2 are opposite corners of itemBg, so their midpoint is its center; only x
		// is moved.
		Vector3 center = Vector3.Lerp(vs[0], vs[2], 0.5f);
		Vector3 pot = uiGridShowNodeTf.transform.position;
		pot.x = center.x;
		uiGridShowNodeTf.transform.position = pot;
	}
	
	public void OnHide(){
		GameInstance.Instance().Resume();
		showing = false;
		gameObject.SetActiveRecursively(false);
	}
	
	void OnDragFinished(){
		if(enabled) {
			OnCenter();	
		}
	}
	
	void OnCenter(){
		uiCenterOnChild.CenterOn(centerDiaryItem.transform);
	}
	
	void Awake(){
		// The center reference is read once, so later moves of itemCenterTf are not picked up.
		itemCenterPot = itemCenterTf.transform.position;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(isInited){
			CheckCenterItemChange();
		}
		UpdateItem();
		// The grid is re-centered on itemBg for the first two frames after each OnShow resets the
		// counter.
		if(updateToCenterCount < 2){
			SetGridToCenter();
			updateToCenterCount++;
		}
	}
	
	public void Init(){
		if(!isInited){
			for(int i=0; i<newDiaryItems.Length; i++){
				newDiaryItems[i].id = i;
			}
			
			uiCenterOnChild.onFinished = OnUICenterOnChildFinished;
			
			isInited = true;
			
			uiWrapContent.SortBasedOnScrollMovement();
			
			Debug.Log(" new diary panel init");
		}
	}
	
	private void UpdateItem(){
		float y = itemCenterPot.y;
		
		for(int i=0; i<newDiaryItems.Length; i++){
			newDiaryItems[i].UpdateUI_Scale(y);
		}
	}
	
	public void OnUICenterOnChildFinished () {
		int id = uiCenterOnChild.centeredObject.GetComponent<NewDiaryItem>().id;
		int diaryId = newDiaryItems[id].DiaryId;
		UpdateDiaryItemContent(diaryId);
	}
	
	public void UpdateDiaryItemContent(int diaryId){
		Diary diary = GameInstance.Instance().DiaryMgr.GetDiary(diaryId);
		diaryItemContent.UpdateUI(diary, this);
	}
	
	public void UpdateItemContent(){
		// The ring cycles through levels 0 to one past the playable maximum, so the next locked
		// level is shown; for example, maxCanPlayDiaryId 5 gives total 7.
		int total = Mathf.Clamp(GameData.Instance().depotData.maxCanPlayDiaryId + 2, 0, DiaryManager.DIARY_NUM);
		
		for(int i=0; i<LOOPITEM_NUM; i++){
			// Slot and level both sit i - 4 from the center: with centerId 2, centerDiaryId 0 and
			// total 7, i 0 writes level 3 into slot 7 and i 4 writes level 0 into slot 2.
			int slot_id = (i + centerId +LOOPITEM_NUM- 4)%LOOPITEM_NUM;
			int diary_id = (i + centerDiaryId + total - 4)%total;
			
			// A negative remainder appears when total is small: total 2 and i 1 give -1 % 2 = -1,
			// which becomes level 0.
			if(diary_id < 0){ diary_id = 0;}
			
			newDiaryItems[slot_id].UpdateUI(diary_id);
		}
	}
	
	private void OnCenterItemChanged(NewDiaryItem item){
		centerId = item.id;
		centerDiaryId = item.DiaryId;
		lastCenterId = centerId;
				
		UpdateValidItem();
		UpdateItemContent();
		UpdateDiaryItemContent(centerDiaryId);
	}
	
	private void CheckCenterItemChange(){
		float min = Mathf.Infinity;
		
		for(int i=0; i<newDiaryItems.Length; i++){
			// Hidden cells are out of range and can never become the center.
			if(IsItemValid(newDiaryItems[i])){
				float distance = Mathf.Abs(newDiaryItems[i].transform.position.y - itemCenterPot.y);
				if(distance < min){
					centerDiaryItem = newDiaryItems[i];
					centerId = newDiaryItems[i].id;
					min = distance;
				}
			}
		}
		
		int centerOffSet = Mathf.Abs(centerId - lastCenterId);
		bool canChange = (centerOffSet == 1 || centerOffSet == LOOPITEM_NUM - 1);
		canChange = true;
		if(centerId != lastCenterId && canChange){
			OnCenterItemChanged(centerDiaryItem);	
		}
	}
	
	public void UnlockNewDiary(Diary diary){
		int gemCost = diary.GemCost;
		if(GameData.Instance().permanentData.gemNum >= gemCost){
			GameData.Instance().permanentData.gemNum -= gemCost;
			MainPanelManager.Instance().CorrectionNum();
			MainPanelManager.Instance().UpdateUI();
			
			Platform.FlurryLogEvent(Platform.LEVEL_UNLOCK, diary.Id);
		}else{
			// Without the gems, the gem shop opens, the source is logged and the level stays
			// locked.
			GameInstance.Instance().OnShopShow_Gem();
			Platform.BUYGEMFROM = Platform.BUYGEMFROM_UNLOCKLEVEL;
			Platform.FlurryLogEvent (Platform.PAYMOTIVATION_BUYGEMFROM, Platform.BUYGEMFROM);
			Debug.Log(" not enough gem");
			return;
		}
		
		diary.Unlock = true;
		
		// Unlocking raises the playable maximum by one, capped at DIARY_NUM - 1; the visible
		// range, cell contents and detail panel are then refreshed for it.
		GameData.Instance().depotData.maxCanPlayDiaryId = Mathf.Clamp(GameData.Instance().depotData.maxCanPlayDiaryId + 1, 0, DiaryManager.DIARY_NUM-1);
		
		UpdateValidItem();
		UpdateItemContent();
		UpdateDiaryItemContent(centerDiaryId);
	}
	
	public int ShowMaxPlayDiaryId{
		get{
			return Mathf.Clamp(GameData.Instance().depotData.maxCanPlayDiaryId + 1, 0, DiaryManager.DIARY_NUM-1);
		}
	}
	
	public int ShowMinPlayDiaryId{
		get{
			return 0;
		}
	}
	
	private void UpdateValidItem(){
		int centerDiaryId = centerDiaryItem.DiaryId;
		
		int showMinDiaryId = Mathf.Clamp( centerDiaryId - 3, ShowMinPlayDiaryId, ShowMaxPlayDiaryId);
		int showMaxDiaryId = Mathf.Clamp( centerDiaryId + 3, ShowMinPlayDiaryId, ShowMaxPlayDiaryId);
				
		// Offsets map the level range back to ring slots: centerId 8, centerDiaryId 4 and range 1
		// to 6 give 5 and 1, so the max wraps to 10. Slots 5 through 8, 0 and 1 are shown and
		// slots 2 to 4 are hidden.
		int showMinOffset = (showMinDiaryId - centerDiaryId + centerId + LOOPITEM_NUM) % LOOPITEM_NUM;
		int showMaxOffset = (showMaxDiaryId - centerDiaryId + centerId + LOOPITEM_NUM) % LOOPITEM_NUM;
		
		if(showMinOffset > showMaxOffset){
			showMaxOffset += LOOPITEM_NUM;
		}
		
		
		int curOffsetIndex = showMinOffset;
		
		for(int i=showMinOffset; i<showMinOffset+LOOPITEM_NUM; i++){
			curOffsetIndex = i % LOOPITEM_NUM;
			
			if(i > showMaxOffset){
				SetItemValid(newDiaryItems[curOffsetIndex], false);
			}else{
				SetItemValid(newDiaryItems[curOffsetIndex], true);
			}
		}
		
		SetCanWrap();
	}
	
	private void SetCanWrap(){
		// At the first or last reachable level the wrap stops, so the wheel cannot scroll past the
		// end.
		if(centerDiaryId == ShowMinPlayDiaryId || centerDiaryId == ShowMaxPlayDiaryId){
			uiWrapContent.isWrapContent = false;
		}else{
			uiWrapContent.isWrapContent = true;
		}
	}
	
	private void SetItemValid(NewDiaryItem item, bool valid){
		if(valid){
			TALSALIOUtil.SetItemVisible(item, true, true);
		}else{
			TALSALIOUtil.SetItemVisible(item, false, true);
		}
	}
	
	private bool IsItemValid(NewDiaryItem item){
		return item.gameObject.active;
	}
}
