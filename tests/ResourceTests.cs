// Sound effects follow the player's sound switch in the settings.
using System.Linq;
using UnityEngine;
using Xunit;

public class ResourceTests
{
	/// <summary>
	/// Counts the AudioSource objects found whose isPlaying is true; this count is the only thing
	/// the test checks.
	/// </summary>
	static int PlayingSounds()
	{
		return Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Count(s => s.isPlaying);
	}

	[Fact]
	public void NoSoundPlaysWhileSoundIsSwitchedOff()
	{
		// Resets first, so the count starts from a fresh world and not from sources left by an
		// earlier test.
		EngineHost.Reset();
		SettingData setting = GameData.Instance().settingData;

		// With the switch off, neither the 2D call nor the 3D call may leave a source playing.
		setting.soundOn = false;
		SoundManager.Instance().PlaySound2D(SoundName.Cozy_Fire_BigButton_Click, 1);
		SoundManager.Instance().PlaySound3D(105, Vector3.zero);
		Assert.Equal(0, PlayingSounds());

		// The next call reads the same setting object, so exactly one sound is expected to play.
		setting.soundOn = true;
		SoundManager.Instance().PlaySound2D(SoundName.Cozy_Fire_BigButton_Click, 1);
		Assert.Equal(1, PlayingSounds());
	}
}
