/*
 * Health bar that follows the GameObject go each frame. It finds the Animal through the player or
 * AI controller once, keeps itself 2 units above go, faces the camera except while the world is
 * loading or no animal is found yet, and copies the animal's health fraction into the slider.
 */
using UnityEngine;

/// <summary>
/// 血条
/// </summary>
public class HealthProgress : MonoBehaviour {
	
	public GameObject go;
	
	private Animal animal;
	private UISlider uiSlider;
	
	// Use this for initialization
	void Start () 
	{
		uiSlider = GetComponent<UISlider>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(animal == null)
		{
			PlayerController ctrl = go.GetComponent<PlayerController>();
			if(ctrl == null)
			{
				ctrl = go.GetComponent<PlayerAIControllerNew>();
			}
			
			if(ctrl != null)
			{
				animal = ctrl.GetAnimal();
			}
		}
		
		Vector3 pot = go.transform.position;
		pot.y += 2f;
		transform.position = pot;
		
		if(animal == null || animal.worldController.gameState == WorldController.GameState.PERPARE)
		{
			transform.localRotation = Quaternion.identity;
		} else {
			transform.LookAt(Camera.main.transform.position, Vector3.down);
		}
		
		UpdateProgress();
	}
	
	public void UpdateProgress()
	{
		if(animal != null )
		{
			uiSlider.value = animal.healthPrecent;
		}
	}
	
}
