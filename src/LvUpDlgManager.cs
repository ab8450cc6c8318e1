/*
 * Level-up dialog: OnShow pauses the game, fills in the ATK and HP gains and plays tween group 0.
 * OK runs delegate_OK, then plays group 1, whose end hides the dialog and resumes the game.
 * OnAnimationOver must be called when a tween group finishes so the two can be told apart.
 */
using UnityEngine;

public class LvUpDlgManager : MonoBehaviour
{
	public delegate void delegate_Result();
	
	public delegate_Result delegate_OK;
	
	
	public UILabel dsp_Label;
	public UILabel ATK_Label;
	public UILabel HP_Label;
	
	public UIPlayTween uiPlayTween;
	
	public UIButton OKBtn;
	
	private bool isShowing = false;
	
	public bool IsShowing
	{
		get
		{
			return isShowing;
		}
	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
   
	
	public void OnOK()
	{
		GameInstance.Instance().PlayBtnSound();
		if (delegate_OK != null) {
			// Runs before the closing tween starts, while the game is still paused.
			delegate_OK();
		}
		Close();
		
	}
	public void OnShow()
	{
		gameObject.SetActiveRecursively(true);
		
		int newLv = GameData.Instance().depotData.dataRole.lv;
		// Gains compare the new level with the one below, clamped to 0..59; at level 0 both sides
		// are the same and the gains show +0.
		int oldLv = Mathf.Clamp(newLv-1,0,59) ;
		int dAtk= BullPlayerData.GetData(newLv).m_ATK - BullPlayerData.GetData(oldLv).m_ATK;
		int dHp = BullPlayerData.GetData(newLv).m_HP - BullPlayerData.GetData(oldLv).m_HP;
		
		dsp_Label.text = "LEVEL"+"  "+"[f3c251]"+(GameData.Instance().depotData.dataRole.lv+1)+"[-]";
		ATK_Label.text = "+"+dAtk;
		HP_Label.text = "+"+dHp;
		GameInstance.Instance().Pause();
		
		
		uiPlayTween.tweenGroup = 0;
		uiPlayTween.Play(true);
		isShowing = true;
		
		Debug.Log(" lv="+newLv+" preLv="+oldLv);
	}
	
	public void OnAnimationOver()
	{
		if(uiPlayTween.tweenGroup == 0)
		{
			ShowOver();
		} else if(uiPlayTween.tweenGroup == 1)
		{
			CloseOver();
		}
	}
	
	private void Close()
	{
		uiPlayTween.tweenGroup = 1;
		uiPlayTween.Play(true);
	}
	
	public void ShowOver()
	{
		
	}
	
	public void CloseOver()
	{
		gameObject.SetActiveRecursively(false);
		GameInstance.Instance().Resume();
		
		isShowing = false;
	}
}
