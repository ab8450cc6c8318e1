/*
 * Holds one enemy's saved placement and settings plus its runtime health and death timing, so a
 * dead enemy can be revived after refreshTime seconds.
 */
using UnityEngine;


public class Enemy {

	public int id;
	public int regionId;

	public int lv;
	public bool isPatrol;

	private float hp = 100f;
	private float fullHp = 100f;
	
	public MVector3 position = new MVector3();
	public MVector3 scale = new MVector3();
	public MVector3 rotate = new MVector3();
	
	public double refreshTime = 30; // 复活时间，单位为秒
	private float dieTime;

	private Vector3 m_position;
	private Vector3 m_scale;
	private Vector3 m_rotate;

	/// <summary>
	/// Copies the MVector3 components into a cached Vector3; Vector3 is a struct, so each caller
	/// gets its own copy.
	/// </summary>
	public Vector3 Position() {
		m_position.Set (position.X (), position.Y (), position.Z ());
		return m_position;
	}
	public Vector3 Scale() {
		m_scale.Set (scale.X(), scale.Y(),scale.Z());
		return m_scale;
	}
	public Vector3 Rotate() {
		m_rotate.Set (rotate.X (), rotate.Y (), rotate.Z ());
		return m_rotate;
	}




	public float HP() {
		return hp;
	}

	/// <summary>
	/// The ratio is clamped, so hp 50 of 100 gives 0.5 and overkill to -20 gives 0.
	/// </summary>
	public float HP_Precent() {
		return Mathf.Clamp (hp / fullHp, 0, 1);
	}
	
	public bool OnDamage(float damage) {
		hp -= damage;
		return hp <= 0;
	}
	public bool IsDied() {
		return hp <= 0;
	}
	public void OnDie() {
		dieTime = Time.time;
		hp = 0;
	}
	public void OnRevive(float hp) {
		this.hp = hp;
	}
	/// <summary>
	/// Example: died at Time.time 10 with refreshTime 30, so this returns true once time passes 40.
	/// </summary>
	public bool CheckRevive() {
		if (IsDied ()) {
			return dieTime + refreshTime < Time.time;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Both current and full health come from EnemyData for this id and level, so id and lv must be
	/// set first.
	/// </summary>
	public void Init() {
		this.fullHp = this.hp = EnemyData.GetEnemyData(this.id, this.lv).health;
	}
	
}
