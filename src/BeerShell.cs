using UnityEngine;

public class BeerShell : BombController
{

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnCollisionEnter(Collision col)
	{
		Effect();
	}

	void Effect()
	{
		Explosion();
		DestroyObject(gameObject);
	}

	public override void _Exp()
	{
		SimulatorWorldController.instance.IHM.Explosion(this,transform,radius,strength,damage,ExplosionEffectType.BEER_BOMB);
	}    

}
