/*
 * Records which racers one racer aims at for each threat kind and keeps each target's Threat in
 * step. Changing a lock removes the shooter from the old target's sources and adds it to the new
 * target's. Attack, collide and missile each hold one target, while slowdown holds a list. Call
 * Init before use, because SetTarget and SetTargets unregister from whatever they held before.
 */
using UnityEngine;
using System.Collections.Generic;
using Threat;

public class TargetLockMark {

	Animal attackTarget;
	Animal collideTarget;
	Animal missillTarget;
	List<Animal> slownDownTargets;
	public void  Init ()
	{
		attackTarget = null;
		collideTarget = null;
		missillTarget = null;
		slownDownTargets = null;		
	}

	/// <summary>
	/// Only ATTACK, COLLIDE and MISSILE map to a slot. Any other value, including SLOWNDOWN or a
	/// combined bit mask, returns null.
	/// </summary>
	Animal GetTarget (long type)
	{
		switch (type) {
		case Threat.Threat.ATTACK:
			return attackTarget;
	
		case Threat.Threat.COLLIDE:
			return collideTarget;

		case Threat.Threat.MISSILE:
			return missillTarget;

		}
		return null;
	}

	/// <summary>
	/// Values that match no case fall through and store nothing.
	/// </summary>
	void SetTarget (long type, Animal target)
	{
		switch (type) {
		case Threat.Threat.ATTACK:
			attackTarget = target;
			break;
	
		case Threat.Threat.COLLIDE:
			collideTarget = target;
			break;

		case Threat.Threat.MISSILE:
			missillTarget = target;
			break;
		}
	}

	public void  SetTarget (long type, Animal target, Animal animalFrom)
	{
		Animal oldTarget = GetTarget (type);		
		// Setting the same target again, including null to null, does nothing, so the threat
		// records are not touched twice.
		if (oldTarget == target) {
			return;
		}
		if (oldTarget != null) {
			oldTarget.GetThreat ().RemoveThreat (type, animalFrom);
		}		
		SetTarget (type, target);
		
		if (target != null) {
			target.GetThreat ().AddThreat (type, animalFrom);
		}		
	}

	public void  SetTargets (long type, List<Animal> targets, Animal animalFrom)
	{
		// Only the slowdown kind uses a target list, so other kinds are ignored here.
		if (type != Threat.Threat.SLOWNDOWN) {
			return;
		}
		
		if (slownDownTargets != null) {
			for (int i = 0; i < slownDownTargets.Count; i++) {
				slownDownTargets [i].GetThreat ().RemoveThreat (type, animalFrom);	
			}
		}
		
		// The caller's list is kept by reference, so later edits to it by the caller are not
		// copied into the targets' threat records.
		slownDownTargets = targets;		
		if (slownDownTargets != null) {
			for (int i = 0; i < slownDownTargets.Count; i++) {
				slownDownTargets [i].GetThreat ().AddThreat (type, animalFrom);	
			}
		}		
	}

	public Animal GetAttackTarget ()
	{
		return attackTarget;
	}
	
	public Animal GetCollideTarget ()
	{
		
		return collideTarget;
	}
	
	public Animal GetMissileTarget ()
	{
		
		return missillTarget;
	}

	public List<Animal> GetSlownDownTargets ()
	{
		return slownDownTargets;
	}


	// 是否指向攻击目标

	public bool IsAttackLock ()
	{

		return attackTarget != null;
	}
	
	// 是否指向碰撞目标
	public bool IsCollideLock ()
	{		
		return collideTarget != null;
	}
	// 是否指向导弹目标
	public bool IsMissillLock ()
	{		
		return missillTarget != null;
	}
	// 是否指向减速目标

	public bool IsSlowdownLock ()
	{
		
		return slownDownTargets != null && slownDownTargets.Count > 0;
		
	}

}
