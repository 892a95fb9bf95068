/// <summary>
/// Byte lobby kinds that start at 1, so SqlLobby is 2 and no member is 0.
/// </summary>
public enum LobbyType : byte
{
	Default = 1,
	SqlLobby
}
