/// <summary>
/// A plasma charge: flies straight and stops at the first collider.
/// </summary>
public class Plasma : Bullet
{
    protected override ProjectileType Kind
    {
        get { return ProjectileType.Plasma; }
    }
}
