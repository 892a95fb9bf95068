// Stand-in for Photon PUN's RoomInfo: what the lobby lists of a room in this process.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal int nextPlayerId = 1;

	public string name { get; private set; }
	public int maxPlayers { get; set; }
	public bool visible { get; set; }
	public bool open { get; set; }
	public Hashtable customProperties { get; private set; }

	internal RoomInfo(string name)
	{
		this.name = name;
		customProperties = new Hashtable();
	}

	public int playerCount
	{
		get { return players.Count; }
	}
}
