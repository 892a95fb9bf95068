// Stand-in for Photon PUN's PhotonPlayer: the player of one client of this process.
public class PhotonPlayer
{
	internal readonly PhotonClient client;

	public string name { get; set; }
	public int ID { get; internal set; }

	internal PhotonPlayer(PhotonClient client, string name)
	{
		this.client = client;
		this.name = name;
		ID = -1;
	}

	public bool isLocal
	{
		get { return client == PhotonNetwork.local; }
	}

	public bool isMasterClient
	{
		get { return client.room != null && client.room.players[0] == this; }
	}

	public override string ToString()
	{
		return "#" + ID + " '" + name + "'";
	}
}
