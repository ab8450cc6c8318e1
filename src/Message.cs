/*
 * A message sent between entities through BaseWorld.messageDispatcher: who sent it, to whom,
 * what it says, any extra information, and when it is to be delivered (game time).
 */
namespace MStateMachine
{
	public class Message
	{
		public int sender;
		public int receiver;
		public MessageType msg;
		public object extraInfo;
		public float dispatchTime;
	}
}
