// Stand-in for one Photon client in this process: the game's own (PhotonNetwork acts for it) or a test's remote player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using UnityEngine;

public class PhotonClient
{
	public class Rpc
	{
		public int viewID;
		public string methodName;
		public object[] parameters;
		public PhotonPlayer sender;
	}

	public readonly PhotonPlayer player;
	public readonly List<Rpc> received = new List<Rpc>();
	internal int connectFrame;

	public ConnectionState connectionState { get; internal set; }
	public Room room { get; private set; }

	internal PhotonClient(string playerName)
	{
		player = new PhotonPlayer(this, playerName);
	}

	public bool connected
	{
		get { return connectionState == ConnectionState.Connected; }
	}

	bool IsLocal
	{
		get { return this == PhotonNetwork.local; }
	}

	internal bool Connect()
	{
		if (connectionState != ConnectionState.Disconnected)
		{
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + connectionState);
			return false;
		}
		connectionState = ConnectionState.Connecting;
		connectFrame = Time.frameCount;
		return true;
	}

	public void Disconnect()
	{
		if (connectionState == ConnectionState.Disconnected)
			return;
		LeaveRoom();
		connectionState = ConnectionState.Disconnected;
		if (IsLocal)
			PhotonNetwork.SendToScene("OnDisconnectedFromPhoton", null);
	}

	bool Ready(string operation)
	{
		if (connected && room == null)
			return true;
		Debug.LogError(operation + " failed: the client must be connected and outside a room.");
		return false;
	}

	public bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
	{
		if (!Ready("CreateRoom"))
			return false;
		if (roomName == null)
			roomName = "Room_" + (++PhotonNetwork.roomCounter);
		if (PhotonNetwork.FindRoom(roomName) != null)
		{
			Debug.LogWarning("CreateRoom failed: a room named \"" + roomName + "\" exists.");
			if (IsLocal)
				PhotonNetwork.SendToScene("OnPhotonCreateRoomFailed", null);
			return false;
		}
		Room r = new Room(roomName);
		r.visible = isVisible;
		r.open = isOpen;
		r.maxPlayers = maxPlayers;
		r.SetCustomProperties(customRoomProperties);
		PhotonNetwork.rooms.Add(r);
		Enter(r, true);
		return true;
	}

	public bool JoinRoom(string roomName, bool createIfNotExists)
	{
		if (!Ready("JoinRoom"))
			return false;
		Room r = PhotonNetwork.FindRoom(roomName);
		if (r == null && createIfNotExists)
			return CreateRoom(roomName, true, true, 0, null, null);
		if (r == null || !r.open || (r.maxPlayers > 0 && r.playerCount >= r.maxPlayers))
		{
			Debug.LogWarning("JoinRoom failed: room \"" + roomName + "\" " + (r == null ? "does not exist." : "is closed or full."));
			if (IsLocal)
				PhotonNetwork.SendToScene("OnPhotonJoinRoomFailed", null);
			return false;
		}
		Enter(r, false);
		return true;
	}

	void Enter(Room r, bool created)
	{
		room = r;
		player.ID = r.nextPlayerId++;
		r.players.Add(player);
		if (IsLocal)
		{
			if (created)
				PhotonNetwork.SendToScene("OnCreatedRoom", null);
			PhotonNetwork.SendToScene("OnJoinedRoom", null);
		}
		else if (PhotonNetwork.local.room == r)
			PhotonNetwork.SendToScene("OnPhotonPlayerConnected", player);
	}

	public void LeaveRoom()
	{
		Room r = room;
		if (r == null)
			return;
		room = null;
		r.players.Remove(player);
		if (r.playerCount == 0)
			PhotonNetwork.rooms.Remove(r);
		if (IsLocal)
			PhotonNetwork.SendToScene("OnLeftRoom", null);
		else if (PhotonNetwork.local.room == r)
			PhotonNetwork.SendToScene("OnPhotonPlayerDisconnected", player);
	}

	public PhotonView AddView(GameObject go, int viewID)
	{
		PhotonView view = go.GetComponent<PhotonView>();
		if (view == null)
			view = go.AddComponent<PhotonView>();
		view.viewID = viewID;
		view.client = this;
		return view;
	}

	public PhotonView Find(int viewID)
	{
		foreach (GameObject go in Engine.SceneObjects())
			foreach (PhotonView view in go.GetComponents<PhotonView>())
				if (view.viewID == viewID && (view.client ?? PhotonNetwork.local) == this)
					return view;
		return null;
	}

	public void RPC(PhotonView view, string methodName, PhotonTargets target, params object[] parameters)
	{
		RPC(view.viewID, methodName, target, parameters);
	}

	public void RPC(int viewID, string methodName, PhotonTargets target, params object[] parameters)
	{
		if (room == null)
		{
			Debug.LogWarning("Cannot send RPCs in Lobby! RPC dropped.");
			return;
		}
		List<PhotonClient> to = new List<PhotonClient>();
		if (target == PhotonTargets.MasterClient)
			to.Add(room.players[0].client);
		else
		{
			// Buffered targets act here like All and Others; PUN also stores buffered calls for
			// players who join later.
			if (target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered)
				to.Add(this);
			foreach (PhotonClient c in PhotonNetwork.clients)
				if (c != this && c.room == room)
					to.Add(c);
		}
		// Each recipient runs the call at once, within this call; PUN runs it at once only on the
		// sender and delivers it to others later over the network.
		foreach (PhotonClient c in to)
			c.Receive(player, viewID, methodName, parameters ?? new object[0]);
	}

	void Receive(PhotonPlayer sender, int viewID, string methodName, object[] parameters)
	{
		if (!IsLocal)
			received.Add(new Rpc { viewID = viewID, methodName = methodName, parameters = parameters, sender = sender });
		PhotonView view = Find(viewID);
		if (view == null)
		{
			if (IsLocal)
				Debug.LogError("Received RPC \"" + methodName + "\" for viewID " + viewID + " but this PhotonView does not exist!");
			return;
		}
		int calls = 0;
		foreach (UnityEngine.MonoBehaviour mb in view.GetComponents<UnityEngine.MonoBehaviour>())
		{
			MethodInfo m = FindRpcMethod(mb.GetType(), methodName, parameters);
			if (m == null)
				continue;
			calls++;
			try
			{
				IEnumerator routine = m.Invoke(mb, parameters) as IEnumerator;
				if (routine != null)
					mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}
		if (calls == 0)
			Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [RPC] property that takes " + parameters.Length + " argument(s) of these types.");
	}

	static MethodInfo FindRpcMethod(Type type, string methodName, object[] parameters)
	{
		for (Type t = type; t != null; t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (m.Name == methodName && m.IsDefined(typeof(UnityEngine.RPC), true) && Fits(m.GetParameters(), parameters))
					return m;
		return null;
	}

	static bool Fits(ParameterInfo[] ps, object[] args)
	{
		if (ps.Length != args.Length)
			return false;
		for (int i = 0; i < ps.Length; i++)
			if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i]))
				return false;
		return true;
	}
}
