/*
 * Relays animation callbacks to the Animal. The validate flag lets AttackTarget fire once, and
 * AttackOverEventHandler calls Attack_Exit and rearms it; SetAnimal must run before either
 * handler.
 */
using UnityEngine;

public class AnimalAnimationEvent : MonoBehaviour
{
	private Animal animal = null;

	private bool validate = true;

	public AnimalAnimationEvent ()
	{
	
	}
		
	public void SetAnimal (Animal animal)
	{
		this.animal = animal;
	}
	
	private void Start()
	{
	
	}
	
	private void Update()
	{
	
	}
	
	public void AttackEventHandler()
	{
		if (!validate) 
		{
			return;
		}
		
		animal.AttackTarget ();
		validate = false;
	}
	
	private void AttackOverEventHandler()
	{
		animal.Attack_Exit ();
		validate = true;
	}
}
