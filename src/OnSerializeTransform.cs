/// <summary>
/// Five transform serialize options, single parts, position with rotation, or all.
/// </summary>
public enum OnSerializeTransform
{
	OnlyPosition,
	OnlyRotation,
	OnlyScale,
	PositionAndRotation,
	All
}
