using System;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using UnityEngine;

/// <summary>
/// Scene host: knows the loaded level, starts the scene's setup and runs coroutines for objects that may be disabled.
/// Runs before the level's managers (after the turret places).
/// </summary>
public class GameContent : UnityBehaviour
{
	private const string RateUsKey = "rateus";

	public static event EventHandler OnGameContentInitialized;

	public static GameContent Instance { get; private set; }

	private static List<UnityBehaviour> Managers = new List<UnityBehaviour>();

	public Transform TurretPlaces;
	public Bounds WorldBounds = new Bounds(Vector3.zero, new Vector3(10000, 10000, 10000));
	public AudioEvent BackgroundAudioEvent = AudioEvent.Background;
	public string MarketUrl;

	public Level CurrentLevel { get; private set; }

	void Awake()
	{
		Instance = this;
		CurrentLevel = (Level)Application.loadedLevel;

		if (CurrentLevel != Level.Menu)
		{
			GameStateManager.ChangeGameState(GameState.LoadingLevelInProgress);
			TurretHelper.Initialize(TurretPlaces);
		}

		// Raised before the level's MissionManager wakes, so that a parked stage is started once, by its Init.
		if (OnGameContentInitialized != null)
			OnGameContentInitialized(this, EventArgs.Empty);
	}

	void Start()
	{
		GameStateManager.ChangeGameState(CurrentLevel == Level.Menu ? GameState.Menu : GameState.WaitingUserForStartLevel);

		if (!ValidationManager.IsValidApk)
			GuiManager.ShowNotValidApkRun();
	}

	public static void RegisterManager(UnityBehaviour manager)
	{
		Managers.RemoveAll(m => m == null);
		if (!Managers.Contains(manager))
			Managers.Add(manager);
	}

	public static AudioEvent GetBackgroundAudioEvent()
	{
		if (Instance == null || Instance.CurrentLevel == Level.Menu)
			return AudioEvent.Menu;
		return Instance.BackgroundAudioEvent;
	}

	public static void ExitGame()
	{
		if (Profile.Current != null)
			Profile.Current.Save(false);
		Analytics.Stop();
		Application.Quit();
	}

	public static void DownloadNExit()
	{
		OpenMarket();
		ExitGame();
	}

	/// <summary>
	/// Opens the game's store page; the player is not asked for a rating after that.
	/// </summary>
	public static void OpenMarket()
	{
		PlayerPrefs.SetInt(RateUsKey, 1);
		PlayerPrefs.Save();
		if (Instance != null && !string.IsNullOrEmpty(Instance.MarketUrl))
			Application.OpenURL(Instance.MarketUrl);
	}

	public static bool IsOutOfWorld(Vector3 pos)
	{
		return Instance != null && !Instance.WorldBounds.Contains(pos);
	}

	/// <summary>
	/// Distance from pos along dir to the edge of the level's bounds.
	/// </summary>
	public static float GetDistanceToEndOfMap(Vector3 pos, Vector3 dir)
	{
		if (Instance == null)
			return float.PositiveInfinity;

		Bounds b = Instance.WorldBounds;
		Vector3 d = dir.normalized;
		float distance = Mathf.Min(DistanceToSide(pos.x, d.x, b.min.x, b.max.x), DistanceToSide(pos.y, d.y, b.min.y, b.max.y));
		return Mathf.Max(0, Mathf.Min(distance, DistanceToSide(pos.z, d.z, b.min.z, b.max.z)));
	}

	private static float DistanceToSide(float pos, float dir, float min, float max)
	{
		if (dir == 0)
			return float.PositiveInfinity;
		return ((dir > 0 ? max : min) - pos) / dir;
	}
}
