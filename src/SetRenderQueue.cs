/*
 * Gives this object, or its particle system, a private copy of its shared material set to the
 * chosen render queue, and destroys that copy on teardown.
 */
using UnityEngine;

//简单低效的动态改变renderQueue
public class SetRenderQueue : MonoBehaviour {
	
	public int renderQueue = 3000;
	
	private Material mMat;
	
	void Start () {
		
		Renderer ren = renderer;
		if(ren == null){
			ParticleSystem ps = GetComponent<ParticleSystem>();
			if(ps != null){
				ren = ps.renderer;
			}
		}
		
		if(ren != null){
			mMat = new Material(ren.sharedMaterial);
			mMat.renderQueue = renderQueue;
			
			ren.material = mMat;
		}
	}
	
	void OnDestroy()
	{
		if(mMat != null)
			Destroy(mMat);
	}
}
