/*
 * One sound played by SoundManager: the AudioSource it plays on. Taken from the pool when a sound
 * starts and freed once its source has finished.
 */
using UnityEngine;

public class PlaySoundData : IPoolable
{
	public AudioSource source;

	public ObjectPool<PlaySoundData> pools;

	private static PlaySoundData g_Instance;
	public PlaySoundData()
	{
		InitPools ();
	}
	private PlaySoundData(AudioSource source)
	{
		this.source = source;
	}

	public static PlaySoundData Instance()
	{
		if (g_Instance == null)
		{
			g_Instance = new PlaySoundData();
		}
		return g_Instance;
	}

	public void InitPools()
	{
		pools = new ObjectPool<PlaySoundData> (3, 1);
		pools.NewObject = NewPlaySoundData;
		pools.Init ();
	}

	// the source is made by SoundManager when the data is first played
	PlaySoundData NewPlaySoundData()
	{
		return new PlaySoundData(null);
	}

	public bool IsOver()
	{
		return source == null || !source.isPlaying;
	}

	public void IDestory()
	{
		if (source != null)
		{
			Object.Destroy(source.gameObject);
		}
	}

	public void IReset()
	{
	}
}
