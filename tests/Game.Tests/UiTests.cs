using Xunit;

public class UiTests
{
	// The login and profile forms refuse what RegexUtils refuses; a profile name may not carry the
	// separators of the server's profile list ('#', ';').
	[Fact]
	public void LoginFormsRefuseBadEmailsAndProfileNames()
	{
		Assert.True(RegexUtils.IsValidEmail("player.one+tag@mail.example.com"));
		foreach (string email in new[] { "", "player", "player@", "@mail.com", "player@mail", "pl ayer@mail.com", null })
			Assert.False(RegexUtils.IsValidEmail(email));

		Assert.True(RegexUtils.IsValidProfileName("Иван Petrov-2"));
		foreach (string name in new[] { "", " Ivan", "a#b", "a;b", new string('a', 33), null })
			Assert.False(RegexUtils.IsValidProfileName(name));
	}
}
