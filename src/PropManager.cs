/*
 * Manages the item boxes under this object: children named prop are the boxes, and children named
 * Group mark clusters of them. Start collects both and maps each group's track region to its
 * boxes, which GetGoodPropPosition uses to steer an animal toward an active, visible, unobstructed
 * box. UpdateRefresh, called from outside, reactivates every box each time a 30 second cooldown
 * runs out. ReplaceProp swaps placeholder boxes for copies of the PropBox prefab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class PropManager:MonoBehaviour
{
	
	private GameObject cubeBreak;
	private GameObject propPrefab;
	private float refreshSpanTime = 30;
	
	private List<GameObject> props = new List<GameObject>();
	
	private InteractManager refreshManager = new InteractManager();

	private List<GameObject> propGroups = new List<GameObject>();
	//[block id, transformd[]]
	private Hashtable regionInf = new Hashtable();
	private List<GameObject> groups = new List<GameObject>();
	private List<GameObject> new_props = new List<GameObject>();
	private List<GameObject> editor_props = new List<GameObject>();
	private void ComputerRegionInf()
	{
		for(int i = 0; i < propGroups.Count; ++i)
		{
			int regionNo = Navigation.GetInLineRegionNo(propGroups[i].transform.position);
			Transform[] tfs = propGroups[i].GetComponentsInChildren<Transform>();
			// A group may hold at most four prop children; a fifth would index past this array,
			// and with fewer it is cut down to the boxes found.
			Transform[] pots = new Transform[4];
			int count = 0;
			for(int j = 0; j < tfs.Length; ++j)
			{
				if (tfs[j].name == "prop")
					pots[count ++] = tfs[j];
			}
			System.Array.Resize(ref pots, count);
			
			// Hashtable.Add throws on a key already present, so no two groups may share a track
			// region.
			regionInf.Add(regionNo, pots);
		}
		
	}
	
	//if the pot of this animal's view, return a useful pos.
	public bool GetGoodPropPosition(Animal animal, int regionNo, float angle, Vector3 toTargetDir, ref Vector3 goodPot)
	{
		// The Hashtable indexer yields null for a region with no group, which makes this return
		// false.
		Transform[] pots = (Transform[])regionInf[regionNo];
		if(pots == null)
			return false;
		
		for(int i = 0; i < pots.Length; ++i)
		{
			// goodPot is written on every try, so after a false return it holds the last box
			// tested, not a usable spot.
			goodPot = pots[i].position;
			if( pots[i].gameObject.active && animal.IsInViewFeild(toTargetDir, angle, goodPot) && !Navigation.IsIntersectObstacleRegion(animal.center, goodPot, animal.navigationInfo))
				return true;
		}
		return false;
		
	}
	
	void Start () {
		Transform[] tfs = gameObject.GetComponentsInChildren<Transform>();
		for(int i = 0; i < tfs.Length; ++i)
		{
			if (tfs[i].name == "prop")
				props.Add(tfs[i].gameObject);
			else if(tfs[i].name == "Group")
				propGroups.Add(tfs[i].gameObject);
		}
		
		cubeBreak = Resources.Load("Effect/CubeBreak") as GameObject;
		ComputerRegionInf();
		
	}
	
	void Update () {
	
	}
	
	public void UpdateRefresh()
	{
		refreshManager.Update();
		
		// When no cooldown is running, all boxes are reactivated and a new cooldown begins, so
		// hidden boxes come back at most once per refreshSpanTime seconds.
		if(!refreshManager.IsCoolDown())
		{
			SetPropsVisible(true);
			refreshManager.StartCoolDown();
		}
		
	}
	
	public void Init()
	{
		// Sets a 30 second span; SetValue does not touch the timer, so a cooldown already under
		// way keeps running.
		refreshManager.SetValue(0, refreshSpanTime);
		SetPropsVisible(true);
	}
	
	public void Reset()
	{
		Init();
	}
	
	private void SetPropsVisible(bool visible)
	{
		for(int i = 0; i < props.Count; ++i)
		{
			props[i].SetActiveRecursively(visible);
		}
	}
	
	public void AddCubeBreak(Vector3 position)
	{
		GameObject cube = Instantiate(cubeBreak) as GameObject;
		cube.transform.position = position;
	}
	
	public void ReplaceProp()
	{
		if(propPrefab == null)
		{
			propPrefab = Resources.Load ("Prop/PropBox") as GameObject;
		}
		
		editor_props.Clear();
		groups.Clear();
		new_props.Clear();
		
		Transform[] tfs = gameObject.GetComponentsInChildren<Transform>();
		for(int i = 0; i < tfs.Length; ++i)
		{		
			if (tfs[i].name == "prop") editor_props.Add(tfs[i].gameObject);
			else if(tfs[i].name == "Group")
				groups.Add(tfs[i].gameObject);
		}
		
		int propNum = editor_props.Count;
		if(propNum % 4 != 0)
		{
			Debug.Log("The props num is incorrect!");
			return;
		}
		for(int i = 0; i < groups.Count; ++i)
		{
			for(int j = 0; j < 4; ++j)
			{
				// Placeholders are consumed four per group, in the order GetComponentsInChildren
				// lists them.
				GameObject source = editor_props[i * 4 + j];
				GameObject go_prop = CloneGameObject(propPrefab, source);
				go_prop.name = "prop";
				new_props.Add(go_prop);
			}
		}
		
		for(int i = 0; i < editor_props.Count; ++i)
		{
			// DestroyImmediate removes the placeholders right away rather than at frame end.
			Object.DestroyImmediate(editor_props[i]);
		}
		
		editor_props.Clear();
		
		props.Clear();
		props = new_props;
		
	}
	
	private GameObject CloneGameObject(GameObject prefab, GameObject replaceObject)
	{
		GameObject cloneObj = (GameObject)GameObject.Instantiate (prefab);
		
		cloneObj.transform.parent = replaceObject.transform.parent;
		
        Vector3 currentPosition = replaceObject.transform.localPosition;
		// Takes x and z from the placeholder but keeps the prefab's own local height.
		currentPosition.y = cloneObj.transform.localPosition.y;
		cloneObj.transform.localPosition = currentPosition;
		
        cloneObj.transform.localRotation = replaceObject.transform.localRotation;
        cloneObj.transform.localScale = new Vector3(1, 1, 1);
		
		BoxCollider boxCollider = cloneObj.AddComponent<BoxCollider>();
		boxCollider.isTrigger = true;
		// The trigger box is centred 0.9 units above the clone's origin.
		boxCollider.center = new Vector3(0, 0.9f, 0);
		return cloneObj;
	}
}
