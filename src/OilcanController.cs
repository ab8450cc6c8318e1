/*
 * Bomb variant that shows normalMtl on every child renderer at Start. When _Explosion runs, it
 * swaps them to damageMtl and shows outer talk dialog 9. The inherited CheckExplosion runs every
 * frame.
 */
using UnityEngine;

public class OilcanController : BombController {

	// Use this for initialization
    public Material normalMtl;
    public Material damageMtl;
    Renderer[] renders;
	void Start () {
        renders = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renders.Length; ++i) renders[i].material = normalMtl;
	}
	
	// Update is called once per frame
	void Update () {
        CheckExplosion();
	}


    void SetExplosionTexture() {
        for (int i = 0; i < renders.Length; ++i) renders[i].material = damageMtl;
    }



    override public void _Explosion() {
        SetExplosionTexture();
        SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(9);
    }
}
