/*
 * Samples frame rate for three minutes and reports it once per game version. Update keeps a static
 * blended count, snapshots are taken at 10 and 60 seconds, and the 180-second call logs all three
 * and marks the profile as sent.
 */
using System;

using UnityEngine;

public class PerformanceTester : UnityBehaviour
{
    private static long fps = -1;
    
    private void Awake()
    {
    	Invoke("Get10SecondsFps", 10);
        Invoke("Get60SecondsFps", 60);
        Invoke("Get3MinFPS", 180);
    }
    
    public static void InitiateTest()
    {
        if (Profile.Current != null && Profile.Current.SentFPSStatistics != Version.VersionCode)
            new GameObject("Performance tester", typeof(PerformanceTester));
    }

    private int frames;
    private long lastUpdateTime;
    private long frameBeginTime = -1;

    private void Update()
    {
        frames++;
        lastUpdateTime = DateTime.Now.Ticks;

        if (frameBeginTime < 0)
        {
            frameBeginTime = lastUpdateTime;
        }

        // Ten million ticks is one second. Each window halves the sum of the previous value and
        // the new count: starting from -1, 59 frames gives 29, then 60 frames gives 44.
        if (lastUpdateTime - frameBeginTime > 10 * 1000 * 1000)
        {
            fps += frames;
            fps /= 2;

            frames = 0;
            frameBeginTime = -1;
        }
    }
    
	private long[] fpsDuringGame = { -1, -1, -1 };

	private void Get10SecondsFps() { fpsDuringGame[0] = fps; }
	private void Get60SecondsFps() { fpsDuringGame[1] = fps; }

    private void Get3MinFPS()
    {
		if (enabled)
		{
			Analytics.LogEvent("Performance ", "FPS-Test-On:" + DeviceInfo.Model + " game v." + Version.VersionCode, DeviceInfo.Info + "; " + "FPS:" + fpsDuringGame[0] + " - " + fpsDuringGame[1], fps);
			// Both snapshots must be positive, so a test ended through OnDestroy before 60 seconds
			// is still logged but will run again next time.
			if (Profile.Current != null && fpsDuringGame[0] > 0 && fpsDuringGame[1] > 0)
			{
				Profile.Current.SentFPSStatistics = Version.VersionCode;
				Profile.Current.Save(true);
			}
		}
		enabled = false;
    }

	private void OnDestroy()
	{
		Get3MinFPS();
		CancelInvoke("Get10SecondsFps");
        CancelInvoke("Get60SecondsFps");
        CancelInvoke("Get3MinFPS");
	}
}
