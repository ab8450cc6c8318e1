/*
 * Each frame draws this object's collider bounds, grown by m_scale, as a flat rectangle at world
 * height 2. For the object named "Obstacle1" it also logs the bounds. Bounds.Expand adds the
 * amount to the total size, so an m_scale of 2 moves each side out by 1.
 */
using UnityEngine;

public class TestLocate : MonoBehaviour {

	public float m_scale ;
	public bool m_showBoundingBox = true;
	
	void Awake () {
	}
	
	public void GetObstructedCells () {
	    if(collider==null){
		    return ;
	    }
		
		Bounds colBounds = collider.bounds ;
	    
	    colBounds.Expand( m_scale );
		
		Vector3 p0 = new Vector3(colBounds.min.x, 2 ,colBounds.max.z) ;
		Vector3 p1 = new Vector3(colBounds.max.x, 2 ,colBounds.max.z) ;
		Vector3 p2 = new Vector3(colBounds.min.x, 2 ,colBounds.min.z) ;
		Vector3 p3 = new Vector3(colBounds.max.x, 2 ,colBounds.min.z) ;

		if(m_showBoundingBox)
		{
			Debug.DrawLine (p0,p1) ;
			Debug.DrawLine (p1,p3) ;
			Debug.DrawLine (p3,p2) ;
			Debug.DrawLine (p2,p0) ;
			if(gameObject.name=="Obstacle1")
			{
				Debug.Log("min="+colBounds.min+" max="+colBounds.max);
			}
		}
        
	}
	
	void Update(){
		GetObstructedCells () ;
	}
	
}
