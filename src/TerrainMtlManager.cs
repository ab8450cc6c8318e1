/*
 * At Awake, replaces the linked terrain renderer's material with the shared complex terrain
 * material when one is available, and otherwise leaves the scene's material in place.
 */
using UnityEngine;

public class TerrainMtlManager : MonoBehaviour
{

    public Renderer terrainRenderer;
    void Awake()
    {
        if ( ResourceMgr.Instance().terrainMtl_Complex != null)
        {
           terrainRenderer.material = ResourceMgr.Instance().terrainMtl_Complex;
        }
    }
    // Use this for initialization
	void Start ()
    {
	
	}

	// Update is called once per frame
	void Update ()
    {
	}
}
