/// <summary>
/// Four ways to create or join a game, valued 0 to 3.
/// </summary>
internal enum JoinType
{
	CreateGame,
	JoinGame,
	JoinRandomGame,
	JoinOrCreateOnDemand
}
