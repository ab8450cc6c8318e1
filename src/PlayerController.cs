/*
 * Links one animal's GameObject to its Animal model, Motor and Location, sets up its animation
 * layers and events, and turns joystick input into the motor's movement and facing directions.
 * Joystick callbacks choose walk or run on the Animal, build directions for the current control
 * mode from axes captured at the start of a touch, then call Motor.OnStart; releasing the stick
 * calls Motor.OnClose. Collisions and triggers report back to the Animal and set the
 * forward-blocking flags that CanMove reads. Fired missiles and UFOs are kept in lists, and
 * ResetAll destroys the missiles.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class PlayerController : MonoBehaviour {
	public GameObject prefab_propup;//Missile
	public GameObject UFO;//UFO

	public Animal animal;
	[NonSerialized]public Motor motor;
	[NonSerialized]public Location location;
	public GameObject stateText;//UI status of cow
	private TextMesh textMesh;
	private EasyJoystick easyJoystick;
	/// <summary>
	/// Forward axis for joystick input, captured on the first move of each touch: world forward in
	/// JOYSTICK_FIXEDVIEW, the body's forward at that moment in JOYSTICK_ROTATE.
	/// </summary>
	private Vector3 startControllerDir;
	/// <summary>
	/// Sideways axis paired with startControllerDir, the negated cross product of forward and up;
	/// for world axes Cross((0,0,1),(0,1,0)) is (-1,0,0), so hDir is (1,0,0), to the right.
	/// </summary>
	private Vector3 hDir;
	
	private Vector3 startPosition;
	private bool touchDown;
	public AnimationState attackAnimation;
	public AnimationState turnleftAnimation;
	public AnimationState turnrightAnimation;
	[NonSerialized]public Animation animationComponent;

	private AnimalAnimationEvent animalAnimationEvent;
	public GameObject modelObject;

	/// <summary>
	/// Missiles this controller fired; the same list is handed to each Missile script, and
	/// ClearProps destroys and empties it.
	/// </summary>
	private List<GameObject> props = new List<GameObject>();


	private List<GameObject> UFOs = new List<GameObject>();

	/// <summary>
	/// Set when a contact with a collider that has no rigidbody lies ahead and cleared on any
	/// collision exit; CanMove reads it together with the ray flag.
	/// </summary>
	private bool collisionForward;
	private bool rayCollisionForward;

	void Start () {
		InitComponent();
	}

	/// <summary>
	/// Motor must be fetched before InitState, which writes its directions and calls Motor.Init,
	/// and Location is then shared with the motor. The call ends disabled, so nothing moves until
	/// OnEnble.
	/// </summary>
	public void InitComponent() {
		startPosition = transform.position;
		motor = this.gameObject.GetComponent<Motor>();
		InitState();
		this.location = (Location)this.gameObject.GetComponent("Location");
		motor.location = this.location;
		textMesh = this.stateText.GetComponent<TextMesh>();
		OnDisable();
	}

	//Initial animation
	public void InitAnimation() {

		// Components are looked up once; with no model assigned it is found by name, so an object
		// named Cow uses a model named _Cow.
		if(animationComponent == null) {
			if(modelObject == null) {
				modelObject = GameObject.Find("_" + this.name);
			}
			animationComponent = modelObject.GetComponent<Animation>();
			animalAnimationEvent = modelObject.GetComponent<AnimalAnimationEvent>();
			animalAnimationEvent.SetAnimal(animal);
		}

		//Initial animation level and weight
		attackAnimation = animationComponent[animal.animation_Attack];
		// Attack plays on layer 10, above the turn clips on layer 9, and blends with them; it
		// stays disabled until played.
		attackAnimation.layer = 10;
		attackAnimation.weight = 1.0f;
		attackAnimation.enabled = false;
		attackAnimation.blendMode = AnimationBlendMode.Blend;
		attackAnimation.wrapMode = WrapMode.Loop;

		//Set cycle animation
		animationComponent[animal.animation_Idles[0]].wrapMode = WrapMode.Loop;
		animationComponent[animal.animation_Run].wrapMode = WrapMode.Loop;
		animationComponent[animal.animation_Jump].wrapMode = WrapMode.Loop;
		animationComponent[animal.animation_Walk].wrapMode = WrapMode.Loop;
		animationComponent[animal.animation_Collide].wrapMode = WrapMode.Loop;



		turnleftAnimation = animationComponent[animal.animation_TurnLeft];
		// Turn clips are optional: the Animation indexer yields null for a missing clip name, and
		// the setup is then skipped.
		if (turnleftAnimation != null) {
			turnleftAnimation.layer = 9;
			turnleftAnimation.weight = 1.0f;
			turnleftAnimation.blendMode = AnimationBlendMode.Blend;
			turnleftAnimation.wrapMode = WrapMode.Loop;
		}

		turnrightAnimation = animationComponent[animal.animation_TrunRight];
		if (turnrightAnimation != null) {
			turnrightAnimation.layer = 9;
			turnrightAnimation.weight = 1.0f;
			turnrightAnimation.blendMode = AnimationBlendMode.Blend;
			turnrightAnimation.wrapMode = WrapMode.Loop;
		}


		
		InitAnimationTime();
	}

	//set animation time to 0
	private void InitAnimationTime() {
		animationComponent[animal.animation_Attack].time = 0f;
		animationComponent[animal.animation_Collide].time = 0f;
		animationComponent[animal.animation_BlowUp].time = 0f;
		animationComponent[animal.animation_Faint].time = 0f;
	}



	public void OnEnble() {
		this.enabled = true;
		this.motor.enabled = true;
		motor.OnStart();
	}



	public void OnDisable() {
		this.enabled = false;
		if(motor != null) {
			motor.enabled = false;
		}

	}

	void FixedUpdate () {
	}

	void Update () {
		PrintState ();

	}

	public void PrintState() {
		if(!WorldController.playerSetting.debugTest) {
			textMesh.text = "";
			return;
		}
		textMesh.text = animal.GetDebugState();
	}



	public void AddEvent() {
		// Unity delivers animation events by method name to scripts on the GameObject holding the
		// Animation, here the model object. Each call adds another pair of events to the attack
		// clip.
		AnimationEvent attackEvt = new AnimationEvent();
		//Keyframe function
		attackEvt.functionName = "AttackEventHandler";
		//Keyframe position
		attackEvt.time = 0.018f;
		//Bind a keyframe
		attackAnimation.clip.AddEvent(attackEvt);

		AnimationEvent attackOverEvt = new AnimationEvent();
		//Keyframe function
		attackOverEvt.functionName = "AttackOverEventHandler";
		//Keyframe position
		attackOverEvt.time = attackAnimation.length;
		//Bind a keyframe
		attackAnimation.clip.AddEvent(attackOverEvt);

	}

	/// <summary>
	/// Casts a 1.5-unit ray forward from half the collider's height; only a hit on a collider
	/// without a rigidbody counts as blocked, so other animals and loose bodies do not stop
	/// movement.
	/// </summary>
	void CheckCanMove() {
		// does the ray intersect any objects which are in my layer to collide with
		Vector3 direct = transform.position;
		direct.y += rigidbody.collider.bounds.size.y * 0.5f;
		RaycastHit hit;
		Ray ray = new Ray(direct, transform.forward);
		bool blocked = Physics.Raycast (ray, out hit, 1.5f);
		if(blocked && hit.collider.rigidbody == null) {
			rayCollisionForward = true;
		} else {
			rayCollisionForward = false;
		}
	}

	public bool CanMove() {
		return !(rayCollisionForward || collisionForward);
	}

	/// <summary>
	/// The animal is stored first because InitAnimation reads its clip names, and AddEvent needs
	/// the attackAnimation that InitAnimation sets. WorldController.Register calls this when
	/// binding the animal.
	/// </summary>
	public void setAnimal(Animal animal) {
		this.animal = animal;
		InitAnimation();
		AddEvent();
	}

	public Animal GetAnimal() {
		return animal;
	}

	public void UpdateDirectByEasyJoystick() {
		easyJoystick.UpdateDirectIn();
	}
	
	public void UpdateDirect() {
		animal.UpdateDirect();
	}

	public void setEasyJoystick(EasyJoystick easyJoystick) {
		this.easyJoystick = easyJoystick;
	}

	public EasyJoystick getEasyJoystick() {
		return easyJoystick;
	}

	public bool IsOnGround() {
		return location.isOnGround;
	}

	public bool IsFallDownGound() {
		return location.isFallDownGround;
	}

	public bool IsOnAirMinVelocity() {
		return location.isOnAirMinVelocity;
	}

	void OnCollisionEnter (Collision collision) {
		// Only during a collide action with a target: touching the target's object counts as a
		// hit, and touching anything that is not ground ends the action.
		if(animal.IsCollide() && animal.GetCollideTargetAnimal() != null) {
			if(collision.collider.name == animal.GetCollideTargetAnimal().gameobject.name) {
				animal.CollideOnTarget();
			} else {
				if(!MTerrain.IsGround(collision.collider.name)) {
					animal.CollideOver();
					Debug.Log("collide object... over");
				}
			}
		}

		// The vector from mid-height to the last contact point is dotted with forward without
		// normalizing, so a contact 1 unit straight ahead gives 1 and sets the flag, while one
		// beside the body gives about 0 and does not.
		if(collision.collider.rigidbody == null) {
			Vector3 selfDirest = transform.position;
			selfDirest.y += rigidbody.collider.bounds.size.y * 0.5f;

			Vector3 collisionDirest = collision.contacts[collision.contacts.Length - 1].point;
			Vector3 direst = new Vector3(collisionDirest.x - selfDirest.x, collisionDirest.y - selfDirest.y, collisionDirest.z - selfDirest.z);
			if(Vector3.Dot(direst, transform.forward) > 0.1f) {
				collisionForward = true;
			}
		} else {
			// Other rigidbodies, except one named Player or tagged AI, get this body's velocity
			// added as an instant velocity change, pushing them along.
			if(collision.collider.name != "Player" && collision.collider.tag != "AI") {
				collision.collider.rigidbody.AddForce(rigidbody.velocity, ForceMode.VelocityChange);
			}
		}
		
		
	}

	Transform GetObjectParent(Transform tf) {
		while (tf.parent != null) {
			tf = tf.parent;
		}
		return tf;
	}

	void OnCollisionStay (Collision collision) {
	}

	void OnCollisionExit (Collision collision) {
		// Leaving any collider clears the flag, whether or not that collider set it.
		collisionForward = false;
	}
	
	void OnTriggerEnter (Collider other) {
		if(other.name == "prop") {
			animal.GetRandomProp();
			animal.worldController.GetPropManager().AddCubeBreak(other.gameObject.collider.bounds.center);
			other.gameObject.SetActiveRecursively(false);
		}

		if(other.name == "Sludge") {
			animal.Slowdown_Start(Animal.SlowdownType.SLUDGE);
		}

		if(other.name == "Rake" || other.name == "Rake(Clone)") {
			Rake rake = other.gameObject.GetComponentInChildren<Rake>();
			rake.StartAnimation(animal);
			animal.OnRaked(other.gameObject.transform.position);
		}
	}
	
	void OnTriggerStay (Collider other) {
	}
	
	void OnTriggerExit (Collider other) {
	}

	public void ChangeAnimation(string name) {
		// Coming out of the faint clip fades over 1 second; other changes use the default
		// CrossFade length.
		if(animal.preAnimationName == animal.animation_Faint) {
			animationComponent.CrossFade(name, 1f);
		} else {
			animationComponent.CrossFade(name);
		}
	}

	/// <summary>
	/// Turn per call, scaled by factor: OnLeft(1) rotates forward by +10 and OnRight(1) by -10; the
	/// rotating joystick mode uses half of it per unit of sideways input.
	/// </summary>
	float perRoateAngle = 10f;
	//Anticlockwise rotation
	public void OnLeft(float factor) {
		motor.movementDirection = MathUtil.RotateOnUp(transform.rigidbody.transform.forward, perRoateAngle * factor);
		motor.facingDirection = MathUtil.RotateOnUp(transform.rigidbody.transform.forward, perRoateAngle * factor);
	}

	//Clockwise rotation
	public void OnRight(float factor) {
		motor.movementDirection = MathUtil.RotateOnUp(transform.rigidbody.transform.forward, -perRoateAngle * factor);
		motor.facingDirection = MathUtil.RotateOnUp(transform.rigidbody.transform.forward, -perRoateAngle * factor);
	}

	//Initial state
	public void InitState() {
		motor.movementDirection = transform.rigidbody.transform.forward;
		motor.facingDirection = motor.movementDirection;
		rigidbody.maxAngularVelocity = 0.1f;

		rigidbody.angularDrag = 10f;
		motor.Init();
	}

	public void ResetAll() {
		_ResetAll();
		ClearProps();
	}

	/// <summary>
	/// Overridable part of ResetAll: start position, world forward, zero velocity, then disabled
	/// until OnEnble; the missile list is cleared separately.
	/// </summary>
	public virtual void _ResetAll() {
		transform.position = startPosition;
		transform.forward = Vector3.forward;
		rigidbody.velocity = Vector3.zero;
		motor.movementDirection = Vector3.forward;
		motor.facingDirection = Vector3.forward;

		OnDisable();
	}
	
	void ClearProps() {
		if(props != null) {
			for(int i = 0; i < props.Count; i ++) {
				GameObject.DestroyObject(props[i]);
			}
			props.Clear();
		}
	}

	/// <summary>
	/// Use the missile prop
	/// </summary>
	public void OnProp() {
		animal.OnMissile();
	}

	/// <summary>
	/// Shot a missile
	/// </summary>
	public void ShotMissile(Animal targetAnimal, bool fromRebound) {
		// Nothing is fired without a target. The missile spawns 2 units above the animal's centre
		// with this body's rotation, goes into props for cleanup and into the target's tracked
		// list, then receives the shared list, the next line number and the current forward.
		if(targetAnimal != null) {
			Vector3 originPos = animal.center;
			originPos.y += 2.0f;
			GameObject obj = (GameObject)Instantiate(prefab_propup, originPos, this.transform.rotation);
			props.Add(obj);
			targetAnimal.AddTrackedMissile(obj);
			Missile missileScript = obj.GetComponent<Missile>();
			missileScript.OnStartMissile(animal, targetAnimal, props, animal.GetNextLineNo(), transform.forward, fromRebound);
		}
	}

	/// <summary>
	/// Shot a flying saucer
	/// </summary>
	public void ShotUFO(Animal targetAnimal, bool fromRebound) {		
		// Same flow as ShotMissile, but 5 units up, kept in UFOs and not registered with the
		// target.
		if(targetAnimal != null) {
			Vector3 originPos = animal.center;
			originPos.y += 5.0f;
			GameObject obj = (GameObject)Instantiate(UFO, originPos, this.transform.rotation);
			UFOs.Add(obj);
			UFO UFOScript = obj.GetComponent<UFO>();
			UFOScript.OnStartMissile(animal, targetAnimal, UFOs, animal.GetNextLineNo(), transform.forward, fromRebound);
		}
	}

	
	public void OnSpeedUp() {
		animal.OnSpeedUp();
	}

	public void OnCollide() {
		animal.OnCollide();
	}

	public void OnUnbeatable() {
		animal.OnUnbeatable();
	}

	public bool IsFall() {
		return rigidbody.velocity.y < 0;
	}

	public bool IsRise() {
		return rigidbody.velocity.y > 0;
	}

	//Visit target
	void test() {
		GameObject sb = GameObject.Find("Cube0");
		Vector3 pos = sb.rigidbody.transform.position - rigidbody.transform.position;

	rigidbody.AddForceAtPosition(pos * 10f, sb.rigidbody.transform.position,ForceMode.Impulse);
	}
	public void OnJoystickMove (MovingJoystick move) {
		// The axes are renamed: factorX is the stick's forward (y) input and factorY its sideways
		// (x) input.
		float factorX = move.joystickAxis.y;
		float factorY = move.joystickAxis.x;
		float magnitude = Mathf.Sqrt(factorX * factorX + factorY * factorY);

		switch(WorldController.playerSetting.controlMode) {
		case PlayerSetting.ControlMode.JOYSTICK_FIXEDVIEW: {
			// Captured axes weighted by the stick, then scaled by its magnitude: for x=0.6, y=0.8
			// the magnitude is 1, giving 0.8 forward plus 0.6 right, while facing damps the
			// sideways part to 0.12; half tilt forward gives 0.5 by 0.5, so 0.25 forward.
			motor.movementDirection = startControllerDir * factorX + hDir * factorY;
			motor.movementDirection *= magnitude;
			motor.facingDirection = startControllerDir * factorX + hDir * factorY * 0.2f;
			
		}
			break;
		case PlayerSetting.ControlMode.JOYSTICK_ROTATE: {
			// Facing follows the stick in the captured axes, and movement moves from the current
			// forward toward it by a Time.deltaTime fraction per call, so the turn is gradual.
			motor.facingDirection = startControllerDir * factorX + hDir * factorY * 0.2f;			
			motor.movementDirection = Vector3.Lerp(this.rigidbody.transform.forward, motor.facingDirection, Time.deltaTime);
		}
			break;
		case PlayerSetting.ControlMode.JOYSTICK_ROTATING: {
			// Only sideways input counts, turning the current forward by -5 per unit of x, so full
			// right tilt equals OnRight(0.5).
			motor.movementDirection = MathUtil.RotateOnUp(rigidbody.transform.forward, -0.5f * factorY * perRoateAngle);
			motor.facingDirection = MathUtil.RotateOnUp(rigidbody.transform.forward, -0.5f * factorY * perRoateAngle);
		}
			break;
		case PlayerSetting.ControlMode.BTN_LEFTRIGHT:
			break;
		}

		NormalizeMotorDirection();
		motor.OnStart();
	}

	/// <summary>
	/// Only vectors longer than 1 are normalized; shorter ones keep their length, so (0.3, 0, 0.4)
	/// stays at 0.5 and partial tilt keeps a partial vector.
	/// </summary>
	public void NormalizeMotorDirection() {
		if(motor.movementDirection.sqrMagnitude > 1)
			motor.movementDirection.Normalize();
		
		if(motor.facingDirection.sqrMagnitude > 1)
			motor.facingDirection.Normalize(); 
	}



	/// <summary>
	/// The per-mode cases do nothing; for any joystick name, release stops the motor and clears
	/// touchDown so the next touch captures fresh axes.
	/// </summary>
	public virtual void On_JoystickMoveEnd (MovingJoystick move) {
		switch(move.joystickName) {
			case "New joystick":
			switch(WorldController.playerSetting.controlMode) {
			case PlayerSetting.ControlMode.JOYSTICK_FIXEDVIEW: {
				
			}
				break;
			case PlayerSetting.ControlMode.JOYSTICK_ROTATE: {
				
			}
				break;
			case PlayerSetting.ControlMode.JOYSTICK_ROTATING: {
				
			}
				break;
			case PlayerSetting.ControlMode.BTN_LEFTRIGHT:
				break;
			}
			break;
		}

		


		motor.OnClose();
		
		touchDown = false;
	}
	
	
	public virtual void On_JoystickMove (MovingJoystick move) {
		switch(move.joystickName) {
			case "New joystick":
			float factor = Mathf.Sqrt(move.joystickAxis.y * move.joystickAxis.y + move.joystickAxis.x * move.joystickAxis.x);
			switch(WorldController.playerSetting.controlMode) {
			case PlayerSetting.ControlMode.JOYSTICK_FIXEDVIEW: {
				// In fixed view a tilt under 0.5 walks and anything from 0.5 up runs; the other
				// modes always run.
				if(factor < 0.5) {
					animal.OnWalk();
				} else if(factor >= 0.5) {
					animal.OnRun();
				} 
				
			}
				break;
			case PlayerSetting.ControlMode.JOYSTICK_ROTATE: {
				animal.OnRun();
				
			}
				break;
			case PlayerSetting.ControlMode.JOYSTICK_ROTATING: {
				animal.OnRun();
			}
				break;
			case PlayerSetting.ControlMode.BTN_LEFTRIGHT: {
				animal.OnRun();
			}
				break;
			}
			OnJoystickMove(move);
			break;
		}
		
		// Once per touch: fixed view takes world forward and right, rotate mode the body's forward
		// and right at that moment; the other modes read neither axis.
		if(!touchDown) {
			touchDown = true;
			switch(WorldController.playerSetting.controlMode) {
			case PlayerSetting.ControlMode.JOYSTICK_FIXEDVIEW: {
				startControllerDir = Vector3.forward;
				hDir = -Vector3.Cross(Vector3.forward, Vector3.up);
				
			}
				break;
			case PlayerSetting.ControlMode.JOYSTICK_ROTATE: {
				startControllerDir = rigidbody.transform.forward;
				hDir = -Vector3.Cross(rigidbody.transform.forward, rigidbody.transform.up);
				
			}
				break;
			case PlayerSetting.ControlMode.JOYSTICK_ROTATING: {
				
			}
				break;
			case PlayerSetting.ControlMode.BTN_LEFTRIGHT: {
				
			}
				break;
			}
		}

	}

	public float GetFriction() {
		return location.friction;
	}

	public virtual void OpenRagdoll() {

	}
	
	public virtual void CloseRagdoll(string toAnimationName, float fadeTime) {

	}
}
