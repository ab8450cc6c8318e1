/*
 * Shows a list of rewards one at a time in a dialog, driven by a tween. StartShowRewardData stores
 * the list and shows its first item with the show tween (group 0). OnOK plays the hide tween
 * (group 1). When the hide tween ends, the next item is taken. Once the list is empty, HideAll
 * closes the dialog, refreshes the main panel, calls OnFinished and clears isShowing.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardDlgManager : MonoBehaviour
{
	public 	UISprite	icon_Sprite;
	public	UILabel		num_Label;
	public  UIPlayTween	uiPlayTween;
	public 	UILabel	    title_Label;
	public  UILabel     dsp_Label;
	public  delegate_Finished 	OnFinished;

	private List<RewardDlgData> rewardDlgDatas = new List<RewardDlgData>();

	private bool     isShowing;

	public bool IsShowing
	{
		get
		{
			return isShowing;
		}
	}

	void Start()
	{

	}
	
	void Update()
	{
		
	}

	// 点击了领取奖励按钮
	public void OnOK()
	{
		GameInstance.Instance ().PlayBtnSound ();
		StartHideAnimation ();
	}

	// 开始显示一个奖励
	public void  UpdateUI(RewardDlgData rdg)
	{
		icon_Sprite.spriteName = rdg.name;
		UISpriteData usd = icon_Sprite.GetAtlasSprite ();
		// Icon size is clamped to set ranges; for example, a 200x60 sprite is drawn at 150x86.
		icon_Sprite.width = Mathf.Clamp (usd.width, 96, 150);
		icon_Sprite.height = Mathf.Clamp (usd.height, 86, 100);
		num_Label.text = "x" + rdg.num;
	}

	public	void  StartShowRewardData(List<RewardDlgData> rgds)
	{
		StartShowRewardData (rgds, string.Format("You get new gift!!"));
	}

	public	void  StartShowRewardData(List<RewardDlgData> rgds, string dsp)
	{
		TALSALIOUtil.SetItemVisible (this, true, true);
		// The caller's list is stored, not copied, and ShowNext removes items from it, so it is
		// empty by the end.
		this.rewardDlgDatas = rgds;
		// OnFinished is cleared here, so a callback must be attached after this call.
		OnFinished = null;
		isShowing = true;
		ShowNext ();
		// The description is written after ShowNext; with an empty list the dialog has already
		// been hidden by then.
		dsp_Label.text = dsp;
	}

	void ShowNext()
	{
		if (rewardDlgDatas != null && rewardDlgDatas.Count > 0) 
		{
			SoundManager.Instance().PlaySound2D(21);

			RewardDlgData rdg = rewardDlgDatas[0];			
			rewardDlgDatas.Remove(rdg);
			UpdateUI(rdg);
			StartShowAnimation ();
		} 
		else 
		{
			// 还原数据
			HideAll();
		}
	}

	public void		OnAnimationOver()
	{
		// The group that was last played tells which tween just ended: 0 is show, 1 is hide.
		if (uiPlayTween.tweenGroup == 0) 
		{
			OnShowOver();
		} 
		else if (uiPlayTween.tweenGroup == 1) 
		{
			OnHideOver();
		}
	}

	public	void	OnShowOver()
	{// 弹出动画放完了
	}
	
	public	void	OnHideOver()
	{// 消失动画放完了
		ShowNext ();
	}

	void  StartShowAnimation()
	{
		uiPlayTween.tweenGroup = 0;
		uiPlayTween.Play (true);
	}

	void  StartHideAnimation()
	{
		uiPlayTween.tweenGroup = 1;
		uiPlayTween.Play (true);
	}

	// 关闭奖励显示页面
	void	HideAll()
	{
		TALSALIOUtil.SetItemVisible (this, false, true);
		MainPanelManager.Instance ().CorrectionNum ();
		MainPanelManager.Instance().UpdateUI ();
		if (OnFinished != null) 
			OnFinished ();
		isShowing = false;
	}

	public delegate void delegate_Finished();

	public bool		IsOver()
	{
		// A null list counts as finished, the same as an empty one.
		return rewardDlgDatas == null ? true:rewardDlgDatas.Count == 0;
	}
}


/// <summary>
/// Follows the same pattern as the popup data. The shared instance built by the public constructor
/// owns the pool, while pooled items come from the int constructor with an empty name and no pool.
/// </summary>
public class RewardDlgData : IPoolable
{
	public static RewardDlgData g_Instance;
	public 	ObjectPool<RewardDlgData> pool;

	public RewardDlgData()
	{
		InitPool ();
	}

	public 	string  name;
	public 	int		num;


	public RewardDlgData( int num)
	{
		this.name = string.Empty;
		this.num = num;
	}

	public static RewardDlgData Instance()
	{
		if (g_Instance == null) 
		{
			g_Instance = new RewardDlgData();
		}
		return g_Instance;
	}

	public void InitPool()
	{
		pool = new ObjectPool<RewardDlgData>(4, 2);
		pool.NewObject = NewRewardDlgData;
		pool.Init ();
	}

	RewardDlgData NewRewardDlgData()
	{
		return new RewardDlgData(0);
	}

	public void IReset()
	{
		
	}

	public void IDestory()
	{
		
	}
}
