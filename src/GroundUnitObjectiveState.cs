/// <summary>
/// Six ground unit objective states, valued 0 to 5 in order.
/// </summary>
public enum GroundUnitObjectiveState
{
	MovingToNextTriggerZone,
	DestroyingMinorTargets,
	DestroyingTurretTarget,
	Crafting,
	NewUnitCreation,
	SectorEngage
}
