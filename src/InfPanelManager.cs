/*
 * Race info strip that shows the tracked animal's rank and lap count. It also moves a row of
 * markers, one per animal, across a bar according to each animal's lap progress.
 */
using UnityEngine;

/**
	动态添加排名元素
*/
public class InfPanelManager : MonoBehaviour
{
	public GameObject[] progress;
	private UISprite[] progress_uiSprites = new UISprite[5];
	
	public GameObject rankLabelGO;
	public GameObject turnsLabelGO;
	
	private UILabel rankLable;
	private UILabel turnsLable;
	
	
	private int cellWidth;
	private int wholeWidth;
	private int validateWidth; //有效width值，放进度条只以此为依据运动
	
	public Animal[] animals = new Animal[4];
	
	// Use this for initialization
	void Start () 
	{
		//获取 UISprite
		for(int i=0;i<progress.Length;i++)
		{
			// The first sprite's width gives the marker width and the last sprite's width the
			// whole bar, so markers travel over the bar minus one marker, e.g. 400 - 40 = 360.
			progress_uiSprites[i] = progress[i].GetComponent<UISprite>();
			if(i == 0)
			{
				cellWidth = progress_uiSprites[i].width;
			}
			if(i == progress.Length -1 )
			{
				wholeWidth = progress_uiSprites[i].width;
			}
		}
		
		//计算有效值
		validateWidth = wholeWidth - cellWidth;
		
		//获取label
		rankLable = rankLabelGO.GetComponent<UILabel>();
		turnsLable = turnsLabelGO.GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	/**
		设置 sprite 的位置
	*/
	
	public void SetSpriteLoc(UISprite sprite,float x)
	{
		// Both anchors move together to keep the marker cellWidth wide; x is truncated to int.
		sprite.leftAnchor.absolute = (int)x;
		sprite.rightAnchor.absolute = cellWidth + (int)x;
	}
	
	
	/**
		更新等级 、 排名
	*/
	public void UpdateRankAndTurns(Animal animal)
	{
		rankLable.text = animal.GetRank() + " / 4";
		turnsLable.text = animal.GetTurns() + " / " + GameData.Instance().settingData.targetWholeTurns;
	}
	
	/**
		更新动画进度
	*/
	public void UpdateProgress()
	{
		for(int i=0;i<animals.Length;i++)
		{
			// With a travel width of 360, a progress of 0.5 puts the marker's left edge at 180.
			SetSpriteLoc(progress_uiSprites[i],animals[i].GetPreCircleProgress() * validateWidth);
		}
	}
	
	public void SetAnimal(Animal animal,int index)
	{
		animals[index] = animal;
	}
}
