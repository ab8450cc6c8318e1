/*
 * Queues floating number popups (enemy and player damage, coin, HP, hunger) and plays each on one
 * of a fixed set of label animations placed at a world position. ShowEffect takes a data object
 * from a shared pool and adds it to a pending list. Every frame, UpdateEffect advances each
 * entry's delay and, once the delay has passed, hands the entry to a free animation of its type.
 * StartAnimation then sets the label text and returns the data to the pool. An entry whose
 * animations are all busy stays queued and is retried on the next frame.
 */
using UnityEngine;
using System.Collections.Generic;


public class PlayNumEffectManager : MonoBehaviour
{
	public UpcastAnimation[] 	enemyDamage_UAS;
	public UpcastAnimation[] 	playerDamage_UAS;
	public UpcastAnimation 	    coin_UA;
	public UpcastAnimation      hp_UA;
	public UpcastAnimation      hunger_UA;

	/// <summary>
	/// Entries wait here until their delay has passed and a matching animation is idle; they are
	/// removed only when their animation starts.
	/// </summary>
	private	List<PlayNumEffectData> effect_Datas =  new List<PlayNumEffectData>(); 

	// Use this for initialization
	void Start () 
	{
		Init ();
		// Creates the shared instance that owns the pool; ShowEffect(int, ...) would otherwise
		// create it on its first call.
		PlayNumEffectData.Instance ();
	}	
	
	// Update is called once per frame
	void Update () 
	{
		UpdateEffect ();
	}

	void Init ()
	{
		effect_Datas.Clear ();
		effect_Datas.Clear ();
		for (int i = 0; i < enemyDamage_UAS.Length; i++)
		{
			TALSALIOUtil.SetItemVisible(enemyDamage_UAS[i], false, true);
		}
		for (int i = 0; i < playerDamage_UAS.Length; i++)
		{
			TALSALIOUtil.SetItemVisible(playerDamage_UAS[i], false, true);
		}
		TALSALIOUtil.SetItemVisible (coin_UA, false, true);
		TALSALIOUtil.SetItemVisible (hp_UA, false, true);
		TALSALIOUtil.SetItemVisible (hunger_UA, false, true);
	}

	/// <summary>
	/// StartAnimation frees the data into the shared pool, so the caller hands over the object and
	/// must not keep using it.
	/// </summary>
	public void ShowEffect(PlayNumEffectData data)
	{
		effect_Datas.Add (data);
	}

	public void ShowEffect(int type, int num, Vector3 worldPot, float delayTime)
	{
		// On the lowest performance setting nothing is taken from the pool and no popup is queued.
		if (PerformanceUtil.IsWorstConfigure)
			return ;
		PlayNumEffectData data = PlayNumEffectData.Instance().pools.Obtain();
		data.type = type;
		data.num  = num;
		data.wolrdPot = worldPot;
		data.delayTime = delayTime;
		ShowEffect (data);
	}

	void UpdateEffect()
	{
		// Removing an entry shifts the next one into slot i, so i-- makes the loop check that slot
		// again instead of skipping it.
		for (int i = 0; i < effect_Datas.Count; i++)
		{
			PlayNumEffectData pnd = effect_Datas[i];
			// Update adds frame time until it reaches delayTime. For example, delayTime 0.3 at
			// about 0.1 s per frame returns true on roughly the fourth call. A delay of 0 returns
			// true on the first call.
			if(pnd.Update())
			{
				UpcastAnimation ua;
				switch(pnd.type)
				{
					// 敌人伤害
				case PlayNumEffectData.TYPE_DAMAGE_ENEMY:
					// When all enemy damage slots are busy the entry stays in the list; because
					// its timer has already expired, it starts on the first frame a slot frees up.
					ua = GetFreeUA_EnemyDamage();
					if(ua != null)
					{
						StartAnimation(ua, pnd);
						effect_Datas.Remove(pnd);
						i--;
					}
					break;
					// 玩家伤害
				case PlayNumEffectData.TYPE_DAMAGE_PLAYER:
					ua = GetFreeUA_PlayerDamage();
					if(ua != null)
					{
						StartAnimation(ua, pnd);
						effect_Datas.Remove(pnd);
						i--;
					}
					break;
					// 金钱
				case PlayNumEffectData.TYPE_COIN:
					// There is only one coin animation, so a second coin popup waits until the
					// first one has finished playing.
					if(!coin_UA.IsAnimationing())
					{
						StartAnimation(coin_UA, pnd);
						effect_Datas.Remove(pnd);
						i--;
					}
					break;

				// Hp
				case PlayNumEffectData.TYPE_HP:
					if(!hp_UA.IsAnimationing())
					{
						StartAnimation(hp_UA, pnd);
						effect_Datas.Remove(pnd);
						i--;
					}
					break;
				
				// 羊肉
				case PlayNumEffectData.TYPE_HUGNER:
					if(!hunger_UA.IsAnimationing())
					{
						StartAnimation(hunger_UA, pnd);
						effect_Datas.Remove(pnd);
						i--;
					}
					break;
				}
				
				
			}
		}
	}

	/// <summary>
	/// Returns the first idle slot in array order, or null when every slot is still animating.
	/// </summary>
	UpcastAnimation GetFreeUA_EnemyDamage()
	{
		for (int i = 0; i < enemyDamage_UAS.Length; i++)
		{
			if(!enemyDamage_UAS[i].IsAnimationing())
			{
				return enemyDamage_UAS[i];
			}
		}
		return null;
	}

	UpcastAnimation GetFreeUA_PlayerDamage()
	{
		DebuggerUtil.Log (" GetFreeUA_PlayerDamage");
		for (int i = 0; i < playerDamage_UAS.Length; i++)
		{
			if(!playerDamage_UAS[i].IsAnimationing())
			{
				return playerDamage_UAS[i];
			}
		}
		return null;
	}

	void StartAnimation(UpcastAnimation ua, PlayNumEffectData data)
	{
		DebuggerUtil.Log (" start play num Animation **** ");
		// 添加 + - 号前缀
		bool isPlus = true;
		// Damage types get a minus sign and coin, HP and hunger get a plus; for example, enemy
		// damage with num 25 shows "-25".
		if (data.type == PlayNumEffectData.TYPE_DAMAGE_ENEMY || data.type == PlayNumEffectData.TYPE_DAMAGE_PLAYER)
		{
			isPlus = false;
		}
		ua.gameObject.SetActiveRecursively (true);
		// Uses a label on the animation's own object first and falls back to the ua.label field.
		UILabel uilable = ua.gameObject.GetComponent<UILabel > ();
		if (uilable == null) 
		{
			uilable = ua.label;
		}
		uilable.text = (isPlus ? "+" : "-") + data.num;
		// The world position is set before StartAnimation_ByWorldPot is called.
		ua .transform.position = data.wolrdPot;

		ua.StartAnimation_ByWorldPot ();
		// The data is back in the pool before UpdateEffect removes it from the pending list; that
		// Remove works by reference and still finds it.
		PlayNumEffectData.Instance ().pools.Free (data);
	}

}

/// <summary>
/// Serves both as a queued popup record and, through its shared instance, as the holder of the
/// pool. The public constructor builds a pool; the private one used by the pool's factory does not,
/// so pooled items have no pool of their own.
/// </summary>
public class PlayNumEffectData : IPoolable
{
	public const int				TYPE_DAMAGE_ENEMY = 0;
	public const int				TYPE_DAMAGE_PLAYER = 1;
	public const int				TYPE_COIN = 2;
	public const int				TYPE_HP = 3;
	public const int				TYPE_HUGNER = 4;
	
	public int				        type;
	public int				        num;
	public Vector3			        wolrdPot;
	public float			        delayTime;
	/// <summary>
	/// Seconds waited so far, built up from RealTime.deltaTime; once it reaches delayTime it stops
	/// growing.
	/// </summary>
	private float			        time;

	public ObjectPool<PlayNumEffectData> pools;

	
	private static      PlayNumEffectData  g_Instance;
	public 		        PlayNumEffectData()
	{
		InitPools ();
	}
	private PlayNumEffectData(int num)
	{
		this.num = num;
	}
	
	public bool Update()
	{
		if (time >= delayTime) 
		{
			return true;
		}
		time += RealTime.deltaTime;
		return false;
	}
	
	public static PlayNumEffectData Instance()
	{
		if (g_Instance == null) 
		{
			g_Instance = new PlayNumEffectData();
		}
		return g_Instance;
	}
	
	public void InitPools()
	{
		pools = new ObjectPool<PlayNumEffectData> (10, 2);
		pools.NewObject = NewPlayNumEffectData;
		pools.Init ();
	}

	PlayNumEffectData NewPlayNumEffectData()
	{
		return new PlayNumEffectData(0);
	}
	
	public void IDestory()
	{
		
	}
	
	/// <summary>
	/// wolrdPot is left as it is; ShowEffect(int, ...) overwrites it every time it obtains an item.
	/// </summary>
	public void IReset()
	{
		this.type = 0;
		this.num = 0;
		this.time = 0;
		this.delayTime = 0;
	}
}
