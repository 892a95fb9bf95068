/// <summary>
/// Three server kinds: MasterServer as 0, GameServer as 1, NameServer as 2.
/// </summary>
public enum PhotonServerConnection
{
	MasterServer,
	GameServer,
	NameServer
}
