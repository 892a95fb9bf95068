/*
 * Drives player turrets: each Turret aims its two pivot transforms from manual input or an
 * auto-target, plays sounds while turning, heals itself when nearly dead, and animates weapon
 * swaps through install and uninstall events. TurretHelper keeps a static list of the turrets
 * found under a parent transform and picks which one is selected. Only the selected turret
 * updates. Selecting a turret resets its pivots, takes over the previous turret's weapon object,
 * any pending switch and its targeted unit, and moves the camera. The static IsSwitchingWeaponNow
 * flag and the static zoom-offset table are shared by all turrets, and a turret's Update does
 * nothing until Init has run.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using UnityEngine;

/// <summary>
/// Per-turret aiming, weapon switching and auto-targeting; it needs an ObjectiveForEnemy on the
/// same object, which Init fetches and initialises and which supplies the hit points used for
/// near-death healing.
/// </summary>
[RequireComponent(typeof(ObjectiveForEnemy))]
public class Turret : UnityBehaviour
{
    /// <summary>
    /// Sector number that TurretHelper matches when selecting; on the network level the
    /// IsFirstPlayer flag must also match the local player's.
    /// </summary>
    public int Sector;
    public Transform HorizontalRotation;
    public Transform VerticalRotation;
    public Transform CameraPointTransform;
    public Transform WeaponPointTransform;
    public bool IsFirstPlayer = true;
    /// <summary>
    /// Min and max of summaryXRotation for the vertical pivot, passed to RotateWithLimits.
    /// </summary>
    public Vector2 xRotationBounds = new Vector2(-10, 20);
    /// <summary>
    /// Min and max of summaryZRotation for the horizontal pivot, passed to RotateWithLimits.
    /// </summary>
    public Vector2 zRotationBounds = new Vector2(-20, 20);

    private bool Inited = false;
    private Weapon currentWeapon = null;
    /// <summary>
    /// Accumulated turning relative to the pose saved in Awake; zeroed every time the pivots are
    /// put back to that pose, so the bounds are measured from it.
    /// </summary>
    private float summaryXRotation = 0;  //0 - initial
    private float summaryZRotation = 0; //0 - initial

    private bool isSelected = false;
    /// <summary>
    /// Weapon chosen for the running switch; it waits here until the current weapon's uninstall
    /// event fires and it becomes CurrentWeapon.
    /// </summary>
    private Weapon NewWeapon = null;

    /// <summary>
    /// Indexed by the integer value of InputManager.CurrentZoomState; for index 2
    /// UpdateWeaponRotation turns the weapon -10 about the x axis, while for 0 and 1 the angle is
    /// 0.
    /// </summary>
    public static readonly float[] ZoomWeaponRotationAngle = new float[] { 0, 0, -10 };
    public static readonly Vector3[] ZoomWeaponRotationDirection = new Vector3[] { new Vector3(0,1,0), new Vector3(0, 1, 0), new Vector3(1, 0, 0) };
    /// <summary>
    /// Scales manual input per second in GetRotationAmount; an input of 1 in a 0.02 s frame gives a
    /// step of 2.
    /// </summary>
    private static float RotationSpeed = 100f;
    /// <summary>
    /// Static, so it is filled once and shared by every turret; each weapon type maps to three
    /// local positions indexed by zoom state.
    /// </summary>
    private static readonly Dictionary<PlayersWeapons, Vector3[]> ZoomWeaponPosition = new Dictionary<PlayersWeapons, Vector3[]>();

    private Quaternion horizontalInitial;
    private Quaternion verticalInitial;

    private UnitBase targetUnit = null;
    /// <summary>
    /// World point the auto-aim steers to, recomputed each frame by CalculateAutotargetPoint while
    /// auto-target is on.
    /// </summary>
    private Vector3 autotargetPoint;

    /// <summary>
    /// Static events raised when any turret starts a switch and when the selected turret finishes
    /// one.
    /// </summary>
    public static event Action OnWeaponSwitchStart;
    public static event Action OnWeaponSwitchEnd;

    public bool IsSelected
    {
        get { return isSelected; }
        // Only a real change acts. Deselecting detaches the switch handlers from the current
        // weapon so its pending animation events no longer drive this turret. Selecting puts both
        // pivots back to their Awake pose and zeroes the accumulated angles.
        set
        {
            if (isSelected != value)
            {
                isSelected = value;
                if (!isSelected)
                {
                    if (CurrentWeapon != null)
                    {
                        CurrentWeapon.OnWeaponUninstalled -= CurrentWeapon_OnWeaponUninstalled;
                        CurrentWeapon.OnWeaponInstalled -= CurrentWeapon_OnWeaponInstalled;
                    }
                }
                else
                {
                    VerticalRotation.localRotation = verticalInitial;
                    HorizontalRotation.localRotation = horizontalInitial;
                    summaryXRotation = 0;
                    summaryZRotation = 0;
                }
            }
        }
    }

    public ObjectiveForEnemy ThisObjectiveObject { get; private set; }

    public Weapon CurrentWeapon
    {
        get { return currentWeapon; }
        // Outside campaign missions, every non-null assignment also records the weapon type as the
        // profile's last used weapon.
        private set
        {
            currentWeapon = value;
            if (currentWeapon != null && !MissionManager.IsCampaign)
            {
                Profile.Current.LastUsedWeapon = currentWeapon.WeaponType;
            }
        }
    }

    /// <summary>
    /// Static, so a single switch state covers the whole game; set by WeaponSwitch, cleared when
    /// the selected turret's new weapon reports installed or when the selected turret is destroyed.
    /// </summary>
    public static bool IsSwitchingWeaponNow { get; private set; }
    /// <summary>
    /// Expected total duration of the running switch, computed by WeaponSwitch for each of its
    /// cases.
    /// </summary>
    public float WholeSwitchTime { get; private set; }

    #region init & other (public)

    /// <summary>
    /// Fetches and initialises the objective, then marks the turret ready so Update starts working.
    /// Pivots and accumulated angles are reset, and the shared zoom table is filled if entries are
    /// missing. TurretHelper calls it on load and again on every selection.
    /// </summary>
    public void Init()
    {
        ThisObjectiveObject = GetComponent<ObjectiveForEnemy>();
        Inited = true;
        ThisObjectiveObject.Init();
        HorizontalRotation.localRotation = horizontalInitial;
        VerticalRotation.localRotation = verticalInitial;
        summaryXRotation = 0;
        summaryZRotation = 0;
        
        InitZoomWeaponPositionDictionary();
    }

    /// <summary>
    /// Moves the died-subscription along with the target, so only the turret holding the target
    /// reacts when it dies; the other turret is left with no target. Does nothing if the other
    /// turret has none.
    /// </summary>
    public void GetTargetFromOtherTurret(Turret other)
    {
        if (other.targetUnit != null)
        {
            other.targetUnit.OnDied -= other.OnTargetDied;
            targetUnit = other.targetUnit;
            targetUnit.OnDied += OnTargetDied;
            other.targetUnit = null;
        }
    }

    /// <summary>
    /// Called on the newly selected turret before the old one is deselected. The old turret's
    /// weapon object is reparented to this turret's weapon point with zero local offset and
    /// rotation. Its pending NewWeapon and target are taken over, and the zoom offsets are applied.
    /// If a switch is running, handlers are attached here so that the uninstall or install event
    /// completes the switch on this turret; the old turret's handlers return early once it is
    /// deselected.
    /// </summary>
    public void FastSwitchTurret(Turret oldTurret)
    {
        Transform weaponTrans = oldTurret.CurrentWeapon.transform;
        weaponTrans.localRotation = Quaternion.identity;
        NewWeapon = weaponTrans.gameObject.GetComponent<Weapon>();
        if (NewWeapon == null)
        {
            Debug.LogError("Attaching weapon doesn't have script \"Weapon\"");
        }

        CurrentWeapon = NewWeapon;
        CurrentWeapon.transform.parent = WeaponPointTransform;
        CurrentWeapon.transform.localPosition = Vector3.zero;
        CurrentWeapon.transform.localRotation = Quaternion.identity;
        
        NewWeapon = oldTurret.NewWeapon;
        GetTargetFromOtherTurret(oldTurret);
        UpdateWeaponPosition();

        if (IsSwitchingWeaponNow)
        {
            if (CurrentWeapon.IsActive)
            {
                CurrentWeapon.OnWeaponUninstalled += CurrentWeapon_OnWeaponUninstalled;
            }
            if (NewWeapon.IsActive)
            {
                NewWeapon.OnWeaponInstalled += CurrentWeapon_OnWeaponInstalled;
            }
        }
    }

    /// <summary>
    /// With no switch running, an existing weapon starts uninstalling and its handler later
    /// installs NewWeapon; without a weapon, NewWeapon is installed at once. During a switch,
    /// choosing the current weapon before its install has started turns the switch into an install.
    /// Choosing while an install plays reverses it into an uninstall from the elapsed time.
    /// Choosing a different weapon before the install starts only replaces NewWeapon, which the
    /// pending uninstall handler then installs.
    /// </summary>
    public void WeaponSwitch(Transform newWeapontrans)
    {
        GuiManager.ShowRiffleAim(false);

        newWeapontrans.localRotation = Quaternion.identity;
        NewWeapon = newWeapontrans.GetComponent<Weapon>();
        UpdateWeaponPosition();

        if (NewWeapon == null)
        {
            Debug.LogError("Attaching weapon doesn't have script \"Weapon\"");
        }

        if (!IsSwitchingWeaponNow)
        {
            if (CurrentWeapon != null) //if enabled animation switch - all will call in function weapon uninstalled
            {   
                CurrentWeapon.PlayUninstallAnimation(CurrentWeapon.SwitchingTimeout);
                // Removing before adding keeps a single subscription when the same weapon is
                // switched again.
                CurrentWeapon.OnWeaponUninstalled -= CurrentWeapon_OnWeaponUninstalled;
                CurrentWeapon.OnWeaponUninstalled += CurrentWeapon_OnWeaponUninstalled;

                // Example: an old timeout of 1.5 and a new timeout of 1.0 give 2.5.
                WholeSwitchTime = CurrentWeapon.SwitchingTimeout + NewWeapon.SwitchingTimeout;
            }
            else
            {
                CurrentWeapon = NewWeapon;
                CurrentWeaponActiveAttachPlayAnimationNowAndRegisterEvents();

                WholeSwitchTime = CurrentWeapon.SwitchingTimeout;
            }
        }
        else
        {
            if (NewWeapon == CurrentWeapon && !CurrentWeapon.InstallAnimationStarted)
            {
                CurrentWeapon.CancelUninstallAnimationAndEvents();
                CurrentWeapon.PlayInstallAnimationNow();
                CurrentWeapon.OnWeaponInstalled -= CurrentWeapon_OnWeaponInstalled;
                CurrentWeapon.OnWeaponInstalled += CurrentWeapon_OnWeaponInstalled;

                // Turning back takes as long as the switch has already run on this weapon.
                WholeSwitchTime = CurrentWeapon.SwitchingElapsedTime;
            }
            else if (CurrentWeapon.InstallAnimationStarted)
            {
                float oldElapsedTime = CurrentWeapon.SwitchingElapsedTime;
                CurrentWeapon.CancelInstallAnimationAndEvents();
                CurrentWeapon.PlayUninstallAnimation(oldElapsedTime);
                CurrentWeapon.OnWeaponUninstalled -= CurrentWeapon_OnWeaponUninstalled;
                CurrentWeapon.OnWeaponUninstalled += CurrentWeapon_OnWeaponUninstalled;

                // Example: 0.4 s into an install with a new timeout of 1.0 gives 1.4, which
                // unwinds the 0.4 and then installs the new weapon.
                WholeSwitchTime = NewWeapon.SwitchingTimeout + oldElapsedTime;
            }
        }

        // Set in every case, including the immediate install, so the install handler always has a
        // switch to end.
        IsSwitchingWeaponNow = true;

        if(OnWeaponSwitchStart != null)
        {
            OnWeaponSwitchStart();
        }
    }

    /// <summary>
    /// Picks an active unit other than the current target. Right or Left keeps only units on that
    /// side of the line towards the current target, or of the horizontal pivot's forward when there
    /// is none; None returns before touching anything. If no candidate qualifies, the current
    /// target is kept. Auto-target is left on exactly when some target is held.
    /// </summary>
    public void FindNewAutotarget(AutotargetSearchDirection direction = AutotargetSearchDirection.Any)
    {
        if (direction == AutotargetSearchDirection.None)
        {
            return;
        }
        UnitBase result = null;
        if (MissionManager.CurrentWave.AliveUnitsNow.Count > 0)
        {
            Vector3 curTargetDir = targetUnit == null? HorizontalRotation.forward: (targetUnit.Transform.position - this.HorizontalRotation.position).normalized;
            // Cross of up and the look direction points to its right in Unity's left-handed frame;
            // its dot with a unit's direction is negative for units on the left.
            Vector3 rightSearchDir = Vector3.Cross(Vector3.up, curTargetDir).normalized;
            float minAngle = Single.MinValue;
            float minMagnitude = Single.MaxValue;
            foreach (UnitBase aliveUnit in MissionManager.CurrentWave.AliveUnitsNow) 
            {
                if (aliveUnit.IsActive && aliveUnit != targetUnit)
                {
                    Vector3 toUnitDir = (aliveUnit.Transform.position - this.HorizontalRotation.position).normalized;
                    // Cosine of the angle to the unit: 1 straight ahead, -1 behind.
                    float angle = Vector3.Dot(curTargetDir, toUnitDir);
                    if(direction == AutotargetSearchDirection.Right) //search in right zone
                    {
                        if(Vector3.Dot(rightSearchDir, toUnitDir) < 0)
                        {
                            continue;
                        }
                    }
                    else if(direction == AutotargetSearchDirection.Left) //search in left zone
                    {
                        if (Vector3.Dot((-rightSearchDir), toUnitDir) < 0)
                        {
                            continue;
                        }
                    }
                    // A unit replaces the best only when it is both more aligned and nearer to the
                    // camera; the starting extremes let the first checked unit in. Example: with
                    // the best at cosine 0.8 and squared distance 200, a unit at 0.9 and 100
                    // replaces it, but one at 0.95 and 300 does not.
                    if (angle > minAngle && aliveUnit.sqrDistanceToCamera < minMagnitude)
                    {
                        result = aliveUnit;
                        minMagnitude = aliveUnit.sqrDistanceToCamera;
                        minAngle = angle;
                    }
                }
            }

            if (result != null) //new target has found
            {
                if (targetUnit != null)
                {
                    targetUnit.OnDied -= OnTargetDied;
                }
                targetUnit = result;
                targetUnit.OnDied += OnTargetDied;
            }
        }
        InputManager.AutoTargetEnable = targetUnit != null && true;
    }

    /// <summary>
    /// With auto-target on, the step is the component of the offset to autotargetPoint along norm,
    /// signed by its direction and scaled by frame time and 2, so it shrinks as the pivot lines up.
    /// Example: a projection of length 3 along norm at 0.02 s gives 0.12. Otherwise, horizontal
    /// uses the up input and vertical the negated right input, each times RotationSpeed and frame
    /// time.
    /// </summary>
    public float GetRotationAmount(Vector3 norm, bool horizontal, Vector3 fromPostion)
    {
        if (InputManager.AutoTargetEnable)
        {
            Vector3 projection = Vector3.Project(autotargetPoint - fromPostion, norm);
            return Time.deltaTime * projection.magnitude * Mathf.Sign(Vector3.Dot(norm, projection) ) * 2f;
        }
        else
        {
            return horizontal ? InputManager.GetCameraRotationUp() * Time.deltaTime * RotationSpeed: - InputManager.GetCameraRotationRight() * Time.deltaTime * RotationSpeed;
        }
    }

    /// <summary>
    /// Puts each weapon at the offset for its type and the current zoom state, and is skipped on
    /// Level1. A weapon type with no table entry makes the dictionary indexer throw, so Init must
    /// have filled the table. Example: a Minigun at zoom state 1 goes to (-0.3, 5, -0.2).
    /// </summary>
    public void UpdateWeaponPosition()
    {
        if (GameContent.Instance.CurrentLevel == Level.Level1)
        {
            return;
        }
        if (CurrentWeapon != null && ZoomWeaponPosition != null)
        {
            currentWeapon.gameObject.transform.localPosition = ZoomWeaponPosition[CurrentWeapon.WeaponType][(int)InputManager.CurrentZoomState];
        }
        if (NewWeapon != null && ZoomWeaponPosition != null)
        {
            NewWeapon.gameObject.transform.localPosition = ZoomWeaponPosition[NewWeapon.WeaponType][(int)InputManager.CurrentZoomState];
        }

    }

    /// <summary>
    /// Turns the current weapon by the zoom-state angle about the zoom-state axis in its own space.
    /// The turn is relative to the weapon's present rotation, so each call adds to it. Skipped on
    /// Level1.
    /// </summary>
    public void UpdateWeaponRotation()
    {
        if (GameContent.Instance.CurrentLevel == Level.Level1)
        {
            return;
        }
        if (CurrentWeapon != null && ZoomWeaponPosition != null)
        {
            currentWeapon.gameObject.transform.Rotate(ZoomWeaponRotationDirection[(int)InputManager.CurrentZoomState], ZoomWeaponRotationAngle[(int)InputManager.CurrentZoomState]);
        }
    }

    #endregion

    #region currentWeapon event handlers

    /// <summary>
    /// Second half of a switch: the weapon that finished uninstalling is unsubscribed. If this
    /// turret is still selected, the current weapon is passed to Active with false and replaced by
    /// NewWeapon, whose install then starts.
    /// </summary>
    private void CurrentWeapon_OnWeaponUninstalled(object sender, EventArgs e)
    {
        ((Weapon)sender).OnWeaponUninstalled -= CurrentWeapon_OnWeaponUninstalled;
        if (!IsSelected) return;
        Active(CurrentWeapon.Transform, false, true);
        CurrentWeapon = NewWeapon;
        UpdateWeaponPosition();
        CurrentWeaponActiveAttachPlayAnimationNowAndRegisterEvents();
    }

    /// <summary>
    /// End of a switch: clears the shared flag, raises OnWeaponSwitchEnd, and refreshes the ammo
    /// icon, aim, zoom state and aim camera for the new weapon type. Offsets are reapplied and the
    /// handler is removed even when this turret is no longer selected.
    /// </summary>
    private void CurrentWeapon_OnWeaponInstalled(object sender, EventArgs e)
    {
        UpdateWeaponPosition();
        ((Weapon)sender).OnWeaponInstalled -= CurrentWeapon_OnWeaponInstalled;
        if (!IsSelected) return;
        IsSwitchingWeaponNow = false;
        if (OnWeaponSwitchEnd != null)
        {
            OnWeaponSwitchEnd();
        }

        AmmoSprite.SetCurrentModifierIcon();
        GuiManager.ShowRiffleAim();
        InputManager.CurrentZoomState = InputManager.CurrentZoomState;
        GameViewCamera.UpdateAimCamera(CurrentWeapon.WeaponType);
    }

    #endregion

    #region private

    /// <summary>
    /// Each ContainsKey check keeps Add from throwing when another turret, or an earlier Init, has
    /// already filled the shared table. The three vectors are the positions for zoom states 0, 1
    /// and 2.
    /// </summary>
    private void InitZoomWeaponPositionDictionary()
    {
        if (!ZoomWeaponPosition.ContainsKey(PlayersWeapons.GAU8))
        {
            ZoomWeaponPosition.Add(PlayersWeapons.GAU8, new[] {new Vector3(-0.5f, 3, -0.1f),
                new Vector3(-0.55f, 6, -0.1f),new Vector3(0.1f, 7, -0.3f)});
        }

        if (!ZoomWeaponPosition.ContainsKey(PlayersWeapons.GaussianGun))
        {
            ZoomWeaponPosition.Add(PlayersWeapons.GaussianGun, new[] {new Vector3(-0.5f, 3, -0.3f),
                new Vector3(-0.6f, 7, -0.25f),new Vector3(0.151f, 10, -0.5f)});
        }

        if (!ZoomWeaponPosition.ContainsKey(PlayersWeapons.Howitzer))
        {
            ZoomWeaponPosition.Add(PlayersWeapons.Howitzer,new[] {new Vector3(-1.5f, 6, -0.8f),
                new Vector3(-1.7f, 15, -0.7f),new Vector3(0.24f, 15, -1.4f)});
        }

        if (!ZoomWeaponPosition.ContainsKey(PlayersWeapons.IWS2000))
        {
            ZoomWeaponPosition.Add(PlayersWeapons.IWS2000,new[] {new Vector3(-0.55f, 3, -0.2f),
                new Vector3(-0.3f, 4, 0),new Vector3(0.065f, 2, 0.06f)});
        }

        if (!ZoomWeaponPosition.ContainsKey(PlayersWeapons.LaserMinigun))
        {
            ZoomWeaponPosition.Add(PlayersWeapons.LaserMinigun, new[] {new Vector3(-0.5f, 3, -0.3f),
                new Vector3(-0.3f, 6, -0.2f),new Vector3(0.125f, 7, -0.3f)});
        }

        if (!ZoomWeaponPosition.ContainsKey(PlayersWeapons.M2))
        {
            ZoomWeaponPosition.Add(PlayersWeapons.M2, new[] {new Vector3(-0.55f, 3, -0.1f),
                new Vector3(-0.35f, 5,-0.1f),new Vector3(0.114f, 7, -0.3f)});
        }

        if (!ZoomWeaponPosition.ContainsKey(PlayersWeapons.Minigun))
        {
            ZoomWeaponPosition.Add(PlayersWeapons.Minigun, new[] {new Vector3(-0.4f, 3, -0.3f),
                new Vector3(-0.3f, 5, -0.2f),new Vector3(0.09f, 7, -0.25f)});
        }

        if (!ZoomWeaponPosition.ContainsKey(PlayersWeapons.PlasmaGun))
        {
            ZoomWeaponPosition.Add(PlayersWeapons.PlasmaGun, new[] {new Vector3(-0.4f, 3, -0.4f),
                new Vector3(-0.45f, 7, -0.3f),new Vector3(0.19f, 10, -0.5f)});
        }

        if (!ZoomWeaponPosition.ContainsKey(PlayersWeapons.PTGun))
        {
            ZoomWeaponPosition.Add(PlayersWeapons.PTGun, new[] {new Vector3(-0.7f, 4, -0.2f),
                new Vector3(-0.75f, 8, -0.2f),new Vector3(0.155f, 7, -0.45f)});
        }

        if (!ZoomWeaponPosition.ContainsKey(PlayersWeapons.RocketLauncher))
        {
            ZoomWeaponPosition.Add(PlayersWeapons.RocketLauncher, new[] {new Vector3(-0.35f, 3, -0.21f),
                new Vector3(-0.25f, 7, -0.16f),new Vector3(0.175f, 15, -0.5f)});
        }

        if (!ZoomWeaponPosition.ContainsKey(PlayersWeapons.RPK))
        {
            ZoomWeaponPosition.Add(PlayersWeapons.RPK, new[] {new Vector3(-0.55f, 3, -0.13f),
                new Vector3(-0.35f, 5, 0),new Vector3(0.067f, 7, -0.13f)});
        }

        if (!ZoomWeaponPosition.ContainsKey(PlayersWeapons.VRTX))
        {
            ZoomWeaponPosition.Add(PlayersWeapons.VRTX, new[] {new Vector3(-0.6f, 4, -0.4f),
                new Vector3(-0.5f, 8, -0.3f),new Vector3(0.165f, 10, -0.6f)});
        }
    }

    #endregion

    #region Unity events

    /// <summary>
    /// Captures the pivots' starting local rotations before Init or selection, both of which
    /// restore them.
    /// </summary>
    void Awake()
    {
        horizontalInitial = HorizontalRotation.localRotation;
        verticalInitial = VerticalRotation.localRotation;
    }

    /// <summary>
    /// Works only after Init, on the selected turret, and in a single or network game state. The
    /// auto-target point is computed before the view update because GetRotationAmount steers
    /// towards it.
    /// </summary>
    void Update()
    {
        if (Inited)
        {
            if (IsSelected) // selected turret
            {
                if (GameStateManager.CurrentState == GameState.InGame || GameStateManager.CurrentState == GameState.InNetworkGame)
                {
                    if(InputManager.AutoTargetEnable)
                    {
                        CalculateAutotargetPoint();
                    }

                    UpdateTurretView();
                    UpdateHealthReaction();
                    if (Profile.Current.InstalledShield != null)
                    {
                        // The profile's shield is ticked here, so it advances only while a turret
                        // is selected and in play.
                        Profile.Current.InstalledShield.Update(Time.deltaTime);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Below 30% hit points: below 20% the near-death effect is shown and the turret heals 10 per
    /// second; between 20% and 30% the effect is hidden. At 30% or more nothing changes. Example:
    /// at 0.15 in a 0.02 s frame, Heal receives 0.2.
    /// </summary>
    private void UpdateHealthReaction()
    {
        if (ThisObjectiveObject.HitPoints01 < 0.3)
        {
            if (ThisObjectiveObject.HitPoints01 < 0.2)
            {
                GuiManager.ShowNearDeathEffect(true);
                ThisObjectiveObject.Heal(10*Time.deltaTime);
            }
            else
            {
                GuiManager.ShowNearDeathEffect(false);
            }
        }
    }

    /// <summary>
    /// The horizontal pivot turns about world up within zRotationBounds, tracked in
    /// summaryZRotation, and holds still while a mortar fires. The vertical pivot turns about its
    /// local right within xRotationBounds, tracked in summaryXRotation, only while a weapon is
    /// mounted. Each turning sound plays only when RotateWithLimits returns true and the step
    /// exceeds 0.02 either way; otherwise it stops.
    /// </summary>
    private void UpdateTurretView()
    {
        float rotateAmount;
        if (HorizontalRotation != null && !WeaponMortar.firingNow)
        {
            rotateAmount = GetRotationAmount(HorizontalRotation.right, true);
            if (UnityBehaviour.RotateWithLimits(HorizontalRotation, Vector3.up, rotateAmount, ref summaryZRotation, zRotationBounds.x, zRotationBounds.y, Space.World)
                    && (rotateAmount > 0.02f || rotateAmount < -0.02f))
            {
                AudioManager.PlayAudioClip(AudioEvent.TurretRotation);
            }
            else
            {
                AudioManager.StopAudioClip(AudioEvent.TurretRotation);
            }
        }


        if (CurrentWeapon != null)
        {
            if (VerticalRotation != null)
            {
                rotateAmount = GetRotationAmount(VerticalRotation.forward, false);
                if (UnityBehaviour.RotateWithLimits(VerticalRotation, Vector3.right, rotateAmount, ref summaryXRotation, xRotationBounds.x, xRotationBounds.y, Space.Self)
                    && (rotateAmount > 0.02f || rotateAmount < -0.02f))
                {
                    AudioManager.PlayAudioClip(AudioEvent.TurretRotationVertical);
                }
                else
                {
                    AudioManager.StopAudioClip(AudioEvent.TurretRotationVertical);
                }
            }
        }
        else
        {
            // Without a weapon, the vertical pivot is held at its starting pose and its angle
            // tally is zeroed.
            VerticalRotation.localRotation = verticalInitial;
            summaryXRotation = 0;
            AudioManager.StopAudioClip(AudioEvent.TurretRotationVertical);
        }
    }

    /// <summary>
    /// Leaves the point unchanged when there is no target. CurrentWeapon must be set, since its
    /// projectile type picks the aiming rule.
    /// </summary>
    private void CalculateAutotargetPoint()
    {
        if (targetUnit != null)
        {
            //set point depending on weapon type
            switch (CurrentWeapon.ProjectileType)
            {
                // Leads the target: travel time is distance over projectile speed, and the point
                // becomes the unit's predicted position after that time. Example: a target 50 away
                // at speed 100 is predicted 0.5 s ahead.
                case ProjectileType.Bullet:
                case ProjectileType.Shells:
                case ProjectileType.FShells:
                case ProjectileType.Plasma:
                    autotargetPoint = targetUnit.AimPoint;
                    float distance = (Transform.position - autotargetPoint).magnitude;
                    float time = distance / ProjectileHelper.GetProjectileSpeed(CurrentWeapon.ProjectileType);
                    autotargetPoint = targetUnit.GetPositionAfter(time);
                    break;

                // These types aim at the unit's transform position without lead.
                case ProjectileType.Rocket:
                case ProjectileType.Rail:
                case ProjectileType.Ray:
                case ProjectileType.VortexRay:
                    autotargetPoint = targetUnit.Transform.position;
                    break;

                // Raises the point above AimPoint by distance times the more negative root of x² +
                // p·x + q = 0, with A = DownAcceleration·d²/(2·v²), p = d/A and q = (A + height
                // difference)/A; a negative discriminant leaves it at AimPoint. Example with
                // DownAcceleration 10, d 20, v 20 and a level target: A is 5, p is 4, q is 1, the
                // discriminant is 12 and the root is about -3.73, so y rises by about 74.6.
                case ProjectileType.MortarShell:
                    autotargetPoint = targetUnit.AimPoint;
                    float distanceDelta = (targetUnit.AimPoint - Transform.position).magnitude;
                    float velocity = ProjectileHelper.GetProjectileSpeed(CurrentWeapon.ProjectileType);
                    float heightDelta = autotargetPoint.y - Transform.position.y;
                    float valA = (MortarShell.DownAcceleration * distanceDelta * distanceDelta) / (2 * velocity * velocity);
                    float valB = valA + heightDelta;
                    float valP = (distanceDelta / valA);
                    float valQ = valB / valA;

                    float part1 = valP * valP - 4 * valQ;

                    if (part1 >= 0)
                    {
                        float sqrPart1 = Mathf.Sqrt(part1);
                        float sinSummandA = (-valP - sqrPart1) / 2;
                        autotargetPoint.y += Mathf.Abs(distanceDelta * sinSummandA);
                    }
                    break;

                default:
                    autotargetPoint = targetUnit.Transform.position;
                    break;
            }
        }
    }

    /// <summary>
    /// Only the selected turret clears the shared switching flag, and the died handler is removed
    /// so a destroyed turret is not called back.
    /// </summary>
    void OnDestroy()
    {
        if(IsSelected)
        {
            IsSwitchingWeaponNow = false;
        }
        if (targetUnit != null)
        {
            targetUnit.OnDied -= OnTargetDied;
        }
    }

    #endregion

    /// <summary>
    /// Drops the dead unit and searches in any direction; if no unit is found, auto-target turns
    /// off.
    /// </summary>
    private void OnTargetDied(UnitBase obj)
    {
        obj.OnDied -= OnTargetDied;
        targetUnit = null;
        this.FindNewAutotarget(AutotargetSearchDirection.Any); //try to find new autotarget
    }

    /// <summary>
    /// Activates the current weapon and parents it to the weapon point with zero offset, then
    /// applies the zoom offset; that order matters because setting the zero position afterwards
    /// would overwrite the offset. The install animation starts and the install handler is attached
    /// once, so the switch ends when the weapon reports installed.
    /// </summary>
    private void CurrentWeaponActiveAttachPlayAnimationNowAndRegisterEvents()
    {
        Active(CurrentWeapon.Transform, true, true);
        CurrentWeapon.Transform.parent = WeaponPointTransform;
        CurrentWeapon.Transform.localPosition = Vector3.zero;
        CurrentWeapon.Transform.localRotation = Quaternion.identity;
        UpdateWeaponPosition();
        CurrentWeapon.PlayInstallAnimationNow();

        CurrentWeapon.OnWeaponInstalled -= CurrentWeapon_OnWeaponInstalled;
        CurrentWeapon.OnWeaponInstalled += CurrentWeapon_OnWeaponInstalled;
    }

    /// <summary>
    /// Measures the offset to the aim point from the turret's own position.
    /// </summary>
    private float GetRotationAmount(Vector3 norm, bool horizontal)
    {
        return GetRotationAmount(norm, horizontal, Transform.position);
    }
}


/// <summary>
/// Static registry of the scene's turrets and of the single selected one; every lookup walks
/// loadedTurrets.
/// </summary>
public class TurretHelper
{
    static private Turret selectedTurret;

    static private List<Turret> loadedTurrets = new List<Turret>();
    public static int LoadedTurretsCount
    {
        get
        {
            return loadedTurrets.Count;
        }
    }

    public static Turret SelectedTurret
    {
        get
        {
            return selectedTurret;
        }
        // Used for non-fast selection; setting the same turret does nothing. On a change from an
        // existing turret, FastSwitchTurret moves the weapon and any running switch over, the old
        // turret is deselected, its target is passed on, and the camera makes a tunnel move. A
        // first selection attaches the camera directly. The new turret is then selected, which
        // resets its pivots, and it is re-initialised.
        private set
        {
            if (selectedTurret != value)
            {
                if (selectedTurret != null)
                {
                    if (selectedTurret.CurrentWeapon != null)
                    {
                        value.FastSwitchTurret(selectedTurret);
                    }

                    selectedTurret.IsSelected = false;
                    //pass targeted unit:
                    value.GetTargetFromOtherTurret(selectedTurret);
                    GameViewCamera.TonnelMoveAndAttachToObject(value.CameraPointTransform);
                }
                else
                {
                    GameViewCamera.AttachToObject(value.CameraPointTransform);
                }

                selectedTurret = value;
                selectedTurret.IsSelected = true;
                selectedTurret.Init();
            }
        }
    }

    public static bool TurretsWereLoaded
    {
        get
        {
            return null != loadedTurrets && loadedTurrets.Count > 0;
        }
    }


    /// <summary>
    /// Clears the registry and collects the turrets under parentPlaces, which also selects sector
    /// 0, then runs Init on every turret again. The handler is removed before it is added so
    /// repeated calls keep a single subscription.
    /// </summary>
    public static void Initialize(Transform parentPlaces)
    {
        loadedTurrets.Clear();
        InitPlacedTurrets(parentPlaces);
        ReInitTurrets();
        GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
        GameStateManager.OnGameStateChanged += GameStateManager_OnGameStateChanged;
    }

    public static void ReInitTurrets()
    {
        foreach (var turret in loadedTurrets)
        {
            turret.Init();
        }
    }

    /// <summary>
    /// Selects the first turret in sector curSector + 1 (for example 2 when curSector is 1), using
    /// the same matching rule as GetTurretOfSector, and logs an error if none matches.
    /// </summary>
    public static void SelectNextSectorTurret(int curSector)
    {
        AchievementHelper.OnSetTurret();
        foreach(var turret in loadedTurrets)
        {
            if((turret.Sector == curSector + 1 && GameContent.Instance.CurrentLevel != Level.Level0_Network)
                || (NetworkManager.Instance != null && NetworkManager.Instance.IsFirstPlayer == turret.IsFirstPlayer 
                && turret.Sector == curSector + 1 && GameContent.Instance.CurrentLevel == Level.Level0_Network)) //find plus 1 sector
            {
                SelectedTurret = turret; //select this sector
                return;
            }
        }
        Debug.LogError("Can't select next turret. doesn't found turret with sector \"" + (curSector + 1) + "\"");
    }

    /// <summary>
    /// Reselecting the current sector only re-attaches the camera. Otherwise a helper message is
    /// shown for sectors 1 to 3, and for sector 0 only when not fast and past the first wave.
    /// </summary>
    public static void SelectTurretSector(int sector, bool fast = false)
    {
        if(SelectedTurret != null && SelectedTurret.Sector == sector)
        {
            GameViewCamera.AttachToObject(SelectedTurret.CameraPointTransform);
            return;
        }

        if (sector == 0 && !fast && MissionManager.CurrentWaveIndex > 0)
        {
            BBHelper.Show(HelperEvents.BigEyes_ReturnFirst, false, 5f, HelperType.Alba);
        }
        else if (sector == 1)
        {
            BBHelper.Show(HelperEvents.BigEyes_ReturnSecond, false, 5f, HelperType.Alba);
        }
        else if (sector == 2)
        {
            BBHelper.Show(HelperEvents.BigEyes_ReturnThird, false, 5f, HelperType.Alba);
        }
        else if (sector == 3)
        {
            BBHelper.Show(HelperEvents.BigEyes_StayFourth, false, 5f, HelperType.Alba);
        }
        // Clamped after the messages, so -1 shows no message and selects sector 0.
        if (sector < 0) sector = 0;
        foreach (var turret in loadedTurrets)
        {
            if ((turret.Sector == sector && GameContent.Instance.CurrentLevel != Level.Level0_Network)
                || (NetworkManager.Instance != null && NetworkManager.Instance.IsFirstPlayer == turret.IsFirstPlayer 
                && turret.Sector == sector && GameContent.Instance.CurrentLevel == Level.Level0_Network))
            {
                // Same hand-over as the SelectedTurret setter, but the camera is attached directly
                // and no separate target pass is made; FastSwitchTurret still moves the target
                // when the old turret holds a weapon.
                if (fast)
                {
                    if (selectedTurret != turret)
                    {
                        if (selectedTurret != null)
                        {
                            if (selectedTurret.CurrentWeapon != null)
                            {
                                turret.FastSwitchTurret(selectedTurret);
                            }

                            selectedTurret.IsSelected = false;
                        }
                        GameViewCamera.AttachToObject(turret.CameraPointTransform);

                        selectedTurret = turret;
                        selectedTurret.IsSelected = true; 
                        selectedTurret.Init();
                    }
                }
                else
                {
                    SelectedTurret = turret; //select this sector
                }
                return;
            }
        }
        
        Debug.LogError("Can't select turret sector \"" + sector + "\". Sector doesn't exist");
    }

    /// <summary>
    /// Returns the first loaded turret in the sector, or null. Outside the network level the sector
    /// alone decides. On Level0_Network the turret's IsFirstPlayer must also equal the
    /// NetworkManager's, so nothing matches when there is no NetworkManager.
    /// </summary>
    public static Turret GetTurretOfSector(int sector)
    {
        foreach (var turret in loadedTurrets)
        {
            if ((turret.Sector == sector && GameContent.Instance.CurrentLevel != Level.Level0_Network) 
                || (NetworkManager.Instance != null && NetworkManager.Instance.IsFirstPlayer == turret.IsFirstPlayer 
                && turret.Sector == sector && GameContent.Instance.CurrentLevel == Level.Level0_Network))
            {
                return turret;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null, not an empty list, when no turrets are loaded.
    /// </summary>
    public static List<ObjectiveForEnemy> GetTurretsObjectives()
    {
        if(loadedTurrets.Count > 0)
        {
            List<ObjectiveForEnemy> objectives = new List<ObjectiveForEnemy>();
            foreach (var turret in loadedTurrets)
            {
                objectives.Add(turret.ThisObjectiveObject);
            }
            return objectives;
        }
        return null;
    }

    /// <summary>
    /// Returns the registry list itself, so changes made by the caller change the registry.
    /// </summary>
    public static List<Turret> GetLoadedTurrets()
    {
        return loadedTurrets;
    }

    #region private

    /// <summary>
    /// Only direct children carrying a Turret are registered, each initialised as it is added. Once
    /// any are loaded, sector 0 is selected on the fast path.
    /// </summary>
    private static void InitPlacedTurrets(Transform parentPlaces)
    {
        if (parentPlaces == null)
        {
            Debug.LogError("ERROR: Turrets places transform == null");
            return;
        }
        for (int i = 0; i < parentPlaces.childCount; ++i)
        {
            Turret curTurret = parentPlaces.GetChild(i).GetComponent<Turret>();
            if (curTurret != null)
            {
                curTurret.Init();
                loadedTurrets.Add(curTurret);
            }
        }
        if (loadedTurrets.Count > 0)
        {
            SelectTurretSector(0, true);
        }
    }

    /// <summary>
    /// Empties the registry when the game state becomes LevelStartingLoad; the selected turret
    /// reference is left as it is.
    /// </summary>
    private static void GameStateManager_OnGameStateChanged()
    {
        if (GameStateManager.CurrentState == GameState.LevelStartingLoad)
        {
            loadedTurrets.Clear();
        }
    }

    #endregion

}
