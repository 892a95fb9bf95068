/// <summary>
/// Fourteen device kinds valued 0 to 13; IPad, not Unspecified, is the default.
/// </summary>
public enum Device
{
	IPad,
	IPad2,
	IPadNew,
	IPhone3GS,
	IPhone4,
	IPhone4S,
	Android,
	KindleFire,
	AndroidSamsung,
	Pc,
	Mac,
	Unsupported,
	Metro,
	Unspecified
}
