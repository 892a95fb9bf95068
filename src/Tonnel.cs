using UnityEngine;

/// <summary>
/// The tunnel that the camera flies through when the player changes turret. GameViewCamera times
/// the flight; the tunnel holds the camera meanwhile and hands it to the new turret at the end.
/// </summary>
public class Tonnel : UnityBehaviour
{
    static Tonnel Instance;
    static Transform switchTarget;

    /// <summary>
    /// Where the camera rides inside the tunnel.
    /// </summary>
    public Transform CameraPoint;

    public static bool IsInTonnel { get; private set; }

    void Awake()
    {
        Instance = this;
        Active(Transform, false);
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
            IsInTonnel = false;
        }
    }

    public static void SwitchTurrets(Transform target)
    {
        switchTarget = target;
        IsInTonnel = true;
        if (Instance != null)
        {
            Active(Instance.Transform, true);
            GameViewCamera.AttachToObject(Instance.CameraPoint != null ? Instance.CameraPoint : Instance.Transform);
            if (Instance.animation != null)
            {
                Instance.animation.Play();
            }
        }
    }

    /// <summary>
    /// Puts the camera on the new turret and tells the camera the flight is over.
    /// </summary>
    public static void EndSwitchTurrets(System.Action onEnd, bool fast)
    {
        // The camera leaves the tunnel before the tunnel and its children are switched off.
        GameViewCamera.AttachToObject(switchTarget);
        if (Instance != null)
        {
            if (fast && Instance.animation != null)
            {
                Instance.animation.Stop();
            }
            Active(Instance.Transform, false);
        }
        IsInTonnel = false;
        switchTarget = null;
        if (onEnd != null)
        {
            onEnd();
        }
    }
}
