/*
 * Bull-type enemy AI: it maps each animation role to a clip name. While walking, it switches to
 * run or idle based on rigidbody speed and speeds up the walk clip.
 */
using UnityEngine;

public class EnemyBullAI: EnemyAI{

	public EnemyBullAI(EnemyController eC,int id):base(eC,id)
	{

		
	}
	
	#region Public
	public override void InitAniName()
	{
		aniName.idle="idle";
		aniName.walk="walk";
		aniName.run="run";
		aniName.escape="escape";
		aniName.attack="attack_a";
		aniName.alert="alert";
		aniName.die="die";
		aniName.scare="tremble";
	}
	public override void Walk_Excute()
	{
		
		float sqrMagnitude_speed=eC.rigidbody.velocity.sqrMagnitude;
		if(sqrMagnitude_speed>=eC.run_Speed_Treshold*eC.run_Speed_Treshold){
			OnRun();
		}
		else if(sqrMagnitude_speed<eC.walk_Speed_Treshold*eC.walk_Speed_Treshold){
			OnIdle();
		}
		// The walk clip plays at 1.0 to 1.3 times normal speed. For example, with thresholds 2 and
		// 6 and a speed of 4, InverseLerp gives 0.5 and the rate is 1.15.
		float aniSpeed=Mathf.InverseLerp(eC.walk_Speed_Treshold,eC.run_Speed_Treshold,eC.rigidbody.velocity.magnitude)*0.3f+1.0f;
		
		eC.SetAnimationSpeed(aniName.walk,aniSpeed);
	}
	
	#endregion
}// End of Class
