/*
 * Homing missile that chases one target animal. OnStartMissile must be called first; until then
 * FixedUpdate and triggers do nothing. Far from the target it follows the track's guide lines from
 * the launcher's region onward, at its own height. Within 20 units it flies straight at the
 * target. On touching the target, Effect hits it, unregisters the missile from the target and from
 * the shared list, and destroys the missile.
 */
using UnityEngine;
using System.Collections.Generic;

public class Missile:MonoBehaviour
{
	private Animal targetAnimal;
	private Animal sourceAnimal;
	
	private float missileSpeed = 30f;
	
	private List<GameObject> managerList;
	
	private bool onEable;
	
	private int guidPointsIndex;
	private Line[] guidLines;
	
	private Vector3 nextPosition;
	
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
	}
	
	void FixedUpdate()
	{
		
		if(onEable == false)
			return;
		
		UpdateToTarget();
	}
	
	void OnTriggerEnter(Collider other)
	{
		
		if(onEable == false)
			return;
		
		// A hit counts only on the target's object, matched by name; all other colliders are
		// ignored.
		if(other.name == targetAnimal.gameobject.name)
			Effect();
	}
	
	
	public void OnStartMissile(Animal sourceAnimal, Animal targetAnimal, List<GameObject> managerList, int lunchObject_InLineRegionNo, Vector3 lunchObject_MoveDir, bool fromRebound)
	{
		this.sourceAnimal = sourceAnimal;
		this.targetAnimal = targetAnimal;
		this.managerList = managerList;
		this.fromRebound = fromRebound;
		
		onEable = true;
		missileSpeed = 15f;
		
		
		
		int lineCount = Navigation.lineCount;
		guidLines = new Line[lineCount];
		int idx = lunchObject_InLineRegionNo;
		for(int i = 0; i < lineCount; ++i)
		{
			// The guide lines are the track's lines rotated to start at the launcher's region:
			// with 5 lines and region 3 the order is 3, 4, 0, 1, 2.
			guidLines[i] = Navigation.lines[idx % Navigation.lineCount];
			idx ++;
		}
		guidPointsIndex = 0;
		
		GetNextPosition(guidLines[0]);
	}
	
	public void UpdateToTarget()
	{
		Vector3 targetCenter = targetAnimal.gameobject.collider.bounds.center;
		nextPosition = targetCenter;
		Vector3 velocity;
		float dst = Vector3.Distance(center, targetCenter);
		//fly to the target until collide.
		if(dst < validateDst)
		{
			velocity = (targetCenter - center).normalized;
		}
		// according the guide point to guide it to track target.
		else{
			guidPointsIndex = guidPointsIndex % guidLines.Length;
			Line curLine = guidLines[guidPointsIndex];
			
			// Within 10 units of the current guide line's plane the missile moves on to the next
			// line, wrapping round, at most one line per frame.
			if(curLine.GetDstToLinePanle(center) < 10)
			{
				guidPointsIndex ++;
			}
			
			guidPointsIndex = guidPointsIndex % guidLines.Length;
			curLine = guidLines[guidPointsIndex];
			GetNextPosition(curLine);
			
			velocity = (nextPosition - center).normalized;
		}
		
		// Speed starts at 15 from launch and grows by 3 per second until it passes 40, which takes
		// about 8.3 s.
		if(missileSpeed < 40)
		{
			missileSpeed += 3 * Time.deltaTime;
		}
		
		Debug.DrawLine(center, nextPosition);
		transform.position += velocity * Time.deltaTime * missileSpeed;
		
		transform.rotation = Quaternion.FromToRotation(Vector3.forward, velocity);
		
	}
	
	// gennerate the next postion according the current point progress.
	private void GetNextPosition(Line line)
	{
		nextPosition = line.GetTargetPosition(Random.Range(0f, 1f));
		nextPosition.y = center.y;
		
	}
	
	private void Effect()
	{
		onEable = false;
		
		targetAnimal.BeMissiled(sourceAnimal, fromRebound);
		targetAnimal.RemoveTrackedMissile(gameObject);
		
		// Removes the missile from the list passed in at launch, so whoever passed that list sees
		// the removal.
		managerList.Remove(gameObject);
		Object.DestroyObject(gameObject);
	}
}
