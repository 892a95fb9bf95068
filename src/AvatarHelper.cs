/// <summary>
/// Holds the fixed number of avatars, six, as a shared constant.
/// </summary>
public class AvatarHelper
{
    public static readonly int AvatarsCount = 6;
}
