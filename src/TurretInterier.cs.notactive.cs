/*
 * Switches the turret interior between four damage models, based on the selected turret's hit
 * points relative to its maximum. SetState turns on only the matching GameObject. Update
 * recomputes the ratio every frame. The static instance lets Enabled show or hide the interior
 * from elsewhere. Game-state events hide it while the game is paused or the stage is complete, and
 * show it in other states.
 */
using UnityEngine;

public class TurretInterier : MonoBehaviour
{
    public TurretHealthState State;

    public GameObject FullGO;
    public GameObject LowBitenGO;
    public GameObject MediumBitenGO;
    public GameObject HighBitenGO;

    /// <summary>
    /// Set in Start; Enabled reads and writes it.
    /// </summary>
    private static GameObject instance;

    void Start()
    {
        SetState(TurretHealthState.Full);
        instance = gameObject;

        // Removing before adding prevents a second subscription.
        GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
        GameStateManager.OnGameStateChanged += GameStateManager_OnGameStateChanged;
    }
    /// <summary>
    /// Hidden only in OnPause and StageComplete; every other state shows it.
    /// </summary>
    void GameStateManager_OnGameStateChanged()
    {
        Enabled = !( GameStateManager.CurrentState == GameState.OnPause ||
                     GameStateManager.CurrentState == GameState.StageComplete );
    }
    void OnDestroy()
    {
        GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
        
        if (instance == this)
        {
            instance = null;
        }
    }

    void SetState(TurretHealthState state)
    {
        State = state;

        // A state not listed here changes no models, but State is still stored.
        switch (state)
        {
            case TurretHealthState.Full:
                FullGO.SetActive(true);
                LowBitenGO.SetActive(false);
                MediumBitenGO.SetActive(false);
                HighBitenGO.SetActive(false);
                break;
            case TurretHealthState.LowBiten:
                FullGO.SetActive(false);
                LowBitenGO.SetActive(true);
                MediumBitenGO.SetActive(false);
                HighBitenGO.SetActive(false);
                break;
            case TurretHealthState.MediumBiten:
                FullGO.SetActive(false);
                LowBitenGO.SetActive(false);
                MediumBitenGO.SetActive(true);
                HighBitenGO.SetActive(false);
                break;
            case TurretHealthState.HighBiten:
                FullGO.SetActive(false);
                LowBitenGO.SetActive(false);
                MediumBitenGO.SetActive(false);
                HighBitenGO.SetActive(true);
                break;
        }
    }

    private void Update()
    {
        // This is null on every call, so the turret is always fetched from
        // TurretHelper.SelectedTurret.
        Turret playerTurret = null;
        float HPRelation = 0f;

        if (playerTurret == null)
        {
            playerTurret = TurretHelper.SelectedTurret;
        }

        // With no selected turret, the ratio stays 0, which selects the HighBiten model.
        if (playerTurret != null)
        {
            HPRelation = playerTurret.ThisObjectiveObject.AimHitPoints / playerTurret.ThisObjectiveObject.MaxHp;
        }

        // The checks run in order and share their boundaries, so at a value such as 0.5, a later
        // check can override an earlier one. A ratio above 1 or below 0 matches none, and the
        // model is left as it is.
        if (HPRelation >= 0.75f && HPRelation <= 1.0f && State != TurretHealthState.Full)
        {
            SetState(TurretHealthState.Full);
        }
        if (HPRelation >= 0.50f && HPRelation <= 0.75f && State != TurretHealthState.LowBiten)
        {
            SetState(TurretHealthState.LowBiten);
        }
        if (HPRelation >= 0.25f && HPRelation <= 0.50f && State != TurretHealthState.MediumBiten)
        {
            SetState(TurretHealthState.MediumBiten);
        }
        if (HPRelation >= 0.00f && HPRelation <= 0.25f && State != TurretHealthState.HighBiten)
        {
            SetState(TurretHealthState.HighBiten);
        }
    }

    /// <summary>
    /// Reports false when no instance exists. Setting it with no instance does nothing.
    /// </summary>
    public static bool Enabled
    {
        get
        {
            return instance != null && instance.activeSelf;
        }

        set
        {
            if (instance != null)
                instance.SetActive(value);
        }
    }


}
