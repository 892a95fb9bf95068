using System.Text.RegularExpressions;

/// <summary>
/// Checks of what the player types in the login and profile forms.
/// </summary>
public static class RegexUtils
{
	static readonly Regex email = new Regex(@"^[\w\.\-\+]+@[\w\-]+(\.[\w\-]+)+$");
	/// <summary>
	/// Letters of any language, digits, spaces, dots, dashes and underscores; 1 to 32 characters.
	/// </summary>
	static readonly Regex profileName = new Regex(@"^[\w][\w \.\-]{0,31}$");

	public static bool IsValidEmail(string text)
	{
		return text != null && email.IsMatch(text);
	}

	public static bool IsValidProfileName(string text)
	{
		return text != null && profileName.IsMatch(text);
	}
}
