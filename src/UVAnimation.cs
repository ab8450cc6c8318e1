/*
 * Shows one cell of a countX by countY texture grid and scrolls it with time.
 */
using UnityEngine;

public class UVAnimation : MonoBehaviour {
	
    private Vector2 offset;   
    public int scrollSpeed_X = 1;
    public int scrollSpeed_Y = 1;
	
	public int countX = 1;
	public int countY = 2;
	
	void Start()
	{
		float scaleX = 1f/countX;
		float scaleY = 1f/countY;
		
		renderer.material.mainTextureScale = new Vector2(scaleX, scaleY);
	}
	
    void Update() 
    {       
		offset.x = Time.time*scrollSpeed_X;
		offset.y = Time.time*scrollSpeed_Y;
		// Wraps each offset into one texture span; for example, time 2.3 at speed 1 gives 0.3.
		offset.x = offset.x%1f;
		offset.y = offset.y%1f;
         
        renderer.material.SetTextureOffset("_MainTex", offset);
    }
}
