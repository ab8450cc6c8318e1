/*
 * Tracks which racers threaten one racer. The bit mask in type marks the active threat kinds, and
 * a list per kind records each source racer once. AddThreat sets the kind's bit and adds the
 * source. RemoveThreat drops the source and clears the bit only when no source of that kind is
 * left. Each call must pass exactly one kind, because the lookups below match exact values.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Threat
{
	public class Threat
	{
		public long type;
		/// <summary>
		/// Each kind is its own bit, so several kinds can be held together in type; for example,
		/// ATTACK | MISSILE is 5.
		/// </summary>
		public const long 
			EMPTY = 0,			// 不受到威胁
			ATTACK = 1L << 0,	// 攻击威胁
			COLLIDE = 1L << 1,	// 碰撞威胁
			MISSILE = 1L << 2,	// 导弹威胁
			SLOWNDOWN = 1L << 3; // 减速技能

		
		
		

		private List<Animal> attackFrom = new List<Animal> ();
		private List<Animal> collideFrom = new List<Animal> ();
		private List<Animal> missileFrom = new List<Animal> ();
		private List<Animal> slownDownFrom = new List<Animal> ();

		public  int attackCount {
			get {
				return attackFrom.Count;
			}
		}
		
		public int collideCount {
			get {
				return collideFrom.Count;
			}
		}
		
		public int missileCount {
			get {
				return missileFrom.Count;
			}
		}
		
		public int slownDownCount {
			get {
				return slownDownFrom.Count;
			}
		}
		
		public Threat ()
		{
			type = EMPTY;		
		}

		public bool IsThreat ()
		{
			return type != EMPTY;
		}

		public bool HasSpecThreat (long type)
		{
			// EMPTY here asks whether there is no threat at all. Without this check, the AND below
			// would always be false for EMPTY.
			if(type == EMPTY && this.type == EMPTY )
			{
				return true;
			}
			// Returns true if any of the given bits is set, so a combined mask matches when at
			// least one of its kinds is active.
			return (this.type & type) != EMPTY;
		}

		public void  AddThreat (long type, Animal animalFrom)
		{
			if (type == EMPTY) {
				return;
			}
			// type must be a single kind. For any other value GetAnimalFroms returns null, and
			// ThreatCount would then throw on Contains.
			ThreatCount (GetAnimalFroms (type), animalFrom, CountType.ADD);
			this.type = this.type | type;

		}
		
		public void RemoveThreat (long type, Animal animalFrom)
		{
			if (type == EMPTY) {
				return;
			}
			ThreatCount (GetAnimalFroms (type), animalFrom, CountType.REDUCE);
		
			/// if not has all 
			if (GetThreatCount (type) == 0) {
				if (HasSpecThreat (type)) {
					this.type ^= type;
				}
			}
		}

		private int GetThreatCount (long type)
		{
			switch (type) {
			case ATTACK:
				return attackCount;
			
			case COLLIDE:
				return collideCount;
			
			case MISSILE:
				return missileCount;
			
			case SLOWNDOWN:
				return slownDownCount;
			}
			
			return 0;
		}

		enum CountType
		{
			ADD,
			REDUCE
		}

		List<Animal> GetAnimalFroms (long type)
		{
			switch (type) {
			case ATTACK:
				return attackFrom;
				
			case COLLIDE:
				return collideFrom;
				
			case MISSILE:
				return missileFrom;
				
			case SLOWNDOWN:
				return	slownDownFrom;
			}
			return null;
		}
		
		void ThreatCount (List<Animal> animalFroms, Animal animalFrom, CountType countType)
		{

			switch (countType) {
			case CountType.ADD:
				// Duplicate adds are ignored, so a source counts once and a single remove clears
				// it.
				if (!animalFroms.Contains (animalFrom)) {
					animalFroms.Add (animalFrom);
				}
				break;	
			case CountType.REDUCE:
				if (animalFroms.Contains (animalFrom)) {
					animalFroms.Remove (animalFrom);
				}
				break;
			}

		}
		
		/// <summary>
		/// Returns true when the given racer is a source of any kind of threat to this racer.
		/// </summary>
		public bool HaveViewAnimalThreat (Animal viewAnimal)
		{
			if (attackFrom.Contains (viewAnimal)) {
				return true;
			}	
			if (collideFrom.Contains (viewAnimal)) {
				return true;
			}			
			if (missileFrom.Contains (viewAnimal)) {
				return true;
			}
			
			
			if (slownDownFrom.Contains (viewAnimal)) {
				return true;
			}			
			return false;
		}


		/// <summary>
		/// Clears the mask and all four source lists together so they stay consistent with each
		/// other.
		/// </summary>
		public void Init ()
		{
			type = EMPTY;
			attackFrom.Clear ();
			collideFrom.Clear ();
			missileFrom.Clear ();
			slownDownFrom.Clear ();
		}
		
		public void Reset()
		{
			Init ();
		}
		
	}
}
