/*
 * Runs the network lobby panel. It connects to Photon when needed, showing a loading window until
 * the NetworkManager connected event fires. From Awake it also polls once per interval to show
 * online players, joinable games and ping.
 */
using System;
using UnityEngine;

public class NetworkLobby : ContainerElementBase
{
    public GameObject LoadingWindow;
    public UILabel LoadingStatusLabel;

    public UILabel PlayersOnlineCount;
    public UILabel AvaliableGamesCount;
	public UILabel PingLabel;

    public override void Init()
    {
        // If a connection already exists, the loading window is hidden and no connect attempt is
        // made.
        if (!PhotonNetwork.connected)
        {
            LoadingWindow.Active(true);

            if (NetworkManager.Instance != null)
            {
                NetworkManager.Instance.DebugLabel = this.LoadingStatusLabel;
                // The remove-then-add pattern keeps repeated Init calls from subscribing the
                // handler more than once.
                NetworkManager.Instance.OnPlayerServerConnectedEvent -= OnPhotonServerConnected;
                NetworkManager.Instance.OnPlayerServerConnectedEvent += OnPhotonServerConnected;
                NetworkManager.Instance.ConnectToPhotonServer();
            }
        }
        else
        {
            LoadingWindow.Active(false);
        }
    }

    void OnPhotonServerConnected()
    {
        LoadingWindow.Active(false);
        // The handler unsubscribes itself, so it runs once per connect attempt.
        NetworkManager.Instance.OnPlayerServerConnectedEvent -= OnPhotonServerConnected;
    }

    void OnEnable()
    {
        // Each time the lobby is shown, the second-player flag is reset.
        NetworkManager.Instance.IsSecondPlayerConnected = false;

        if (PhotonNetwork.connected)
        {
            LoadingWindow.Active(false);
        }
    }

    void OnDestroy()
    {
        NetworkManager.Instance.OnPlayerServerConnectedEvent -= OnPhotonServerConnected;
        CancelInvoke();
    }

    void UpdateOnlinePlayersCount()
    {
        if (PhotonNetwork.connected)
        {
            PlayersOnlineCount.text = (Localization.Get("players_online") + ": " + PhotonNetwork.countOfPlayers).ToUpper();
        }
    }

    void UpdateAvaliableGamesCount()
    {
        if (PhotonNetwork.connected)
        {
            int count = 0;
            var games = PhotonNetwork.GetRoomList();

            foreach (var game in games)
            {
                // Only visible rooms with exactly one player are counted as joinable. Full, empty
                // and hidden rooms are skipped.
                if (game.playerCount == 1 && game.visible == true)
                {
                    count++;
                }
            }
            AvaliableGamesCount.text = (Localization.Get("avaliable_games") + ": " + count).ToUpper();
        }
    }

	void UpdatePingStatus()
	{
		if (PhotonNetwork.connected)
		{
			PingLabel.text = ("Ping: " + PhotonNetwork.GetPing()).ToUpper();
		}
	}

    void Awake()
    {
        // Cancelling before invoking keeps a second Awake from stacking duplicate repeats.
        CancelInvoke("UpdateOnlinePlayersCount");
        // The player and game counts refresh every second after a 0.25 s delay. The ping refreshes
        // every 0.25 s. Each updater does nothing while disconnected.
        InvokeRepeating("UpdateOnlinePlayersCount", 0.25f, 1f);

        CancelInvoke("UpdateAvaliableGamesCount");
        InvokeRepeating("UpdateAvaliableGamesCount", 0.25f, 1f);

		CancelInvoke("UpdatePingStatus");
		InvokeRepeating("UpdatePingStatus", 0.25f, 0.25f);

        // The window starts hidden. Init shows it again when no connection exists.
        LoadingWindow.Active(false);
    }

	void Start () {
	
	}
	
	void Update () {
	
	}
}
