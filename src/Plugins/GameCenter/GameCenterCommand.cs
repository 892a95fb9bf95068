/*
 * Its only member, JoinGame, has the value 0, so a default value already equals JoinGame.
 */
namespace Plugins.GameCenter
{
	public enum GameCenterCommand
	{
		JoinGame
	}
}
