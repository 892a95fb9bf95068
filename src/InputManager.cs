/*
 * Turns device input into game actions for a persistent singleton. Keyboard and mouse are read on
 * desktop, and touches, an on-screen joystick or the accelerometer on mobile. Each frame, Update
 * first refreshes the touch bookkeeping, then runs the handlers for the current game state. In
 * gameplay those handlers set look speed, firing flags, weapon changes and zoom, and in the other
 * states they move between states. Other code reads the results through static properties and
 * getters. Zoom state, sensitivity and joystick visibility are static and shared by every caller,
 * so changing one can change the others.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InputManager : UnityBehaviour
{

    /// <summary>
    /// Raised only when IsTouchInput actually flips, after the joystick visibility has been
    /// updated.
    /// </summary>
    public static event Action OnInputMethodChanged;
    public static event Action<bool> OnAutoTargetModeChange;
    public static bool IsTouchInput
    {
        get { return isTouchInput; }
        // Visibility is only recomputed during gameplay states; in other states the joystick keeps
        // whatever visibility it had.
        private set
        {
            if (isTouchInput != value)
            {
                isTouchInput = value;

 // The joystick is shown only for touch input without the accelerometer; any other combination
 // hides it.
 if (GameStateManager.CurrentState == GameState.InGame|| GameStateManager.CurrentState == GameState.InNetworkGame)
                {
                    if (IsAccelerometrInput && isTouchInput)
                    {
                        joystick.Visible = false;
                    }
                    else if (!IsAccelerometrInput && isTouchInput)
                    {
                        joystick.Visible = true;
                    }
                    else
                    {
                        joystick.Visible = false;        
                    }
                   
                }

                if (OnInputMethodChanged != null)
                {
                    OnInputMethodChanged();
                }
            }
        }
    }

    public static InputManager Instance { get; private set; }

    /// <summary>
    /// Per-frame look input written by UpdateHandlingControls and read by GetCameraRotationUp and
    /// GetCameraRotationRight; it stays at its last value outside gameplay states.
    /// </summary>
    private Vector2 mouseSpeedPixelsPerSecond;

    public static Vector2 Sensetivity
    {
        get
        {
            return sensetivity;
        }
        set
        {
            sensetivity = value;
            // While zoomed, the new value is kept only until the next zoom change. That change
            // recomputes sensitivity from lastSensetivity, which is saved only when unzoomed.
            if (currentZoomState == ZoomState.None)
            {
                lastSensetivity = value;
            }
        }
    }

    public static float Smoothing { get; set; }

    public static bool IsFiringMainWeapon { get; private set; }
    public static bool IsFiringSecondaryWeapon { get; private set; }
    public static bool IsFiringAlternativeWeapon { get; private set; }
    public static bool IsMenuPressed { get; private set; }
    public static bool IsSelectTurretPressed { get; private set; }
    public static bool IsBackPressed
    {
        get { return Input.GetKeyDown(KeyCode.Escape) || ButtonBack.IsPressed; }
    }
    public static bool IsMenuBackPressed
    {
        get { return Input.GetKey(KeyCode.M) || ButtonBackToMenu.IsPressed ; }
    }


    /// <summary>
    /// Field-of-view tables indexed by the integer value of ZoomState, so each must have an entry
    /// for every zoom state value that can be set.
    /// </summary>
    private static readonly float[] ZoomPositionsIPad = { 20, 8, 2 };
    private static readonly float[] ZoomLevel1Position = { 55, 36, 16 };
    private static readonly float[] ZoomPositionsLowRes = { 20, 8, 2 };

    public static bool IsAccelerometrInput
    {
        get { return isAccelerometrInput; }
        // Recalibrates on every assignment, even when the value does not change.
        set
        {
            isAccelerometrInput = value;
            Calibrate();
        }
    }

    private static ZoomState currentZoomState = ZoomState.None;
    public static ZoomState CurrentZoomState
    {
        get
        {
            return currentZoomState;
        }
        set
        {
            // Inside the tunnel, assignments are ignored entirely, so neither the FOV nor the
            // sensitivity changes.
            if (!Tonnel.IsInTonnel)
            {
                currentZoomState = value;

                // Only these levels get a FOV change; on any other level, the zoom state and
                // sensitivity still change but the camera FOV does not. For example, on Level1 a
                // state with value 1 sets FOV 36.
                if (GameContent.Instance.CurrentLevel == Level.Level0 || GameContent.Instance.CurrentLevel == Level.Level0_Education || GameContent.Instance.CurrentLevel == Level.Level0_Network)
                {
                
                    if (IsSmallScreen)
                    {
                        GameViewCamera.SetFOV(ZoomPositionsLowRes[(int)currentZoomState]);
                    }
                    else if (TurretHelper.SelectedTurret != null && TurretHelper.SelectedTurret.CurrentWeapon != null && TurretHelper.SelectedTurret.CurrentWeapon.WeaponType == PlayersWeapons.IWS2000)
                    {
                        GameViewCamera.SetFOV(ZoomPositionsLowRes[(int)currentZoomState]);
                    }
                    else
                    {
                        GameViewCamera.SetFOV(ZoomPositionsIPad[(int)currentZoomState]);
                    }
                }
                else if (GameContent.Instance.CurrentLevel == Level.Level1)
                {
                        GameViewCamera.SetFOV(ZoomLevel1Position[(int)currentZoomState]);
                }





                // With accelerometer input, sensitivity is left unscaled. Otherwise it is derived
                // from the unzoomed value, so with 0.4 the x2 state gives 0.2 and x4 gives 0.1,
                // and returning to None restores 0.4 rather than compounding.
                if (!IsAccelerometrInput)
                {
                    switch (value)
                    {
                        case ZoomState.None:
                            sensetivity = lastSensetivity;
                            break;
                        case ZoomState.x2:
                            sensetivity = lastSensetivity / 2;
                            break;
                        case ZoomState.x4:
                            sensetivity = lastSensetivity / 4;
                            break;
                        default:
                            break;
                    }
                }

                // The weapon is repositioned after the zoom so it matches the new FOV.
                if (TurretHelper.SelectedTurret != null && TurretHelper.SelectedTurret.CurrentWeapon != null)
                {
                    TurretHelper.SelectedTurret.UpdateWeaponPosition();
                }
            }
        }
    }


    public static bool AutoTargetEnable
    {
        get { return isAutotargetMode; }
        set
        {
            isAutotargetMode = false;  //выключили рассчет автонаведения            
        }
    }


    private static Vector2 anyTouchDelta;
    /// <summary>
    /// -1 means no finger is being tracked for anyTouchDelta.
    /// </summary>
    private static int anyTouchFingerId = -1;
    private static Vector2 sensetivity = new Vector2(0.4f, 0.4f);
    private static Vector2 lastSensetivity = new Vector2(0.4f, 0.4f);
    /// <summary>
    /// Fingers already consumed by the joystick or a zoom tap, so they are not treated as new zoom
    /// taps; entries are removed once the finger lifts.
    /// </summary>
    private static List<int> UsedFingers = new List<int>();
    private static Vector2 lastZoomVector;
    private static bool isAccelerometrInput = false;
    private static bool isTouchInput = false;
    private static Vector3 lastMousePosition;
    private static bool isAutotargetMode = false;
    public static bool IsSmallScreen
    {
        get
        {
            // For example, dpi 326 with height 640 counts as small, dpi 160 with height 480 counts
            // as small, and dpi 160 with height 720 does not.
            return ((Screen.dpi > 200 && Screen.height < 800) || Screen.height < 500);
        }
    }

    /// <summary>
    /// Returns 0 before Instance exists or outside gameplay states. Otherwise, the x component of
    /// the look input is scaled by the x sensitivity and the camera's SensetivityCalm factor.
    /// </summary>
    public static float GetCameraRotationUp()
    {
        float up = 0;
        if (Instance != null)
        {
            if ((GameStateManager.CurrentState == GameState.InGame || GameStateManager.CurrentState == GameState.InNetworkGame))
            {
                up = (Instance.mouseSpeedPixelsPerSecond.x * Sensetivity.x * GameViewCamera.SensetivityCalm());
            }
        }
        return up;
    }

    public static float GetCameraRotationRight()
    {
        float right = 0;
        if (Instance != null)
        {
            if ((GameStateManager.CurrentState == GameState.InGame || GameStateManager.CurrentState == GameState.InNetworkGame))
            {
                right = (Instance.mouseSpeedPixelsPerSecond.y * Sensetivity.y * GameViewCamera.SensetivityCalm());
            }
        }
        return right;
    }

    private static Joystick joystick;
    /// <summary>
    /// On mobile this is the tracked finger's per-frame delta, and on desktop the keyboard Vertical
    /// axis.
    /// </summary>
    public static float GetCameraMoveVertical()
    {
        if (Version.IsMobileOs)
        {
            return anyTouchDelta.y;
        }
        else
        {
            return Input.GetAxis("Vertical");
        }
    }
    public static float GetCameraMoveHorizontal()
    {
        if (Version.IsMobileOs)
        {
            return anyTouchDelta.x;
        }
        else
        {
            return Input.GetAxis("Horizontal");
        }
    }

    public static float GetMenuCameraMoveVertical()
    {
        if (Version.IsMobileOs)
        {
            return anyTouchDelta.y;
        }
        else
        {
            // On desktop, menu camera movement only happens while any mouse button is held, and
            // the vertical axis is inverted.
            if (Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2))
            {
                return -Input.GetAxis("Vertical");
            }
        }
        return 0;
    }

    public static float GetMenuCameraMoveHorizontal()
    {
        if (Version.IsMobileOs)
        {
            return anyTouchDelta.x;
        }
        else
        {
            if (Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2))
            {
                return Input.GetAxis("Horizontal");
            }
        }
        return 0;
    }

    public static float GetMenuCameraMoveForward()
    {
        UnityEngine.Debug.Log("GetMenuCameraMoveForward() not implemented");
        return 0;
    }
    public static Vector3 GetScreenPoint()
    {
        // Falls back to the mouse position on mobile when no finger is down.
        if (Version.IsMobileOs && Input.touchCount > 0)
        {
            return Input.touches[0].position;
        }
        else
        {
            return Input.mousePosition;
        }
    }

    public static void InitJoystick()
    {

        // On mobile, an existing scene object named Joystick is reused if it carries the
        // component. On desktop, or when none is found, a new one is instantiated under the GUI
        // root.
        GameObject existJoystick = GameObject.Find("Joystick");
        if (existJoystick != null && Version.IsMobileOs)
        {
            Joystick j = existJoystick.GetComponent<Joystick>();

            if (j != null)
            {
                joystick = j;
                return;
            }
        }


        joystick = InstantiateAttach<Joystick>(GuiManager.Instance.Transform, (GameObject)Resources.Load("Prefabs/UI/Mobile/Joystick"), Vector3.zero, Quaternion.identity, true);
        
    }


    public static void Calibrate()
    {
        AccelerometerControl.Calibrate();
    }

    public static void NextZoomState()
    {
        // Cycles None, x2, x4 and back to the start. This relies on each enum value equalling its
        // position in Enum.GetValues; when the next index passes the last position, it wraps to 0.
        var values = (ZoomState[])Enum.GetValues(typeof(ZoomState));
        var currentIndex = (int)CurrentZoomState + 1;
        if (currentIndex >= values.Length)
        {
            currentIndex = 0;
        }
        CurrentZoomState = values[currentIndex];
    }

    public static void SetJoystickShow()
    {

       // Unlike the IsTouchInput setter, this also hides the joystick when auto-targeting is on.
       if (IsAccelerometrInput && IsTouchInput || AutoTargetEnable)
                    {
                        joystick.Visible = false;
                    }
        else if (!IsAccelerometrInput && IsTouchInput)
                    {
                        joystick.Visible = true;
                    }
                    else
                    {
                        joystick.Visible = false;        
                    }

    }


    private void Init(bool force = false)
    {
        // A second instance destroys its own object and returns, so the first one stays the
        // singleton.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        else if (Instance != null && force)
        {
            Instance.Release();
            Destroy(Instance.gameObject);
        }

        // use only touches (disable gui touches&clicks)
        Input.simulateMouseWithTouches = false;

        // prevents bug, when mouseSpeedPixelsPerSecond is zero if mouse is not moved
        lastMousePosition = Input.mousePosition;

        Instance = this;

        GameStateManager.OnGameStateChanged += GameStateManager_OnGameStateChanged;

        // The manager survives scene loads, so the state-change subscription lives until OnDestroy
        // calls Release.
        DontDestroyOnLoad(gameObject);

        GameContent.RegisterManager(Instance);
    }
    private void Release()
    {
        GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
    }

    /// <summary>
    /// On leaving gameplay, the firing flags are cleared so a held trigger does not carry over into
    /// the next game.
    /// </summary>
    private void GameStateManager_OnGameStateChanged()
    {
        if (GameStateManager.CurrentState == GameState.InGame || GameStateManager.CurrentState == GameState.InNetworkGame)
        {
            if (joystick != null)
            {
                SetJoystickShow();
            }
        }
        else
        {
            IsFiringMainWeapon = IsFiringSecondaryWeapon = IsFiringAlternativeWeapon = false;
            if (joystick != null)
            {
                joystick.Visible = false;
            }
        }

        // The turret selection flag is cleared on every state change.
        IsSelectTurretPressed = false;
    }
    
    void Awake()
    {
        Init();
    }

    void Update()
    {
        // Once any touch is seen, touch mode stays on for the rest of the session, because the
        // value is only ever ORed with its previous state.
        IsTouchInput = (Input.touchCount > 0 || IsTouchInput);

        // Stale finger IDs are pruned before zoom or joystick handling reads UsedFingers this
        // frame.
        UpdateUsedFingers();
        UpdateTouchesDelta();

        if (GameStateManager.CurrentState == GameState.InGame || GameStateManager.CurrentState == GameState.InNetworkGame)
        {

            UpdateHandlingControls();
            UpdateFiringControls();
            UpdateWeaponChangeControls();
            UpdateZoomControls();
            if (IsBackPressed)
            {
                GameStateManager.ChangeGameState(GameState.OnPause);
            }
    
        }
        else if (GameStateManager.CurrentState == GameState.OnPause)
        {
            UpdatePauseControls();
        }
        else if (GameStateManager.CurrentState == GameState.Menu)
        {


        }
        else if(GameStateManager.CurrentState == GameState.WaitingUserForStartLevel)
        {
            // Any key, touch or back press starts the level. The accelerometer is calibrated first
            // so the device's current pose becomes neutral.
            if (Input.anyKey || IsBackPressed || Input.touchCount > 0)
            {
                Calibrate();

                // In the network level with a second player present, the game waits for that
                // player and reports this side as ready. In every other case it goes straight into
                // the game.
                if (PhotonNetwork.connected && NetworkManager.Instance != null && GameContent.Instance.CurrentLevel == Level.Level0_Network)
                {
                    if (NetworkManager.Instance.IsSecondPlayerConnected)
                    {
                        GameStateManager.ChangeGameState(GameState.WaitingForOtherPlayer);
                        NetworkManager.Instance.PlayerReady();
                    }
                    else
                    {
                        GameStateManager.ChangeGameState(GameState.InGame);
                    }
                }
                else
                {
                    GameStateManager.ChangeGameState(GameState.InGame);
                }

                


            }
        }
        else if (GameStateManager.CurrentState == GameState.AircraftTargetingMode)
        {
            if (IsBackPressed)
            {
                GameViewCamera.ChangeToGroundMode();
            }
        }
        else if (GameStateManager.CurrentState == GameState.SwitchingWeapons)
        {
            if (IsBackPressed)
            {
                GameStateManager.ChangeGameState(GameState.InGame);
            }
        }
        else if (GameStateManager.CurrentState == GameState.StageComplete)
        {
            // The M key or the menu button reloads scene 0 after switching to the loading state.
            if (IsMenuBackPressed)
            {
                GameStateManager.ChangeGameState(GameState.LevelStartingLoad);
                Application.LoadLevel(0);
            }
      
        }
        else if (GameStateManager.CurrentState == GameState.Unknown)
        {
            Debug.LogWarning("GameState unknown. Some error occurred maybe");
        }

        // With no fingers down, tracking is reset so the next touch starts fresh with a zero
        // delta.
        if (Input.touchCount < 1)
        {
            anyTouchFingerId = -1;
            anyTouchDelta = Vector2.zero;
        }
    }

    private void UpdateUsedFingers()
    {
        List<int> touchedFingers = new List<int>(Input.touchCount);
        foreach (var touch in Input.touches)
        {
            touchedFingers.Add(touch.fingerId);
        }
        // Iterates backwards so RemoveAt does not skip entries. Every copy of a lifted finger is
        // removed, so duplicates added each frame by the joystick do no harm.
        for (int i = UsedFingers.Count - 1; i >= 0; i--)
        {
            if (!touchedFingers.Contains(UsedFingers[i]))
            {
                UsedFingers.RemoveAt(i);
            }
        }
    }

    private void UpdateZoomControls()
    {
        if (Version.IsMobileOs)
        {


            // Only the first touch not already in UsedFingers is examined, because the loop breaks
            // after it whether or not it zoomed.
            foreach (var touch in Input.touches)
            {
                if (UsedFingers.Contains(touch.fingerId))
                    continue;
                if (touch.tapCount == 1)
                {
                    // A single tap near the screen centre zooms: the offset is compared with 80
                    // squared (6400). The finger is recorded so holding it does not zoom again on
                    // later frames.
                    if (GuiManager.SqrOffsetFromScreenCenter(touch.position) < 80 * 80)
                    {
                        UsedFingers.Add(touch.fingerId);
                        NextZoomState();
                    }
                }
                break;
            }
        }
        else
        {
            // On desktop, releasing the right mouse button advances the zoom.
            if (Input.GetMouseButtonUp(1))
            {
                NextZoomState();
            }
        }
    }

    private void UpdateTouchesDelta()
    {

        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            // The first touch found while no finger is tracked becomes the tracked finger, with
            // zero delta on that frame. Later frames report its deltaPosition until it ends or is
            // cancelled.
            if (anyTouchFingerId == -1)
            {
                anyTouchFingerId = touch.fingerId;
                anyTouchDelta = Vector3.zero;
            }
            else if (anyTouchFingerId == touch.fingerId)
            {
                anyTouchDelta = touch.deltaPosition;
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    anyTouchFingerId = -1;
                    anyTouchDelta = Vector2.zero;
                }
                break;
            }
        }
    }

    private void UpdateHandlingControls()
    {
        if (Version.IsMobileOs)
        {
            if (IsAccelerometrInput)
            {
                mouseSpeedPixelsPerSecond = AccelerometerControl.GetAxises();
            }
            else
            {

                    // Joystick input is halved and then squared while its sign is kept, times the
                    // sign of the sensitivity. For example, 0.8 becomes 0.4 and then 0.16, and
                    // -0.8 becomes -0.16, giving finer control near the centre.
                    mouseSpeedPixelsPerSecond = new Vector2(joystick.Horizontal, joystick.Vertical) * 0.5f;
       
                mouseSpeedPixelsPerSecond.x *= mouseSpeedPixelsPerSecond.x * Mathf.Sign(mouseSpeedPixelsPerSecond.x) * Mathf.Sign(Sensetivity.x);
                mouseSpeedPixelsPerSecond.y *= mouseSpeedPixelsPerSecond.y * Mathf.Sign(mouseSpeedPixelsPerSecond.y) * Mathf.Sign(Sensetivity.y);
                // The joystick's finger is marked as used so a touch that starts on it cannot also
                // trigger a zoom tap.
                if (joystick.FingerID >= 0)
                {
                    UsedFingers.Add(joystick.FingerID);

                    
                }
            }
        }
        else
        {
            // On desktop, the look input comes from the keyboard axes with the vertical axis
            // inverted.
            mouseSpeedPixelsPerSecond = new Vector2(Input.GetAxis("Horizontal"), -Input.GetAxis("Vertical"));
        }
    }

    private void UpdateFiringControls()
    {
        if (Version.IsMobileOs)
        {
            // On mobile, only the main weapon is driven here; the secondary and alternative flags
            // are not written and keep their last values until a state change clears them.
            IsFiringMainWeapon = Tonnel.IsInTonnel ? false : ButtonFire.isPressed;
        }
        else
        {
            IsFiringMainWeapon = Input.GetMouseButton(0) && !Tonnel.IsInTonnel;
            IsFiringSecondaryWeapon = Input.GetMouseButton(1);
            IsFiringAlternativeWeapon = Input.GetMouseButton(2);
        }
    }

 private void UpdatePauseControls()
    {
        if (IsMenuBackPressed)
        {
            GameStateManager.ChangeGameState(GameState.LevelStartingLoad);
            Application.LoadLevel(0);
        }

        // Back only resumes the game when the GUI has no navigation queue, so nested menus are
        // handled by the GUI first.
        if (IsBackPressed && !GuiManager.HaveNavigationQueue())
        {
            GameStateManager.ChangeGameState(GameState.InGame);
        }
    }

    private void UpdateWeaponChangeControls()
    {
        // Z selects the next weapon and X the previous one, on any platform.
        if (Input.GetKeyDown(KeyCode.Z))
        {
            WeaponManager.NextWeapon();
        }

        if (Input.GetKeyDown(KeyCode.X))
        {
            WeaponManager.PreviousWeapon();
        }
    }
    void OnDestroy()
    {
        Release();
    }

}
