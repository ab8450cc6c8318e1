/*
 * What a message says (the Women demo: go home / go out, and the replies when done).
 */
namespace MStateMachine
{
	public enum MessageType
	{
		MSG_GOHOME,
		MSG_GOOUT,
		MSG_GOHOMEOK,
		MSG_GOOUTOK,
	}
}
