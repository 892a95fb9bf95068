/// <summary>
/// Stat set for one support type: damage, radius, duration and cooldown, assigned once through the
/// constructor.
/// </summary>
public class AircraftSupportWeaponInfo
{
	public float Damage{ get; private set;} 
	public float Radius{ get; private set;}
	public float Duration{ get; private set;}
	public float CoolDown{ get; private set;}
	
	/// <param name="cd">in seconds</param>
	public AircraftSupportWeaponInfo(float d, float r, float dr, float cd)
	{
		Damage = d;
		Radius = r;
		Duration = dr;
		CoolDown = cd;
	}
}
