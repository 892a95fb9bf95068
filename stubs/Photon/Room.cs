// Stand-in for Photon PUN's Room: a room in this process, shared by the clients in it.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class Room : RoomInfo
{
	internal Room(string name) : base(name)
	{
	}

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null)
			return;
		foreach (KeyValuePair<object, object> pair in propertiesToSet)
		{
			if (!(pair.Key is string))
				continue;
			if (pair.Value == null)
				customProperties.Remove(pair.Key);
			else
				customProperties[pair.Key] = pair.Value;
		}
	}
}
