/*
 * Holds one randomly chosen skill out of three kinds. Init and RandomSkill roll a new skill,
 * SetSkillType overrides it, and HasSkillType and GetSkillType read the single stored value.
 */
using UnityEngine;

public class SkillManager  {

        public enum SkillType {

                SLOWDOWN = 0x0,
		COLLIDE = 0x1,
		REBOUND = 0x2

        }

        private static int SKILLNUM = 3;
		SkillManager.SkillType skillType;

		public void RandomSkill ()
		{
				// The integer form of Random.Range excludes the upper bound, so type is 0, 1 or 2,
				// and each case below is equally likely.
				int type = UnityEngine.Random.Range (0, SKILLNUM);
				switch (type) {
				case 0:
						skillType = SkillType.SLOWDOWN;
						break;
		
				case 1:
						skillType = SkillType.COLLIDE;
						break;
				case 2:
						skillType = SkillType.REBOUND;
						break;
				}
		}

	public void  Init ()
	{
		RandomSkill ();       
	}

	public void SetSkillType(SkillManager.SkillType type)
	{
		skillType = type;
	}

	public bool HasSkillType(SkillManager.SkillType type)
	{
		return skillType == type;
	}
	public SkillManager.SkillType  GetSkillType ()
	{	
		return skillType;
	}
	
}
