/*
 * Runs a level's mission flow: it loads mission data from an XML resource and walks the current
 * stage's waves until the stage completes or fails. LoadStage either starts a stage in the loaded
 * scene or switches scenes and parks the stage in DelayLoadStageInfo until Init or the
 * GameContent-initialized handler picks it up. InitStage prepares profile weapons, modifiers,
 * supports, triggers and turrets, then calls NextWave. NextWave builds a wave GameObject whose end
 * event calls NextWave again, until the wave index passes the last wave and StageComplete runs.
 * Enemy units are spawned through AddUnit, which reuses exploded units pooled per type before it
 * instantiates new models. Losing turret objectives either moves play to the next sector or fails
 * the stage. Almost all state is static and shared, and the spawn and wave calls need Instance,
 * which the first Init sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

using Assets.Scripts.Audio;
using Assets.Scripts.Utils;
using UnityEngine;
using Navigation;

/// <summary>
/// The scene component holds the references the static code needs: spawn point parents, the routes
/// asset, and parents for units and triggers. Its Awake or Update calls Init, which fills the
/// static spawn lists, sets Instance and starts the first stage.
/// </summary>
public class MissionManager : UnityBehaviour
{
    #region static

    /// <summary>
    ///  Событие вызывается когда начинается новый ран (игрок просиходит в этот момент)
    ///  На моем же рычаге это событие будет вызываться так же. При смене этапа.
    /// </summary>
    public static event Action OnNextWave;
    /// <summary>
    /// Raised at the very end of InitStage, after the first wave has been started and the
    /// helper-event timer and shown-set have been reset.
    /// </summary>
    public static event Action OnStageInited;
    /// <summary>
    /// Raised by StageComplete, including a forced completion, right after the game state becomes
    /// StageComplete. StageFailed switches to the same state but does not raise this event.
    /// </summary>
    public static event Action OnStageEnd;
    /// <summary>
    /// Raised by SectorEngaged after the sector's turret objective, if one exists, has been
    /// notified.
    /// </summary>
    public static event Action OnSectorEngaged;
    /// <summary>
    /// Resources path without a file extension, as Resources.Load expects. The AllMissions getter
    /// reads it lazily.
    /// </summary>
    private static readonly string MissionsXmlPath = "MissionsData/Missions";
    
    /// <summary>
    /// Each of the three spawn lists is replaced by Init. When a position parent is missing or has
    /// no children, a single Vector3.zero is added, so the lists are not empty once Init has run
    /// and the random pickers can index them.
    /// </summary>
    private static List<Vector3> HelicoptersRespawnPoints = new List<Vector3>();
    private static List<Vector3> ShipRespawnPoints = new List<Vector3>();
    private static List<Vector3> GroundUnitRespawnPoints = new List<Vector3>();

    /// <summary>
    /// Pool of exploded units keyed by unit type. UnitExploded appends to it, AddUnit takes entry 0
    /// instead of instantiating a new model, and UnitObject_OnObjectDestoyed removes units whose
    /// GameObject was destroyed.
    /// </summary>
    private static Dictionary<UnitName, List<UnitBase>> UnitRespawnQueue = new Dictionary<UnitName, List<UnitBase>>();
    /// <summary>
    /// Allies are registered through AllyUnitInit and removed by ally_OnDestroyed when their
    /// OnDestroyed event fires.
    /// </summary>
    private static HashSet<ObjectiveForEnemy> AllyUnits = new HashSet<ObjectiveForEnemy>();
    /// <summary>
    /// ReadXmlRoutes replaces this map as a whole. If parsing throws, the routes from the previous
    /// load stay in place.
    /// </summary>
    private static Dictionary<RouteType, List<Route>> Routes = new Dictionary<RouteType, List<Route>>();
    /// <summary>
    /// Snapshot taken from TurretHelper by InitTurretObjectives. StaticObjectiveOnDestroyed removes
    /// lost turrets, and an empty list means the stage fails.
    /// </summary>
    private static List<ObjectiveForEnemy> TurretsObjectives;

    /// <summary>
    /// Runs once per type load, so every group launch of an infinity wave is forwarded as
    /// OnNextWave. The subscription is on InfinityWave's own event, so clearing OnNextWave in Init
    /// does not remove it.
    /// </summary>
    static MissionManager()
    {
        InfinityWave.OnNextGroupLaunch += InfinityWave_OnNextGroupLaunch;
    }

    /// <summary>
    /// Assigned only by Init, and only while it is still null, so later Init calls keep the first
    /// instance.
    /// </summary>
    public static MissionManager Instance { get; private set; }
    private static List<LevelMissionInformation> allMissions = null;
    /// <summary>
    /// Maps the current level to a fixed position in the parsed missions list: Level0 to 0, Level1
    /// to 1, Level0_Network to 2 and Level0_Education to 3. The level elements in the XML must
    /// therefore appear in that order. Any other level gives null.
    /// </summary>
    public static LevelMissionInformation CurrentLevelInfo
    {
        get
        {
            switch (GameContent.Instance.CurrentLevel)
            {
                case Level.Level0: return AllMissions[0];
                case Level.Level1: return AllMissions[1];
                case Level.Level0_Network: return AllMissions[2];
                case Level.Level0_Education: return AllMissions[3];
            }
            return null;
        }
    }

    /// <summary>
    /// Chooses between campaign and survival stage lists by isCampaign, which LoadStage sets from
    /// the stage being loaded. Returns null until Instance exists and the current level has mission
    /// info.
    /// </summary>
    public static List<StageInformation> CurrentStagesInfo
    {
        get
        {
            if (Instance != null && CurrentLevelInfo != null)
            {
                if (isCampaign)
                {
                    return CurrentLevelInfo.CampaignStages;
                }
                else
                {
                    return CurrentLevelInfo.SurvivalStages;
                }
            }

            return null;
        }
    }

    public GameObject HelicoptersPositionPrefab;
    public GameObject ShipsPositionPrefab;
    public GameObject EnemyRespawnObject;
    public GameObject EnemyEndpointTarget;
    public TextAsset RoutesAsset;
    public bool DisplayRoute = false;
    /// <summary>
    /// Set only by InitStage. The wave properties below and the progression logic all read the
    /// stage through this property.
    /// </summary>
    public static StageInformation CurrentStageInfo { get; private set; }
    /// <summary>
    /// Indexes StageWaves by WaveIndex. This is only valid after NextWave has moved WaveIndex into
    /// range; at -1 the list indexer throws.
    /// </summary>
    public static List<WaveGroup> CurrentWaveInfo
    {
        get
        {
            return CurrentStageInfo.StageWaves[WaveIndex];
        }
    }
    /// <summary>
    /// GroupIndex is reset to 0 by NextWave for each normal wave.
    /// </summary>
    public static WaveGroup CurrentWaveGroup
    {
        get
        {
            return CurrentWaveInfo[GroupIndex];
        }
    }
    public static int CurrentWaveIndex
    {
        get
        {
            return WaveIndex;
        }
    }
    /// <summary>
    /// Set by InstantiateWave or InstantiateInfiniteWave. NextWave force-ends an unfinished wave
    /// before it replaces this one.
    /// </summary>
    public static WaveBase CurrentWave
    {
        get;
        private set;
    }

    /// <summary>
    /// Set by LoadStage from the stage's isCampaignStage. It selects the stage list and the profile
    /// calls made in InitStage.
    /// </summary>
    private static bool isCampaign = false;

    public static bool IsCampaign
    {
        get { return isCampaign; }
    }
    /// <summary>
    /// StageIndex is -1 before any stage has been initialised. WaveIndex returns to -1 after
    /// StageComplete, so the next increment in NextWave lands on 0.
    /// </summary>
    private static int StageIndex = -1;
    private static int WaveIndex = -1;
    private static int GroupIndex = 0;
    /// <summary>
    /// True when StageIndex equals the last index of the list for the current mode. For example,
    /// with 3 survival stages it is true only when StageIndex is 2.
    /// </summary>
    public static bool IsLastStage
    {
        get
        {
            if (CurrentLevelInfo != null)
            {
                if (IsCampaign)
                {
                    if (CurrentLevelInfo.CampaignStages.Count - 1 == StageIndex)
                    {
                        return true;
                    }
                }
                else
                {
                    if (CurrentLevelInfo.SurvivalStages.Count - 1 == StageIndex)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
    /// <summary>
    /// Throws if no stage has been initialised, because CurrentStageInfo is null until InitStage
    /// runs.
    /// </summary>
    public static int TotalWavesInCurrentStage
    {
        get
        {
            return CurrentStageInfo.StageWaves.Count;
        }
    }
    /// <summary>
    /// The index is clamped, so past the end it keeps returning the last stage. With 3 stages and
    /// StageIndex 2 it returns stage 2. At the initial -1 it returns stage 0.
    /// </summary>
    public static StageInformation NextStageInfo
    {
        get
        {
            if (CurrentStagesInfo != null)
            {
                int nextIndex = Mathf.Clamp(StageIndex + 1, 0, CurrentStagesInfo.Count - 1);
                return CurrentStagesInfo[nextIndex];
            }

            return null;
        }
    }

    public Transform groundObjectsParent;
    public Transform triggersParent;

    /// <summary>
    /// Returns the live set rather than a copy, so callers see additions and removals as they
    /// happen.
    /// </summary>
    public static HashSet<ObjectiveForEnemy> AliveAllies
    {
        get
        {
            return AllyUnits;
        }
    }
    /// <summary>
    /// Lazily parses the missions resource on first access. The list is assigned before parsing
    /// begins, so an exception leaves whatever levels were already added, and later calls do not
    /// retry. If the resource is missing, allMissions stays null and the next access tries the load
    /// again.
    /// </summary>
    public static List<LevelMissionInformation> AllMissions
    {
        get
        {
            if (allMissions == null)
            {
                TextAsset missionXml = (TextAsset)Resources.Load(MissionsXmlPath);
                if (missionXml != null)
                {
                    allMissions = new List<LevelMissionInformation>();
                    using (var s = new MemoryStream(missionXml.bytes))
                    {
                        try
                        {
                            using (StreamReader sr = new StreamReader(s))
                            {
                                var doc = new XmlDocument();
                                doc.LoadXml(sr.ReadToEnd());

                                var root = doc.DocumentElement;
                                var levelNodes = root.ChildNodes;
                                // Only direct children of the root whose name equals
                                // LevelMissionInformation.TagLevel become entries. Their order
                                // determines the indexes used by CurrentLevelInfo.
                                foreach (XmlElement node in levelNodes)
                                {
                                    if (node.GetName() == LevelMissionInformation.TagLevel)
                                    {
                                        allMissions.Add(LevelMissionInformation.Deserialize(node));
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Debug.LogError("Error loading " + missionXml.name + ":\n" + ex);
                        }
                        finally
                        {
                            if (Version.IsDebug)
                            {
                                Debug.Log("Mission info: " + missionXml.name + " successfully loaded!");
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("Fatal Error: Can't load missions.xml asset");
                }
            }
            return allMissions;
        }
    }
    #endregion

    #region static methods

    /// <summary>
    /// Спавн вертолетов на случайной позиции
    /// </summary>
    public static UnitBase AddHelicopter(UnitName name)
    {
        // Init always leaves at least one point in the list, so an empty list here means Init has
        // not run in this scene.
        if (HelicoptersRespawnPoints.Count > 0)
        {
            return AddHelicopter(name, GetHelicopterRespawnPoint());
        }
        else
        {
            Debug.LogError("Has no respawn points, even default, are you have misssion manager object in scene, is it active?");
            return null;
        }
    }
    /// <summary>
    /// Спавн вертолетов на определенной позиции
    /// </summary>
    public static UnitBase AddHelicopter(UnitName name, Vector3 position)
    {
        // Helicopters share the generic AddUnit path and are always given Rank1.
        return AddUnit(name, position, StageRank.Rank1);
    }


    /// <summary>
    /// Заспавнить корабль с определенным рангом на случайной позиции
    /// </summary>
    public static UnitBase AddShip(UnitName name, StageRank rank)
    {
        if (ShipRespawnPoints.Count > 0)
        {
            return AddShip(name, GetShipRespawnPoint(), rank);
        }
        else
        {
            Debug.LogError("Has no respawn points, even default, are you have misssion manager object in scene, is it active?");
            return null;
        }
    }
    /// <summary>
    /// Заспавнить корабль с определенным рангом на определенной позиции
    /// </summary>
    public static UnitBase AddShip(UnitName name, Vector3 position, StageRank rank)
    {
        // Ships use the same pooled spawn path as ground units; only the spawn point list differs.
        return AddUnit(name, position, rank);
    }



    /// <summary>
    /// Заспавнить наземный юнит на случайной позиции
    /// </summary>
    public static UnitBase AddUnit()
    {
        // Random.Range with ints excludes the upper bound, so this picks an index in 0..count-1
        // and casts it. That matches a UnitName member only when the enum values run contiguously
        // from 0.
        return AddGroundUnit((UnitName)UnityEngine.Random.Range(0, Enum.GetValues(typeof(UnitName)).Length), StageRank.Rank1);
    }
    public static UnitBase AddUnit(UnitName name)
    {
        return AddGroundUnit(name, StageRank.Rank1);
    }

    /// <summary>
    /// Заспавнить наземный юнит с определенным рангом на случайной позиции
    /// </summary>
    public static UnitBase AddGroundUnit(UnitName name, StageRank unitRank)
    {
        // Ground units pick a random point from the enemy respawn object and its children, then go
        // through the shared AddUnit path.
        if (GroundUnitRespawnPoints.Count > 0)
        {
            return AddUnit(name, GetGroundUnitRespawnPoint(), unitRank);
        }
        else
        {
            Debug.LogError("Ground Units has no respawn points, even default, are you have mission manager object in scene, is it active?");
            return null;
        }
    }
    /// <summary>
    /// Заспавнить юнит с определенным рангом в определенной позиции
    /// </summary>
    public static UnitBase AddUnit(UnitName name, Vector3 position, StageRank unitRank)
    {
        // Reuses the oldest pooled unit of the same type when one is waiting. Otherwise it
        // instantiates the type's model, hooks its destroy event and registers it with the current
        // wave. Returns null when there is no Instance, no model, or no UnitBase on the model.
        if (MissionManager.Instance != null)
        {
            if (UnitRespawnQueue == null)
            {
                UnitRespawnQueue = new Dictionary<UnitName, List<UnitBase>>();
            }
            bool queueContainsSameName = UnitRespawnQueue.ContainsKey(name);

            // A new object is created when the type has never been pooled or its pool is empty.
            // The second test only applies when the key exists.
            if ((!queueContainsSameName)
                || (queueContainsSameName && UnitRespawnQueue[name].Count == 0))
            {
                GameObject model = GroundUnitModelHelper.GetGroundUnitModel(name);
                if (model != null)
                {
                    GameObject groundUnitInstance = (GameObject)Instantiate(model, position, Quaternion.identity);
                    UnitBase destoyableObject = groundUnitInstance.GetComponent<UnitBase>();

                    if (destoyableObject == null)
                    {
                        Debug.LogError("Error: Object \"" + name + "\" doesn't have ground unit script attached");
                        return null;
                    }

                    // This lets a later destroyed GameObject be dropped from the respawn pool, so
                    // it is never handed out again.
                    destoyableObject.OnGameObjectDestoyed += UnitObject_OnObjectDestoyed;

                    AddUnitToCurrentWave(destoyableObject);
                    destoyableObject.Init(unitRank);
                    
                    groundUnitInstance.transform.parent = MissionManager.Instance.groundObjectsParent;
                    // The integer Random.Range gives -10..9 on x and z, which scatters units that
                    // share a spawn point over roughly a 20 by 20 square while keeping the spawn
                    // height.
                    groundUnitInstance.transform.position = position + new Vector3(UnityEngine.Random.Range(-10, 10), 0, UnityEngine.Random.Range(-10, 10));
                    return destoyableObject;
                }
                else
                {
                    Debug.LogError("Error: don't have model for \"" + name + "\"");
                    return null;
                }
            }
            else
            {
                // The pool works first in, first out: the unit that exploded earliest is reused
                // first and moved to the new scattered position.
                UnitBase obj = UnitRespawnQueue[name][0];
                UnitRespawnQueue[name].RemoveAt(0);
                obj.Transform.position = position + new Vector3(UnityEngine.Random.Range(-10, 10), 0, UnityEngine.Random.Range(-10, 10));
                
                // The pooled object may still have a pending entry in UnityBehaviour's activate
                // list from an earlier step. It is cancelled before the unit is re-initialised.
                if (UnityBehaviour.IsInActivateList(obj.Transform))
                {
                    UnityBehaviour.CancelActivate(obj.Transform);
                }

                obj.Init(unitRank);
                AddUnitToCurrentWave(obj);
                return obj;
            }
        }
        else
        {
            Debug.LogError("Mission Manager Was not initialized, maybe forget add mission manager object to scene?");
        }

        return null;
    }

    /// <summary>
    /// Adding the same ally twice does nothing. Removing the handler before adding it keeps a
    /// single OnDestroyed subscription even if one was left from earlier.
    /// </summary>
    public static void AllyUnitInit(ObjectiveForEnemy ally)
    {
        if (!AllyUnits.Contains(ally))
        {
            AllyUnits.Add(ally);
            ally.OnDestroyed -= ally_OnDestroyed;
            ally.OnDestroyed += ally_OnDestroyed;
        }
    }

    public static void AllyUnitObjectOnDestroy(ObjectiveForEnemy ally)
    {
        AllyUnits.Remove(ally);
        ally.OnDestroyed -= ally_OnDestroyed;
        ally.OnDestroyed += ally_OnDestroyed;
    }

    /// <summary>
    /// Существовать на поле объекту более до первого выстрела не возможно
    /// </summary>
    public static void UnitExploded(UnitBase gu)
    {
        gu.CallOnDied();

        if (UnitRespawnQueue.ContainsKey(gu.UnitType))
        {
            UnitRespawnQueue[gu.UnitType].Add(gu);
        }
        else
        {
            UnitRespawnQueue.Add(gu.UnitType, new List<UnitBase>());
            UnitRespawnQueue[gu.UnitType].Add(gu);
        }
    }

    /// <summary>
    /// The random pickers rely on a non-empty list. Random.Range(0, 0) returns 0, and indexing an
    /// empty list would throw.
    /// </summary>
    public static Vector3 GetHelicopterRespawnPoint()
    {
        return HelicoptersRespawnPoints[UnityEngine.Random.Range(0, HelicoptersRespawnPoints.Count)];
    }
    public static Vector3 GetShipRespawnPoint()
    {
        return ShipRespawnPoints[UnityEngine.Random.Range(0, ShipRespawnPoints.Count)];
    }
    public static Vector3 GetGroundUnitRespawnPoint()
    {
        return GroundUnitRespawnPoints[UnityEngine.Random.Range(0, GroundUnitRespawnPoints.Count)];
    }

    /// <summary>
    /// Узнать точку прибытия для маршрута определенного типа
    /// </summary>
    public static Route GetRouteOfType(RouteType type, int subroute = -1)
    {
        if (!Routes.ContainsKey(type))
        {
            Debug.LogError("Error: Can't find route type \"" + type.ToString() + "\". Probably it hasn't been generated");
            return null;
        }

        if (subroute == -1)
        {
            return Routes[type][UnityEngine.Random.Range(0, Routes[type].Count)];
        }
        else
        {
            subroute = Mathf.Clamp(subroute, 0, Routes[type].Count - 1);
            return Routes[type][subroute];
        }
    }

    /// <summary>
    /// Переходит к инициализации следующего рана этапа (или на следующий этап)
    /// </summary>
    /// <param name="fast">быстрый переход из этапа в этап, без задержек, но оставляет старых юнитов на поле боя</param>
    public static void NextWave(bool fast = false)
    {
        // Ends any running wave, advances WaveIndex and then either completes the stage, builds
        // the next standard wave, or, on timekiller stages, spawns an infinity wave. OnNextWave is
        // raised in every case except stage completion.
        if (MissionManager.Instance != null)
        {
            if (CurrentWave != null && !CurrentWave.IsEnded)
            {
                CurrentWave.ForceEndWave();
            }

            ++WaveIndex;

            // Timekiller stages ignore the wave count entirely. Each call simply creates another
            // infinity wave.
            if (!CurrentStageInfo.isTimekillerStage)
            {
                // For a stage with 3 waves, WaveIndex goes through 0, 1 and 2. The call that
                // raises it to 3 completes the stage instead of building a wave.
                if (WaveIndex >= CurrentStageInfo.StageWaves.Count)
                {
                    StageComplete();
                    return;
                }
                else
                {
                    GroupIndex = 0;
                    // Turret objectives are re-read and their destroy handlers re-hooked on every
                    // wave. The fast flag is passed through to the sector selection.
                    InitTurretObjectives(fast);

                    MissionManager.InstantiateWave();
                    
                    // Shows the final-wave hint when the newly built wave is the last one. With 3
                    // waves that happens at WaveIndex 2. A single-wave stage never shows it.
                    // skipLastWaveMessage suppresses it once and is then cleared.
                    if (WaveIndex + 1 >= CurrentStageInfo.StageWaves.Count && CurrentStageInfo.StageWaves.Count != 1)
                    {
                        if (skipLastWaveMessage)
                        {
                            skipLastWaveMessage = false;
                        }
                        else
                        {
                            BBHelper.Show(HelperEvents.BigEyes_FinalWave, false, 5f, HelperType.Alba);
                        }
                    }
                    // Without GameContent, the loaded scene index is cast to Level. This assumes
                    // Level values equal the scene build indexes, the same assumption LoadStage
                    // makes.
                    Profile.Current.OnNextWave(GameContent.Instance == null ? (Level)Application.loadedLevel : GameContent.Instance.CurrentLevel
                        , StageIndex, WaveIndex, isCampaign);
                }
            }
            else
            {
                InstantiateInfiniteWave();             
            }
            
            if (OnNextWave != null)
            {
                OnNextWave();
            }
        }
        else
        {
            Debug.LogError("Error: MissionManager.NextWave() called without MissionManager initialization. Probably MissionManager object doesn't exist in scene!");
        }        
    }

    /// <summary>
    /// Advances to the next stage of the current mode and wraps around after the last one: with 3
    /// stages, index 2 becomes 3 and is reset to 0. InitStage then overwrites WaveIndex with the
    /// stage's startWave - 1.
    /// </summary>
    public static void NextStage()
    {
        if (MissionManager.Instance != null)
        {
            WaveIndex = 0;
            ++StageIndex;

            if (StageIndex >= CurrentStagesInfo.Count)
            {
                StageIndex = 0;
            }
            InitStage(CurrentStagesInfo[StageIndex]);
        }
        else
        {
            Debug.LogError("Error: MissionManager.NextWave() called without MissionManager initialization. Probably MissionManager object doesn't exist in scene!");
        }
    }
    /// <summary>
    /// Возвращает цель защиты на определенном сектора
    /// </summary>
    public static ObjectiveForEnemy GetStaticObjective(int sector)
    {
        // On the network level the player side is chosen at random as 0 or 1. Otherwise it is 1.
        // Convert.ToInt32 turns IsFirstPlayer true into 1, so off the network level only
        // first-player turrets match.
        int n = 0;
        if (GameContent.Instance.CurrentLevel == Level.Level0_Network)
        {
            n = UnityEngine.Random.Range(0, 2);
        }
        else
        {
            n = 1;
        }

        // Returns the first turret objective in TurretsObjectives whose turret matches both the
        // sector and the chosen side, or null when none does.
        foreach (var item in TurretsObjectives)
        {
            var t = item.GetComponent<Turret>();
            if (t != null && t.Sector == sector && n == Convert.ToInt32(t.IsFirstPlayer))
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Uses the sector of the currently selected turret, or returns null when no turret is
    /// selected.
    /// </summary>
    public static ObjectiveForEnemy GetStaticObjective()
    {
        if (TurretHelper.SelectedTurret != null)
        {
            return GetStaticObjective(TurretHelper.SelectedTurret.Sector);
        }

        return null;
    }

    /// <summary>
    /// -1 means no sector warning is recorded. It is reset every 20 seconds by
    /// ClearWarningEngageSectorShowing and whenever a turret objective is lost.
    /// </summary>
    public static int showedEngageSectorWarning = -1;

    public static void SectorEngaged(int sector)
    {
        var turret = TurretHelper.GetTurretOfSector(sector);
        if (turret != null)
        {
            turret.ThisObjectiveObject.SectorEngaded();
        }

        if (OnSectorEngaged != null)
        {
            OnSectorEngaged();
        }
    }

    /// <summary>
    /// Инициализирует стационарные объекты
    /// </summary>
    public static void InitTurretObjectives(bool fastswitch=false)
    {
        // Removing the handler before adding it keeps exactly one StaticObjectiveOnDestroyed
        // subscription per objective, even though this runs on every wave. Afterwards the highest
        // engaged sector is selected.
        TurretsObjectives = TurretHelper.GetTurretsObjectives();

        if (TurretsObjectives != null)
        {
            foreach (var enemyOnject in TurretsObjectives)
            {
                if (enemyOnject != null)
                {
                    enemyOnject.OnDestroyed -= StaticObjectiveOnDestroyed;
                    enemyOnject.OnDestroyed += StaticObjectiveOnDestroyed;
                }
            }
            TurretHelper.SelectTurretSector(ExtensionMethods.ListEx.Max(GroundUnitBuilding.EngagedSectors), fastswitch);
        }
    }

    /// <summary>
    /// When the stage lives in another scene, the stage is stored, the scene is loaded, and
    /// initialisation is deferred to the GameContent-initialized handler. Otherwise the stage
    /// starts at once and the game waits for the user.
    /// </summary>
    public static void LoadStage(StageInformation si)
    {
        GameStateManager.ChangeGameState(GameState.StageLoading);
        isCampaign = si.isCampaignStage;

        // Compares scene build indexes, which assumes Level values equal them.
        if (Application.loadedLevel != (int)si.StageLevel)
        {
            GameStateManager.ChangeGameState(GameState.LevelStartingLoad);
            DelayLoadStageInfo = si;
            Application.LoadLevel(si.StageLevel.ToString());
            GuiManager.ShowLoadingScreen();
            // The handler unsubscribes itself when it runs, so each scene change triggers it once.
            GameContent.OnGameContentInitialized += GameContent_OnGameContentInitialized;
        }
        else
        {
            InitStage(si);
            GameStateManager.ChangeGameState(GameState.WaitingUserForStartLevel);
        }
    }
    #endregion

    #region non static
    /// <summary>
    /// Reset to 0 by InitStage and advanced by Update only during play states. Helper events
    /// compare their delays against it.
    /// </summary>
    public static float stageElapsedTime = 0;
    /// <summary>
    /// Consumed once by CurrentWave_OnWaveEnded: the next wave end raises OnNextWave without
    /// advancing the wave.
    /// </summary>
    public static bool skipNextWave = false;
    /// <summary>
    /// Names of helper events already shown in this stage. InitStage replaces it with an empty set.
    /// </summary>
    public static HashSet<HelperEvents> alreadyShown = new HashSet<HelperEvents>();
    void Awake()
    {
        InitCurrentLevel(); 
    }

    /// <summary>
    /// Does nothing while GameContent.Instance is null; Update keeps calling this every frame until
    /// Instance is set. On the network level, Init is deferred to the player-connected event when a
    /// second player is already connected. Otherwise a game is created for the delayed stage's
    /// survival index and Init runs immediately.
    /// </summary>
    void InitCurrentLevel()
    {
        if (GameContent.Instance != null)
        {
            switch (GameContent.Instance.CurrentLevel)
            {
                case Level.Level0:
                    Init();
                    break;
                case Level.Level0_Network:
                    if (NetworkManager.Instance != null && PhotonNetwork.connected)
                    {
                        if (NetworkManager.Instance.IsSecondPlayerConnected)
                        {
                            NetworkManager.Instance.OnPlayerGameConnectedEvent -= Init;
                            NetworkManager.Instance.OnPlayerGameConnectedEvent += Init;
                        }
                        else
                        {
                            // IndexOf returns -1 when DelayLoadStageInfo is null or is not in the
                            // network level's survival list.
                            NetworkManager.Instance.CreateGame(AllMissions[2].SurvivalStages.IndexOf(DelayLoadStageInfo));
                            Init();
                        }
                    }
                    else
                    {
                        Debug.LogError("NetworkManager is not initialized. Or not connected to photon server.");
                        NetworkManager.Instance.Init();
                    }
                    break;
                case Level.Level0_Education:
                    Init();
                    break;
                case Level.Level1:
                    Init();
                    break;
                default:
                    Init();
                    break;
            }
        }
    }

    /// <summary>
    /// Removes itself from the player-connected event first, so a deferred Init runs only once per
    /// subscription.
    /// </summary>
    private void Init()
    {
        if (NetworkManager.Instance != null && PhotonNetwork.connected)
        {
            NetworkManager.Instance.OnPlayerGameConnectedEvent -= Init;
        }
        // Helicopter, ship and ground lists are rebuilt on each Init.
        HelicoptersRespawnPoints = new List<Vector3>();
        ShipRespawnPoints = new List<Vector3>();
        GroundUnitRespawnPoints = new List<Vector3>();

        if (AllyUnits == null)
        {
            AllyUnits = new HashSet<ObjectiveForEnemy>();
        }

        if (HelicoptersPositionPrefab != null && HelicoptersPositionPrefab.transform.childCount > 0)
        {
            Transform heliPositions = HelicoptersPositionPrefab.transform;
            for (int i = 0; i < heliPositions.childCount; i++)
            {
                HelicoptersRespawnPoints.Add(heliPositions.GetChild(i).position);
            }
        }
        else
        {
            HelicoptersRespawnPoints.Add(Vector3.zero);
        }

        if (ShipsPositionPrefab != null && ShipsPositionPrefab.transform.childCount > 0)
        {
            Transform shipSpawnPoints = ShipsPositionPrefab.transform;
            for (int i = 0; i < shipSpawnPoints.childCount; i++)
            {
                ShipRespawnPoints.Add(shipSpawnPoints.GetChild(i).position);
            }
        }
        else
        {
            ShipRespawnPoints.Add(Vector3.zero);
        }

        // Unlike helicopters and ships, the ground list also includes the parent object's own
        // position as well as its children.
        if (EnemyRespawnObject != null)
        {
            Transform groundSpawnPoints = EnemyRespawnObject.transform;
            GroundUnitRespawnPoints.Add(groundSpawnPoints.position);
            for (int i = 0; i < groundSpawnPoints.childCount; i++)
            {
                GroundUnitRespawnPoints.Add(groundSpawnPoints.GetChild(i).position);
            }
        }
        else
        {
            GroundUnitRespawnPoints.Add(Vector3.zero);
        }

        // Turret objectives are fetched before Instance is assigned. InitTurretObjectives does not
        // read Instance.
        InitTurretObjectives(true);

        if (Instance == null)
        {
            Instance = this;
        }

        // Clears every OnNextWave subscriber, so listeners must subscribe after this runs or they
        // stop receiving waves.
        OnNextWave = null;
        ReadXmlRoutes();
        GameContent.RegisterManager(Instance);
        // With no stage waiting, a timekiller stage generated for the current level starts. A
        // waiting stage is started and then cleared. Neither happens when the level has no mission
        // info.
        if (CurrentLevelInfo != null && DelayLoadStageInfo == null)
        {
            InitStage(WaveAutoGenerator.GetTimeKillerStageInformation(GameContent.Instance.CurrentLevel));
        }
        else if (CurrentLevelInfo != null && DelayLoadStageInfo != null)
        {
            InitStage(DelayLoadStageInfo);
            DelayLoadStageInfo = null;
        }

        // Clears the recorded sector warning every 20 seconds, starting 15 seconds after Init.
        InvokeRepeating("ClearWarningEngageSectorShowing", 15, 20);
    }

    /// <summary>
    /// Parses the routes asset into the Routes map. Without an asset it logs an error and keeps the
    /// existing routes.
    /// </summary>
    void ReadXmlRoutes()
    {
        if (RoutesAsset == null)
        {
            Debug.LogError("FATAL ERROR NO ROUTES FOR LEVEL");
            return;
        }

        MemoryStream s = new MemoryStream(RoutesAsset.bytes);
        try
        {
            using (StreamReader sr = new StreamReader(s))
            {
                Routes = Route.Deserialize(sr.ReadToEnd());
            }
        }
        catch (Exception ex)
        {
            if (Version.IsDebug)
            {
                Debug.Log("Error loading " + RoutesAsset.name + ":\n" + ex);
            }
        }
        finally
        {
            if (Version.IsDebug)
            {
                Debug.Log("Routes: " + RoutesAsset.name + " successfully loaded!");
            }
        }
    }

    void Update()
    {
        if (Instance == null)
        {
            InitCurrentLevel();
        }

        // The helper timer runs during normal and network play. On the network level it also runs
        // while paused or in active pause.
        if (GameStateManager.CurrentState == GameState.InGame
            || GameStateManager.CurrentState == GameState.InNetworkGame
            || ((GameStateManager.CurrentState == GameState.OnPause || GameStateManager.CurrentState == GameState.ActivePause) && GameContent.Instance.CurrentLevel == Level.Level0_Network))
        {
            if (CurrentStageInfo != null && CurrentStageInfo.StageHelperEvents != null)
            {
                // Once every helper event of the stage has been shown, the count check skips the
                // loop. Each event name is shown at most once per stage.
                if (alreadyShown.Count < CurrentStageInfo.StageHelperEvents.Count)
                {
                    foreach (var helperEvent in CurrentStageInfo.StageHelperEvents)
                    {
                        // The comparison is strict and the timer is advanced after this check. An
                        // event with delay 0 therefore first qualifies on the second frame, and
                        // one with delay 10 on the first frame after 10 seconds have passed.
                        if (stageElapsedTime > helperEvent.delayFromStrart && !alreadyShown.Contains(helperEvent.EventName))
                        {
                            BBHelper.Show(helperEvent.EventName, helperEvent.activePause, 5, HelperType.Alba);
                            alreadyShown.Add(helperEvent.EventName);
                        }
                    }
                }
            }
            stageElapsedTime += Time.deltaTime;
            // Spawns the achievement alien once per stage, because InitStage resets the flag. It
            // requires all of the following: campaign, Level1, third stage (index 2), the stage's
            // last wave, sector 1 selected, and a profile without the Ufologist achievement.
            if (MissionManager.IsCampaign
                && GameContent.Instance.CurrentLevel == Level.Level1
                && StageIndex == 2
                && WaveIndex == CurrentStageInfo.StageWaves.Count - 1
                && TurretHelper.SelectedTurret != null
                && TurretHelper.SelectedTurret.Sector == 1
                && !ufoAchievementShowed
                && !Profile.Current.HasAchievement(AchievementName.Ufologist))
            {
                ufoAchievementShowed = true;
                MissionManager.AddUnit(UnitName.AlienEgineerAchivement);
            }
        }
    }

    void ClearWarningEngageSectorShowing()
    {
        Debug.Log("ClearWarningEngageSectorShowing");
        showedEngageSectorWarning = -1;
    }

    void OnDestroy()
    {
        // Stops the repeating warning reset started in Init, along with any other pending Invoke
        // calls on this component.
        CancelInvoke("ClearWarningEngageSectorShowing");
        CancelInvoke();
    }

    private static bool ufoAchievementShowed = false;

    /// <summary>
    /// WaveIndex is reset to -1 so the next stage's NextWave starts from 0. A forced completion
    /// stops right after OnStageEnd and skips the profile update, bonuses, UI, prompts and save.
    /// </summary>
    private static void StageComplete(bool force = false)
    {
        WaveIndex = -1;
        AchievementHelper.OnStageComplete();

        if (Tonnel.IsInTonnel)
        {
            GameViewCamera.StopMovingInTonnel();
        }

        GameStateManager.ChangeGameState(GameState.StageComplete);

        if (OnStageEnd != null)
        {
            OnStageEnd();
        }

        if (force)
        {
            return;
        }
        if (GameContent.Instance != null)
        {
            Profile.Current.OnSatgeComplete(GameContent.Instance.CurrentLevel, StageIndex, IsCampaign);
        }
        else
        {
            Debug.LogError("Error: Can't inform profile about stageComplete GameContent.Instance == null");
        }

        List<Bonus> stageCompleteBonuses = CurrentStageInfo.GetBonuses();

        List<Bonus> achiviedBonuses = AchievementHelper.ProcessBonuses(stageCompleteBonuses, CurrentStageInfo.StageLevel, StageIndex);

        bool hasNewRank = AchievementHelper.HasNewRank();

        StringBuilder stageComleteCharacteristic = new StringBuilder();
        // The summary string holds three label keys separated by newlines and ending with ';',
        // followed by the bonus money and bonus experience, each followed by a newline.
        stageComleteCharacteristic.AppendFormat("{0}\n{1}\n{2};", "Money_received", "Exp_gained", "Bonuses_gained");
        stageComleteCharacteristic.AppendFormat("{0}\n{1}\n", AchievementHelper.AdditionalBonusMoney, AchievementHelper.AdditionalBonusExp);
        AudioManager.PlayAudioClipMusic(AudioEvent.Victory, false, 1f, false, 0);
        GuiManager.ShowStageCompleteScreen(true, stageComleteCharacteristic.ToString(), achiviedBonuses, stageCompleteBonuses);
    
        if (hasNewRank)
        {
            // The rank name key is built from the numeric rank; for example, rank 3 gives the
            // localisation key "Rank_3".
            GuiManager.ShowAlert("Stage_get_new_rank_label", String.Format(Localization.Get("Stage_get_new_rank_text"), Localization.Get("Rank_" + (int)Profile.Current.Rank)), new string[] { "OK" }, null, null);
        }
        else
        {
            // PlayerPrefs.GetInt returns 0 for a missing key. The rating prompt is therefore shown
            // until something stores a non-zero "rateus", and only when there is no new-rank
            // alert.
            int isRated = PlayerPrefs.GetInt("rateus");
            if (isRated == 0)
            {
                GuiManager.ShowAlert(null, Localization.Get("Please_rating"), new string[] { "OK", "Cancel" }, new Action[] { GameContent.OpenMarket, null }, null);
            }
        }

        AchievementHelper.CheckAllLevelsBonuses();

        if (Profile.Current != null)
        {
            Profile.Current.Save(true);
        }
    }

    /// <summary>
    /// Uses the same StageComplete game state and screen as a win, but with the failure flag. It
    /// skips OnStageEnd and the profile's stage-complete update, and still saves the profile and
    /// posts the experience score.
    /// </summary>
    private static void StageFailed()
    {
        GameStateManager.ChangeGameState(GameState.StageComplete);
        AudioManager.StopAudioClip(AudioEvent.Achivement);
        AudioManager.PlayAudioClipMusic(AudioEvent.Defeat, false, 1f, false, 0);
        GuiManager.ShowStageCompleteScreen(false, null, null, null);
        if (Profile.Current != null)
        {
            Profile.Current.Save(true);
            FacebookManager.PostScores(Profile.Current.Experience);
        }
    }

    public static bool skipLastWaveMessage;
    /// <summary>
    /// The infinity wave is not connected to CurrentWave_OnWaveEnded, so it never calls NextWave
    /// itself. Its group launches reach listeners through the static constructor's forwarding.
    /// </summary>
    private static GameObject InstantiateInfiniteWave()
    {
        var gameObject = new GameObject("InfinityWave_", typeof(InfinityWave));
        gameObject.transform.parent = MissionManager.Instance.groundObjectsParent;
        gameObject.transform.localPosition = Vector3.zero;
        var waveScript = gameObject.GetComponent<InfinityWave>();
        if (waveScript != null)
        {
            CurrentWave = waveScript;
            CurrentWave.Init();
        }
        else
        {
            Debug.LogError("Error: Instantiated wave has no script attached");
        }
        return gameObject;
    }

    private static void InfinityWave_OnNextGroupLaunch()
    {
        if (OnNextWave != null)
        {
            OnNextWave();
        }
    }

    /// <summary>
    /// Creates a wave object named by index, for example "Wave_0", under the ground objects parent.
    /// It copies the current wave's groups into an array and hooks the wave end so the next wave
    /// follows automatically.
    /// </summary>
    private static GameObject InstantiateWave()
    {
        var gameObject = new GameObject("Wave_" + WaveIndex, typeof(StandartWave));
        gameObject.transform.parent = MissionManager.Instance.groundObjectsParent;
        gameObject.transform.localPosition = Vector3.zero;
        var waveScript = gameObject.GetComponent<StandartWave>();
        if (waveScript != null)
        {
            waveScript.Groups = new WaveGroup[CurrentWaveInfo.Count];
            for (int i = 0; i < CurrentWaveInfo.Count; i++)
            {
                waveScript.Groups[i] = CurrentWaveInfo[i];
            }
            waveScript.OnWaveEnded += CurrentWave_OnWaveEnded;
            CurrentWave = waveScript;
            CurrentWave.Init();
        }
        else
        {
            Debug.LogError("Error: Instantiated wave has no script attached");
        }
        return gameObject;
    }

    /// <summary>
    /// Unity defers Destroy until the end of the frame, so childCount does not shrink while this
    /// loop removes the previous sector objects.
    /// </summary>
    private static void LoadStageTriggers()
    {
        if (MissionManager.Instance.triggersParent != null)
        {
            for (int i = 0; i < MissionManager.Instance.triggersParent.childCount; i++)
            {
                Destroy(MissionManager.Instance.triggersParent.GetChild(i).gameObject);
            }
        }


        loadeStageTriggers = new Dictionary<int, List<TriggerInformation>>();

        // Per-sector triggers from the stage replace the level's global triggers only when they
        // are present and non-empty.
        if (CurrentStageInfo.StageTriggersPerSector == null || CurrentStageInfo.StageTriggersPerSector.Count == 0)
        {
            loadeStageTriggers = CurrentLevelInfo.GlobalLevelTriggers;
        }
        else
        {
            loadeStageTriggers = CurrentStageInfo.StageTriggersPerSector;            
        }

        InstantiateTriggers(Instance.triggersParent);
    }

    private static Dictionary<int, List<TriggerInformation>> loadeStageTriggers;
    /// <summary>
    /// Creates one "Sector_&lt;key&gt;" object per dictionary key under the parent, for example
    /// "Sector_2", and lets each trigger instantiate itself under that sector object.
    /// </summary>
    private static void InstantiateTriggers(Transform parent)
    {
        foreach (var sectorEntry in loadeStageTriggers)
        {
            var sectorObj = new GameObject("Sector_" + sectorEntry.Key);
            Transform sreg = sectorObj.transform;            
            sreg.parent = parent;
            foreach (var tinfo in sectorEntry.Value)
            {
                tinfo.InstantiateMe(sreg);
            }
        }
    }

    /// <summary>
    /// Same layout as the private overload, but for a caller-supplied dictionary. The ref parameter
    /// is only read here.
    /// </summary>
    public static void InstantiateTriggers(Transform parent, ref Dictionary<int, List<TriggerInformation>> Triggers)
    {
        foreach (var sectorEntry in Triggers)
        {
            var sectorObj = new GameObject("Sector_" + sectorEntry.Key);
            Transform sreg = sectorObj.transform;
            sreg.parent = parent;
            foreach (var tinfo in sectorEntry.Value)
            {
                tinfo.InstantiateMe(sreg);
            }
        }
    }

    /// <summary>
    /// CurrentStageInfo, bonuses, supports, weapons and zoom are reset before the Instance check,
    /// so they change even when initialisation stops early. Triggers, turrets and the first wave
    /// follow only when an Instance exists.
    /// </summary>
    private static void InitStage(StageInformation si)
    {
        ufoAchievementShowed = false;
        CurrentStageInfo = si;
        GroundUnitBuilding.EngagedSectors.Clear();
        AchievementHelper.InitStageBonuses(si.GetBonuses());

        AircraftSupportManager.Reset();
        WeaponManager.ReInitWeapon();
        InputManager.CurrentZoomState = ZoomState.None;

        if (MissionManager.Instance == null)
        {
            Debug.LogError("Mission manager instance == null");
            return;
        }

        LoadStageTriggers();
        
        if (!si.isTimekillerStage)
        {
            // Timekiller stages skip this block and keep the previous StageIndex; they mount the
            // last used weapon below.
            StageIndex = si.stageIndex;

            if (isCampaign)
            {
                // определяем какое оружие разрешено использовать на этом этапе
                Profile.Current.ClearCampaignWeapons();
                bool weaponIsDefined = false;
                // Every stage weapon is added to the profile with 0 and re-initialised. The first
                // weapon in the list becomes the active one.
                foreach (var weapon in CurrentStageInfo.StageWeapons)
                {
                    Profile.Current.AddCampaignWeapons(weapon, 0);
	                WeaponManager.ReInitWeapon(weapon);
                    if (!weaponIsDefined)
                    {
                        WeaponManager.SetWeapon(weapon);
                        weaponIsDefined = true;
                    }
                }

                //у игрока все модификаторы, определяем какие он может использовать в миссии
                foreach (var modifier in CurrentStageInfo.StageModifiers)
                {
                    // Modifiers whose default projectile type is P1 are not added to the profile.
                    ProjectileType projectileType = Modifier.GetDefaultProjectileType(modifier.Key);
                    if (projectileType != ProjectileType.P1)
                    {
                        Profile.Current.AddModifier(projectileType, modifier.Key, modifier.Value, true);
                    }
                }

                // вожможно используемые поддержки
                foreach (var support in CurrentStageInfo.StageSupports)
                {
                    // Consumable supports are added with their stage count. Other supports are
                    // added without a count.
                    if (AircraftSupportManager.IsConsumableSupport(support.Key))
                    {
                        Profile.Current.AddSupport(support.Key, support.Value, IsCampaign);
                    }
                    else
                    {
                        Profile.Current.AddSupport(support.Key, IsCampaign);
                    }
                }
            }
            else
            {
                WeaponManager.SetWeapon(Profile.Current.LastUsedWeapon);
            }
			if (Profile.Current.InstalledShield != null)
            {
                Profile.Current.InstalledShield.Recharge();
            }
            Profile.Current.OnSatgeInit(si.StageLevel, si.stageIndex, IsCampaign);
        }
        else
        {
            WeaponManager.SetWeapon(Profile.Current.LastUsedWeapon);
        }

        TurretHelper.ReInitTurrets();
        // Set one below the starting wave, so the increment in NextWave lands on startWave.
        // startWave 0 gives -1 and then 0; startWave 2 starts at the third wave.
        WaveIndex = si.startWave - 1;
        TurretHelper.SelectTurretSector(0, true);

        // A stage without waves ends any running wave and stays without an active wave. Only a
        // warning is logged.
        if (CurrentStageInfo.StageWaves.Count > 0)
        {
            NextWave(true); // true force instantiate wave faster
        }
        else
        {
            if (CurrentWave != null && !CurrentWave.IsEnded)
            {
                CurrentWave.ForceEndWave();
            }
            Debug.LogWarning("Warning: " + (isCampaign ? "Campaign " : "Survival ") + " stage \"" + CurrentStageInfo.stageIndex + "\" has no waves");
        }
        
        stageElapsedTime = 0;
        alreadyShown = new HashSet<HelperEvents>();
        if (OnStageInited != null)
        {
            OnStageInited();
        }
    }

    /// <summary>
    /// With skipNextWave set, the flag is cleared and OnNextWave is raised while WaveIndex stays
    /// where it is. Otherwise the next wave is built normally.
    /// </summary>
    private static void CurrentWave_OnWaveEnded(object sender, EventArgs e)
    {
        if (skipNextWave)
        {
            skipNextWave = false;
            if (OnNextWave != null)
            {
                OnNextWave();
            }
        }
        else
        {
            NextWave(false);
        }
    }

    private static void StaticObjectiveOnDestroyed(ObjectiveForEnemy OFE)
    {
        // A negative sector marks an objective that is not a turret; it is reported and ignored.
        int turretBaseType = OFE.TurretSector;

        if (turretBaseType < 0)
        {
            Debug.LogError("Error: Object \"" + OFE.name + "\" marked as static objective. But it's not turret!");
            return;
        }

        if (TurretsObjectives.Contains(OFE))
        {
            TurretsObjectives.Remove(OFE);
            
            // The stage fails when no turrets remain, when the lost sector is the stage's death
            // sector, or when it is the last loaded sector. With 4 loaded turrets, losing sector 3
            // fails because 3 + 1 >= 4. Losing sector 1 retreats to the next sector.
            if (TurretsObjectives.Count == 0 || turretBaseType == CurrentStageInfo.DeathSector || turretBaseType + 1 >= TurretHelper.LoadedTurretsCount)
            {
                StageFailed();
            }
            else
            {
                TurretHelper.SelectNextSectorTurret(turretBaseType);
                BBHelper.Show(HelperEvents.BigEyes_Retreat, false, 5, HelperType.Alba);
            }
        }
        else
        {
            Debug.LogWarning("Warning: Multiple time called StaticObjectiveOnDestroyed() Already proceesd. Current objet \"" + OFE.name + "\"");
        }
        // Runs for every handled turret objective, including repeated calls, so a new sector
        // warning can be shown.
        showedEngageSectorWarning = -1;
    }

    /// <summary>
    /// Written by LoadStage before a scene change and consumed by Init or
    /// GameContent_OnGameContentInitialized. The network game creation also reads it to find the
    /// stage index.
    /// </summary>
    public static StageInformation DelayLoadStageInfo = null;
    private static void GameContent_OnGameContentInitialized(object sender, EventArgs e)
    {
        // Unsubscribes first, so each scene change started by LoadStage is handled once. Nothing
        // else happens while Instance is null.
        GameContent.OnGameContentInitialized -= GameContent_OnGameContentInitialized;

        if (DelayLoadStageInfo != null)
        {
            if (Instance != null)
            {
                Instance.Init();
                InitStage(DelayLoadStageInfo);
                DelayLoadStageInfo = null;
            }
        }
        else
        {
            Debug.LogError("Error: Stage must be delay-initialized, but stage info for delay initialization is null!");
        }
    }

    private static void UnitObject_OnObjectDestoyed(UnitBase sender)
    {
        // Unhooks itself and drops the destroyed unit from its type's pool, so AddUnit never
        // reuses a destroyed object.
        sender.OnGameObjectDestoyed -= UnitObject_OnObjectDestoyed;
        if (UnitRespawnQueue.ContainsKey(sender.UnitType))
        {
            UnitRespawnQueue[sender.UnitType].Remove(sender);
        }
    }

    private static void ally_OnDestroyed(ObjectiveForEnemy ally)
    {
        // Unhooks the handler and forgets the ally, so the destroyed ally no longer appears in
        // AliveAllies.
        ally.OnDestroyed -= ally_OnDestroyed;
        AllyUnits.Remove(ally);
    }

    /// <summary>
    /// Both standard and infinity waves receive units through this method. Without a current wave
    /// the unit is spawned but not tracked by any wave, and an error is logged.
    /// </summary>
    public static void AddUnitToCurrentWave(UnitBase unit)
    {
        if (CurrentWave != null)
        {
            CurrentWave.AddNewUnitToWave(unit);
        }
        else
        {
            Debug.LogError("Error: can't add ground unit \"" + unit.name + "\" to wave, cause wave == null");
        }
    }
    #endregion
}
