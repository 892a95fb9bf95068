/// <summary>
/// Three life bar drawing modes: None as 0, Hitted as 1, All as 2.
/// </summary>
public enum LifeBarRenderingType
{
	None,
	Hitted,
	All
}
