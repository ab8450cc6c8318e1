/*
 * Shows the end-of-round ranking panel. Awake caches the labels, and OnShow fills them from the
 * animals list, plays the tween and pauses the game. OnClose hides the panel, resumes time and
 * restarts the world through the controller given to SetWorldController.
 */
using UnityEngine;
using System.Collections.Generic;

public class VictoryPanelManager:MonoBehaviour
{
	private WorldController worldController;
    private UIPlayTween      showTween;
    private UILabel[]        rankLables = new UILabel[4];
    public  GameObject[]     rankInfs;
	
    public VictoryPanelManager()
    {
        
    }
    void Awake()
    {
        for (int i=0; i<rankInfs.Length; ++i)
        {
            rankLables[i] = rankInfs[i].GetComponent<UILabel>();
        }
        showTween = gameObject.GetComponent<UIPlayTween>();
    }

	void Start()
	{
	}

	
	public void SetWorldController(WorldController worldController)
	{
		this.worldController = worldController;
	}
	
	void Update ()
	{
	}
	
	public void OnShow(List<Animal> animals)
	{
        	gameObject.SetActiveRecursively(true);
        	for (int i=0; i<rankLables.Length; ++i)
        	{
        	    // Fills all four labels, so animals must hold at least four entries; entry i goes
        	    // to label i.
        	    rankLables[i].text = "[b][ff99ff]" + animals[i].name + " : " + animals[i].GetRank();
        	}
        	showTween.Play(true);
        	// A time scale of 0 freezes gameplay while the panel is up; OnClose sets it back to 1.
        	Time.timeScale = 0f;
	}
	
	public void OnRestart()
	{
	}
	
	public void OnClose()
	{
        	gameObject.SetActiveRecursively(false);
        	Time.timeScale = 1f;
        	worldController.OnRestart();
	}
}
