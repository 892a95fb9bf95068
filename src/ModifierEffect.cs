/// <summary>
/// Thirteen modifier effects valued 0 to 12, with lowercase none as 0 and the default.
/// </summary>
public enum ModifierEffect
{
	none,
	BulletPlusOne,
	BulletPlusTwo,
	BulletSlowing,
	ShellTenPercent,
	ShellUranimThirtyPercent,
	ShellEMP,
	FShellFiftyPercent,
	FShellEmp,
	RocketFurious,
	RocketEmp,
	RayPlusOne,
	RayExpandFiftyPercent
}
