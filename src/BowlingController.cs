/*
 * Runs a bowling machine whose state goes prepare, ready, shot, over. When the Bull enters the
 * trigger, a reset animation plays, the pins and ball are put back and the ball is shown again.
 * Once the clip ends and IsReady passes, the state becomes ready. Shot launches the ball with a
 * randomized force and direction, applied over the first 0.2 seconds. Between 5 and 8 seconds
 * later, Score counts the toppled pins and the camera returns to the Bull.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BowlingController : MonoBehaviour 
{
	/// <summary>
	/// This list runs parallel to initTargetPot: index i holds a pin, and the same index there
	/// holds its starting local position.
	/// </summary>
	private List<GameObject> targetBalls = new List<GameObject>();	

	private List<Vector3> initTargetPot = new List<Vector3> ();

	private Vector3 initBowlingPot;
	
	public BoxCollider boxCollider;
	
	public GameObject targetBallsParent;

	public Animation resetAnimation;

	public GameObject bowling;

	/// <summary>
	/// During a reset, the pins and ball are placed this far below their starting local height.
	/// </summary>
	public float spanY = 0.5f;
	
	const int state_perpare = 0;
	const int state_ready = 1;	
	const int state_shot = 2;
	const int state_over = 3;

	private bool validate = false;
	private float force = 100;
	
	private int state = state_perpare;
	private float score;
	private float shotStartTime;
	private float shotTime;

	private Vector3 shotDir;
	
	private string animationName = "Take 001";
	
	private bool checkRestTime = false;
	
	AnimationState restAnimationState;

	void Awake()
	{
		Init ();
		restAnimationState = resetAnimation[animationName];
	}
	
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		if (state == state_perpare)
		{
			UpdatePerpare();
		}

		CheckShotOver ();	
	}

	void FixedUpdate()
	{
		AddForce ();
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		if (collider.name =="Bull")
		{
			validate = true;	
			BullPlayerController bpc = collider.gameObject.GetComponent<BullPlayerController>();
			bpc.EnterBowlingMachine(this);

			// Re-entering the trigger never interrupts a ball that is already in flight.
			if (!IsReady() && state != state_shot)
			{
				Prepare();	
			}
		}
	}

	private void OnTriggerExit(Collider collider)
	{
		if (collider.name =="Bull")
		{
			validate = false;
			BullPlayerController bpc = collider.gameObject.GetComponent<BullPlayerController>();
			bpc.ExitBowlingMachine();
		}
	}                      

	private void Prepare()
	{
		StartAnimation();
		state = state_perpare;
	}

	private void PrepareOver()
	{
		if (IsReady())
		{
			state = state_ready;
		}
		else
		{
			// If the rack is still not ready after the clip, the whole reset repeats.
			Prepare();
		}
	}

	private void ComputeDirAndForce(Vector3 dir,Vector3 moveVec)
	{
		moveVec.y = 0;
		// Faster horizontal movement lowers the force and widens the cone. moveVec (1,0,1) gives
		// sqr 2, so tF is 0.4, force is Random.Range(50,80) (50 to 79) plus 30, and the cone value
		// is 0.018; tF is clamped to 0.1..1.
		float moveFactor = moveVec.sqrMagnitude / 5;
		float tF = Mathf.Clamp(moveFactor,0.1f,1);

		force = UnityEngine.Random.Range (50 , 80) + 50 * (1 - tF);

		dir.y = 0;

		shotDir = MathUtil.GetRandomDirInCone (Vector3.zero, dir, 3, Mathf.Clamp (0.01f + 0.02f * tF,0,0.03f));

		shotDir.y = 0;
		shotDir.Normalize ();

	}
	
	private void AddForce()
	{
		if (state == state_shot)
		{
			// Force is applied only while the accumulated time is under 0.2 s;
			// ForceMode.Acceleration ignores the ball's mass.
			if (shotTime < 0.2f)
			{
				bowling.rigidbody.AddForce(shotDir * force,ForceMode.Acceleration);

				shotTime += Time.deltaTime;
			}
		}
	}

	private void CheckShotOver()
	{
		if (state == state_shot)
		{
			// A shot ends no sooner than 5 s after launch, then as soon as the ball slows below
			// 0.16 or 8 s have passed.
			if (shotStartTime + 5 < Time.time)
			{
				if (bowling.rigidbody.velocity.magnitude < 0.16f || (shotStartTime + 8 < Time.time))
				{
					Score ();
					state = state_over;
					Camera.mainCamera.GetComponent<CameraSmoothFollow>().SetFollowTarget(SimulatorWorldController.instance.BPC.transform, true, true);
				}

			}
		}
	}

	private void Score()
	{
		score = 0;
		for (int i = 0; i < targetBalls.Count; i++)
		{
            // A pin counts as down when it tilts more than 45 degrees from vertical, that is, when
            // the dot product falls below cos 45 (about 0.707).
            if (Vector3.Dot(targetBalls[i].transform.up,Vector3.up) < Mathf.Cos(Mathf.PI/4))
			{
				score+=1;
			}
		}

        SimulatorWorldController.instance.IHM.OnInteract(name, InteractAction.BOWLINGSOCRE, " :" + score);

		// Only a count of ten triggers the achievement, task progress, dialogue, possible victory
		// and sound.
		if (score == 10)
		{
			GameInstance.Instance().AchMgr.CheckNewUnlock(15,1);
			GameInstance.Instance().TaskMgr.challengeTaskMgr.CheckTaskProgress(8,1);		
			SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(5);
			if (GameInstance.Instance().TaskMgr.lvTaskMgr.CheckLvTaskCompleted(3,1))
			{
				SimulatorWorldController.instance.OnVictory();
			}

			SoundManager.Instance().PlaySound2D(15, 1f);
		}
	}

	public void Shot(Vector3 dir,Vector3 moveVec)
	{

		if (!IsReady())
		{
			Prepare();
			return;
		}

		// Any state other than shot is promoted to ready, so calling Shot mid-flight does nothing.
		if (state != state_shot)
		{
			state = state_ready;
		}
			
		if (state == state_ready)
		{
			shotStartTime = Time.time;
			shotTime = 0;
			state = state_shot;
			ComputeDirAndForce(dir,moveVec);
			Camera.mainCamera.GetComponent<CameraSmoothFollow>().SetFollowTarget(bowling.transform, false, false);
		}
	}

	private bool IsReady()
	{
		// Ready means the ball lies inside boxCollider and every pin's local height is within 0.1
		// of its start. Right after ResetPotAndRotation the pins sit spanY lower, so this stays
		// false until they are back.
		if (!TALSALIOUtil.IsInBoxColliderBounds(boxCollider,bowling.transform.position))
		{
			return false;
		}

		for (int i = 0; i < targetBalls.Count; i++)
		{
			float tf = Mathf.Abs(targetBalls[i].transform.localPosition.y - initTargetPot[i].y);

			if (tf > 0.1f)
			{
				Debug.Log ("no reay ****" + tf);
				return false;
			}
		}

		return true;
	} 

	private void Init()
	{
		// GetComponentsInChildren also returns the parent itself; every transform named BallBottle
		// becomes a pin.
		Transform[] tfs = targetBallsParent.GetComponentsInChildren<Transform>();

		int count = 0;

		for (int i = 0; i < tfs.Length; i++)
		{
			if (tfs[i].name == "BallBottle")
			{
				targetBalls.Add(tfs[i].gameObject);
				initTargetPot.Add(tfs[i].localPosition);
				count++;
			}
		}

		initBowlingPot = bowling.transform.localPosition;
	}

	private void ResetPotAndRotation()
	{
		Vector3 pot;
		for (int i = 0; i<targetBalls.Count;i++)
		{
			pot = initTargetPot[i];
			pot.y -= spanY;
			targetBalls[i].transform.localPosition = pot;
			targetBalls[i].transform.localRotation = Quaternion.identity;
			targetBalls[i].rigidbody.velocity = Vector3.zero;
		}

		pot = initBowlingPot;
		pot.y -= spanY;
		bowling.transform.localPosition = pot;
		bowling.transform.localRotation = Quaternion.identity;
		bowling.rigidbody.velocity = Vector3.zero;
	}

	private void ResetRotation()
	{
		for (int i = 0; i<targetBalls.Count;i++)
		{
			targetBalls[i].transform.localRotation = Quaternion.identity;
			targetBalls[i].rigidbody.velocity = Vector3.zero;
		}
		
		
		bowling.transform.localRotation = Quaternion.identity;
		bowling.rigidbody.velocity = Vector3.zero;
		
	}
	
	private void StartAnimation()
	{
		resetAnimation.CrossFade (animationName);

		// Rewinding to 0 lets UpdatePerpare measure from the start of the clip; the ball stays
		// hidden until then.
		restAnimationState.time = 0;
		
		float fTime = restAnimationState.length;

		checkRestTime = true;
		
		bowling.SetActiveRecursively(false);

	}

	private void UpdatePerpare()
	{
		if (restAnimationState == null)
		{
			return;
		}

		// checkRestTime makes the reset happen once per clip, 0.5 s in. Velocities are zeroed
		// after the ball is reactivated.
		if (checkRestTime && restAnimationState.time > 0.5f)
		{
			ResetPotAndRotation();
			bowling.SetActiveRecursively(true);
			bowling.rigidbody.velocity = Vector3.zero;
			bowling.rigidbody.angularVelocity = Vector3.zero;
			checkRestTime = false;
		}
	
		if ((restAnimationState.time-restAnimationState.length) >= 0)
		{
			PrepareOver();
		}
	}
}
