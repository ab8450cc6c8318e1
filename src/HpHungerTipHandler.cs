/*
 * Full-screen warning overlay that pulses a mask sprite when health or hunger runs low.
 * SetTipEffect picks the blood or hunger mask and sets the pulse's target alpha and duration from
 * the remaining fraction, so lower values give a faster, more opaque pulse. The last type is kept,
 * so the tween and visibility are switched only when the type changes to or from NONE.
 */
using UnityEngine;

public class HpHungerTipHandler : MonoBehaviour
{
	public TweenAlpha tweenAlpha;

	public UISprite bg_Sprite;
	public float minAlpha = 0.5f;
	public float maxAlpha = 1f;
	private float alpha = 0.6f;
	
	public float minDuration = 0.5f;
	public float maxDuration = 1f;
	private float duration = 1f;
	
	private HpHungerTipType type;
	
	private float initMinAlpha = 1f;
	private float initMaxAlpha = 1f;
	private float initMinDuration = 1f;
	private float initMaxDuration = 1f;
	
	// Use this for initialization
	void Start () 
	{
		M3DUtil.SetItemVisible(this,false,true);
		
		// Captures the Inspector values so ResetParam can restore them after the stronger
		// settings.
		initMaxAlpha = maxAlpha;
		initMinAlpha = minAlpha;
		initMaxDuration = maxDuration;
		initMinDuration = minDuration;
	}
	
	private void ResetParam()
	{
		maxAlpha = initMaxAlpha;
		minAlpha = initMinAlpha;
		maxDuration = initMaxDuration;
		minDuration = initMinDuration;
	}
	
	private void SetParmaPower()
	{
		minDuration = 0.5f;
		maxDuration = 0.7f;
		minAlpha = 0.9f;
		maxAlpha = 1f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void SetTipEffect(HpHungerTipType type,float hp_Hunger_value_precent)
	{
		// Below 0.2 a fixed stronger range is used; for example, 0.1 gives duration
		// Lerp(0.5,0.7,0.1)=0.52 and alpha Lerp(0.9,1,0.9)=0.99.
		if(hp_Hunger_value_precent < 0.2f)
		{
			SetParmaPower();
		} else {
			ResetParam();
		}
		
		switch(type)
		{
		case HpHungerTipType.HP:
			duration = Mathf.Lerp(minDuration,maxDuration,hp_Hunger_value_precent);
			alpha = Mathf.Lerp(minAlpha,maxAlpha,1-hp_Hunger_value_precent);
			tweenAlpha.to = alpha;
			tweenAlpha.duration = duration;
			// The sprite is swapped only on a type change, and the tween is enabled only when
			// coming from NONE.
			if(this.type != HpHungerTipType.HP)
			{
				if(this.type == HpHungerTipType.NONE)
				{
					tweenAlpha.enabled = true;
					M3DUtil.SetItemVisible(this,true,true);
				}
				bg_Sprite.spriteName = "blood_mask";
			}
			break;
		case HpHungerTipType.HUNGER:
			duration = Mathf.Lerp(minDuration,maxDuration,hp_Hunger_value_precent);
			alpha = Mathf.Lerp(minAlpha,maxAlpha,1-hp_Hunger_value_precent); 
			tweenAlpha.to = alpha;
			tweenAlpha.duration = duration;
			if(this.type != HpHungerTipType.HUNGER)
			{
				if(this.type == HpHungerTipType.NONE)
				{
					tweenAlpha.enabled = true;
					M3DUtil.SetItemVisible(this,true,true);
				}
				bg_Sprite.spriteName = "hungry_mask";
			}
			break;
		case HpHungerTipType.NONE:
			if(this.type != HpHungerTipType.NONE)
			{
				tweenAlpha.enabled = false;
				M3DUtil.SetItemVisible(this,false,true);
			}
			break;
		}
		
		this.type = type;
	}

}
