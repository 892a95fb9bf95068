/// <summary>
/// Five movement states, from Idle at 0 to Jumping at 4.
/// </summary>
public enum CharacterState
{
	Idle,
	Walking,
	Trotting,
	Running,
	Jumping
}
