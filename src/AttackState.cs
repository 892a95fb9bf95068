/// <summary>
/// Three attack phases: toTarget as 0, Attack as 1, toSafe as 2.
/// </summary>
public enum AttackState
{
	toTarget,
	Attack,
	toSafe
}
