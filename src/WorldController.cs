/*
 * Sets up and runs one race scene. Awake loads saved data, takes the PlayerSetting that other
 * scripts read through the static playerSetting, registers four animals in a fixed order, wires
 * the UI panels and prop manager, and sets the state to PERPARE. Each frame it advances navigation
 * and the base world, re-ranks the animals and refreshes the info panel and props. The id counter
 * both numbers the animals and bounds every loop over entities, and one index selects both the
 * followed transform and the viewed animal.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class WorldController : MonoBehaviour {

	[NonSerialized]public GameObject firstViewGameObject;
	public static PlayerSetting playerSetting;//Options set script
	private BaseWorld baseWorld;			//Basic world, which handles the life cycle of bite and promotes the world
	
	private bool viewOnPlayer;
	private List<Transform> viewTransfroms;//All animals in the screen
	/// <summary>
	/// Indexes viewTransfroms and the entity lookup alike, which works because both follow
	/// registration order.
	/// </summary>
	private int viewTrasformId;//The current index of the object associated with the current object
	private List<Animal> animals;//All animals
	private Animal viewAnimal;//Animal associated with the current
	[NonSerialized]public PlayUIManager playUIManager;
	[NonSerialized]public SettingPanelManager settingPanelManager;
	[NonSerialized]public InfPanelManager infPanelManager;
	[NonSerialized]public VictoryPanelManager victoryPanelManger;
	[NonSerialized]public PropManager propManager;
	
	public GameObject rakeObject;
	[NonSerialized]public List<GameObject> rakeObjects = new List<GameObject>();
	
	private GameState _gameState;
	/// <summary>
	/// Incremented once per Register call, so after RegisterPlayers it is 4 and loops run over ids
	/// 0 to 3.
	/// </summary>
	private int id;	//id coding, to maintain global unique id coding
	private Ray ray = new Ray();
	private RaycastHit hit;
	
	public static List<GameObject> UFOManager = new List<GameObject>();

	public GameState gameState {
		get{ return _gameState ;}
		set { _gameState = value;}
	}



	/// <summary>
	/// Create world
	/// </summary>
	private void CreateWorld() {

		// Property data is loaded before RegisterPlayers, which reads it for each animal.
		PropertyData.LoadPropertyData();
		viewTransfroms = new List<Transform>();
		animals = new List<Animal>();
		baseWorld = new BaseWorld();
		// The racers' running data is sized from the guide lines, so they are read first.
		GameObject.Find("Cow").GetComponent<PlayerAIControllerNew>().GetLines();
		RegisterPlayers();
		// Set before InitUI, whose RelatedUIAndAnimal reads this animal's controller.
		viewAnimal = (Animal)baseWorld.GetEnity(viewTrasformId);
		InitUI();
		propManager = GameObject.Find("World/Props").GetComponent<PropManager>();
		propManager.Init();
	}

	/// <summary>
	/// Initial UI
	/// </summary>
	private void InitUI() {
		playUIManager = GameObject.Find("UI Root/PlayPanel/Content").GetComponent<PlayUIManager>();
		RelatedUIAndAnimal();
		playUIManager.Init();

		settingPanelManager = GameObject.Find("UI Root/SettingPanel").GetComponent<SettingPanelManager>();
		settingPanelManager.gameObject.SetActiveRecursively(false);

		infPanelManager = GameObject.Find("UI Root/InfPanel/Content").GetComponent<InfPanelManager>();
		// One info slot per registered animal, the slot number being its id.
		for(int i = 0;i < id; i ++) {
			Animal animal = (Animal)baseWorld.GetEnity(i);
			infPanelManager.SetAnimal(animal, i);
		}

		victoryPanelManger = GameObject.Find("UI Root/VictoryPanel").GetComponent<VictoryPanelManager>();
		victoryPanelManger.gameObject.SetActiveRecursively(false);
		victoryPanelManger.SetWorldController(this);
	}

	/// <summary>
	/// Related UI and the animal
	/// </summary>
	private void RelatedUIAndAnimal() {
		playUIManager.SetPlayerController(viewAnimal.playerController);
		playUIManager.SetWorldController(this);
	}

	public SettingPanelManager GetSettingPanelManager() {
		return settingPanelManager;
	}

	/// <summary>
	/// Register animal
	/// </summary>
	/// <param name="name">Name.</param>
	private void Register(string name, bool isAI, int id, AnimalType type) {
		GameObject go = GameObject.Find(name);
		viewTransfroms.Add(go.transform);
		Animal animal = null;
		switch(type) {
		case AnimalType.COW: {
			animal = new Cow(id, isAI, this);	
			
		}
			break;
		case AnimalType.BULL: {
			animal = new Bull(id, isAI, this);	
			
		}
			break;
		case AnimalType.GOAT: {
			animal = new Goat(id, isAI, this);	
			
		}
			break;
		}

		// AI and player animals read different property tables.
		animal.SetPropertyData(isAI ? PropertyData.GetPropertyData_AI(19): PropertyData.GetPropertyData_Player(19));

		// Both branches give a PlayerController, the AI component being a subtype of it.
		PlayerController controller = isAI ? go.GetComponent<PlayerAIControllerNew>() : go.GetComponent<PlayerController>();
		
		animal.SetPlayerController(controller);
		controller.setAnimal(animal);
		Motor motor = go.GetComponent<Motor>();
		animal.SetMotor(motor);
		
		animal.Init();
		BaseWorld.entityManager.registerEntity(animal);
		animals.Add(animal);
	
	}

	private enum AnimalType {
		COW,
		GOAT,
		BULL,
	}

	/// <summary>
	/// Register players
	/// </summary>
	private void RegisterPlayers() {
		// Bull is the only player-controlled animal and gets id 0, so view index 0 follows the
		// player.
		Register("Bull", false, id ++, AnimalType.BULL);
		Register("Cow", true, id ++, AnimalType.COW);
		Register("Goat", true, id ++, AnimalType.GOAT);
		Register("Goat1", true, id ++, AnimalType.GOAT);
	}

	private void HandleForLoadScene() {
		Navigation.RelaseObject();
		settingPanelManager.OnClose();
	}

	void Awake () {
		Debug.Log ("worldController awake");
		GameData.Load ();
		playerSetting = this.gameObject.GetComponent<PlayerSetting>();
		CreateWorld();
		_gameState = GameState.PERPARE;
		SetFirstCameraView ();
		HandleForLoadScene ();
	}

	void Start () {
	}
	
	/// <summary>
	/// Navigation and the world step before ranking, so the info panel shows this frame's order.
	/// </summary>
	void Update () {
		Navigation.Update();
		baseWorld.Update();
		UpdateInf();
		propManager.UpdateRefresh();
	}

	public void UpdateInf() {
		SortAnimal ();
		infPanelManager.UpdateRankAndTurns(viewAnimal);
		infPanelManager.UpdateProgress();
	}

	/// <summary>
	/// Holds the leader once SortAnimal has run in Update; before that it is the first registered
	/// animal.
	/// </summary>
	public Animal GetFastAnimal() {
		return animals[0];
	}

	/// <summary>
	///Sorting animals according to points
	/// </summary>
	private void SortAnimal() {
		// Insertion sort, leader first: each animal moves ahead past every earlier one it IsFast
		// against. With A, B, C where C is faster than B but not A, C stops behind A, giving A, C,
		// B and ranks 1, 2, 3.
		for(int i = 0 ;i < animals.Count; i ++) {
			if(i == 0) {
				continue;
			}
			Animal temp = animals[i];
			int j = i;
			for(;j > 0; j --) {
				if(temp.IsFast(animals[j - 1])) {
					animals[j] = animals[j - 1];
				} else {
					break;
				}
			}
			animals[j] = temp;
		}
		for(int i = 0; i < animals.Count; i ++) {
			animals[i].SetRank(i + 1);
		}
	}

	/// <summary>
	/// Preparing stages, which is called when button clicked
	/// </summary>
	private void PreStart() {
		playUIManager.InitSkillBtnVisible();
	}

	public void OnRestart() {
		Reset();
	}

	private void SetFirstCameraView() {
		if (firstViewGameObject != null) {
			Camera.main.GetComponent<SmoothFollow> ().target = firstViewGameObject.transform;
		}
	}

	public void Reset() {
		PreStart();
		viewTrasformId = 0;
		SetFirstCameraView ();
		viewAnimal = (Animal)baseWorld.GetEnity(viewTrasformId);
		BaseWorld.entityManager.Reset();
		playUIManager.Reset();
		propManager.Reset();
		_gameState = GameState.PERPARE;
	}

	public void OnSwitchView() {
		// Cycles through the transforms: with four animals, index 3 wraps to 0.
		viewTrasformId = (viewTrasformId += 1) % viewTransfroms.Count;
		Camera.main.GetComponent<SmoothFollow>().target = viewTransfroms[viewTrasformId];
		viewAnimal = (Animal)baseWorld.GetEnity(viewTrasformId);
	}

	public Animal GetViewAnimal() {
		return viewAnimal;
	}

	public void OnStart() {
		BaseWorld.entityManager.OnStart();
		_gameState = GameState.PLAYING;
		
		Camera.main.GetComponent<SmoothFollow>().target = viewTransfroms[viewTrasformId];
		
	}

	public PropManager GetPropManager() {
		return propManager;
	}

	/// <summary>
	/// Returns the nearest other animal within maxDst and the view angle, or null. Types 2 and 4
	/// also need a clear line of sight, the raycast toward the candidate having to hit that
	/// animal's collider by name first; type 2 also skips animals off the ground. Other types
	/// ignore obstacles.
	/// </summary>
	public Animal GetThreatTarget(long type, Animal self, float maxDst, float feildAngle) {
		Animal threatTarget = null;
		float minVlue = 0;
		for(int i = 0; i < id; i ++) {
			Animal animal = (Animal)baseWorld.GetEnity(i);
			Vector3 direst;
			if(self == animal) {
				continue;
			}
			if(type == 2) {
				if(!animal.IsOnGround()) {
					continue;
				}
			}
			direst = animal.center -  self.center;
			ray.origin = self.center;
			ray.direction = direst;
			if(direst.magnitude > maxDst) {
				continue;
			}
			if(!self.IsInViewFeild(direst, feildAngle)) {
				continue;
			}
			
			if(type == 2 ||type == 4) {
				bool isContact = Physics.Raycast(ray, out hit, direst.magnitude);
				if(isContact && hit.collider.name == animal.gameobject.name) {
					if(threatTarget == null) {
						threatTarget = animal;
						minVlue = Vector3.Distance(self.center, animal.center);
					} else {
						float dst = Vector3.Distance(self.center, animal.center) ;
						if(dst < minVlue) {
							minVlue = dst;
							threatTarget = animal;
						}
					}
				}
			} else {
				if(threatTarget == null) {
					threatTarget = animal;
					minVlue = Vector3.Distance(self.center, animal.center);
				} else {
					float dst = Vector3.Distance(self.center, animal.center) ;
					if(dst < minVlue) {
						minVlue = dst;
						threatTarget = animal;
					}
				}
			}
		
		}
		
		return threatTarget;
	}


	/// <summary>
	/// Same range and view-angle tests without line of sight; returns null rather than an empty
	/// list when nothing qualifies.
	/// </summary>
	public List<Animal> GetThreatTargets(long type, Animal self, float maxDst, float feildAngle) {
		List<Animal> results = null;
		for(int i = 0; i < id; i ++) {
			Animal animal = (Animal)baseWorld.GetEnity(i);
			Vector3 direst;
			if(self == animal) {
				continue;
			}
			direst = animal.center -  self.center;
			ray.origin = self.center;
			ray.direction = direst;
			if(direst.magnitude > maxDst) {
				continue;
			}
			if(!self.IsInViewFeild(direst, feildAngle)) {
				continue;
			}
			if(results == null) {
				results = new List<Animal>();
			}
			results.Add(animal);
			
		}
		return results;
	}

	/// <summary>
	/// Show Result
	/// </summary>
	public void ShowResult() {
		victoryPanelManger.OnShow(animals);
	}

	public enum GameState {
		PERPARE,
		PLAYING,
		OVER,
	}
}
