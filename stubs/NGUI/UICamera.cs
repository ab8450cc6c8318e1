// Stand-in for NGUI 3's UICamera (NGUI is not rebuilt): marks the camera that draws the UI and takes its
// touches. mainCamera is the first such camera; current, the one handling events, is that same camera here.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static List<UICamera> list = new List<UICamera>();

	static UICamera first
	{
		get
		{
			list.RemoveAll(c => c == null);
			return list.Count > 0 ? list[0] : null;
		}
	}

	static public UICamera current { get { return first; } }

	static public Camera mainCamera
	{
		get
		{
			UICamera uc = first;
			return uc != null ? uc.GetComponent<Camera>() : null;
		}
	}

	void OnEnable() { if (!list.Contains(this)) list.Add(this); }

	void OnDisable() { list.Remove(this); }
}
