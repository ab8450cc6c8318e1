/*
 * Highlights a single page tab by showing only the select sprite whose index equals id; an id
 * outside the range hides them all, and select_Sprites needs at least as many entries as btns.
 */
using UnityEngine;

public class PageBtnManager : MonoBehaviour {
	
	public UIButton[] btns;
	public UISprite[] select_Sprites;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void Selected(int id){
		for(int i=0; i<btns.Length; i++){
			TALSALIOUtil.SetItemVisible(select_Sprites[i], id == i, true);
		}
	}
}
