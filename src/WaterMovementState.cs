/// <summary>
/// Three water movement states: Attack as 0, Retreat as 1, Stop as 2.
/// </summary>
public enum WaterMovementState
{
	Attack,
	Retreat,
	Stop
}
