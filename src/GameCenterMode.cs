/// <summary>
/// Four modes, from Messages at 0 through Game at 3.
/// </summary>
public enum GameCenterMode
{
	Messages,
	FindFriends,
	FriendRequests,
	Game
}
