using UnityEngine;

/// <summary>
/// UI 进度条控制
/// </summary>
public class HealthProgressManager : MonoBehaviour
{
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
