/*
 * Drives the main scene camera. It attaches the camera to turret camera points, plays shake,
 * fly-in and tunnel-transition effects, and lazily builds a small secondary aim camera that
 * renders into a texture shown on a scope monitor material. Most state is static, so other code
 * works through static members, but Awake must run Init first to set Instance and cache the main
 * camera transform that most of them use. Update picks its work from the game state: tunnel
 * movement or shake during play, and the fly animation and then free panning in aircraft targeting
 * mode; every frame it also advances the monitor material's frame animation. Game state change
 * events enable, disable or destroy the cameras and the aim texture, and LateUpdate re-arms the
 * once-per-frame ground raycast.
 */
using System;
using UnityEngine;

/// <summary>
/// Контроллер основной камеры
/// </summary>
public class GameViewCamera : UnityBehaviour
{

    /// <summary>
    /// Предел углов обзора камеры (минимальный и максимальный FOV)
    /// </summary>
    public static Vector2 LimitFov = new Vector2(4, 60); 


    //! рендер камеры
    public static RenderTexture gameViewTexture;
	//! рендер камеры для отрисовки прицела
	public static RenderTexture aimTexture;
	//! материал монитора прицела
	public static Material aimTextureMaterial;
	
	//! экземпляр синглтона
    public static GameViewCamera Instance { get; private set; }
	
	//! активный трансформ основной камеры
    static Transform mainCameraTransform;
	//! активный трансформ камеры прицела
	static Transform aimCameraTransform;
	
	//! Параметры тряски камеры
    Vector3 cameraShakeAmp;
    /// <summary>
    /// Length of the current shake in seconds; ShakeCamera runs only while cameraShakeTime is below
    /// it, and a new shake is accepted only once cameraShakeTime has reached it (both start at 0,
    /// so the first request is accepted).
    /// </summary>
    float cameraShakeTimeout; 
    float cameraShakeTime;
    float shakeFreq;
    /// <summary>
    /// Local position saved when a shake starts and put back on the frame the shake ends, or when a
    /// tunnel transition starts.
    /// </summary>
    Vector3 cameraLocalPositionBeforeShake;

    /// <summary>
    /// Full displacement from start to end of the fly-in; CorrectDirection zeroes each axis once
    /// the camera passes the end point on it, and the animation ends when all three are zero.
    /// </summary>
    Vector3 movementAnimationDirection;
    Vector3 movementAnimationEndPoint;
    Vector3 movementAnimationStartPoint;
    /// <summary>
    /// Multiplier on the fly-in speed; each axis that finishes adds 1, so the remaining axes move
    /// faster, and it is reset to 1 when the animation ends.
    /// </summary>
    float movementAnimationSpeed=1;

    Vector3 offsetFromSelectedTurret;
	//! Флаг остановки анимации полета
    static bool animationFlyStop = false;
    /// <summary>
    /// отвечает за запоминание зума последнего активного артиллерийского орудия ( условие бага с зумом )
    /// </summary>
    static ZoomState prevZoomState = ZoomState.None;
    /// <summary>
    /// Default rise above the current camera position used as the fly-in end point, unless
    /// AircraftSupportManager.GetLastPoint replaces it through its ref argument.
    /// </summary>
    static Vector3 offsetFlyVector = new Vector3(0, 100, 0);

	//! результат выстрела луча камеры в пространство...
    static RaycastHit viewVectorHitGround;
    /// <summary>
    /// Текущий угол камеры 
    /// </summary>
    static Quaternion lookRotation;
	//! трансформ для анимации перемещения в тоннеле
    static Transform tonnelMovementAnimationTarget;
    static Vector3 Vx;
    static Vector3 Vy;
    static Vector3 startVy;
    /// <summary>
    /// Кэш главной камеры
    /// </summary>
    static Camera cam = null;
	//! кэш камеры прицела
    static UnityEngine.Camera aimCam = null;
	
    //! Трансформ основной камеры
    public static Transform MainCameraTransform
    {
        get
        {
            // Both branches yield the field's value, so this is null until Init has run.
            if (mainCameraTransform != null)
                return mainCameraTransform;
            return null;
        }
    }
    
    /// <summary>
    /// Основная камера
    /// </summary>
    public static Camera Camera
    {
        get
        {
            // Camera.main is looked up only while the cache is empty; if there is no main camera
            // the result is null and the lookup repeats on the next access.
            if (cam == null)
            {
                cam = Camera.main;
            }
            return cam;
        }
    }

    //! Возвращает рендер текстуру из которой зависит отрисовка прицела
    public static RenderTexture AimTexture
    {
        get
        {
            if (aimTexture == null)
            {
                // One eighth of the screen size with a 24-bit depth buffer, e.g. 1920x1080 gives
                // 240x135. On creation it is also published as a global shader texture, the
                // AIM_TEX_ON/OFF keywords are switched, and the monitor material used by Update's
                // frame animation is loaded.
                aimTexture = new RenderTexture(Screen.width / 8, Screen.height / 8, 24);
                aimTexture.anisoLevel = 1;
                Shader.SetGlobalTexture("aimTexture", aimTexture);
                Shader.EnableKeyword("AIM_TEX_ON");
                Shader.DisableKeyword("AIM_TEX_OFF");
                aimTextureMaterial = (Material)Resources.Load("Models/turret/Materials/Monitor_material");
            }

            return aimTexture;
        }

    }

    /// <summary>
    /// Камера для отрисовки прицела(чтобы не рендерилось все, что за прицелом)
    /// </summary>
    public static Camera AimCamera
    {
        get
        {
            if (aimCam == null)
            {
                // CopyFrom runs before the explicit settings so that they override the copied
                // values. aimCameraTransform must be set before AimCameraSetParams, which reads
                // both it and aimCam. Reading AimTexture here creates the texture if it does not
                // exist yet.
                aimCam = new GameObject("_aimCamera", typeof(Camera), typeof(CameraFogEnabler)).camera;
                aimCam.gameObject.GetComponent<CameraFogEnabler>().enableFog = false;
                aimCam.CopyFrom(Camera);
                aimCam.hideFlags = HideFlags.HideAndDontSave;
                aimCam.cullingMask = 1321488;
                aimCam.clearFlags = CameraClearFlags.SolidColor;
                aimCam.backgroundColor = Color.black;
                aimCam.farClipPlane = 1000;
                aimCameraTransform = aimCam.transform;
                AimCameraSetParams();
                aimCam.targetTexture = AimTexture;
                aimCam.useOcclusionCulling = true;
            }
            return aimCam;
        }
    }
	//! настройка параметров камеры прицела в зависимости от оружия
    static void AimCameraSetParams(bool defaultWeapon = true)
    {
        // The default weapon parents the aim camera to the main camera 3 units ahead, facing the
        // same way, with a narrow 4 degree FOV and a skybox background. The other branch only
        // switches the shader keyword, the clear flags and an 8 degree FOV, and leaves positioning
        // to AimCameraSetPosition.
        if (defaultWeapon == true)
        {
            Shader.DisableKeyword("AIM_TEX_MORTAR");
            aimCam.clearFlags = CameraClearFlags.Skybox;
            aimCameraTransform.parent = MainCameraTransform;
            aimCameraTransform.localPosition = Vector3.forward * 3;
            aimCameraTransform.forward = mainCameraTransform.forward;
            aimCam.fieldOfView = 4;
        }
        else
        {
            Shader.EnableKeyword("AIM_TEX_MORTAR");
            aimCam.clearFlags = CameraClearFlags.SolidColor;
            aimCam.fieldOfView = 8;
        }



    }
	/// <summary>
	/// отрисовывает в монитор скоп прицела для артиллерийского орудия
	/// </summary>
    static void AimCameraSetPosition()
    {
        // The camera sits at WeaponMortar.MaxPoint. Until the weapon is aimed, EndPoint is
        // assigned as a forward direction; once it is aimed, the camera turns toward EndPoint as a
        // world point.
        aimCameraTransform.position = WeaponMortar.MaxPoint;
        if (!WeaponMortar.Aimed)
        {
            aimCameraTransform.forward = WeaponMortar.EndPoint;
        }
        else
        {
            aimCameraTransform.LookAt(WeaponMortar.EndPoint);
        }
    }
    /// <summary>
    /// Пересечение луча взгляда камеры с землей (обновляется раз в кадр)
    /// </summary>
    public static RaycastHit ViewVectorHitGround
    {
        get
        {
            // The raycast runs at most once per frame; later reads in the same frame return the
            // cached hit until LateUpdate sets the flag again. The ray starts at the main camera
            // and goes 1000 units along its forward.
            if (thisFrameNeedUpdateHit == true)
            {
                thisFrameNeedUpdateHit = false;
                Physics.Raycast(MainCameraTransform.position, MainCameraTransform.forward, out viewVectorHitGround, 1000, 16);
            }

            return viewVectorHitGround;
        }
    }

    //! Флаг необходимости обновить луч в текущем кадре
    private static bool thisFrameNeedUpdateHit = true;

    /// <summary>
    /// Установка настроек для барабанчика управления камерой 
    ///каждый режим барабанчика ведет по-разному
    /// </summary>
    public static float SensetivityCalm()
    {
        // With the default limits delta is 56. FOV 4 gives (4-4+20)/56 ≈ 0.36, FOV 20 gives 36/56
        // ≈ 0.64, and any FOV of 40 or more clamps to 1.
        float delta = LimitFov.y - LimitFov.x;
        return Mathf.Clamp01((Camera.fieldOfView - LimitFov.x + 20) / delta);
    }

    /// <summary>
    /// Установить активность рендерИнга
    /// </summary>
    public static bool UseRenderTexture
    {
        set
        {
            // A true value builds the full-screen target only once; further true values do
            // nothing. A false value is always passed on to GuiManager, and the texture is
            // destroyed and detached only if one exists.
            if (value == true && gameViewTexture == null)
            {
                gameViewTexture = new RenderTexture(Screen.width, Screen.height, 32, RenderTextureFormat.Default, RenderTextureReadWrite.Linear);
                gameViewTexture.useMipMap = false;
                gameViewTexture.filterMode = FilterMode.Point;
                Camera.targetTexture = gameViewTexture;
                Shader.SetGlobalTexture("gameViewCameraTexture", gameViewTexture);
                GuiManager.LifeBarCameraUseRenderTexture = value;
            }
            else if (value == false)
            {
                GuiManager.LifeBarCameraUseRenderTexture = value;
                if (gameViewTexture != null)
                {
                    UnityEngine.Object.Destroy(gameViewTexture);
                    Camera.targetTexture = null;
                }

            }
        }

    }
	/// <summary>
	/// Сотрясение камеры со случайной амплитудой
	/// </summary>
    public static void MakeCameraShake(float ShakeAmpl = 0.05f, float ShakeTime = 0, float shakeFreq = 100)
    {
        // A request is ignored while a previous shake is still running. Each axis gets a random
        // amplitude in [-ShakeAmpl, ShakeAmpl].
        if (Instance != null && Instance.cameraShakeTime >= Instance.cameraShakeTimeout)
        {

            Instance.cameraShakeAmp = new Vector3(UnityEngine.Random.Range(-ShakeAmpl, ShakeAmpl),
                UnityEngine.Random.Range(-ShakeAmpl, ShakeAmpl),
                UnityEngine.Random.Range(-ShakeAmpl, ShakeAmpl));

            Instance.cameraShakeTimeout = ShakeTime;
            Instance.shakeFreq = shakeFreq;

            // Zero means no duration was given, so a random length between 0 and 1 second is used.
            if (ShakeTime == 0)
                Instance.cameraShakeTimeout = UnityEngine.Random.value;

            // Uses mainCameraTransform directly, so Init must have run.
            Instance.cameraLocalPositionBeforeShake = mainCameraTransform.localPosition;
            Instance.cameraShakeTime = 0;
        }
    }
	/// <summary>
	/// Сотрясение камеры с заданной амплитудой по осям
	/// </summary>
    public static void MakeCameraShake(Vector3 ShakeAmpl, float ShakeTime = 0, float shakeFreq = 100)
    {
        // Unlike the random overload, this one also refuses to start while a tunnel transition is
        // running.
        if (Instance != null && Instance.cameraShakeTime >= Instance.cameraShakeTimeout && tonnelMovementAnimationTarget == null)
        {
            Instance.cameraShakeAmp = ShakeAmpl;

            Instance.cameraShakeTimeout = ShakeTime;
            Instance.shakeFreq = shakeFreq;
            if (ShakeTime == 0)
                Instance.cameraShakeTimeout = UnityEngine.Random.value;

            Instance.cameraLocalPositionBeforeShake = mainCameraTransform.localPosition;
            Instance.cameraShakeTime = 0;
        }

    }
    /// <summary>
    /// Получить AudioListener
    /// </summary>
    public static AudioListener GetAudioListener()
    {
        // Adds a listener to the camera object if it has none; returns null when there is no
        // Instance.
        AudioListener lst = null;
        if (Instance != null)
        {
            lst = Instance.GetComponent<AudioListener>();
            if (lst == null)
                lst = Instance.gameObject.AddComponent<AudioListener>();
        }
        return lst;
    }

    /// <summary>
    /// Получить GameObject на котором сидит AudioListener
    /// </summary>
    /// <returns></returns>
    public static GameObject GetAudioListenerObject()
    {
        // Without an Instance it falls back to the scene's main camera object and adds a listener
        // there if needed.
        GameObject obj = null;
        if (Instance != null)
        {
            AudioListener lst = Instance.GetComponent<AudioListener>();
            if (lst == null)
                Instance.gameObject.AddComponent<AudioListener>();
            obj = Instance.gameObject;
        }
        else
        {
            AudioListener lst = Camera.main.GetComponent<AudioListener>();
            if (lst == null)
                Camera.main.gameObject.AddComponent<AudioListener>();
            obj = Camera.main.gameObject;

        }

        return obj;
    }

	/// <summary>
	/// Активация режима полета
	/// </summary>
    public static void BeginFlyMode()
    {
        // Ignored during a tunnel transition. The camera is detached from its turret and flies
        // from its current position to an end point. The end point is the start plus
        // offsetFlyVector unless AircraftSupportManager supplies one. The camera is oriented from
        // the sector rotation with 60 degrees added to the X (pitch) angle.
        if (Instance != null&& tonnelMovementAnimationTarget == null)
        {
            GameStateManager.ChangeGameState(GameState.AircraftTargetingMode);
            mainCameraTransform.parent = null;
            Instance.movementAnimationStartPoint = mainCameraTransform.position;
            Vector3 endPoint = Instance.movementAnimationStartPoint + offsetFlyVector;
            AircraftSupportManager.GetLastPoint(ref endPoint);
            Instance.movementAnimationEndPoint = endPoint;
            // Because the direction is the whole displacement, AnimateFlyMode covers it at about
            // one trip per real-time second at speed 1; e.g. a 100 unit rise moves at 100 units
            // per second.
            Instance.movementAnimationDirection = Instance.movementAnimationEndPoint - Instance.movementAnimationStartPoint;
            MainCameraTransform.localEulerAngles = AircraftSupportManager.GetSectorRotationEuler() + new Vector3(60, 0, 0);
            animationFlyStop = false;
            // The zoom state is saved here so ChangeToGroundMode can restore it after fly mode
            // resets it to None.
            prevZoomState = InputManager.CurrentZoomState;
            InputManager.CurrentZoomState = ZoomState.None;
            TurretInterier.Enabled = false;
        }
    }
	/// <summary>
	/// Активация режима наведения оружия на цель
	/// </summary>
    public static void ChangeToGroundMode()
    {
        if (Instance != null)
        {
            // animationFlyStop is true only after the fly-in finished, so a panned position is
            // stored as the next fly-in end point.
            if (animationFlyStop == true)
            {
                AircraftSupportManager.SetLastPoint(mainCameraTransform.position);
            }
            GameStateManager.ChangeGameState(GameState.InGame);

            // The camera returns to the selected turret's camera point, and the zoom saved by
            // BeginFlyMode is restored.
            AttachToObject(TurretHelper.SelectedTurret.CameraPointTransform);
            InputManager.CurrentZoomState = prevZoomState;
            TurretInterier.Enabled = true;
        }
        else
            Debug.LogError("Cannot BeginFlyMode cause Instance == null");
    }
    /// <summary>
    /// Прикрепить камеру к объекту
    /// </summary>
    /// <param name="attachTo">transform объекта к которому будет крепиться камера</param>
	/// <seealso cref="TonnelMoveAndAttachToObject(Transform attachTo)"/>
    public static void AttachToObject(Transform attachTo)
    {
        if (Instance != null)
        {
            // A null target is logged and nothing changes. Otherwise the local pose is zeroed so
            // the camera sits exactly on the attach point with its orientation.
            if (attachTo == null)
            {
                Debug.LogError("Cannot attach camera cause object to attach  == null");
                return;
            }

            mainCameraTransform.parent = attachTo;
            mainCameraTransform.localPosition = Vector3.zero;
            mainCameraTransform.localRotation = Quaternion.identity;
        }
        else
            Debug.LogError("Cannot attach camera cause Instance == null");

    }


    /// <summary>
    /// Длительность перелета сквозь тоннель
    /// </summary>
    static float tonnelMovementAnimationTime = 6;
    /// <summary>
    /// Время нахождения перелета
    /// </summary>
    static float tonnelMovementAnimationElapsedTime = 0;

    /// <summary>
    /// Ensures Tonnel.EndSwitchTurrets is called only once per transition;
    /// TonnelMoveAndAttachToObject clears it.
    /// </summary>
    static bool tonnelMovementAnimationStopCalled = false;
    /// <summary>
    /// Прикрепить камеру к объекту с анимацией перелета сквозь тоннель
    /// </summary>
    /// <param name="attachTo">transform объекта к которому будет крепиться камера</param>
    public static void TonnelMoveAndAttachToObject(Transform attachTo)
    {
        // Fly mode is left first so that the game state, zoom and interior are restored before the
        // transition.
        if (Instance != null)
        {
            if (GameStateManager.CurrentState == GameState.AircraftTargetingMode)
            {
                ChangeToGroundMode();
            }

            if (attachTo == null)
            {
                Debug.LogError("Cannot attach camera cause object to attach  == null");
                return;
            }

            // Any running shake is cancelled: the saved position is restored (the zero vector if
            // no shake has ever run), and cameraShakeTime is pushed past the timeout so
            // ShakeCamera stops. The camera is not parented here; the target is handed to
            // Tonnel.SwitchTurrets and Update runs TonnelMovement while it is set.
            mainCameraTransform.localPosition = Instance.cameraLocalPositionBeforeShake;
            Instance.cameraShakeTime = Instance.cameraShakeTimeout + 1;
            tonnelMovementAnimationTarget = attachTo;
            tonnelMovementAnimationElapsedTime = 0;
            
            tonnelMovementAnimationStopCalled = false;
            Tonnel.SwitchTurrets(tonnelMovementAnimationTarget);
        }
        else
            Debug.LogError("Cannot attach camera cause Instance == null");

    }


    /// <summary>
    /// Растояние от основной камерыдо указаной точки
    /// </summary>
    /// <param name="tr">Трансформ объекта</param>
    /// <returns>квадрат расстояния</returns>
    public static float SqrDistanceToMe(Transform tr)
    {
        return SqrDistanceToMe(tr.position);

    }

    /// <summary>
    /// Растояние от основной камерыдо указаной точки
    /// </summary>
    /// <param name="point">Точка в мировых координатах</param>
    /// <returns>квадрат расстояния</returns>
    public static float SqrDistanceToMe(Vector3 point)
    {
        // Returns -1 when no camera is cached, a value callers can tell apart from any real
        // squared distance, which is never negative.
        if (mainCameraTransform != null)
            return Vector3.SqrMagnitude(mainCameraTransform.position - point);
        else
            return -1;
    }

    /// <summary>
    /// Экранные координаты точки относительно центра экрана
    /// </summary>
    /// <param name="WsPosition">позиция в мировых координатах</param>
    /// <returns>экранные координаты</returns>
    public static Vector2 ScreenCoords(Vector3 WsPosition)
    {
        // The origin moves to the screen centre, e.g. on 1920x1080 the centre maps to (0,0) and
        // the top-right corner to (960,540); z is dropped by the Vector2 conversion.
        Vector3 pos = Camera.WorldToScreenPoint(WsPosition);
        pos.x -= Screen.width * 0.5f;
        pos.y -= Screen.height * 0.5f;

        return pos;
    }

    /// <summary>
    /// Установить ФОВ (угол обзора)
    /// </summary>
    /// <param name="zoomAmount"></param>
    public static void SetFOV(float zoomAmount)
    {
        // Ignored in the menu. The zoom is clamped to LimitFov, e.g. 2 becomes 4 and 90 becomes
        // 60. Reading AimCamera here creates it if needed, and it is disabled at x4 zoom.
        if (GameStateManager.CurrentState != GameState.Menu)
        {
            Camera.fieldOfView = Mathf.Clamp(zoomAmount, LimitFov.x, LimitFov.y);
            TurretCamera.SetFov();
            AimCamera.enabled = !(InputManager.CurrentZoomState == ZoomState.x4);
            GuiManager.ShowRiffleAim();
        }
    }

    /// <summary>
    /// сбросить ФОВ и т д для основной камеры
    /// </summary>
    public static void Reset()
    {
        if (Camera != null)
        {
            // Returns the projection, view matrix, replacement shader and aspect to Unity's
            // automatic values.
            Camera.ResetProjectionMatrix();
            Camera.ResetReplacementShader();
            Camera.ResetWorldToCameraMatrix();
            Camera.ResetAspect();
        }

    }
    /// <summary>
    /// функция для установки параметров камеры в зависимоти от того какое выбрано оружие
    /// движения камеры прицела для стрелокового оружия
    /// </summary>
    /// <param name="pw">Оружие игрока</param>
    public static void UpdateAimCamera(PlayersWeapons pw)
    {
            // The weapon argument is not consulted; the default-weapon parameters are always
            // applied.
            AimCameraSetParams();
    }

	/// <summary>
	/// функция для установки параметров камеры в зависимоти от того какое выбрано оружие
	/// движения камеры прицела для артиллерийского орудия
    /// </summary>
    public static void UpdateAimCameraWithMortarGun()
    {
        AimCameraSetPosition();
    }

    public static void StopMovingInTonnel()
    {
        // Elapsed time is forced to the full duration, so the call below ends the transition in
        // fast mode if it has not ended yet. Instance must exist.
        tonnelMovementAnimationElapsedTime = tonnelMovementAnimationTime;
        Instance.TonnelMovement(true);
    }

    void Init()
    {
        // Camera.main and TurretCamera.InstanceCamera must exist. The main camera's near plane is
        // set to the turret camera's far distance. The event subscription is removed in OnDestroy.
        Instance = this;
        mainCameraTransform = Camera.main.transform;
        Camera.nearClipPlane = TurretCamera.InstanceCamera.farClipPlane;

        GameStateManager.OnGameStateChanged += GameStateManager_OnGameStateChanged;

    }
	
	//! Коллбэк на смену игровых состояний
    void GameStateManager_OnGameStateChanged()
    {
        // The main camera is re-enabled on every change; the pause branch turns it off again. The
        // && terms bind first: pause or active pause disable cameras only outside Level0_Network,
        // and StageComplete always does. The pause branch checks aimCam before touching it so that
        // no aim camera is created, while the aircraft branch reads AimCamera and may create one.
        // In the menu the aim camera and texture are destroyed; the getters rebuild them once
        // Unity reports the destroyed objects as null.
        if(Camera.enabled == false)
            Camera.enabled = true;
        if(GameStateManager.CurrentState == GameState.AircraftTargetingMode)
            AimCamera.enabled = false;
        else
            if (GameStateManager.CurrentState == GameState.InGame || GameStateManager.CurrentState == GameState.InNetworkGame)
            {               
                AimCamera.enabled = !(InputManager.CurrentZoomState == ZoomState.x4);
            }
            else if (GameStateManager.CurrentState == GameState.OnPause && GameContent.Instance.CurrentLevel != Level.Level0_Network || GameStateManager.CurrentState == GameState.ActivePause && GameContent.Instance.CurrentLevel != Level.Level0_Network || GameStateManager.CurrentState == GameState.StageComplete)
            {
                Camera.enabled = false;
                if (aimCam != null)
                {
                    AimCamera.enabled = false;
                }
            }
        else
            if (GameStateManager.CurrentState == GameState.Menu)
            {
                if (aimCam != null)
                {
                    Destroy(aimCam.gameObject);
                }
                Destroy(aimTexture);
            }


    }


    void Awake()
    {
        Init();
    }

    void OnDestroy()
    {
        GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
    }
    
    void Update()
    {
        // Pause states count as active play only on Level0_Network. A running tunnel transition
        // takes priority over the shake.
        if (GameStateManager.CurrentState == GameState.InGame 
            || GameStateManager.CurrentState == GameState.InNetworkGame 
            || (GameStateManager.CurrentState == GameState.ActivePause || GameStateManager.CurrentState == GameState.OnPause) && GameContent.Instance.CurrentLevel == Level.Level0_Network)
        {
            if (tonnelMovementAnimationTarget != null)
            {
                TonnelMovement();
            }
            else
            {
                ShakeCamera();
            }
        }
        else if (GameStateManager.CurrentState == GameState.AircraftTargetingMode)
        {
            if (animationFlyStop == false)
            {
                AnimateFlyMode();
            }
            else
            {
                // Forward and right are flattened onto the ground plane. Each horizontal component
                // of the input motion is squared while keeping its sign, e.g. 0.5 becomes 0.25 and
                // -0.5 becomes -0.25. A step that would leave the allowed bounds is skipped
                // entirely rather than clipped.
                Vector3 camForward = mainCameraTransform.forward;
                Vector3 camRight = mainCameraTransform.right;
                camForward.y = camRight.y = 0;
                camForward.Normalize();
                camRight.Normalize();

                Vector3 cameraMotion = camForward * InputManager.GetCameraMoveVertical() + camRight * InputManager.GetCameraMoveHorizontal();
                cameraMotion.x = Mathf.Sign(cameraMotion.x) * cameraMotion.x * cameraMotion.x;
                cameraMotion.z = Mathf.Sign(cameraMotion.z) * cameraMotion.z * cameraMotion.z;
                if (AircraftSupportManager.IsPointIntoBounds(mainCameraTransform.position + cameraMotion) == true)
                {
                    mainCameraTransform.Translate(cameraMotion, Space.World);
                }
            }
        }

        //Работа с текстурой которую получила камера aimCam
        if (aimTextureMaterial != null)
        {
            //Подсчет смещения текущего кадра анимации текстуры монитора по параметрам _FrameAnimation и Speed материала.
            var frameAnimation = aimTextureMaterial.GetVector("_FrameAnimation");
            // The material's _FrameAnimation x and y give columns and lines, and frames advance at
            // Speed per second through x*y frames. E.g. x=4, y=2, Speed 10 at time 1.35 gives
            // frame 13 % 8 = 5, so z = 0.5*(5%2) = 0.5 and w = 0.25*(5/4) = 0.25.
            float vframe = aimTextureMaterial.GetFloat("Speed");
            int cframe = (int)(Time.time * vframe) % (int)(frameAnimation.x * frameAnimation.y);
            int colimn = (int)frameAnimation.x;
            int lines = (int)frameAnimation.y;
            frameAnimation.z = 1f / lines * ((cframe) % lines);
            frameAnimation.w = 1f / colimn * ((cframe) / colimn);

            aimTextureMaterial.SetVector("_FrameAnimation", frameAnimation);
        }
    }

    /// <summary>
    /// Функция перелета сквозь тоннель
    /// </summary>
    /// <param name="fast">почти моментальное переключение турелей</param>
    void TonnelMovement(bool fast = false)
    {
        // Called every frame while a tunnel target is set. After tonnelMovementAnimationTime (6 s)
        // EndSwitchTurrets receives EndSwitchAction, which clears the target so Update returns to
        // the shake handling.
        tonnelMovementAnimationElapsedTime += Time.deltaTime;
        if (tonnelMovementAnimationElapsedTime >= tonnelMovementAnimationTime && tonnelMovementAnimationStopCalled == false)
        {
            Tonnel.EndSwitchTurrets(EndSwitchAction, fast);
            tonnelMovementAnimationStopCalled = true;
        }
    }

    //! Завершение перелета сквозь тоннель
    static void EndSwitchAction()
    {
        tonnelMovementAnimationTarget = null;
    }

    /// <summary>
    /// функция качки камеры
    /// </summary>
    private void ShakeCamera()
    {
        // A damped sine whose envelope falls linearly from the full amplitude at t=0 to zero at
        // the timeout. E.g. amp.x 0.05, timeout 0.5, t 0.25 gives 0.25*0.1 = 0.025 times
        // sin(t*freq). The results are absolute local coordinates, not offsets from the saved
        // position.
        if (cameraShakeTime < cameraShakeTimeout)
        {
            Vector3 newPos = mainCameraTransform.localPosition;
            newPos.x = Mathf.Sin(cameraShakeTime * shakeFreq) * ((-cameraShakeTime + cameraShakeTimeout) * (cameraShakeAmp.x / cameraShakeTimeout));
            newPos.y = Mathf.Sin(cameraShakeTime * shakeFreq) * ((-cameraShakeTime + cameraShakeTimeout) * (cameraShakeAmp.y / cameraShakeTimeout));
            newPos.z = Mathf.Sin(cameraShakeTime * shakeFreq) * ((-cameraShakeTime + cameraShakeTimeout) * (cameraShakeAmp.z / cameraShakeTimeout));
            cameraShakeTime += Time.deltaTime;

            // On the frame the time passes the timeout, the saved position is restored instead of
            // writing the last sample.
            if (cameraShakeTime > cameraShakeTimeout)
            {
                mainCameraTransform.localPosition = cameraLocalPositionBeforeShake;
            }else
                mainCameraTransform.localPosition = newPos;

        }


    }

    /// <summary>
    /// Анимация перелета камеры в режим полета
    /// </summary>
    void AnimateFlyMode()
    {

        // Dividing by timeScale keeps the fly-in at real-time speed when game time is scaled.
        mainCameraTransform.Translate(movementAnimationDirection * Time.deltaTime *(1/Time.timeScale) * movementAnimationSpeed, Space.World);

        CorrectDirection();
        // When CorrectDirection has zeroed every axis, the camera snaps to the exact end point,
        // the animation state resets, and animationFlyStop makes Update switch to free panning.
        if (Globals.Vector3Equal(movementAnimationDirection, Vector3.zero))
        {
            mainCameraTransform.position = movementAnimationEndPoint;
            movementAnimationStartPoint = movementAnimationEndPoint = movementAnimationDirection = Vector3.zero;
            movementAnimationSpeed = 1;
            animationFlyStop = true;
        }

    }
    /// <summary>
    /// Коррекция направления
    /// </summary>
    void CorrectDirection()
    {
        //Изменяем направление в зависимости от ТЕКУЩЕГО положения камеры X

        if (movementAnimationDirection.x != 0)
        {
            // Each axis stops only once the camera has passed the end point in the direction it is
            // moving on that axis. Axes with zero direction are skipped. Every axis that stops
            // raises the speed for the rest.
            if (mainCameraTransform.position.x > movementAnimationEndPoint.x && movementAnimationDirection.x > 0)
            {
                movementAnimationDirection.x = 0;
                movementAnimationSpeed++;
            }
            else if (mainCameraTransform.position.x < movementAnimationEndPoint.x && movementAnimationDirection.x < 0)
            {
                movementAnimationDirection.x = 0;
                movementAnimationSpeed++;
            }
        }
        //Y
        if (movementAnimationDirection.y != 0)
        {

            if (mainCameraTransform.position.y > movementAnimationEndPoint.y && movementAnimationDirection.y > 0)
            {
                movementAnimationDirection.y = 0;
                movementAnimationSpeed++;
            }
            else if (mainCameraTransform.position.y < movementAnimationEndPoint.y && movementAnimationDirection.y < 0)
            {
                movementAnimationDirection.y = 0;
                movementAnimationSpeed++;
            }
        }
        //Z
        if (movementAnimationDirection.z != 0)
        {
            if (mainCameraTransform.position.z > movementAnimationEndPoint.z && movementAnimationDirection.z > 0)
            {
                movementAnimationDirection.z = 0;
                movementAnimationSpeed++;
            }
            else if (mainCameraTransform.position.z < movementAnimationEndPoint.z && movementAnimationDirection.z < 0)
            {
                movementAnimationDirection.z = 0;
                movementAnimationSpeed++;
            }
            
        }

    }


    /// <summary>
    /// переключение турели по цифрам
    /// </summary>
    void CheckAplhanumericTurretSwithc()
    {
        // Keys 1 to 4 select sectors 0 to 3, each only if that many turrets are loaded; only the
        // first matching key in a frame is handled.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            if (TurretHelper.LoadedTurretsCount > 0)
                TurretHelper.SelectTurretSector(0, true);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            if (TurretHelper.LoadedTurretsCount > 1)
                TurretHelper.SelectTurretSector(1, true);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            if (TurretHelper.LoadedTurretsCount > 2)
                TurretHelper.SelectTurretSector(2, true);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            if (TurretHelper.LoadedTurretsCount > 3)
                TurretHelper.SelectTurretSector(3, true);
        }

    }

    void LateUpdate()
    {
        // Runs after every Update of the frame, so the next frame's first ViewVectorHitGround read
        // raycasts again.
        thisFrameNeedUpdateHit = true;
    }
}
