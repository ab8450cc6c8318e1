/*
 * Plays the game's sound effects by id: 2D ones where the sound node is, 3D ones at a point. At most
 * MAX_NUM play at once, and none while the player has switched sound off in the settings.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager {

	/// <summary>
	/// Counted against playingDatas; with this many still playing, a further request is dropped,
	/// not queued.
	/// </summary>
	public static int MAX_NUM = 3;// 最大允许播放音效数

	private static SoundManager g_Instance = null;

	private GameObject soundNode;// 音效源的父节点,跨场景保留
	private AduioManager aduioMgr = new AduioManager();
	/// <summary>
	/// Clips are cached by id after the first load; a failed load caches null too, so
	/// Resources.Load is not tried again for that id.
	/// </summary>
	private Dictionary<int, AudioClip> clips = new Dictionary<int, AudioClip>();
	private List<PlaySoundData> playingDatas = new List<PlaySoundData>();

	public static SoundManager Instance(){
		if(g_Instance == null){
			g_Instance = new SoundManager();
		}
		return g_Instance;
	}

	public void PlaySound2D(SoundType type){
		PlaySound2D((int)type);
	}

	public void PlaySound2D(int id, float vol = 1){
		PlaySoundData data = ObtainData();
		if(data == null){
			return;
		}
		// A 2D sound plays at the sound node's transform; ObtainData has already moved the source
		// back to the node's local origin.
		aduioMgr.Play(data.source, GetClip(id), soundNode.transform, vol);
	}

	public void PlaySound3D(int id, Vector3 pot, float vol = 1){
		PlaySoundData data = ObtainData();
		if(data == null){
			return;
		}
		data.source.transform.position = pot;
		aduioMgr.Play(data.source, GetClip(id), pot, vol);
	}

	//声音关闭或已达最大播放数时返回null
	private PlaySoundData ObtainData(){
		if(!GameData.Instance().settingData.soundOn){
			return null;
		}
		// Walks backwards so RemoveAt does not shift entries still to be checked; finished data go
		// back to the shared pool before the count is compared with MAX_NUM.
		for(int i = playingDatas.Count - 1; i >= 0; i--){
			if(playingDatas[i].IsOver()){
				PlaySoundData.Instance().pools.Free(playingDatas[i]);
				playingDatas.RemoveAt(i);
			}
		}
		if(playingDatas.Count >= MAX_NUM){
			return null;
		}
		if(soundNode == null){
			soundNode = new GameObject("SoundManager");
			Object.DontDestroyOnLoad(soundNode);
		}
		PlaySoundData data = PlaySoundData.Instance().pools.Obtain();
		// Data freshly made by the pool have no source; one AudioSource is made under the node and
		// stays with the data for later reuse.
		if(data.source == null){
			GameObject go = new GameObject("Sound");
			go.transform.parent = soundNode.transform;
			data.source = go.AddComponent<AudioSource>();
		}
		// Clears the position that an earlier 3D play left on a reused source.
		data.source.transform.localPosition = Vector3.zero;
		playingDatas.Add(data);
		return data;
	}

	private AudioClip GetClip(int id){
		AudioClip clip;
		if(!clips.TryGetValue(id, out clip)){
			clip = Resources.Load("Sound/" + id, typeof(AudioClip)) as AudioClip;
			clips[id] = clip;
		}
		return clip;
	}
}
