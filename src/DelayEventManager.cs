/*
 * Keeps pending DelayEvent objects and ticks them on each Update. Once an event's Update returns
 * true, the event is removed and returned to the shared pool. Init returns every pending event to
 * the pool.
 */
using UnityEngine;
using System.Collections.Generic;

//延迟销毁对象
public class DelayEventManager {

	List<DelayEvent> delayEvents;

	public DelayEventManager()
	{
		delayEvents = new List<DelayEvent>();
	}

	//REST
	public void Init ()
	{
		for (int i = 0; i < delayEvents.Count; i++) {
			// Every pending event goes back to the pool before the list is cleared.
			DelayEvent.Instance().pools.Free(delayEvents[i]);
		}
		delayEvents.Clear();
	}


	public void Update ()
	{
		int length = delayEvents.Count;
		if (length == 0) {
			return;
		}

		
		DelayEvent delayEvent;
		for (int i = 0; i < delayEvents.Count; i++) {
			delayEvent = delayEvents[i];
			
			if (delayEvent.Update()) {
				delayEvents.Remove(delayEvent);
				// Steps back so the element shifted into slot i by the removal is not skipped.
				i--;
				DelayEvent.Instance().pools.Free(delayEvent);
			}
		}		
	}

	public void AddDelayEvent(DelayEvent delayEvent)
	{
		delayEvents.Add(delayEvent);	
	}
}
