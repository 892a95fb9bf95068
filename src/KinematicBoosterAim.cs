/*
 * Keeps the one live booster charge meter in a static slot, hidden from Awake on, so the static
 * Show and Hide can toggle it. Update copies the booster's charge into the fill.
 */
using UnityEngine;

/// <summary>
/// HUD charge meter of the kinematic booster around the aim.
/// </summary>
public class KinematicBoosterAim : UnityBehaviour
{
    static KinematicBoosterAim Instance;

    public UIFilledSprite ChargeFill;

    void Awake()
    {
        Instance = this;
        Active(Transform, false);
    }

    void OnDestroy()
    {
        // Only the instance that still owns the slot clears it.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void Update()
    {
        if (ChargeFill != null)
        {
            ChargeFill.fillAmount = KinematicBooster.ChargeTime01;
        }
    }

    public static void Show()
    {
        if (Instance != null && !Instance.IsActive)
        {
            Active(Instance.Transform, true);
        }
    }

    public static void Hide()
    {
        if (Instance != null && Instance.IsActive)
        {
            Active(Instance.Transform, false);
        }
    }
}
