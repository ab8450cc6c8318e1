/*
 * Interaction handler whose constructor and collision callback only forward to the InteractHandler
 * base.
 */
using UnityEngine;

public class AirConditionHandler : InteractHandler {
	
	public AirConditionHandler (string name, int id, InteractHandlerMananger manager)
			: base (name, id, manager)
	{
	}
	
	public override void OnCollisionEnter (Collision collision)
	{	
		base.OnCollisionEnter(collision);
	}
}
