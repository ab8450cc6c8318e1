/*
 * Sends messages to entities: with no delay straight to the receiver's handleMessage, otherwise
 * held until that much game time has passed and delivered from BaseWorld.Update, earliest first.
 * A message for an id no entity holds is dropped.
 */
using System.Collections.Generic;
using UnityEngine;

public class MessageDispatcher
{
	private List<MStateMachine.Message> delayedMessages = new List<MStateMachine.Message>();

	public void DispatchMessage(double delay, int sender, int receiver, MStateMachine.MessageType msg, object extraInfo)
	{
		MStateMachine.Message message = new MStateMachine.Message();
		message.sender = sender;
		message.receiver = receiver;
		message.msg = msg;
		message.extraInfo = extraInfo;
		if (delay <= 0)
		{
			Discharge(message);
			return;
		}
		message.dispatchTime = Time.time + (float)delay;
		int index = delayedMessages.FindLastIndex(m => m.dispatchTime <= message.dispatchTime) + 1;
		delayedMessages.Insert(index, message);
	}

	public void DispatchDelayedMessages()
	{
		while (delayedMessages.Count > 0 && delayedMessages[0].dispatchTime <= Time.time)
		{
			MStateMachine.Message message = delayedMessages[0];
			delayedMessages.RemoveAt(0);
			Discharge(message);
		}
	}

	private void Discharge(MStateMachine.Message message)
	{
		BaseGameEntity receiver = BaseWorld.entityManager.GetEnity(message.receiver);
		if (receiver != null)
		{
			receiver.handleMessage(message);
		}
	}
}
