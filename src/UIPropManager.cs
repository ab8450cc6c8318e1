/*
 * Keeps the racer's props in a fixed array of NUM slots, where EMPTY marks a free slot.
 * GetRandomType rolls one of five props, AddProp stores it, HasProp and GetPropType read slots,
 * and UseProp frees a slot. Init must run first, because a new array holds 0, which is MISSILE
 * rather than EMPTY.
 */
using UnityEngine;

public class UIPropManager {


        public enum PropType {

                EMPTY = -1,
                MISSILE = 0x0, // 导弹
                UNBEATABLE = 0x1, // 无敌
                SPEEDUP = 0x2, // 加速盒子
                UFO = 0x3, // UFO
                RAKE = 0x4
		
        }

		static int ENUMNUM = 5;

		static int NUM = 1;

        private PropType[] propsType = new PropType[NUM];

		public PropType GetRandomType ()
		{
				// The upper bound is excluded, so 0 to 4 picks each of the five props with equal
				// odds, and these values never reach the EMPTY return.
				int type = Random.Range (0, ENUMNUM);
				switch (type) {
				case 0:
						return PropType.MISSILE;
				case 1:
						return PropType.UNBEATABLE;
				case 2:
						return PropType.SPEEDUP;
				case 3:
						return PropType.UFO;
				case 4:
						return PropType.RAKE;
		
				}
				return PropType.EMPTY;
		}

	public void  Init ()
	{
		for (int i = 0; i < propsType.Length; i++) {
			propsType [i] = PropType.EMPTY;
		}
	}

	public void  AddProp (PropType propType)
	{
		if (NUM == 1) {
			// With a single slot, a new prop replaces whatever was held.
			propsType [0] = propType;
			return;
		}
		
		for (int i = 1; i < NUM; i++) {
			if (propsType [i] == PropType.EMPTY) {
				propsType [i] = propType;
				break;	
			} else {
				if (i == NUM - 1) {
					propsType [i] = propType;
				}
			}
		}
	}

	public PropType GetPropType (int index)
	{
		return propsType [index];
	}

	public void  UseProp (int index)
	{
		propsType [index] = PropType.EMPTY;
	}

	public bool  HasProp (PropType propType)
	{
		if (NUM == 1) {
			return propsType [0] == propType;
		}
		
		for (int i = 1; i < NUM; i++) {
			if (propsType [i] == propType) {
				return true;				
			}
		}
		return false;
	}
}
