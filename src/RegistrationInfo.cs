/// <summary>
/// Mutable holder for email, password and profile name, starting as empty strings and "New user".
/// </summary>
public class RegistrationInfo
{
    public RegistrationInfo()
    {
        Email = string.Empty;
        Password = string.Empty;
        ProfileName = "New user";
    }

    public string Email { get; set; }
    public string Password { get; set; }
    public string ProfileName { get; set; }
}
