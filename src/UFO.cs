/*
 * Flying saucer that homes in on a target animal and settles on top of it. After OnStartMissile it
 * moves every frame in Update. Far away it follows the track's guide lines from the launcher's
 * region, flying at the height of a point three units above the target. Within 20 units it heads
 * straight for that point. Once it is within half a unit of the point on each axis, it parents
 * itself to the target, calls Effect, and stops moving for good.
 */
using UnityEngine;
using System.Collections.Generic;
public class UFO:MonoBehaviour
{
	private Animal targetAnimal;
	private Animal sourceAnimal;
	
	private float missileSpeed = 30f;
	
	private bool onEable;
	
	private int guidPointsIndex;
	private Line[] guidLines;
	
	private Vector3 nextPosition;
	
	private bool arriveTheTargetTop;
	
	private bool fromRebound;
	
	float validateDst = 20;
	Vector3 center{
		get
		{
			return gameObject.collider.bounds.center;
		}
	}
	
	void Start()
	{
		
	}

	void Update () {
		if(onEable == false)
			return;
		
		UpdateToTarget();
	}
	
	void FixedUpdate()
	{
		
	}
	
	
	public void OnStartMissile(Animal sourceAnimal, Animal targetAnimal, List<GameObject> managerList, int lunchObject_InLineRegionNo, Vector3 lunchObject_MoveDir,bool fromRebound)
	{
		this.sourceAnimal = sourceAnimal;
		this.targetAnimal = targetAnimal;
		this.fromRebound = fromRebound;

		onEable = true;
		missileSpeed = 15f;
		
		int lineCount = Navigation.lineCount;
		guidLines = new Line[lineCount];
		int idx = lunchObject_InLineRegionNo;
		for(int i = 0; i < lineCount; ++i)
		{
			guidLines[i] = Navigation.lines[idx % Navigation.lineCount];
			idx ++;
		}
		guidPointsIndex = 0;
		
		GetNextPosition(guidLines[0]);
	}
	
	public void UpdateToTarget()
	{
		
		if(arriveTheTargetTop)
			return;
		
		
		Vector3 targetCenter = targetAnimal.gameobject.collider.bounds.center;
		targetCenter.y += 3;
		float height = targetCenter.y;
		nextPosition = targetCenter;
		Vector3 velocity;
		float dst = Vector3.Distance(center, targetCenter);
		if(dst < validateDst)
		{
			velocity = (targetCenter - center).normalized;
			float dis_x = Mathf.Abs(center.x - targetCenter.x);
			float dis_y = Mathf.Abs(center.y - targetCenter.y);
			float dis_z = Mathf.Abs(center.z - targetCenter.z);
			// Each axis is checked on its own, so arrival means entering a 1-unit cube centred on
			// the point, not a distance test.
			if(dis_x < 0.5f && dis_z < 0.5f && dis_y < 0.5f)
			{
				arriveTheTargetTop = true;
				transform.parent = targetAnimal.gameobject.transform;
				float local_y = transform.localPosition.y;
				// Keeps the saucer's height relative to the target but centres it over the target
				// in x and z.
				transform.localPosition = new Vector3(0, local_y, 0);
				Effect();
				
				return;
			}
		}
		else{
			guidPointsIndex = guidPointsIndex % guidLines.Length;
			Line curLine = guidLines[guidPointsIndex];
			// Moves on to the next guide line within 5 units of the current line's plane, half the
			// missile's margin.
			if(curLine.GetDstToLinePanle(center) < 5)
			{
				guidPointsIndex ++;
				guidPointsIndex = guidPointsIndex % guidLines.Length;
				curLine = guidLines[guidPointsIndex];
			}
			GetNextPosition(curLine);
			nextPosition.y = height;
			velocity = (nextPosition - center).normalized;
		}
		
		if(missileSpeed < 40)
		{
			missileSpeed += 3 * Time.deltaTime;
		}
		
		Debug.DrawLine(center, nextPosition);
		transform.position += velocity * Time.deltaTime * missileSpeed;
	}
	
	// gennerate the next postion according the current point progress.
	private void GetNextPosition(Line line)
	{
		// Aims at the middle of each guide line.
		nextPosition = line.GetTargetPosition(0.5f);
		nextPosition.y = center.y;
		
	}
	
	private void Effect()
	{
		onEable = false;
		
		targetAnimal.BeUFOEffected(sourceAnimal, fromRebound, gameObject);
	}
}
