/// <summary>
/// Fragmentation shell: flies straight; its hit effect damages everything around the hit.
/// </summary>
public class FShells : Bullet
{
    protected override ProjectileType Kind
    {
        get { return ProjectileType.FShells; }
    }
}
