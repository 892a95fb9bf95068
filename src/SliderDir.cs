/// <summary>
/// Slider axis choice: X as 0, Y as 1, Z as 2.
/// </summary>
public enum SliderDir
{
	X,
	Y,
	Z
}
