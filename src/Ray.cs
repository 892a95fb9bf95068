/// <summary>
/// Laser ray of the laser minigun: flies straight and stops at the first collider.
/// </summary>
public class Ray : Bullet
{
    protected override ProjectileType Kind
    {
        get { return ProjectileType.Ray; }
    }
}
