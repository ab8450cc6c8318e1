// The race (J34): RaceScene reached from the menu, the Bull against the Cow and Goats, the prop boxes and their
// buttons, a rake and a missile, the settings panel, the ranking strip and the result panel.
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class RaceJobTests
{
	[Fact]
	public void J34_ARaceIsSetUpRunAndRankedWithPropsSettingsAndResult()
	{
		Boot.Menu();
		GameInstance.Instance().OnRace();
		Boot.Until(() => Object.FindObjectOfType<WorldController>() != null, 5);
		EngineHost.Frames(2);
		WorldController world = Object.FindObjectOfType<WorldController>();
		PlayUIManager ui = world.playUIManager;
		Animal bull = world.GetViewAnimal();
		Assert.Equal("Bull", bull.gameobject.name);
		// The AI racers found the track's guide lines; the Bull races three others.
		Assert.Equal(8, Navigation.lineCount);
		Assert.Equal(3, world.GetThreatTargets(0, bull, float.MaxValue, 360f).Count);

		// Settings: the sound switch, then closed again.
		ui.OnShowSettingPanel();
		SettingPanelManager settings = world.GetSettingPanelManager();
		Assert.True(settings.gameObject.active);
		Assert.True(GameInstance.Instance().IsPause());
		UIToggle sound = settings.GetComponentsInChildren<UIToggle>().First(t => t.name == "Sound");
		sound.value = false;
		settings.OnSound();
		Assert.False(GameData.Instance().settingData.soundOn);
		settings.OnClose();
		Assert.False(settings.gameObject.active);

		// The racers stand on the start line of a closed track: just past the first guide line.
		Assert.Equal(0, Navigation.GetInLineRegionNo(bull.center));

		// Go at once, without Ready. Till the restart the Goats are lifted out of reach and the Cow keeps the
		// slowdown skill (it neither charges nor rebounds), so that only the Bull acts on the Cow (its random prop last).
		ui.OnStart();
		Animal cow = world.GetThreatTargets(0, bull, float.MaxValue, 360f).First(a => a.gameobject.name == "Cow");
		cow.GetSkillManager().SetSkillType(SkillManager.SkillType.SLOWDOWN);
		GameObject.Find("World/Goat").transform.position += Vector3.up * 1000f;
		GameObject.Find("World/Goat1").transform.position += Vector3.up * 1000f;
		EngineHost.Frames(30);
		Assert.Equal(WorldController.GameState.PLAYING, world.gameState);
		Assert.Equal(0, EngineHost.Exceptions);
		Assert.Contains(Object.FindObjectsOfType(typeof(UILabel)), l => ((UILabel)l).text == bull.GetRank() + " / 4");

		// The Rake button's tap reaches PlayUIManager.OnRake: a rake is dropped behind the Bull.
		int rakes = world.rakeObjects.Count;
		ui.rakeBtn.SetActive(true);
		ui.rakeBtn.SendMessage("OnClick");
		Assert.Equal(rakes + 1, world.rakeObjects.Count);
		Assert.False(ui.rakeBtn.active);

		// The slowdown skill on a Cow ahead of the Bull halves its speed for the skill's 3 s.
		cow.gameobject.transform.position = bull.gameobject.transform.position + bull.gameobject.transform.forward * 10f;
		bull.GetSkillManager().SetSkillType(SkillManager.SkillType.SLOWDOWN);
		EngineHost.Frames(2);
		float speed = cow.gameobject.GetComponent<Motor>().walkingSpeed;
		ui.OnSlowDown();
		EngineHost.Frames(2);
		Assert.InRange(cow.gameobject.GetComponent<Motor>().walkingSpeed, speed * 0.45f, speed * 0.55f);
		EngineHost.Frames(4 * 30);
		Assert.InRange(cow.gameobject.GetComponent<Motor>().walkingSpeed, speed * 0.9f, speed * 1.1f);

		// The Cow, a step short of the dropped rake, runs into it: it faints, and the rake springs and goes.
		GameObject rake = world.rakeObjects[world.rakeObjects.Count - 1];
		cow.gameobject.transform.position = rake.transform.position + Vector3.up * 0.5f - cow.gameobject.rigidbody.velocity * Time.fixedDeltaTime;
		Boot.Until(() => rake == null, 30);
		Assert.True(cow.IsFaint());

		// A missile fired at the fainted Cow, put ahead of the Bull, flies to it and hits it: the Cow is blown up and the
		// missile goes.
		cow.gameobject.transform.position = bull.gameobject.transform.position + bull.gameobject.transform.forward * 10f;
		bull.playerController.ShotMissile(cow, false);
		GameObject missile = Object.FindObjectOfType<Missile>().gameObject;
		Boot.Until(() => missile == null, 60);
		Assert.True(cow.IsBlowUp());

		// The Bull runs through a prop box: the box breaks and the prop's button shows; using it hides it.
		GameObject box = GameObject.Find("World/Props/Group/prop");
		bull.gameobject.SendMessage("OnTriggerEnter", box.collider);
		Assert.False(box.active);
		GameObject[] propButtons = { ui.missileBtn, ui.speedUpBtn, ui.unbeatableBtn, ui.UFOBtn, ui.rakeBtn };
		System.Action[] onClick = { ui.OnMissile, ui.OnSpeedUp, ui.OnUnbeatable, ui.OnUFO, ui.OnRake };
		int prop = System.Array.FindIndex(propButtons, b => b.active);
		Assert.Equal(1, propButtons.Count(b => b.active));
		onClick[prop]();
		EngineHost.Frames(2);
		Assert.False(propButtons[prop].active);

		ui.OnSwitchView();
		Assert.Equal("Cow", world.GetViewAnimal().gameobject.name);

		// Ready and Go: the player holds Left round the track; the game counts the Bull's laps and its finish shows
		// the result: the four places listed, the race frozen until closed, which makes a new race ready.
		ui.OnRestart();
		ui.OnStart();
		ui.OnLeft();
		Boot.Until(() => Object.FindObjectOfType<VictoryPanelManager>() != null, 3000);
		Assert.True(bull.IsVictory());
		Assert.Equal(GameData.Instance().settingData.targetWholeTurns, bull.GetTurns());
		VictoryPanelManager result = Object.FindObjectOfType<VictoryPanelManager>();
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(4, result.rankInfs.Count(r => r.GetComponent<UILabel>().text.Contains(" : ")));
		result.OnClose();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(WorldController.GameState.PERPARE, world.gameState);
		Assert.Equal(0, EngineHost.Exceptions);
	}

	[Fact]
	public void J34_RacersAimWithinTheirSectionDetourTheShorterWayAndSkipMissingBoxes()
	{
		Boot.Menu();
		GameInstance.Instance().OnRace();
		Boot.Until(() => Object.FindObjectOfType<WorldController>() != null, 5);
		EngineHost.Frames(2);
		WorldController world = Object.FindObjectOfType<WorldController>();
		Animal bull = world.GetViewAnimal();
		Animal cow = world.GetThreatTargets(0, bull, float.MaxValue, 360f).First(a => a.gameobject.name == "Cow");

		// A racer's target on a guide line lies within the free quarter of the line that it picked.
		Line line = Navigation.lines[0];
		for (int i = 0; i < 8; i++)
		{
			NavigationInfo ni = new NavigationInfo();
			line.GetTarget(ni, Vector3.forward, cow.gameobject.transform);
			float t = Vector3.Dot(ni.targetPosition - line.startPosition, line.direction) / line.length;
			Assert.InRange(t, ni.curSelectSectionIndex * 0.25f - 0.001f, (ni.curSelectSectionIndex + 1) * 0.25f + 0.001f);
		}

		// An obstacle on the ground, 2 wide (x) and 10 long (z): from east of it to west of its south end, the way
		// round its south-east corner is the shorter one.
		GameObject ground = GameObject.Find("World/road_ground");
		System.Func<float, float, float, float, ObstacleRegion> region = (x, z, hx, hz) =>
		{
			ObstacleRegion r = new ObstacleRegion(new GameObject("Box"), false);
			System.Func<float, Vector3[]> corners = e => new[] { new Vector3(x + hx + e, 0, z + hz + e), new Vector3(x + hx + e, 0, z - hz - e),
				new Vector3(x - hx - e, 0, z - hz - e), new Vector3(x - hx - e, 0, z + hz + e) };
			Vector3[] extend = corners(1f);
			r.SetPots(corners(0f), extend, new[] { extend[2], extend[1], extend[0], extend[3] });
			r.ground = ground;
			return r;
		};
		Vector3 mid = Vector3.zero;
		region(0f, 0f, 1f, 5f).GetBestPot(new Vector3(3, 0, 1), new Vector3(-3, 0, -4), ref mid);
		Assert.Equal(new Vector3(2, 0, -6), mid);

		// A box hemmed in on all four corners by others offers no way round: the racer keeps its point.
		ObstacleRegion hemmed = region(0f, 0f, 1f, 1f);
		var ors = new System.Collections.Generic.List<ObstacleRegion> { hemmed, region(2f, 2f, 0.5f, 0.5f), region(2f, -2f, 0.5f, 0.5f), region(-2f, -2f, 0.5f, 0.5f), region(-2f, 2f, 0.5f, 0.5f) };
		hemmed.UpdateValidate(ors);
		mid = Vector3.one;
		hemmed.GetBestPot(new Vector3(5, 0, 0.5f), new Vector3(-5, 0, -0.5f), ref mid);
		Assert.Equal(Vector3.one, mid);

		// A group of three prop boxes, all taken: an AI racer looking there finds none.
		GameObject props = new GameObject("Props");
		GameObject group = new GameObject("Group");
		group.transform.parent = props.transform;
		group.transform.position = new Vector3(0, 500, 150);
		for (int i = 0; i < 3; i++)
			new GameObject("prop").transform.parent = group.transform;
		PropManager manager = props.AddComponent<PropManager>();
		EngineHost.Frame();
		foreach (Transform box in group.transform)
			box.gameObject.SetActive(false);
		Vector3 pot = Vector3.zero;
		Assert.False(manager.GetGoodPropPosition(cow, Navigation.GetInLineRegionNo(group.transform.position), 30f, Vector3.forward, ref pot));
		Assert.Equal(0, EngineHost.Exceptions);
	}
}
