/// <summary>
/// Holds an achievement's name, description and two integer values, all set once in the
/// constructor; the name and description also serve as keys that the localized properties look up
/// on every read.
/// </summary>
public class Achievement
{
    /// <summary>
    /// Description comes before name here, so callers must pass them in this order.
    /// </summary>
    public Achievement(string description, string name, int sl, int xp)
    {
        Name = name;
        Description = description;
        this.sl = sl;
        this.xp = xp;
    }

    public string Name { get; protected set; }

    public string Description { get; protected set; }

    public int sl { get; protected set; }

    public int xp { get; protected set; }

    public string LocalizedName
    {
        get
        {
            return Localization.Get(Name);
        }
    }

    public string LocalizedDescription
    {
        get
        {
            return Localization.Get(Description);
        }
    }
}
