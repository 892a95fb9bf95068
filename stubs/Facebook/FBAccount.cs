// Part of the Facebook SDK stand-in: the account that the sign-in answers for (FB.Account, a host setting), its friends and their app scores.
using System.Collections.Generic;

public class FBAccount
{
	public string Id;
	public string Name;
	public string Email;
	public long? Score;
	public List<FBAccount> Friends = new List<FBAccount>();

	public FBAccount(string id, string name)
	{
		Id = id;
		Name = name;
	}
}
