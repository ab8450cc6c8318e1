/*
 * Physics layer test: sets up ObjectLayerManager's collision layers and clears its object list. It
 * then spawns Num cubes spread over a 4x4 grid of 100-unit cells centred on the origin, registers
 * each cube and calls UpdateLayer. Each cube gets a Rigidbody, the given parent and the given
 * material.
 */
using UnityEngine;

/// <summary>
/// 测试碰撞
/// </summary>
public class TestPhysicsLayer : MonoBehaviour {
	
	int cellObjectsNum= 0;

	public Transform Parent;

	public Material materail;

	public int Num = 1000;

	float y =2;
	
	// Use this for initialization
	void Start () {


		ObjectLayerManager.InitColideLayer ();
		ObjectLayerManager.SetIgnoreLayer ();

		// Clearing first leaves only the cubes generated below registered for UpdateLayer.
		ObjectLayerManager.gameObjects.Clear ();
		
		GenerateGameobjects ();
		ObjectLayerManager.UpdateLayer ();

	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void GenerateGameobjects()
	{
		int cellNum = 16;
		// Integer division: Num 1000 gives 62 cubes per cell, 992 in total.
		int num = Num / cellNum;


		for (int i=0; i<cellNum; i++) {

			int posKeyZ = i / 4;
			int posKeyX = i % 4;
			float left, top;
			
			left = -200;
			top = 200;

			// Cell centre: i 5 gives posKeyX 1 and posKeyZ 1, so mx = -50 and mz = 50; cubes
			// scatter within ±50 of it.
			float mx = left + (posKeyX+0.5f)*100;
			float mz = top - (posKeyZ+0.5f)*100;



			for(int j=0; j<num; j++)
			{
				GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);

				float xx = mx + Random.Range(-50f, 50f);
				float zz = mz + Random.Range(-50f, 50f);
				go.transform.position = new Vector3(xx, y, zz);
				
				// The collider is disabled while a Rigidbody is still added.
				go.collider.enabled = false;
				
				go.AddComponent<Rigidbody>();
				
				go.transform.parent = Parent;
				
				go.renderer.material = materail;
				
				ObjectLayerManager.gameObjects.Add(go);
			}

		}




	}

}
