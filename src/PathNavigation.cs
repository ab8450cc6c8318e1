/*
 * Keeps an ordered list of guide-line objects under this object and edits it: merging child
 * objects whose names contain "Line", inserting new lines, removing lines and renumbering them.
 * Each line is a "Line" object with two children, "p0" and "p1". A line's position in pathLines is
 * its index, and UpdateName keeps each object's name equal to "Line" plus that index. Every edit
 * that changes the order ends by renaming, and removal also sweeps out destroyed entries first.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Runway navigation.
/// This class is used to record some lines which could be use to navigation and find free propment.
/// </summary>
public class PathNavigation : MonoBehaviour {
	public int startLineIndex = 0;
	/// <summary>
	/// The order of this list defines the line indices, so changing it by hand leaves the names out
	/// of step until UpdateName runs.
	/// </summary>
	public List<GameObject> pathLines = new List<GameObject>();
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

    //Merge all line attached with PathLine script with the exist line in pathLines list.
    public void UpdateMerge()
    {
        // This walks the whole hierarchy, including nested children and this object's own
        // Transform, so any matching name at any depth is picked up.
        Transform[] allChildren = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform child in allChildren)
        {
            // If the gameObject name include "Line" and is not in the list pathLines,
            // Add the gameObject in the list pathLines and attach PathLine component on it. 
            if (child.gameObject.name.Contains("Line") && !pathLines.Contains(child.gameObject))
            {
                pathLines.Add(child.gameObject);//Add gameobject to pathLine list.
                child.gameObject.AddComponent<PathLine>();//Add PathLine script on the Gameobject.
            }
        }
    }

	/// <summary>
	/// Builds a new line with p0 and p1 at fixed local offsets and inserts it at index, which must
	/// be from 0 to Count or List.Insert throws. It returns the new line object.
	/// </summary>
	public GameObject InsertPathLineAt(int index)
	{
		int lineCount =pathLines.Count;
		Vector3 p0=new Vector3(2.946887f,0,3.35527f);
		Vector3 p1=new Vector3(-2.614173f,0,4.846013f);
        Vector3 pos=new Vector3(0f,0,0);
        // Only when index is above 0 does the new line start at the previous line's local
        // position, so index 3 copies pathLines[2]. Index 0 starts at the local origin.
        if (lineCount!=0&&index>0)
        {
            pos = pathLines[index - 1].transform.localPosition;
        }
        GameObject p0Obj = new GameObject("p0");
	    GameObject p1Obj  =new GameObject("p1");
	    GameObject lineObj =new GameObject("Line");
		// The children are parented before their localPosition is set, so their offsets are
		// relative to the line object and not to the world.
		p0Obj.transform.parent=lineObj.transform;
		p1Obj.transform.parent=lineObj.transform;
		lineObj.transform.parent=transform;
		
		p0Obj.transform.localPosition=p0;
	    p1Obj.transform.localPosition=p1;
        lineObj.transform.localPosition = pos;
		
		PathLine line=lineObj.AddComponent<PathLine>();
		// This is called only after p0 and p1 are parented, so both children already exist when
		// the component looks at its children.
		line.GetChildTransform();
		
		pathLines.Insert(index,lineObj);
		// Insertion shifts every later index by one, so all names are rewritten to match.
		UpdateName();
		return lineObj;
	}
	
	public void UpdateName()
	{
		for (int i=0;i<pathLines.Count;++i)
		{
			pathLines[i].name="Line"+i;
		}
	}
	/// <summary>
	/// Unity's == treats destroyed objects as null, so this drops lines deleted elsewhere. The i--
	/// makes the loop check again the element that slid into slot i.
	/// </summary>
	public void Refresh()
	{
		for(int i = 0; i < pathLines.Count; i ++)
		{
			if(pathLines[i] == null)
			{
				pathLines.Remove(pathLines[i]);
				i --;
			}
		}
	}
	/// <summary>
	/// Linear search by reference that returns -1 when go is not in the list.
	/// </summary>
	public int GetIndex(GameObject go)
	{
		for(int i = 0; i < pathLines.Count; i ++)
		{
			if(pathLines[i] == go)
			{
				return i;
			}
		}
		return -1;
	}
	/// <summary>
	/// DestroyImmediate also works in the editor outside play mode. The sweep and rename that
	/// follow keep the indices and names dense and in step.
	/// </summary>
	public void RemoveLineAt(int index)
	{
		GameObject go=pathLines[index];
		pathLines.RemoveAt(index);
		DestroyImmediate(go);
		Refresh();
		UpdateName();
	}

}
