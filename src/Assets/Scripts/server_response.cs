/*
 * Names the two server message kinds, with explicit codes one and two.
 */
using SilentOrbit.ProtocolBuffers;

namespace Farm {
	public enum ServerMessageType {
		NOTIFICATION = 1,
		SERVER_GOING_TO_MAINTAIN = 2,
	}
}
