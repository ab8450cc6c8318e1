/*
 * Groups two empty nested data classes, BullData and CowData, under AnimalDatas.
 */
using UnityEngine;

public class AnimalDatas 
{
	public class BullData
	{
	
	}
	
	public class CowData
	{
	
	}
}
