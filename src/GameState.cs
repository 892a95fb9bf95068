/// <summary>
/// Fourteen game states valued 0 to 13, with Unknown as 0 and so the default.
/// </summary>
public enum GameState
{
	Unknown,
	Menu,
	OnPause,
	InGame,
	AircraftTargetingMode,
	SwitchingWeapons,
	WaitingUserForStartLevel,
	LoadingLevelInProgress,
	LevelStartingLoad,
	StageLoading,
	StageComplete,
	ActivePause,
	InNetworkGame,
	WaitingForOtherPlayer
}
