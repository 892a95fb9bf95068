using UnityEngine;

/// <summary>
/// HUD ammo of the current weapon: the icon of its ammo modifier and the magazine fill, which
/// shows the reload progress while reloading.
/// </summary>
public class AmmoSprite : UnityBehaviour
{
    static AmmoSprite Instance;

    public UISprite ModifierIcon;
    public UIFilledSprite AmmoFill;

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

    void Start()
    {
        SetCurrentModifierIcon();
    }

    void Update()
    {
        if (AmmoFill != null && TurretHelper.SelectedTurret != null && TurretHelper.SelectedTurret.CurrentWeapon != null)
        {
            Weapon weapon = TurretHelper.SelectedTurret.CurrentWeapon;
            AmmoFill.fillAmount = weapon.BulletsCount > 0 ? weapon.AmmoPercent : weapon.ReloadingTimeoutPercent;
        }
    }

    public static void SetCurrentModifierIcon()
    {
        if (Instance != null && Instance.ModifierIcon != null && Profile.Current != null)
        {
            Instance.ModifierIcon.spriteName = Modifier.GetCurrentModifierSpriteName();
        }
    }
}
