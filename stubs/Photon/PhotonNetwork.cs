// Stand-in for Photon PUN's PhotonNetwork: rooms live in this process (Photon's cloud is a game's server).
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// Rooms, clients and players live in static lists of this process instead of on Photon's servers,
/// so every call acts on them directly, and a connect only completes on a later frame through
/// PhotonHandler.
/// </summary>
public static class PhotonNetwork
{
	internal static PhotonClient local = new PhotonClient("");
	internal static readonly List<PhotonClient> clients = new List<PhotonClient> { local };
	internal static readonly List<Room> rooms = new List<Room>();
	internal static PhotonHandler handler;
	internal static int roomCounter;

	public static bool connected
	{
		get { return local.connected; }
	}

	public static ConnectionState connectionState
	{
		get { return local.connectionState; }
	}

	public static Room room
	{
		get { return local.room; }
	}

	public static PhotonPlayer player
	{
		get { return local.player; }
	}

	public static bool isMasterClient
	{
		get { return local.player.isMasterClient; }
	}

	public static int countOfPlayers
	{
		get
		{
			int count = 0;
			foreach (PhotonClient c in clients)
				if (c.connected)
					count++;
			return count;
		}
	}

	public static RoomInfo[] GetRoomList()
	{
		List<RoomInfo> list = new List<RoomInfo>();
		if (local.connected)
			foreach (Room r in rooms)
				if (r.visible)
					list.Add(r);
		return list.ToArray();
	}

	public static int GetPing()
	{
		// Always 0 here, where Photon reports the measured round-trip time in milliseconds.
		return 0;
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		EnsureHandler();
		return local.Connect();
	}

	public static void Disconnect()
	{
		local.Disconnect();
	}

	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
	{
		return local.CreateRoom(roomName, isVisible, isOpen, maxPlayers, customRoomProperties, propsToListInLobby);
	}

	public static bool JoinRoom(string roomName, bool createIfNotExists)
	{
		return local.JoinRoom(roomName, createIfNotExists);
	}

	public static void LeaveRoom()
	{
		local.LeaveRoom();
	}

	public static void RPC(PhotonView view, string methodName, PhotonTargets target, params object[] parameters)
	{
		if (view == null)
			Debug.LogError("RPC \"" + methodName + "\" was sent without a PhotonView.");
		else
			local.RPC(view.viewID, methodName, target, parameters);
	}

	public static PhotonClient AddRemoteClient(string playerName)
	{
		EnsureHandler();
		PhotonClient client = new PhotonClient(playerName);
		client.connectionState = ConnectionState.Connected;
		clients.Add(client);
		return client;
	}

	public static void Reset()
	{
		if (handler != null)
			Object.DestroyImmediate(handler.gameObject);
		Clear();
	}

	internal static void Clear()
	{
		handler = null;
		local = new PhotonClient("");
		clients.Clear();
		clients.Add(local);
		rooms.Clear();
		roomCounter = 0;
	}

	internal static Room FindRoom(string roomName)
	{
		foreach (Room r in rooms)
			if (r.name == roomName)
				return r;
		return null;
	}

	internal static void SendToScene(string message, object arg)
	{
		foreach (GameObject go in Engine.SceneObjects())
			Engine.SendToObject(go, message, arg);
	}

	static void EnsureHandler()
	{
		if (handler != null)
			return;
		GameObject go = new GameObject("PhotonMono");
		Object.DontDestroyOnLoad(go);
		handler = go.AddComponent<PhotonHandler>();
	}
}
