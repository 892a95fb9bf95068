using UnityEngine;

/// <summary>
/// Camera that draws the turret's weapon over the scene, at the main camera's field of view.
/// </summary>
public class TurretCamera : UnityBehaviour
{
    static TurretCamera Instance;

    public static Camera InstanceCamera
    {
        get
        {
            if (Instance == null)
            {
                Instance = (TurretCamera)FindObjectOfType(typeof(TurretCamera));
            }
            return Instance.camera;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public static void SetFov()
    {
        if (Instance != null)
        {
            Instance.camera.fieldOfView = GameViewCamera.Camera.fieldOfView;
        }
    }

    /// <summary>
    /// Hides the weapon, e.g. behind the sniper scope, or shows it again.
    /// </summary>
    public static void ViewWeapon(bool show)
    {
        if (Instance != null)
        {
            Instance.camera.enabled = show;
        }
    }
}
