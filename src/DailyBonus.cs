/*
 * Grants a daily login reward on a five-day cycle, timed by the server's clock rather than the
 * device's. The first instance requests the server time in ticks, and Update polls the request
 * each frame. PlayerPrefs keeps the last grant's ticks followed by one digit for the streak day.
 * Update picks the next day from the hours passed, and SetShowBonus saves it, pays out and opens
 * the bonus screen. The component removes itself once the request finishes, whatever the outcome.
 */
using System;
using Assets.Scripts.Utils;
using UnityEngine;


public class DailyBonus : UnityBehaviour
{
    /// <summary>
    /// Static, so only the first instance in a process sends the request; later ones destroy
    /// themselves.
    /// </summary>
    private static bool run;
    public static int Days;
    public static ModifierEffect Effect;
    private WWW www;

    private static readonly string PrefName = "dbn";
    public static int[] BonusSL = new[] { 500, 600, 800, 1100 };
    public static int maxDays = 5;

    public void Awake()
    {
    	if (!run)
    	{
    		run = true;
    		www = new WWW(ServerConnection.ServerSettings.GetUrl("http://server.example/TournamentService.svc/Tournament/GetServerUtcDateTimeTicks"));
    	}
    	else
    	{
    		Destroy(this);
    	}
    }

    public void Update()
    {
        if (www.isDone)
        {
            if (www.error != null)
			{
				Debug.LogWarning("No connection:" + www.error);
			}
            else
            {
                string text = www.text;
                try
                {
                    long time = long.Parse(text);
                    if (PlayerPrefs.HasKey(PrefName))
                    {
                        string str = PlayerPrefs.GetString(PrefName);
                        // The day is one digit while maxDays stays below 10, so the last character
                        // is the day and the rest of the string is the ticks.
                        char c = str[str.Length - 1];
                        int days = int.Parse(string.Empty + c);
                        str = str.Remove(str.Length - 1);

                        DateTime theDeal = new DateTime(long.Parse(str));
                        DateTime currentTime = new DateTime(time);
                        TimeSpan timePassed = currentTime - theDeal;
                        // Counts whole hours only: 1 day 3 hours gives 27, inside 20–44, so the
                        // streak advances and day 5 wraps to 1. Under 20 hours nothing is granted
                        // or saved, and over 44 or negative restarts at day 1.
                        int hoursPassed = timePassed.Days * 24 + timePassed.Hours;
                        if (hoursPassed >= 20 && hoursPassed <= 44)
                        {
                            days++;
                            if (days > 5)
                                days = 1;

                            SetShowBonus(time, days);
                        }
                        else if (hoursPassed > 44 || hoursPassed < 0)
                        {
                            SetShowBonus(time, 1);
                        }
                    }
                    else
                    {
                        SetShowBonus(time, 1);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning(e);
                }
            }
            Destroy(this);
        }
    }

    public static void SetShowBonus(long time, int days)
    {
    	days = Mathf.Clamp(days, 0, maxDays);
    	if (days <= 0)
    	{
    		Debug.LogWarning("Warning: Can't show bonus with zero days");
    		return;
    	}
    	
        Profile current = Profile.Current;
        if (current != null)
        {
            Days = days;
            // Saving happens only when a profile exists, so without one the old value stays for
            // the next check.
            PlayerPrefs.SetString(PrefName, time + days.ToString());
            if (days < maxDays)
            {
                // Days 1 to 4 index BonusSL, e.g. day 3 gives 800, so it needs at least maxDays -
                // 1 entries.
                current.AddMoney(BonusSL[days-1]);
                current.AddSupport(AircraftSupportWeaponType.Mine, 1, false);
            }
            else
            {
                int num = Enum.GetValues(typeof(ModifierEffect)).Length;
                // Next excludes its upper bound, so with 6 effect values this picks 1 to 4 and
                // casts the number straight to ModifierEffect.
                int num2 = new System.Random().Next(1, num - 1);
                Effect = (ModifierEffect)num2;
                current.AddModifier(ModifiersHelper.GetTypeOfModifierEffect(Effect), Effect, ModifiersHelper.GetModifierNumInPack(Effect), false);
                current.AddSupport(AircraftSupportWeaponType.TurretSupport, 1, false);
            }
            GuiManager.ShowGUIScreen(GUIScreen.DailyBonusScreen, true);
        }
    }
}
