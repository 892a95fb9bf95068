/*
 * Keeps one persistent Photon networking object that connects to the server, creates or joins
 * two-player rooms and moves both sides into a match. Awake registers the singleton and starts
 * timed polls. CheckPlayersReady watches the two ready flags in the room's custom properties,
 * CheckSecondPlayerConnected notices a second player and schedules a stage reload, and Update
 * watches for a player leaving. Room creation and joining set IsFirstPlayer and
 * IsSecondPlayerConnected, which the polls and the RPC handlers then read. The RPC methods replay
 * shots, support strikes, unit positions and unit deaths sent by the other side, looking units up
 * by key in the current wave.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExtensionMethods;
using ServerConnection.Web;
using UnityEngine;

public class NetworkManager : UnityBehaviour
{
	public delegate void OnPlayerGameConnectedEventHandler();

	public delegate void OnPlayerServerConnectedEventHandler();

	public event Action<bool, string> OnGameCreated;

	public event OnPlayerServerConnectedEventHandler OnPlayerServerConnectedEvent;

	public event OnPlayerGameConnectedEventHandler OnPlayerGameConnectedEvent;

	public static NetworkManager Instance { get; private set; }

	public UILabel DebugLabel;
	/// <summary>
	/// True for the room creator and false after a successful join; the shooter flag in
	/// ShootMultiplayerRPC and unit syncing both compare against it.
	/// </summary>
	public bool IsFirstPlayer = true;
	/// <summary>
	/// The joining side sets this when it joins; the creator's side sets it in
	/// CheckSecondPlayerConnected once the room holds two players.
	/// </summary>
	public bool IsSecondPlayerConnected;
	public bool AlreadyInitialized;
	/// <summary>
	/// CreateGame replaces this with a fresh name, and the join methods replace it with the joined
	/// room's name.
	/// </summary>
	public string RoomName = "Game_";
	bool isPlayerLeaveMessageShowen;
	/// <summary>
	/// Seconds a missing partner is tolerated in game before the leave message; Update counts it
	/// down and resets it to 5.
	/// </summary>
	float playerLeaveTimeOutTimer = 5.0f;

	/// <summary>
	/// Replays a shot; isFirstPlayerShooting is 1 when the first player fired and 0 otherwise.
	/// </summary>
	[RPC]
	public void ShootMultiplayerRPC( int weaponType, Vector3 position, Vector3 direction, int projectileType, float damage, float speed, int isFirstPlayerShooting )
	{
		var projectile = WeaponManager.ShootMultiplayer( ( PlayersWeapons )weaponType, position, direction, ProjectileHelper.GetProjectilePrefab( ( ProjectileType )projectileType ), damage, speed, isFirstPlayerShooting );
		// Convert.ToInt32 maps true to 1 and false to 0, so the turn applies only when the shooter
		// flag matches this side's IsFirstPlayer. For example, a creator (1) handling a shot
		// flagged 1 while zoomed to x4 turns it 90 degrees on the z axis.
		if (Convert.ToInt32(NetworkManager.Instance.IsFirstPlayer) == isFirstPlayerShooting)
		{
			projectile.Transform.Rotate(0.0f, 0.0f, InputManager.CurrentZoomState == ZoomState.x4 ? 90 : 0);
		}
	}
	
	[RPC]
	public void ShootMultiplayerSupprotRPC( int AircraftSupportWeaponType, Vector3 position, Vector3 direction )
	{
		GroundUnitWeaponHelper.GroundUnitMultiplayerShoot(( PlayersWeapons )AircraftSupportWeaponType , position, direction );
	}
	
	/// <summary>
	/// Corrects a unit's position only when it has drifted at least 10 units from the received one.
	/// For example, a unit 4 units off is left alone, while one 12 units off snaps to the received
	/// position. Unknown keys are ignored.
	/// </summary>
	[RPC]
	public void SyncUnit( Vector3 position, int key )
	{
		if ( MissionManager.CurrentWave != null && MissionManager.CurrentWave.AliveUnitsForNetworkSync != null && MissionManager.CurrentWave.AliveUnitsForNetworkSync.Count > 0 )
		{
			if ( MissionManager.CurrentWave.AliveUnitsForNetworkSync.ContainsKey( key ) )
			{
				if ( Vector3.Distance(MissionManager.CurrentWave.AliveUnitsForNetworkSync[key].gameObject.transform.position, position) >= 10.0f )
				{
					MissionManager.CurrentWave.AliveUnitsForNetworkSync[key].gameObject.transform.position = position;
				}
			}
		}
		else
		{
			Debug.LogError("Null Reference with syncUnits. Or units count = 0.");
		}
	}
	
	/// <summary>
	/// Kills the unit with this key unless it is already dead, so a repeated message has no further
	/// effect; unknown keys are ignored.
	/// </summary>
	[RPC]
	public void UnitDie( int key )
	{
		if ( MissionManager.CurrentWave != null )
		{
			if ( MissionManager.CurrentWave.AliveUnitsForNetworkSync.ContainsKey( key ) )
			{
				UnitBase unit = MissionManager.CurrentWave.AliveUnitsForNetworkSync[key];
				if ( !unit.IsDead )
				{
					unit.Die( 0 );
				}
			}
		}
	} 
	
	
	/// <summary>
	/// Starts an aircraft support strike at targetPoint. It reuses a free launched weapon of the
	/// type when one exists; otherwise it creates one and adds it to the type's list in
	/// LaunchedWeapons.
	/// </summary>
	[RPC]
	public void CreateAircraftSupportRPC( int type, Vector3 targetPoint )
	{
		if ( AircraftSupportManager.AircraftSupportWeapons.ContainsKey( ( AircraftSupportWeaponType ) type ) == false )
		{
			Debug.LogError( "Error: unitialized aircraft support weapon \" " + type + "\"" );
			return;
		}
		
		AircraftSupportWeapon weapon = null;
		
		if ( AircraftSupportManager.LaunchedWeapons.ContainsKey( ( AircraftSupportWeaponType ) type ) )
		{
			weapon = AircraftSupportManager.LaunchedWeapons[( AircraftSupportWeaponType )type].FirstFree();
		}
		
		if ( weapon == null )
		{
			weapon = AircraftSupportManager.InstantiateNewAircraftWeapon( ( AircraftSupportWeaponType ) type );
			if( weapon == null )
			{
				Debug.LogError( "Error: instantiated prefab of aircraft weapon \"" + type + "\" doesn't have \"AircraftSupportWeapon\" script attached" );
				Destroy( weapon.gameObject );
				return;
			}
			
			
			// The first weapon of a type creates its list; later ones are appended.
			if ( AircraftSupportManager.LaunchedWeapons.ContainsKey( (AircraftSupportWeaponType) type ) == false )
			{
				AircraftSupportManager.LaunchedWeapons.Add( ( AircraftSupportWeaponType ) type, new List<AircraftSupportWeapon>(){ weapon } );
			}
			else
			{
				AircraftSupportManager.LaunchedWeapons[( AircraftSupportWeaponType)type].Add( weapon );
			}
		}

		weapon.Init( null, Vector3.zero, targetPoint, 200.0f, 0.0f );
	}

	/// <summary>
	/// Retries itself every 0.25 seconds through Invoke until a room exists, then marks this side
	/// ready.
	/// </summary>
	public void PlayerReady()
	{
		if (PhotonNetwork.room != null)
		{
			PlayerReady(true);
		}
		else
		{
			Invoke("PlayerReady", 0.25f);
		}
	}

	public void ConnectToPhotonServer()
	{
		PhotonNetwork.ConnectUsingSettings( "DEv1.0" );

		if (DebugLabel != null)
		{
			DebugLabel.text = Localization.Get("connecting");
		}

		// Polls every second, starting now; the poll stops only after a server-connected
		// subscriber has been notified.
		InvokeRepeating( "CheckConnectionStatus", 0.0f, 1.0f );
	}

	/// <summary>
	/// Creates a visible, open room for at most two players, with the level stored and both ready
	/// flags at 0. It reports the outcome through OnGameCreated, passing the room name on success
	/// and on failure.
	/// </summary>
	public bool CreateGame( int level )
	{
		var roomProp = new ExitGames.Client.Photon.Hashtable();
		roomProp.Add("level", level);
		roomProp.Add("player_one_is_ready", 0);
		roomProp.Add("player_two_is_ready", 0);
		
		// A new GUID gives each attempt a distinct name, which is shared with the game center
		// manager.
		RoomName = "Game_" + Guid.NewGuid();
		DefenceGameCenterManager.NetworkRoomName = RoomName;

		if ( PhotonNetwork.CreateRoom( RoomName, true, true, 2, roomProp, null ) )
		{
			IsFirstPlayer = true;
			IsSecondPlayerConnected = false;
			if ( OnGameCreated != null )
			{
				OnGameCreated( true, RoomName );
			}
			return true;
		}
		
		if ( OnGameCreated != null )
		{
			OnGameCreated( false, RoomName );
		}
		return false;
	}

	/// <summary>
	/// Joins the first visible room in the cached room list that has fewer than two players and
	/// whose join call succeeds. An empty list or no match returns false and leaves the fields
	/// untouched.
	/// </summary>
	public bool JoinRandomGame()
	{
		foreach (var room in PhotonNetwork.GetRoomList())
		{
			if ( room.playerCount < 2 && room.visible == true )
			{
				if ( PhotonNetwork.JoinRoom( room.name, false ) )
				{
					IsFirstPlayer = false;
					IsSecondPlayerConnected = true;
					RoomName = room.name;
					return true;
				}
			}
		}

		return false;
	}
	
	/// <summary>
	/// Works like JoinRandomGame but only for rooms whose name matches; a full or hidden room with
	/// that name yields false.
	/// </summary>
	public bool JoinGame( string roomName )
	{
		foreach (var room in PhotonNetwork.GetRoomList())
		{
			if ( room.name == roomName )
			{
				if ( room.playerCount < 2 && room.visible == true )
				{	
					if ( PhotonNetwork.JoinRoom( room.name, false ) )
					{
						IsFirstPlayer = false;
						IsSecondPlayerConnected = true;
						RoomName = room.name;
						return true;
					}
				}
			}
		}
		
		return false;
	}

	/// <summary>
	/// The argument is not read. All three properties are written again, copying the other player's
	/// flag from the room and setting this side's to 1, so neither flag is ever cleared here.
	/// </summary>
	void PlayerReady(bool value)
	{
		var roomProp = new ExitGames.Client.Photon.Hashtable();
		roomProp.Add("level", PhotonNetwork.room.customProperties["level"]);
		if ( IsFirstPlayer )
		{
			roomProp.Add("player_one_is_ready", 1);
			roomProp.Add("player_two_is_ready", PhotonNetwork.room.customProperties["player_two_is_ready"]);
		}
		else
		{
			roomProp.Add("player_one_is_ready", PhotonNetwork.room.customProperties["player_one_is_ready"]);
			roomProp.Add("player_two_is_ready", 1);
		}

		PhotonNetwork.room.SetCustomProperties(roomProp);
	}

	/// <summary>
	/// If nothing subscribes to OnPlayerServerConnectedEvent, this poll keeps running every second
	/// and raises nothing.
	/// </summary>
	void CheckConnectionStatus()
	{
		if (DebugLabel != null)
		{
			DebugLabel.text = Localization.Get("connecting");
		}
		if (PhotonNetwork.connectionState == ConnectionState.Connected)
		{
			if (DebugLabel != null)
			{
				DebugLabel.text = Localization.Get("connected");
			}

			InvokePlayerServerConnectEvent();
		}
	}

	/// <summary>
	/// Runs every 0.25 seconds from Awake. Once both flags are nonzero while waiting for the other
	/// player, it stops itself, starts the game and hides the room so the join searches skip it.
	/// </summary>
	void CheckPlayersReady()
	{
		if (PhotonNetwork.connected && GameStateManager.CurrentState == GameState.WaitingForOtherPlayer && PhotonNetwork.room != null)
		{
			if (PhotonNetwork.room.customProperties.ContainsKey("player_one_is_ready") == true
			    && PhotonNetwork.room.customProperties.ContainsKey("player_two_is_ready") == true
				&& (int)PhotonNetwork.room.customProperties["player_one_is_ready"] != 0
				&& (int)PhotonNetwork.room.customProperties["player_two_is_ready"] != 0 )
			{
				CancelInvoke("CheckPlayersReady");
				GameStateManager.ChangeGameState(GameState.InGame);
				PhotonNetwork.room.visible = false;
			}
		}
	}

	/// <summary>
	/// The connection poll is cancelled only after a subscriber was called.
	/// </summary>
	void InvokePlayerServerConnectEvent()
	{
		if (OnPlayerServerConnectedEvent != null)
		{
			OnPlayerServerConnectedEvent();
			CancelInvoke("CheckConnectionStatus");
		}
	}

	void InvokePlayerGameConnectEvent()
	{
		if (OnPlayerGameConnectedEvent != null)
		{
			OnPlayerGameConnectedEvent();
		}
	}

	/// <summary>
	/// Sets up the singleton. A second instance destroys its own GameObject, while the first
	/// registers itself, survives scene loads and starts the game center one second later.
	/// </summary>
	public void Init()
	{
		if ( Instance != null )
		{
			Destroy( gameObject );
			return;
		}

		Instance = this;
		GameContent.RegisterManager( Instance );
		DontDestroyOnLoad( gameObject );
		AlreadyInitialized = true;
		
		Invoke("InitGameCenter", 1f);
	}

	/// <summary>
	/// Connects only when not already connected.
	/// </summary>
	void InitGameCenter()
	{
		DefenceGameCenterManager.Init();
		if ( PhotonNetwork.connected == false && Instance != null )
		{
			Instance.ConnectToPhotonServer();
		}
	}

	void Start()
	{
	}

	/// <summary>
	/// Init may have destroyed this duplicate; the check keeps duplicates from starting polls or
	/// subscribing.
	/// </summary>
	void Awake()
	{
		Init();
		if ( Instance != this )
		{
			return;
		}

		InvokeRepeating("CheckPlayersReady", 0.0f, 0.25f);
		InvokeRepeating("CheckSecondPlayerConnected", 0.0f, 0.5f);

		// Removing before adding keeps the static handler from being subscribed twice.
		DefenceGameCenterManager.OnNetworkGameStarted -= OnNetworkGameStarted;
		DefenceGameCenterManager.OnNetworkGameStarted += OnNetworkGameStarted;
	}

	/// <summary>
	/// Static so it can be subscribed once. It defers stage loading by one second on the live
	/// instance, or shows an alert when no instance exists.
	/// </summary>
	static void OnNetworkGameStarted()
	{
		if ( Instance != null )
		{
			Instance.Invoke( "SetMissionProperty", 1.0f );
		}
		else
		{
			GuiManager.ShowAlert( Localization.Get( "error" ), "Network manager not initialised.", new string[] { Localization.Get( "OK" ) }, new Action[1], null );
		}
	}

    /// <summary>
    /// Loads the survival stage numbered by the room's level from AllMissions entry 2, starting at
    /// wave 0. A missing or non-int level falls back to 0. An index outside the stage list, such as
    /// 3 with three stages, logs and returns without loading.
    /// </summary>
    public void SetMissionProperty()
	{
		WaitingControl.Hide();
		if (PhotonNetwork.room != null)
		{
            int gameLevel = 0;
			if (PhotonNetwork.room.customProperties.ContainsKey("level") && PhotonNetwork.room.customProperties["level"] is int)
			{
                gameLevel = (int)PhotonNetwork.room.customProperties["level"];
			}
			else
			{
				Debug.LogError("Can't get room's level property");
			}

			if (!IsSurvivalStageIndexInRange(gameLevel))
			{
				Debug.LogError("Room's level property is out of range: " + gameLevel);
				return;
			}

			StageInformation mission = MissionManager.AllMissions[2].SurvivalStages[gameLevel];
			mission.startWave = 0;
			MissionManager.LoadStage(mission);
		}
		else
		{
			GuiManager.ShowAlert(Localization.Get("error"), Localization.Get("no_connection"), new string[] { Localization.Get("OK") }, new Action[1], null);
		}
	}

    /// <summary>
    /// Only the room creator sends; each synced unit's position goes to the other players as a
    /// SyncUnit RPC carrying its key.
    /// </summary>
    void SyncUnits()
    {
        if (IsFirstPlayer)
        {
			if (GameStateManager.CurrentState == GameState.InNetworkGame || GameStateManager.CurrentState == GameState.InGame)
			{
                if (MissionManager.CurrentWave != null && MissionManager.CurrentWave.AliveUnits != null && MissionManager.CurrentWave.AliveUnits.Count > 0)
				{
                    foreach (KeyValuePair<int, UnitBase> pair in MissionManager.CurrentWave.AliveUnitsForNetworkSync)
					{
                            PhotonNetwork.RPC( this.photonView, "SyncUnit", PhotonTargets.Others, new object[]{ pair.Value.gameObject.transform.position, pair.Key } );
                    }
				}
				else
				{
					Debug.LogError("Null Reference with syncUnits. Or units count = 0.");
				}
            }
        }
    }

	/// <summary>
	/// Performs the same stage load as SetMissionProperty, but without hiding the waiting control
	/// and with only a log when no room exists.
	/// </summary>
	void RestartMultiplayerGame()
	{
		if (PhotonNetwork.room != null)
		{
			int gameLevel = 0;
			if (PhotonNetwork.room.customProperties.ContainsKey("level") && PhotonNetwork.room.customProperties["level"] is int)
			{
				gameLevel = (int) PhotonNetwork.room.customProperties["level"];
			}
			else
			{
				Debug.LogError("Can't get room's level property");
			}
			
			if (!IsSurvivalStageIndexInRange(gameLevel))
			{
				Debug.LogError("Room's level property is out of range: " + gameLevel);
				return;
			}

			StageInformation mission = MissionManager.AllMissions[2].SurvivalStages[gameLevel];
			mission.startWave = 0;
			MissionManager.LoadStage(mission);
		}
		else
		{
			Debug.LogError("Room to join is null");
		}
	}

	/// <summary>
	/// Valid indexes run from 0 to the stage count minus one.
	/// </summary>
	private static bool IsSurvivalStageIndexInRange(int index)
	{
		return index >= 0 && index < MissionManager.AllMissions[2].SurvivalStages.Count();
	}

	/// <summary>
	/// Runs every 0.5 seconds. Joiners set IsSecondPlayerConnected themselves, so this fires on the
	/// creator's side, once, when the room reaches two players.
	/// </summary>
	void CheckSecondPlayerConnected()
	{
		if ( IsSecondPlayerConnected == false && PhotonNetwork.connected == true && PhotonNetwork.room != null && PhotonNetwork.room.playerCount == 2 )
		{
			ShowSecondPlayerConnectedMessage();
		}
	}
	
	/// <summary>
	/// Setting the flag stops the poll from firing again; the stage restarts 5 seconds later,
	/// matching the message duration.
	/// </summary>
	void ShowSecondPlayerConnectedMessage()
	{
        BBHelper.Show( HelperEvents.BigEyes_SecondPlayerConnected, false, 5.0f, HelperType.Alba );
		IsSecondPlayerConnected = true;
		Invoke("RestartMultiplayerGame", 5.0f);
	}

	/// <summary>
	/// Cancels every Invoke on this object, including the polls. Only the singleton unsubscribes,
	/// since duplicates never subscribed.
	/// </summary>
	void OnDestroy()
	{
		CancelInvoke();
		StopAllCoroutines();

		if ( Instance == this )
		{
			DefenceGameCenterManager.OnNetworkGameStarted -= OnNetworkGameStarted;
		}
	}

	void Update()
	{
		WebRequestManager.Update();

		DefenceGameCenterManager.Update();
		
		// Restores a singleton if the instance was cleared.
		if ( Instance == null )
		{
			Init();
		}

		// This event is raised every frame while the room holds two players, not just once.
		if ( IsSecondPlayerConnected == true && OnPlayerGameConnectedEvent != null && PhotonNetwork.connected == true && PhotonNetwork.room != null && PhotonNetwork.room.playerCount == 2 )
		{
			InvokePlayerGameConnectEvent();
		}
		
		if ( IsSecondPlayerConnected == true && PhotonNetwork.connected == true && PhotonNetwork.room != null )
		{
			
			if ( GameStateManager.CurrentState == GameState.InGame || GameStateManager.CurrentState == GameState.InNetworkGame )
			{
				// With the partner missing, the 5-second timer counts down by frame time, and the
				// leave message then shows once; at 60 frames per second that is about 300 frames.
				// Any other frame, including those after the message, resets the timer.
				if ( isPlayerLeaveMessageShowen == false && PhotonNetwork.room.playerCount < 2 )
				{
					if ( playerLeaveTimeOutTimer <= 0.0f )
					{
                        BBHelper.Show( HelperEvents.BigEyes_PlayerLeave, false, 5.0f, HelperType.Alba );
						isPlayerLeaveMessageShowen = true;
					}
					else
					{
						playerLeaveTimeOutTimer -= Time.deltaTime;
					}
				}
				else
				{
					playerLeaveTimeOutTimer = 5.0f;
				}
			}
		}
	}



}
