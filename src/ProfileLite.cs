/*
 * Holds one profile summary (id, device id, name, money, experience) and converts it to and from a
 * '#'-separated text record.
 */
using System;

public class ProfileLite
{
    public string device_id;
    public string ProfileName;
    public uint Money;
    public uint Experience;
    public int profile_id = -1;

    public ProfileLite()
    { }

    public ProfileLite(string pid, string did, string pname, string Money, string Experience)
    {
        try
        {
            this.device_id = did;
            this.ProfileName = pname;
            uint.TryParse(Money, out this.Money);
            uint.TryParse(Experience, out this.Experience);
            int.TryParse(pid, out this.profile_id);
        }
        catch (Exception)
        { }
    }

    /// <summary>
    /// Returns null when fewer than five '#'-separated fields are present or the parsed id is -1;
    /// any fields past the fifth are ignored.
    /// </summary>
    public static ProfileLite FromString(string str)
    {
        ProfileLite p = null;
        string[] params_ = str.Split('#');
        if (params_.Length > 4)
        {
            p = new ProfileLite(params_[0], params_[1], params_[2], params_[3], params_[4]);
            if (p.profile_id == -1)
                return null;
        }
        return p;
    }

    /// <summary>
    /// Example: id 7, device "abc", name "Bob", money 100, experience 250 gives
    /// "7#abc#Bob#100#250;".
    /// </summary>
    public string ToStringForResponse()
    {
        return profile_id + "#" + device_id + "#" + ProfileName + "#" + Money + "#" + Experience + ";";
    }
}
