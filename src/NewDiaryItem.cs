/*
 * One cell of the level wheel: it keeps its slot index in id and the level (diary) it currently
 * shows. It draws stars, number, lock and type icon from that level, and shrinks as it moves away
 * from the wheel's center.
 */
using UnityEngine;

public class NewDiaryItem : MonoBehaviour {
	
	public int id;
	public UIWidget	contentWidget;
	public UILabel	id_Label;
	public UISprite	type_Sprite;
	public UISprite[]	star_Sprites;
	public UIWidget	lockWdiget;
	
	public UILabel	fixId_Label;

	private int diaryId;
	private Diary diary;
	
	private Vector3 adjustScale = new Vector3(1,1,1);
	
	private float pixelsPerUnit = 239.99998f;
	
	public int DiaryId{
		get{
			return diaryId;
		}
		set{
			diaryId = value;
		}
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void UpdateUI(int diaryId){
		this.diaryId = diaryId;
		diary = GameInstance.Instance().DiaryMgr.GetDiary(diaryId);
		
		// The level is stored even for hidden cells, but their visuals are only drawn while they
		// are active.
		if(gameObject.active == false){
			return;	
		}
		
		UpdateUI_Star();
		UpdateUI_Id();
		UpdateUI_Lock();		
		UpdateUI_TypeIcon();
		
		TALSALIOUtil.SetItemVisible(fixId_Label, false, true);
	}
	
	private void UpdateUI_Star(){
		for(int i=0; i<3; i++){
			// Level 0 always shows three stars; other levels show StarNum of them.
			if(diaryId == 0) {
				TALSALIOUtil.SetItemVisible(star_Sprites[i], true, false);
			} else if(i < diary.StarNum) {
				TALSALIOUtil.SetItemVisible(star_Sprites[i], true, false);
			} else {
				TALSALIOUtil.SetItemVisible(star_Sprites[i], false, false);
			}
		}
	}
	
	private void UpdateUI_Lock(){
		bool visible = (!diary.IsCanPlayDiary && diary.Id != 0);
		TALSALIOUtil.SetItemVisible(lockWdiget, visible, true);
	}
	
	private void UpdateUI_Id(){
		// Labels are 1-based: level 0 reads "1".
		id_Label.text = (diaryId + 1) + string.Empty;
	}
	
	private void UpdateUI_TypeIcon(){
		type_Sprite.spriteName = ("mission_type" + diary.TaskId);
		
		UISpriteData data = type_Sprite.GetAtlasSprite();
		
		type_Sprite.SetDimensions(data.width, data.height);
	}
	
	public void UpdateUI_Scale(float baseY){
		float y = Mathf.Abs( transform.position.y - baseY) * pixelsPerUnit;
		// y is the vertical distance scaled by pixelsPerUnit; 0 gives 1.1, 400 gives (1 - 0.5) * 1.1 = 0.55,
		// and anything past about 436 is clamped to 0.5.
		float scale = (1 - y/800) * 1.1f;
		scale = Mathf.Clamp(scale, 0.5f, 1.1f);
		adjustScale.x = scale * DeviceUtil.adjustScaleX * 0.99f;
		adjustScale.y = scale;
		contentWidget.transform.localScale = adjustScale;
	}
}
