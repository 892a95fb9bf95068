/// <summary>
/// Selects the volume channel: Music as 0 and Sounds as 1.
/// </summary>
public enum VolumeOf
{
	Music,
	Sounds
}
