/*
 * Declares an empty class with no state or behaviour of its own.
 */
using UnityEngine;

public class Equipment
{
	
}
