/*
 * Computes one equipment item's stats by multiplying three factors from EquipData's static tables:
 * the item's base entry, its type entry and the strengthening entry for its level. Every property
 * looks the tables up again on each read, so EquipData.LoadEquipData and GenerateEquipData must
 * both have run first.
 */
using UnityEngine;

public class Equip
{
	private int id;
	private int strengtheningLv;
	public Base Base
	{
		get
		{
			return EquipData.bases[EquipData.equipDatas[id].baseId];
		}
	}
	public TypeData TypeData
	{
		get
		{
			return EquipData.typeDatas[EquipData.equipDatas[id].typeId];
		}
	}
	public Strengthening Strengthening
	{
		get
		{
			// The flat table holds MAX_STRENGTHNUM entries for each of the TYPENUM types in turn.
			return EquipData.strengthenings[EquipData.equipDatas[id].typeId * EquipData.MAX_STRENGTHNUM + strengtheningLv];
		}
	}
	public float LifeAdd
	{
		get
		{
			// Example: a base of 10, a type factor of 1.5 and a rate of 2 give 30; a zero in any
			// factor makes the stat zero.
			return Base.LifeAdd * TypeData.LifeAdd * Strengthening.LifeRate;
		}
	}
	public float AttackAdd
	{
		get
		{
			return Base.AttackAdd * TypeData.AttackAdd * Strengthening.AttackRate;
		}
	}
	public float SpeedAdd
	{
		get
		{
			return Base.SpeedAdd * TypeData.SpeedAdd * Strengthening.SpeedRate;
		}
	}
	public float LifeRestoreAdd
	{
		get
		{
			return Base.LifeRestoreAdd * TypeData.LifeRestoreAdd * Strengthening.LifeRestoreRate;
		}
	}
	public float AttackInterval
	{
		get
		{
			return Base.AttackInterval * TypeData.AttackInterval * Strengthening.AttackIntervalRate;
		}
	}
	public float VertigoTime
	{
		get
		{
			return Base.VertigoTime * TypeData.VertigoTime * Strengthening.VertigoRate;
		}
	}
}
