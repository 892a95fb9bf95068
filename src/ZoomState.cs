/// <summary>
/// Zoom levels valued 0 to 2; unlike AAMode, x2 here is 1 and x4 is 2.
/// </summary>
public enum ZoomState
{
	None,
	x2,
	x4
}
