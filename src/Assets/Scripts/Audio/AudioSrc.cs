/*
 * Builds the map from each AudioEvent to a LazyObject<AudioClip> that wraps a resource path, so
 * callers look sounds up by event instead of by path. Init reads the path fields below and is the
 * only code that assigns AudioClips. Init must run before any lookup, because the property is null
 * until then. Each call empties the previous dictionary, builds a new one from the path fields,
 * and then adds alias events that reuse existing entries. An alias holds the very same LazyObject
 * instance as its source event, so both keys share one wrapper object.
 */
using System.Collections.Generic;
using Assets.Scripts.Utils;
using UnityEngine;
 
namespace Assets.Scripts.Audio
{
    /// <summary>
    /// All members are static, so there is no per-instance state; the class only holds the path
    /// table and the map built from it.
    /// </summary>
    internal class AudioSrc
    {
        /// <summary>
        /// Resource paths are relative and have no file extension. Init passes each one unchanged
        /// to a LazyObject&lt;AudioClip&gt; constructor, so pointing an event at another asset
        /// means editing only its string here.
        /// </summary>
        private static string FireRocketLauncherSrc = "Sounds/Weapon/RocketLauncher";

        /// <summary>
        /// Both reload steps hold the same path, yet Init wraps each in its own LazyObject. The two
        /// events are therefore separate map entries that name one asset.
        /// </summary>
        private static string ReloadRocketLauncher_1Src = "Sounds/Weapon/RocketLauncher_reload";
        private static string ReloadRocketLauncher_2Src = "Sounds/Weapon/RocketLauncher_reload";

        private static string InstallRocketLauncherSrc = "Sounds/Weapon/RocketLauncher_install";

        /// <summary>
        /// Firing is split into start, per-shot and end clips, each a separate event key, for RPK,
        /// M2, Minigun and GAU8. Every other weapon here has a single Fire path.
        /// </summary>
        private static string FireRPKStartSrc = "Sounds/Weapon/RPKStart";
        private static string FireRPKShotSrc = "Sounds/Weapon/RPKShot";
        private static string FireRPKEndSrc = "Sounds/Weapon/RPKEnd";

        /// <summary>
        /// Reload sounds are numbered steps, each its own event. The count differs per weapon:
        /// three here, four for M2, five for Howitzer, six for PTGun and Gaussian, and two for the
        /// rest.
        /// </summary>
        private static string ReloadRPK_1Src = "Sounds/Weapon/RPK_reload_1";
        private static string ReloadRPK_2Src = "Sounds/Weapon/RPK_reload_2";
        private static string ReloadRPK_3Src = "Sounds/Weapon/RPK_reload_3";

        private static string InstallRPKSrc = "Sounds/Weapon/RPK_install";

        /// <summary>
        /// The M2 has no Install path of its own; InstallM2 is added at the end of Init as an alias
        /// of the InstallMinigun entry.
        /// </summary>
        private static string FireM2StartSrc = "Sounds/Weapon/M2_Browning_start";
        private static string FireM2ShotSrc = "Sounds/Weapon/M2_Browning";
        private static string FireM2EndSrc = "Sounds/Weapon/M2_Browning_end";

        private static string ReloadM2_1Src = "Sounds/Weapon/M2_Browning_reload_1";
        private static string ReloadM2_2Src = "Sounds/Weapon/M2_Browning_reload_2";
        private static string ReloadM2_3Src = "Sounds/Weapon/M2_Browning_reload_3";
        private static string ReloadM2_4Src = "Sounds/Weapon/M2_Browning_reload_4";

        private static string FireMinigunStartSrc = "Sounds/Weapon/Minigun_start";
        private static string FireMinigunShotSrc = "Sounds/Weapon/Minigun";
        private static string FireMinigunEndSrc = "Sounds/Weapon/Minigun_End";

        /// <summary>
        /// Only the Minigun and GAU8 have a Rotate path; the Vortex has a separate end-of-rotation
        /// clip further down.
        /// </summary>
        private static string RotateMinigunSrc = "Sounds/Weapon/Minigun_rotate";

        private static string ReloadMinigun_1Src = "Sounds/Weapon/Minigun_reload_1";
        private static string ReloadMinigun_2Src = "Sounds/Weapon/Minigun_reload_2";

        private static string InstallMinigunSrc = "Sounds/Weapon/minigun_install";

        private static string FireLaserMinigunSrc = "Sounds/Weapon/lasergun";

        private static string InstallLaserMinigunSrc = "Sounds/Weapon/lasergun_install";

        private static string ReloadLaserMinigun_1Src = "Sounds/Weapon/lasergun_reload_1";
        private static string ReloadLaserMinigun_2Src = "Sounds/Weapon/lasergun_reload_2";

        /// <summary>
        /// GAU8 follows the same start/shot/end split as the Minigun, plus a rotate clip, two
        /// reload steps and its own install path.
        /// </summary>
        private static string FireGAU8StartSrc = "Sounds/Weapon/GAU8_start";
        private static string FireGAU8ShotSrc = "Sounds/Weapon/GAU8";
        private static string FireGAU8EndSrc = "Sounds/Weapon/GAU8_end";

        private static string RotateGAU8Src = "Sounds/Weapon/Gau8_rotate";

        private static string ReloadGAU8_1Src = "Sounds/Weapon/GAU8_reload_1";
        private static string ReloadGAU8_2Src = "Sounds/Weapon/GAU8_reload_2";

        private static string InstallGAU8Src = "Sounds/Weapon/GAU8_install";

        /// <summary>
        /// PTGun has one fire path and six reload events.
        /// </summary>
        private static string FirePTGunSrc = "Sounds/Weapon/PTGun";

        /// <summary>
        /// Steps 3 through 6 reuse the step 2 path, so six reload events resolve to two assets.
        /// Each still gets its own LazyObject in Init.
        /// </summary>
        private static string ReloadPTGun_1Src = "Sounds/Weapon/PTGun_reload_1";
        private static string ReloadPTGun_2Src = "Sounds/Weapon/PTGun_reload_2";
        private static string ReloadPTGun_3Src = "Sounds/Weapon/PTGun_reload_2";
        private static string ReloadPTGun_4Src = "Sounds/Weapon/PTGun_reload_2";
        private static string ReloadPTGun_5Src = "Sounds/Weapon/PTGun_reload_2";
        private static string ReloadPTGun_6Src = "Sounds/Weapon/PTGun_reload_2";

        private static string InstallPTGunSrc = "Sounds/Weapon/PTGun_install";

        /// <summary>
        /// Howitzer install paths are reused by three aliases at the end of Init: Gauss, Vortex and
        /// plasma gun.
        /// </summary>
        private static string FireHowitzerSrc = "Sounds/Weapon/Howitzer";

        private static string ReloadHowitzer_1Src = "Sounds/Weapon/Howitzer_reload1";
        private static string ReloadHowitzer_2Src = "Sounds/Weapon/Howitzer_reload2";
        private static string ReloadHowitzer_3Src = "Sounds/Weapon/Howitzer_reload3";
        private static string ReloadHowitzer_4Src = "Sounds/Weapon/Howitzer_reload4";
        private static string ReloadHowitzer_5Src = "Sounds/Weapon/Howitzer_reload5";

        /// <summary>
        /// InstallHowitzerSrc and InstallHowitzer_1Src hold the same path but become two different
        /// LazyObject instances. InstallGauss later aliases the first and InstallVRTX the second,
        /// so those two alias events name one asset without sharing an instance.
        /// </summary>
        private static string InstallHowitzerSrc = "Sounds/Weapon/Howitzer_install1";
        private static string InstallHowitzer_1Src = "Sounds/Weapon/Howitzer_install1";
        private static string InstallHowitzer_2Src = "Sounds/Weapon/Howitzer_install2";

        /// <summary>
        /// Gaussian has a fire path and six reload steps; its install event is the InstallGauss
        /// alias of the InstallHowitzer entry.
        /// </summary>
        private static string FireGaussianSrc = "Sounds/Weapon/gauss";

        private static string ReloadGaussian_1Src = "Sounds/Weapon/gauss_reload1";
        private static string ReloadGaussian_2Src = "Sounds/Weapon/gauss_reload2";
        private static string ReloadGaussian_3Src = "Sounds/Weapon/gauss_reload3";
        private static string ReloadGaussian_4Src = "Sounds/Weapon/gauss_reload4";
        private static string ReloadGaussian_5Src = "Sounds/Weapon/gauss_reload5";
        private static string ReloadGaussian_6Src = "Sounds/Weapon/gauss_reload6";

        /// <summary>
        /// IWS2000 has only a shot path here; its install event comes from the InstallRPK entry
        /// through an alias at the end of Init.
        /// </summary>
        private static string IWS2000shotSrc = "Sounds/Weapon/IWS2000_Shot";

        /// <summary>
        /// The plasma gun's install event is an alias of the InstallHowitzer_2 entry.
        /// </summary>
        private static string FirePlasmaGunSrc = "Sounds/Weapon/plasmagun";

        /// <summary>
        /// The Vortex install event aliases the InstallHowitzer_1 entry; FireVRTX and
        /// VortexEndRotate are its only own paths.
        /// </summary>
        private static string FireVRTXScr = "Sounds/Weapon/vrtx";
        private static string VortexEndRotateSrc = "Sounds/Weapon/vrtx_endRotate";

        /// <summary>
        /// MortarReload is mapped to the trenchmortar_start asset. InstallMortar shares the
        /// InstallMinigun wrapper, as InstallM2 does.
        /// </summary>
        private static string FireMortarSrc = "Sounds/Weapon/trenchmortar";
        private static string MortarReloadSrc = "Sounds/Weapon/trenchmortar_start";

        /// <summary>
        /// Horizontal and vertical turret rotation use separate clips and separate events.
        /// </summary>
        private static string TurretRotationSrc = "Sounds/Turret/TurretRotation";
        private static string TurretRotationVerticalSrc = "Sounds/Turret/TurretRotationVertical";

        /// <summary>
        /// Clips for the TimeSlow and TimeAccel events, registered like the weapon sounds.
        /// </summary>
        private static string TimeSlowSrc = "Sounds/time_slowdown";
        private static string TimeAccelSrc = "Sounds/time_acceleration";

        /// <summary>
        /// Ground unit sounds, one path per unit event.
        /// </summary>
        private static string EngineerSrc = "Sounds/groundUnits/Engineer";
        private static string HummerSrc = "Sounds/groundUnits/hummer";
        private static string LPTVSrc = "Sounds/groundUnits/LPTV";
        private static string TankSrc = "Sounds/groundUnits/Tank";

        /// <summary>
        /// This field has no Src suffix; Init reads it directly for AudioEvent.RotorApache.
        /// </summary>
        private static string RotorApache = "Sounds/apache";

        /// <summary>
        /// Music clips for the Achivement, Defeat and Victory events.
        /// </summary>
        private static string AchivementSrc = "Sounds/music/achivement";
        private static string DefeatSrc = "Sounds/music/defeat";
        private static string VictorySrc = "Sounds/music/VICTORY";

        /// <summary>
        /// Menu music and one background track per level variant: Background and Background_lvl2.
        /// </summary>
        private static string MenuSrc = "Sounds/music/menu";
        private static string BackgroundSrc = "Sounds/music/Background";
        private static string BackgroundSrcLvl2 = "Sounds/music/Background_lvl2";

        /// <summary>
        /// Unit weapon sounds under a separate folder from the turret weapons above.
        /// </summary>
        private static string BombfallSrc = "Sounds/UnitsWeapon/bombfall";
        private static string M2Src = "Sounds/UnitsWeapon/m2";
        private static string M16Src = "Sounds/UnitsWeapon/m16";
        private static string M126Src = "Sounds/UnitsWeapon/m126";
        private static string M134Src = "Sounds/UnitsWeapon/m134";
        private static string M256Src = "Sounds/UnitsWeapon/m256";
        private static string MissileSrc = "Sounds/UnitsWeapon/missile";
        private static string Missile_startSrc = "Sounds/UnitsWeapon/missile_start";
        /// <summary>
        /// These four reuse earlier unit-weapon paths: AK74 with m16, KPVT with m2, A46 with m256
        /// and A64 with m126. Each pair gets separate LazyObject instances, unlike the end-of-Init
        /// aliases, which share one.
        /// </summary>
        private static string Ak74Src = "Sounds/UnitsWeapon/m16";
        private static string KPVTSrc = "Sounds/UnitsWeapon/m2";
        private static string a46Src = "Sounds/UnitsWeapon/m256";
        private static string a64Src = "Sounds/UnitsWeapon/m126";

        private static string BiglaserSrc = "Sounds/biglaser";
        private static string CrashSrc = "Sounds/crash";
        private static string EMPSrc = "Sounds/EMP";
        private static string ExplodeBIGSrc = "Sounds/ExplodeBIG";
        /// <summary>
        /// The five bullet-hit events are numbered 0 to 4 and map to assets numbered 1 to 5. For
        /// example, HitBullet2 loads BulletHit3.
        /// </summary>
        private static string HitBullet0Src = "Sounds/BulletHit1";
        private static string HitBullet1Src = "Sounds/BulletHit2";
        private static string HitBullet2Src = "Sounds/BulletHit3";
        private static string HitBullet3Src = "Sounds/BulletHit4";
        private static string HitBullet4Src = "Sounds/BulletHit5";

        /// <summary>
        /// These three are still added in Init, so AudioClips has keys for HitGaussian, HitRocket
        /// and HitPlasma and indexing with those events finds an entry.
        /// </summary>
        private static string HitGaussianSrc = string.Empty;
        private static string HitRocketSrc = string.Empty;
        private static string HitPlasmaSrc = string.Empty;

        /// <summary>
        /// These paths feed the ExplosionObject and Train events.
        /// </summary>
        private static string ExplosionObjectSrc = "Sounds/ExplodeGround1";
        private static string TrainObjectSrc = "Sounds/train";

        /// <summary>
        /// Init can be called repeatedly. Each call clears the old map, builds a new one and
        /// creates new LazyObject wrappers, so wrappers from an earlier call are no longer
        /// reachable through AudioClips.
        /// </summary>
        public static void Init()
        {
            // Clearing before reassigning empties the old dictionary for any caller that kept a
            // reference to it. On the first call the property is still null and this step is
            // skipped.
            if (AudioClips != null)
                AudioClips.Clear();

            // The collection initializer calls Add for each pair, so a duplicate AudioEvent key
            // here throws ArgumentException when Init runs. Entries follow the same grouping as
            // the path fields.
            AudioClips = new Dictionary<AudioEvent, LazyObject<AudioClip>>
            {
                {AudioEvent.FireRocketLauncher, new LazyObject<AudioClip>(FireRocketLauncherSrc)},
                {AudioEvent.ReloadRocketLauncher_1, new LazyObject<AudioClip>(ReloadRocketLauncher_1Src)},
                {AudioEvent.ReloadRocketLauncher_2, new LazyObject<AudioClip>(ReloadRocketLauncher_2Src)},
                {AudioEvent.InstallRocketLauncher, new LazyObject<AudioClip>(InstallRocketLauncherSrc)},

                {AudioEvent.FireRPKStart, new LazyObject<AudioClip>(FireRPKStartSrc)},
                {AudioEvent.FireRPKShot, new LazyObject<AudioClip>(FireRPKShotSrc)},
                {AudioEvent.FireRPKEnd, new LazyObject<AudioClip>(FireRPKEndSrc)},

                {AudioEvent.ReloadRPK_1, new LazyObject<AudioClip>(ReloadRPK_1Src)},
                {AudioEvent.ReloadRPK_2, new LazyObject<AudioClip>(ReloadRPK_2Src)},
                {AudioEvent.ReloadRPK_3, new LazyObject<AudioClip>(ReloadRPK_3Src)},

                {AudioEvent.InstallRPK, new LazyObject<AudioClip>(InstallRPKSrc)},

                {AudioEvent.FireM2Start, new LazyObject<AudioClip>(FireM2StartSrc)},
                {AudioEvent.FireM2Shot, new LazyObject<AudioClip>(FireM2ShotSrc)},
                {AudioEvent.FireM2End, new LazyObject<AudioClip>(FireM2EndSrc)},

                {AudioEvent.ReloadM2_1, new LazyObject<AudioClip>(ReloadM2_1Src)},
                {AudioEvent.ReloadM2_2, new LazyObject<AudioClip>(ReloadM2_2Src)},
                {AudioEvent.ReloadM2_3, new LazyObject<AudioClip>(ReloadM2_3Src)},
                {AudioEvent.ReloadM2_4, new LazyObject<AudioClip>(ReloadM2_4Src)},

                {AudioEvent.FireMinigunStart, new LazyObject<AudioClip>(FireMinigunStartSrc)},
                {AudioEvent.FireMinigunShot, new LazyObject<AudioClip>(FireMinigunShotSrc)},
                {AudioEvent.FireMinigunEnd, new LazyObject<AudioClip>(FireMinigunEndSrc)},

                {AudioEvent.RotateMinigun, new LazyObject<AudioClip>(RotateMinigunSrc)},

                {AudioEvent.ReloadMinigun_1, new LazyObject<AudioClip>(ReloadMinigun_1Src)},
                {AudioEvent.ReloadMinigun_2, new LazyObject<AudioClip>(ReloadMinigun_2Src)},

                {AudioEvent.InstallMinigun, new LazyObject<AudioClip>(InstallMinigunSrc)},

                {AudioEvent.FireLaserMinigun, new LazyObject<AudioClip>(FireLaserMinigunSrc)},

                {AudioEvent.InstallLaserMinigun, new LazyObject<AudioClip>(InstallLaserMinigunSrc)},

                {AudioEvent.ReloadLaserMinigun_1, new LazyObject<AudioClip>(ReloadLaserMinigun_1Src)},
                {AudioEvent.ReloadLaserMinigun_2, new LazyObject<AudioClip>(ReloadLaserMinigun_2Src)},

                {AudioEvent.FireGAU8Start, new LazyObject<AudioClip>(FireGAU8StartSrc)},
                {AudioEvent.FireGAU8Shot, new LazyObject<AudioClip>(FireGAU8ShotSrc)},
                {AudioEvent.FireGAU8End, new LazyObject<AudioClip>(FireGAU8EndSrc)},

                {AudioEvent.RotateGAU8, new LazyObject<AudioClip>(RotateGAU8Src)},

                {AudioEvent.ReloadGAU8_1, new LazyObject<AudioClip>(ReloadGAU8_1Src)},
                {AudioEvent.ReloadGAU8_2, new LazyObject<AudioClip>(ReloadGAU8_2Src)},

                {AudioEvent.InstallGAU8, new LazyObject<AudioClip>(InstallGAU8Src)},

                {AudioEvent.FirePTGun, new LazyObject<AudioClip>(FirePTGunSrc)},

                {AudioEvent.ReloadPTGun_1, new LazyObject<AudioClip>(ReloadPTGun_1Src)},
                {AudioEvent.ReloadPTGun_2, new LazyObject<AudioClip>(ReloadPTGun_2Src)},
                {AudioEvent.ReloadPTGun_3, new LazyObject<AudioClip>(ReloadPTGun_3Src)},
                {AudioEvent.ReloadPTGun_4, new LazyObject<AudioClip>(ReloadPTGun_4Src)},
                {AudioEvent.ReloadPTGun_5, new LazyObject<AudioClip>(ReloadPTGun_5Src)},
                {AudioEvent.ReloadPTGun_6, new LazyObject<AudioClip>(ReloadPTGun_6Src)},

                {AudioEvent.InstallPTGun, new LazyObject<AudioClip>(InstallPTGunSrc)},

                {AudioEvent.FireHowitzer, new LazyObject<AudioClip>(FireHowitzerSrc)},

                {AudioEvent.ReloadHowitzer_1, new LazyObject<AudioClip>(ReloadHowitzer_1Src)},
                {AudioEvent.ReloadHowitzer_2, new LazyObject<AudioClip>(ReloadHowitzer_2Src)},
                {AudioEvent.ReloadHowitzer_3, new LazyObject<AudioClip>(ReloadHowitzer_3Src)},
                {AudioEvent.ReloadHowitzer_4, new LazyObject<AudioClip>(ReloadHowitzer_4Src)},
                {AudioEvent.ReloadHowitzer_5, new LazyObject<AudioClip>(ReloadHowitzer_5Src)},

                {AudioEvent.InstallHowitzer, new LazyObject<AudioClip>(InstallHowitzerSrc)},
                {AudioEvent.InstallHowitzer_1, new LazyObject<AudioClip>(InstallHowitzer_1Src)},
                {AudioEvent.InstallHowitzer_2, new LazyObject<AudioClip>(InstallHowitzer_2Src)},

                {AudioEvent.FireGaussian, new LazyObject<AudioClip>(FireGaussianSrc)},

                {AudioEvent.ReloadGaussian_1, new LazyObject<AudioClip>(ReloadGaussian_1Src)},
                {AudioEvent.ReloadGaussian_2, new LazyObject<AudioClip>(ReloadGaussian_2Src)},
                {AudioEvent.ReloadGaussian_3, new LazyObject<AudioClip>(ReloadGaussian_3Src)},
                {AudioEvent.ReloadGaussian_4, new LazyObject<AudioClip>(ReloadGaussian_4Src)},
                {AudioEvent.ReloadGaussian_5, new LazyObject<AudioClip>(ReloadGaussian_5Src)},
                {AudioEvent.ReloadGaussian_6, new LazyObject<AudioClip>(ReloadGaussian_6Src)},

                {AudioEvent.IWS2000shot, new LazyObject<AudioClip>(IWS2000shotSrc)},

                {AudioEvent.FirePlasmaGun, new LazyObject<AudioClip>(FirePlasmaGunSrc)},

                {AudioEvent.FireVRTX, new LazyObject<AudioClip>(FireVRTXScr)},
                {AudioEvent.VortexEndRotate, new LazyObject<AudioClip>(VortexEndRotateSrc)},

                {AudioEvent.FireMortar, new LazyObject<AudioClip>(FireMortarSrc)},
                {AudioEvent.MortarReload, new LazyObject<AudioClip>(MortarReloadSrc)},

                {AudioEvent.TurretRotation, new LazyObject<AudioClip>(TurretRotationSrc)},
                {AudioEvent.TurretRotationVertical, new LazyObject<AudioClip>(TurretRotationVerticalSrc)},

                {AudioEvent.TimeSlow, new LazyObject<AudioClip>(TimeSlowSrc)},
                {AudioEvent.TimeAccel, new LazyObject<AudioClip>(TimeAccelSrc)},

                {AudioEvent.Engineer, new LazyObject<AudioClip>(EngineerSrc)},
                {AudioEvent.Hummer, new LazyObject<AudioClip>(HummerSrc)},
                {AudioEvent.LPTV, new LazyObject<AudioClip>(LPTVSrc)},
                {AudioEvent.Tank, new LazyObject<AudioClip>(TankSrc)},

                {AudioEvent.RotorApache, new LazyObject<AudioClip>(RotorApache)},

                {AudioEvent.Achivement, new LazyObject<AudioClip>(AchivementSrc)},
                {AudioEvent.Defeat, new LazyObject<AudioClip>(DefeatSrc)},
                {AudioEvent.Victory, new LazyObject<AudioClip>(VictorySrc)},

                {AudioEvent.Menu, new LazyObject<AudioClip>(MenuSrc)},
                {AudioEvent.Background, new LazyObject<AudioClip>(BackgroundSrc)},
                {AudioEvent.Background_lvl2, new LazyObject<AudioClip>(BackgroundSrcLvl2)},

                {AudioEvent.Bombfall, new LazyObject<AudioClip>(BombfallSrc)},
                {AudioEvent.M2, new LazyObject<AudioClip>(M2Src)},
                {AudioEvent.M16, new LazyObject<AudioClip>(M16Src)},
                {AudioEvent.M126, new LazyObject<AudioClip>(M126Src)},
                {AudioEvent.M134, new LazyObject<AudioClip>(M134Src)},
                {AudioEvent.M256, new LazyObject<AudioClip>(M256Src)},
                {AudioEvent.Missile, new LazyObject<AudioClip>(MissileSrc)},
                {AudioEvent.Missile_start, new LazyObject<AudioClip>(Missile_startSrc)},
                {AudioEvent.KPVT, new LazyObject<AudioClip>(KPVTSrc)},
                {AudioEvent.AK74, new LazyObject<AudioClip>(Ak74Src)},
                {AudioEvent.A46, new LazyObject<AudioClip>(a46Src)},
                {AudioEvent.A64, new LazyObject<AudioClip>(a64Src)},                

                {AudioEvent.Biglaser, new LazyObject<AudioClip>(BiglaserSrc)},
                {AudioEvent.Crash, new LazyObject<AudioClip>(CrashSrc)},
                {AudioEvent.EMP, new LazyObject<AudioClip>(EMPSrc)},
                {AudioEvent.ExplodeBIG, new LazyObject<AudioClip>(ExplodeBIGSrc)},
                {AudioEvent.HitBullet0, new LazyObject<AudioClip>(HitBullet0Src)},
                {AudioEvent.HitBullet1, new LazyObject<AudioClip>(HitBullet1Src)},
                {AudioEvent.HitBullet2, new LazyObject<AudioClip>(HitBullet2Src)},
                {AudioEvent.HitBullet3, new LazyObject<AudioClip>(HitBullet3Src)},
                {AudioEvent.HitBullet4, new LazyObject<AudioClip>(HitBullet4Src)},
                {AudioEvent.HitGaussian, new LazyObject<AudioClip>(HitGaussianSrc)},
                {AudioEvent.HitPlasma, new LazyObject<AudioClip>(HitPlasmaSrc)},
                {AudioEvent.HitRocket, new LazyObject<AudioClip>(HitRocketSrc)},

                {AudioEvent.ExplosionObject, new LazyObject<AudioClip>(ExplosionObjectSrc)},
                {AudioEvent.Train, new LazyObject<AudioClip>(TrainObjectSrc)},
            };

            // Aliases must come after the initializer. Each indexer read throws
            // KeyNotFoundException if its source event is missing, and Add throws if the alias key
            // was already listed above. The alias stores the same LazyObject reference, so
            // InstallGauss and InstallHowitzer share one wrapper object.
            AudioClips.Add(AudioEvent.InstallGauss, AudioClips[AudioEvent.InstallHowitzer]);
            AudioClips.Add(AudioEvent.InstallIWS2000, AudioClips[AudioEvent.InstallRPK]);
            // InstallM2 and InstallMortar both point at the InstallMinigun wrapper, so three
            // events share one instance.
            AudioClips.Add(AudioEvent.InstallM2, AudioClips[AudioEvent.InstallMinigun]);
            AudioClips.Add(AudioEvent.InstallMortar, AudioClips[AudioEvent.InstallMinigun]);
            AudioClips.Add(AudioEvent.InstallPlasmaGun, AudioClips[AudioEvent.InstallHowitzer_2]);
            AudioClips.Add(AudioEvent.InstallVRTX, AudioClips[AudioEvent.InstallHowitzer_1]);

        }

        /// <summary>
        /// The getter returns null before the first Init call, so a lookup at that point throws
        /// NullReferenceException.
        /// </summary>
        public static Dictionary<AudioEvent, LazyObject<AudioClip>> AudioClips { get; private set; }
    }
}
