/*
 * Drives cooldown overlays for aircraft support weapons. Each instance adds itself to a static set
 * in Awake and removes itself in OnDestroy. The static UpdateCoolDowns has to be called every
 * frame to advance all running timers. StartCD begins a countdown and blocks clicks; when the
 * timer runs out, the fill clears, clicks are allowed again and the GUI manager is told the weapon
 * is ready.
 */
using System.Collections.Generic;

[UnityEngine.AddComponentMenu("Gui/Controls/Cool down control")]
public class CooldownControl : UnityBehaviour
{
    public UIFilledSprite fs;
    public float timeout;

    public AircraftSupportWeaponType WeaponType;



    private float timer = 0.0f;

    public bool EnabledForClick
    {
        get;
        protected set;
    }

    public bool StartCd
    {
        get;
        private set;
    }

    private void Awake()
    {
        fs.fillAmount = 0.0f;

        ActiveCooldowns.Add(this);

        EnabledForClick = true;
    }

    void OnDestroy()
    {
        ActiveCooldowns.Remove(this);
    }

    public void StartCD()
    {
        // A call made while a cooldown is running is ignored and does not restart the timer.
        if (!StartCd)
        {
            StartCd = true;
            timer = timeout;
            EnabledForClick = false;
        }
    }

    public void ResetCD()
    {
        // Cancels a running cooldown without sending the completion notice.
        if (StartCd)
        {
            StartCd = false;
            fs.fillAmount = 0.0f;
            EnabledForClick = true;
        }
    }

    private void UpdateCooldown()
    {

        if (StartCd)
        {
            timer -= Time.deltaTime;
            // The fill falls from 1 toward 0; with a timeout of 5, after 2 seconds it is 3/5 =
            // 0.6.
            fs.fillAmount = timer / timeout;


            if (timer < 0)
            {
                StartCd = false;
                fs.fillAmount = 0.0f;
                EnabledForClick = true;

                GuiManager.ShowAircraftWeaponCooldownComplete(WeaponType);
            }
        }
    }

    /// <summary>
    /// This and DisableButton change only the fill and click state; while a cooldown is running,
    /// the next update overwrites the fill again.
    /// </summary>
    public void EnableButton()
    {
        fs.fillAmount = 0.0f;
        EnabledForClick = true;
    }

    public void DisableButton()
    {
        fs.fillAmount = 1.0f;
        EnabledForClick = false;
    }

    public static void UpdateCoolDowns()
    {
        foreach (var active in ActiveCooldowns)
        {
            if(active != null)
                active.UpdateCooldown();
        }
    }

    /// <summary>
    /// Holds every instance from its Awake until its OnDestroy.
    /// </summary>
    private static HashSet<CooldownControl> ActiveCooldowns = new HashSet<CooldownControl>();

}
