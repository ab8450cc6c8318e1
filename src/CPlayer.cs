/*
 * An MObject subtype whose empty constructor adds no state or behaviour.
 */
using UnityEngine;

public class CPlayer : MObject {

	public CPlayer ()
	{
		
	}
}
