/*
 * Shows a highlight sprite while the button is pressed or a drag passes over it, and hides it on
 * release or drag-out. highLighted tracks the sprite so handlers switch only when needed, and a
 * disabled component changes nothing.
 */
using UnityEngine;

public class DynamicBtn : MonoBehaviour {
	
	public UISprite highLightSprite;
	public UISprite selfSprite;
	
	private bool highLighted = false;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void OnPress(bool state)
	{
		if (state)
		{
			OnHighLight(true);
		}
		else
		{
			if (highLighted)
			{
				OnHighLight(false);
			}
		}
	}
	
	protected void OnDragOver()
	{
		if (!highLighted)
		{
			OnHighLight(true);
		}
	}
	
	protected void OnDragOut()
	{
		if (highLighted)
		{
			OnHighLight(false);
		}
	}
	
	private void OnHighLight(bool light)
	{
		if (!enabled)
		{
			return;
		}
		highLightSprite.gameObject.SetActiveRecursively(light);
		highLighted = light;
	}
}
