// Stand-in for Photon PUN's ConnectionState, the same as src/ConnectionState.cs (left out of the game's build).
public enum ConnectionState
{
	Disconnected,
	Connecting,
	Connected,
	Disconnecting,
	InitializingApplication
}
