/*
 * Missile ejector variant for the beer shell. Start stops its animation. Equip acts only for a
 * source named Bull: it parents the ejector to the Bull's ragdoll rigidbody at a fixed local pose,
 * activates it and loads BEER_SHELL_EJECTOR damage.
 */
using UnityEngine;

public class BeerShellEjector : MissileEjector
{

	// Use this for initialization
	void Start () 
	{
		pAnimation.Stop();

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public override void Equip(GameObject  source)
	{
		if (source.name == "Bull")
		{
			BullPlayerController bpc = source.GetComponent<BullPlayerController>();
			transform.parent = bpc.RagdollRigidbody.transform;
			
			transform.localPosition = new Vector3(-0.6600428f, 1.09545f, 0);
			transform.localRotation = Quaternion.Euler(0, -90, 180);		
			gameObject.SetActiveRecursively(true);
			
			damage = Weapon.GetWeaponData (WeaponType.BEER_SHELL_EJECTOR).m_ATK;
		}
		
	}

}
