// The developer jobs: the level editor saving a level and loading it back (J35), and the debug, test and demo
// scripts running in the StartMenu scene and from the menu (J36).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class DevJobTests
{
	[Fact]
	public void J35_TheLevelEditorSavesALevelThatLoadsBackWithItsEdits()
	{
		// The editor's layout: the level files live in Assets/MAssets/Resources, which is what Resources reads.
		string level = Path.Combine(Application.dataPath, "MAssets", "Resources", "Lv", "5.txt");
		string original = File.ReadAllText(level);
		try
		{
			Boot.Story(5);
			LvEditor editor = SimulatorWorldController.instance.lvEditor;
			LevelDatas before = LitJson.JsonMapper.ToObject<LevelDatas>(original);
			// The designer moves the bull's start and saves.
			GameObject.Find(GameData.BullPlayerName).transform.localPosition = new Vector3(3f, 0f, 4f);
			editor.Save();
			LevelDatas saved = LitJson.JsonMapper.ToObject<LevelDatas>(File.ReadAllText(level));
			Assert.Equal(before.enemys.Select(e => e.id).OrderBy(id => id), saved.enemys.Select(e => e.id).OrderBy(id => id));
			Assert.Equal(before.enemyRegionIds, saved.enemyRegionIds);
			Assert.Equal(before.foodManagerId, saved.foodManagerId);
			// The jumper's pillars are its own parts, not objects of the level.
			Assert.Equal(before.lvObjects.Select(o => o.id + " " + o.Position()).OrderBy(o => o), saved.lvObjects.Select(o => o.id + " " + o.Position()).OrderBy(o => o));
			Assert.Equal(new Vector3(3f, 0f, 4f), saved.bullPlayer.Position());

			// A later session plays the saved level, and the editor's Load builds it again.
			Boot.Story(5);
			Assert.Equal(new Vector3(3f, 0f, 4f), SimulatorWorldController.instance.BPC.transform.localPosition);
			editor = SimulatorWorldController.instance.lvEditor;
			editor.Load();
			Assert.Equal(5, editor.lvId);
			Assert.Equal(saved.enemys.Count, editor.enemyEnitys.Count);
			Assert.Equal(new Vector3(3f, 0f, 4f), SimulatorWorldController.instance.BPC.transform.localPosition);
			Assert.Equal(0, EngineHost.Exceptions);
		}
		finally
		{
			File.WriteAllText(level, original);
		}
	}

	[Fact]
	public void J36_TheDemoSceneRunsItsTestScriptsAndTheMenuTestButtonSpeedsDaysUp()
	{
		Boot.Menu();
		List<string> log = new List<string>();
		Action<string> print = EngineHost.Log;
		EngineHost.Log = log.Add;
		try
		{
			MenuPanelManager.Instance().OnTest();
			Assert.Equal(5f, GameData.OneDayTime);
			Assert.Equal(1000, GameData.Instance().permanentData.gemNum);
			MenuPanelManager.Instance().OnTest();
			Assert.Equal(60f, GameData.OneDayTime);

			EngineHost.LoadScene("StartMenu");
			EngineHost.Frames(40);
			Assert.Equal(new Vector3(0f, 0f, 2f), GameObject.Find("D").rigidbody.velocity);
			Assert.True(GameObject.Find("C").rigidbody.velocity.z > GameObject.Find("A").rigidbody.velocity.z);
			Assert.Equal(new Vector3(0f, 2f, 0f), Object.FindObjectOfType<Test>().transform.position);
			Transform cubes = GameObject.Find("TestPhysicsLayer/Cubes").transform;
			Assert.Equal(32, cubes.childCount);
			Assert.All(cubes.Cast<Transform>(), c => Assert.True(c.gameObject.layer >= 16));
			Assert.StartsWith(" is t2 update1", log.First(l => l.Contains("t2")));
			Assert.Contains(log, l => l.StartsWith(" name=DebugTransform : P="));
			Assert.Contains(log, l => l.StartsWith("name=Widget color alpha=1"));
			Assert.Contains("FPS DayTime=60", Object.FindObjectOfType<ShowFPS>().label.text);
			// The demo's "Main menu" button loads StartMenu again.
			GuiGameController gui = Object.FindObjectOfType<GuiGameController>();
			Assert.True(EngineHost.PressButton("Main menu"));
			Assert.NotSame(gui, Object.FindObjectOfType<GuiGameController>());
			Assert.Equal(0, EngineHost.Exceptions);
		}
		finally
		{
			EngineHost.Log = print;
			GameData.PLAYENDLESSLV = 2;
		}
	}
}
