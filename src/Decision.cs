/*
 * Holds a racer's avoidance choice for the obstacle region in front of it, plus the progress of a
 * jump. MakeDecision chooses again only when it receives a region object different from the last
 * one, so repeated calls for the same obstacle keep the choice and the jump stage. Rakes may be
 * ignored at random according to the animal's probability_avoidRake. Other obstacles go to
 * CheckMoveOrJump.
 */
using UnityEngine;

enum AvoidType{NOTAVOID,MOVEROUND,JUMPOVER}
enum JumpOverState{START,EXECUTE,END}

class Decision{
	bool considerJump=false;
	ObstacleRegion lastObstacleRegion;
	ObstacleRegion curObstacleRegion;
	AvoidType _avoidType;
	public AvoidType avoidType
	{
		get{return _avoidType;}
		set{_avoidType=value;}
	}
	int _jumpForceTimes;
	public int jumpForceTimes
	{
		get{return _jumpForceTimes;}
		set{_jumpForceTimes=value;}
	}
	
	JumpOverState _jumpOverState;
	public JumpOverState jumpOverState
	{
		get{return _jumpOverState;}
		set{_jumpOverState=value;}
	}

	
	
	public Decision()
	{
		Init();
	}
	public void Init()
	{
		lastObstacleRegion=null;
		curObstacleRegion=null;
		avoidType=AvoidType.MOVEROUND;
		considerJump=false;
	}
	public void Reset()
	{
		Init();
	}

	public void MakeDecision(Animal animal, ObstacleRegion obstacle)
	{
			curObstacleRegion=obstacle;

			// This compares references, so the same region object handed over each frame leaves
			// avoidType and jumpOverState untouched.
			if(curObstacleRegion!=lastObstacleRegion)
			{
				lastObstacleRegion=curObstacleRegion;
						
				if (obstacle.obstacle.name=="Rake"||obstacle.obstacle.name=="Rake(Clone)")
				{
					// With probability_avoidRake at 0.7, a value above 0.7 happens about 30% of
					// the time, and the racer then does not avoid the rake.
					if(Random.Range(0f,1f)>animal.probability_avoidRake)
					{
						avoidType=AvoidType.NOTAVOID;
					}
					else
					{
						CheckMoveOrJump(obstacle);
					}
				}
				else
				{
					CheckMoveOrJump(obstacle);
				}
			}
	}
	
	void CheckMoveOrJump(ObstacleRegion obstacle)
	{
		// considerJump is private and only ever false in this class, so this returns MOVEROUND.
		if(!considerJump)
		{
			avoidType=AvoidType.MOVEROUND;
			return;
		}
		
		// The integer Random.Range(0,6) returns 0 to 5, so the test passes 4 times in 6. This
		// applies only to obstacles under 1.5 tall that are not animals.
		if( obstacle.size.y<1.5f && Random.Range(0,6)>1 && !obstacle.IsAnimal() )
		{
			avoidType=AvoidType.JUMPOVER;
			jumpForceTimes=0;
			jumpOverState=JumpOverState.START;
		}
		else
		{
			avoidType=AvoidType.MOVEROUND;			
		}
	}

}
