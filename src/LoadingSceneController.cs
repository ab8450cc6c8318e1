/*
 * Runs the persistent loading screen. On Start it loads the menu scene on first launch, or else
 * the scene in GameInstance.NextScene, through an async load. Each frame the slider moves one
 * percent toward the load's reported progress. Once the slider reads exactly 1, FinishLoading is
 * called every frame until the third call hides the screen and notifies GameInstance.
 */
using UnityEngine;
using System.Collections;

public class LoadingSceneController : MonoBehaviour
{

	public static LoadingSceneController _instacne;
	public GameObject LoadingPanel;

	public UISlider progress_Slider;
	private AsyncOperation async;

	private uint _nowprocess = 0;
	public UILabel tips_UILabel;
	private int loadingFinishCount = 0;

	private bool isLoadingOver = false;
	private uint toProcess = 0;

	private void Awake ()
	{
		GameData.Instance ();

		// Destroys the previous instance's object, not this one, so the newest controller wins.
		if (_instacne) {
			Destroy (_instacne.gameObject);
		}
		_instacne = this;

		DontDestroyOnLoad (gameObject);
	}

	public void StartLoading ()
	{
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
		Debug.Log (" start loading");
		
		gameObject.SetActiveRecursively (true);
		progress_Slider.value = 0f;
		_nowprocess = 0;
		async = null;
		isLoadingOver = false;
		Time.timeScale = 1f;

		tips_UILabel.text  = LoadingTipManager.GetTip();
		
		loadingFinishCount = 0;
	}

	public void FinishLoading ()
	{
		// Post-increment: the first two calls (count 0 and 1) only unload assets and collect
		// garbage, and the third hides the panel. Since UpdateProgress calls this every frame at
		// full progress, the screen stays up for three such frames.
		if (loadingFinishCount++ > 1) {
			gameObject.SetActiveRecursively (false);

			Time.timeScale = 1f;

			GameInstance.Instance ().OnFinishLoading ();

		} else {
			Resources.UnloadUnusedAssets ();
			System.GC.Collect ();
		}
	}

#region //////////////// 进度条相关
	private void CheckLoadingOver ()
	{
		// Exact equality, reached only when _nowprocess hits 100.
		isLoadingOver = ((progress_Slider.value == 1f) ? (true) : (false));
	}

	private void UpdateProgress ()
	{
		if (async == null) {
			return;
		}

		// Example: progress 0.5 gives 50, and the displayed value climbs one step per frame toward
		// it, so the bar lags the real load.
		toProcess = (uint)(async.progress * 100);

		if (_nowprocess < toProcess) {
			_nowprocess++;
		}
		
		progress_Slider.value = _nowprocess / 100f;

		CheckLoadingOver ();

		if (isLoadingOver) {
			FinishLoading ();
		}
	}
#endregion
	// Use this for initialization
	void Start ()
	{

		if (GameInstance.NextScene == null) {
			FirstLoadGame ();
		} else {
			LoadingToNextScene ();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		UpdateProgress ();
	}



	//游戏第一次进入时的加载
	private void FirstLoadGame ()
	{
		GameInstance.NextScene = GameInstance.menuSceneName;
		StartCoroutine (StartLoading (GameInstance.NextScene));
		
		tips_UILabel.text  = LoadingTipManager.GetTip();
	}
	
	//场景之间的加载
	public void LoadingToNextScene ()
	{
		StartLoading ();
		
		if (GameInstance.NextScene == null) {
			GameInstance.NextScene = GameInstance.menuSceneName;
		}
		StartCoroutine (StartLoading (GameInstance.NextScene));
	}
	
	IEnumerator  StartLoading (string scene)
	{
		// Resumes after the current frame has rendered, so the load starts a frame later.
		yield return new WaitForEndOfFrame ();
		
		async = Application.LoadLevelAsync (scene);
		yield	return async;
	}
}
