/*
 * Persistent object that creates GameInstance on Awake, registers itself as GameInstance's gC and
 * forwards every frame to GameInstance.Update. A newer instance destroys the older one.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour
{


	private static GameController _instacne;

	private void Awake ()
	{
		GameInstance.Instantiate ();
		if (_instacne) {
			Destroy (_instacne.gameObject);
		}
		_instacne = this;
		
		GameInstance.Instance ().gC = _instacne;
		DontDestroyOnLoad (gameObject);
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		GameInstance.Instance().Update ();
	}


	public void StartLoadingToNextScene()
	{
		StartCoroutine (StartToLoadingScene ());
	}

	IEnumerator StartToLoadingScene ()
	{
		// Only the loading scene is loaded here; the scene after it is read from
		// GameInstance.NextScene by LoadingSceneController.Start.
		AsyncOperation async = Application.LoadLevelAsync(GameInstance.loadingSceneName);
		yield return async;
	}



}
