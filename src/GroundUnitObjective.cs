/*
 * Tracks one goal for a ground unit (destroying a minor target, destroying a sector's turret
 * target, or crafting a building) and can also spawn batches of extra units, reporting progress
 * through OnUnitCompleteObjective. Init must run before use: it resets the completion flag and
 * spawn counter and, depending on ObjectiveState, finds the target's ObjectiveForEnemy and
 * subscribes to its OnDestroyed, or instantiates the GroundUnitBuilding. After that, completion
 * comes from the destroyed callback, from repeated Craft calls, or from the delayed coroutine
 * started by InstantiateNewUnits. Serealize and Deserealize map the configuration to and from one
 * XML element. CleanUp drops subscribers, destroys the building and detaches from the target.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class GroundUnitObjective 
{
    #region Xml attributes
    /// <summary>
    /// Short attribute keys shared by Serealize and Deserealize; both must use the same key for a
    /// value to survive a round trip.
    /// </summary>
    public static string TagObjective = "Objective";
    public static string ObjectiveStateAtt = "obs";
    public static string ObjectiveIsCriticalAtt = "oic";
    public static string ObjectiveGameObjectNameAtt = "ogon";
    public static string CrafingGameObjectPrefabPathAtt = "cgopp";
    public static string CraftingTimeAtt = "ct";
    public static string CraftPostionAtt = "cpos";
    public static string UnitsForCreationAtt = "ufc";
    public static string UnitCreationCountAtt = "ucc";
    public static string UnitCreationLimitAtt = "ucl";
    public static string ObjectiveIndexAtt = "oindx";
    #endregion

    public GroundUnitObjectiveState ObjectiveState;
    public bool IsCritical;
    public int ObjectiveIndex;
    public ObjectiveForEnemy ObjectiveScript { get;private set; }
    /// <summary>
    /// While an ObjectiveScript is attached, every read recomputes and caches the flag from
    /// HitPoints01 &lt;= 0; otherwise it returns whatever the event handler, Craft or the spawn
    /// coroutine last stored.
    /// </summary>
    public bool IsComplete
    {
        get
        {
            if (ObjectiveScript != null)
            {
                isObjectiveComplete = ObjectiveScript.HitPoints01 <= 0;
            }
            return isObjectiveComplete;
        }
    }
    private bool isObjectiveComplete;
    public event Action<GroundUnitObjective> OnUnitCompleteObjective;
    public int ObjectiveSector = -1;// will be set after engaging to a sector
    #region for building
    public GameObject ObjectiveGameObject;  // this is for destroying minor objectives
    public string ObjectiveGameObjectName = string.Empty;   // this is for destroying minor objectives
    //for crafting objectives
    public GameObject CrafingGameObjectPrefab;
    public string CrafingGameObjectPrefabPath;
    private GroundUnitBuilding unitsBuilding;
    public Vector3 CraftPostion = Vector3.zero;
    public UnitName UnitsForCreation;
    public int UnitCreationCount = 10;
    public int UnitCreationLimit = 60;
    /// <summary>
    /// Counts units scheduled, not units actually spawned; it is compared against UnitCreationLimit
    /// after each spawn attempt.
    /// </summary>
    private int AlreadyInstantiatedCount;
    #endregion

    /// <summary>
    /// Resets runtime state so the same instance can be initialised again; the sector is only used
    /// to look up the turret target.
    /// </summary>
    public void Init(int sector)
    {
        isObjectiveComplete = false;
        AlreadyInstantiatedCount = 0;
        if (ObjectiveState == GroundUnitObjectiveState.DestroyingMinorTargets)
        {
            // A name read from XML is resolved to a live scene object only when no direct
            // reference was already assigned.
            if (ObjectiveGameObject==null && ObjectiveGameObjectName != string.Empty)
            {
                ObjectiveGameObject = GameObject.Find(ObjectiveGameObjectName);
            }
            if (ObjectiveGameObject != null)
            {
                if (ObjectiveScript == null)
                {
                    ObjectiveScript = ObjectiveGameObject.GetComponent<ObjectiveForEnemy>();
                }
                if (ObjectiveScript != null)
                {
					// Removing the handler before adding it keeps repeated Init calls from
					// registering it twice and raising completion twice.
					ObjectiveScript.OnDestroyed -= ObjectiveScript_OnDestroyed;
                    ObjectiveScript.OnDestroyed += ObjectiveScript_OnDestroyed;
                    ObjectiveScript.Init();
                }
            }
        }
        else if (ObjectiveState == GroundUnitObjectiveState.DestroyingTurretTarget)
        {
            // Always replaces the script with the one the mission manager holds for this sector,
            // even if one was set before.
            ObjectiveScript = MissionManager.GetStaticObjective(sector);
            if (ObjectiveScript != null)
            {
				ObjectiveScript.OnDestroyed -= ObjectiveScript_OnDestroyed;
                ObjectiveScript.OnDestroyed += ObjectiveScript_OnDestroyed;
            }
        }
        else if (ObjectiveState == GroundUnitObjectiveState.Crafting)
        {
            if (unitsBuilding == null)
            {
                // The building is created once, at CraftPostion with no parent; later Init calls
                // reuse it and only re-initialise it while it is not yet built.
                unitsBuilding = UnityBehaviour.InstantiateAttach<GroundUnitBuilding>(null, CrafingGameObjectPrefab, CraftPostion, Quaternion.identity, false);
            }
            if (unitsBuilding != null&&!unitsBuilding.Builded)
            {
                unitsBuilding.Init();
            }
        }
    }

    /// <summary>
    /// The guard makes completion fire at most once per Init, even if the target raises OnDestroyed
    /// again.
    /// </summary>
    private void ObjectiveScript_OnDestroyed(ObjectiveForEnemy sender)
    {
        if (!isObjectiveComplete)
        {
            isObjectiveComplete = true;
            if (OnUnitCompleteObjective != null)
            {
                OnUnitCompleteObjective(this);
            }
        }
    }

    /// <summary>
    /// Must be called repeatedly on a Crafting objective after Init created the building; it
    /// returns true only on the call that sees the building finished or dead, and false on every
    /// later call because the objective is already complete.
    /// </summary>
    public bool Craft(GroundUnitBase unit, int buildingSector)
    {
        if (ObjectiveState == GroundUnitObjectiveState.Crafting)
        {
            if (!isObjectiveComplete)
            {
                unitsBuilding.Craft(unit, buildingSector);
                if (unitsBuilding.Builded || unitsBuilding.Died)
                {
                    isObjectiveComplete = true;
                    if (OnUnitCompleteObjective != null)
                    {
                        OnUnitCompleteObjective(this);
                    }
                    return true;
                }
            }
        }
        else
        {
            Debug.LogError("Error: craft method called for non crafting objective");
        }
        return false;
    }

    /// <summary>
    /// Shared by all objectives and keyed by unit, so a unit can have only one pending spawn at a
    /// time, whichever objective requested it.
    /// </summary>
    private static HashSet<GroundUnitBase> AwaitingInstantiation = new HashSet<GroundUnitBase>();

    /// <summary>
    /// Returns true whenever the objective is still open, even when no spawn was scheduled because
    /// the unit is already waiting or GameContent is missing. Example: count 10, limit 60, so the
    /// sixth scheduled batch raises the counter to 60 and the objective closes when that coroutine
    /// ends.
    /// </summary>
    public bool InstantiateNewUnits(GroundUnitBase gu)
    {
        if (!isObjectiveComplete)
        {
            if (GameContent.Instance != null && !AwaitingInstantiation.Contains(gu))
            {
                AlreadyInstantiatedCount += UnitCreationCount;
                GameContent.Instance.StartCoroutine(InstantiateUnits(this, gu, 2));
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs on GameContent's coroutine runner; InstantiateNewUnits passes a two-second delay.
    /// </summary>
    static IEnumerator InstantiateUnits(GroundUnitObjective guo, GroundUnitBase gu, float timeout)
    {
        // The spawn point is captured before the wait, so units appear where the trigger was when
        // spawning was requested.
        Vector3 spownPos = gu.CurrentTriggerObject.Transform.position;
        AwaitingInstantiation.Add(gu);

        yield return new WaitForSeconds(timeout);

        AwaitingInstantiation.Remove(gu);
        // If the unit died, went inactive or lost its trigger during the wait, nothing spawns and
        // no event fires, but the counter already includes this batch.
        if (!gu.IsDead && gu.IsActive)
        {
            if (gu.CurrentTriggerObject != null)
            {
                for (int i = 0; i < guo.UnitCreationCount; i++)
                {
                    MissionManager.AddUnit(guo.UnitsForCreation, spownPos, gu.UnitRank);
                }
                if (guo.OnUnitCompleteObjective != null)
                {
                    guo.OnUnitCompleteObjective(guo);
                }
                gu.MakeObjectiveComplete(guo);
            }
        }
        // Evaluated after every attempt, spawned or not, so reaching UnitCreationLimit closes the
        // objective and later InstantiateNewUnits calls return false.
        guo.isObjectiveComplete = guo.AlreadyInstantiatedCount >= guo.UnitCreationLimit;
    }

    /// <summary>
    /// Tells the mission manager the sector is engaged, then raises completion without touching the
    /// completion flag.
    /// </summary>
    public void EngageSector(int sector)
    {
        MissionManager.SectorEngaged(sector);
        if (OnUnitCompleteObjective != null)
        {
            OnUnitCompleteObjective(this);
        }
    }

    #region Serealization
    /// <summary>
    /// Enums are written as their integer values, and the index argument is written rather than the
    /// ObjectiveIndex field.
    /// </summary>
    public XmlElement Serealize(ref XmlDocument doc, int index)
    {
        XmlElement ObjectiveElement = doc.CreateElement(GroundUnitObjective.TagObjective);

        ObjectiveElement.SetAttribute(GroundUnitObjective.ObjectiveStateAtt, ((int)ObjectiveState).ToString());
        ObjectiveElement.SetAttribute(GroundUnitObjective.ObjectiveIsCriticalAtt, IsCritical.ToString());
        // A live object's current name takes precedence over the stored name, so a renamed object
        // is saved under its new name.
        ObjectiveElement.SetAttribute(GroundUnitObjective.ObjectiveGameObjectNameAtt, ObjectiveGameObject==null?ObjectiveGameObjectName:ObjectiveGameObject.name);
        // When a prefab reference exists, its asset path is recomputed; otherwise the stored path
        // is written unchanged.
        ObjectiveElement.SetAttribute(GroundUnitObjective.CrafingGameObjectPrefabPathAtt, CrafingGameObjectPrefab == null ? CrafingGameObjectPrefabPath : TriggerInformation.GetPrefabAssetPath(CrafingGameObjectPrefab));
        ObjectiveElement.SetAttribute(GroundUnitObjective.CraftPostionAtt, CraftPostion.ToString());
        ObjectiveElement.SetAttribute(GroundUnitObjective.UnitsForCreationAtt, ((int)UnitsForCreation).ToString());
        ObjectiveElement.SetAttribute(GroundUnitObjective.UnitCreationCountAtt, UnitCreationCount.ToString());
        ObjectiveElement.SetAttribute(GroundUnitObjective.UnitCreationLimitAtt, UnitCreationLimit.ToString());
        ObjectiveElement.SetAttribute(GroundUnitObjective.ObjectiveIndexAtt, index.ToString());

        return ObjectiveElement;
    }

    /// <summary>
    /// Builds an objective that still needs Init; scene objects are looked up by name and the
    /// crafting prefab is loaded from Resources using the stored path.
    /// </summary>
    public static GroundUnitObjective Deserealize(XmlElement ObjectiveElement)
    {
        GroundUnitObjective guo = new GroundUnitObjective();
        int tempI=0;
        // The temporary keeps ObjectiveState and UnitsForCreation at their defaults when their
        // attributes fail to parse.
        if (int.TryParse(ObjectiveElement.GetAttribute(GroundUnitObjective.ObjectiveStateAtt), out tempI))
        {
            guo.ObjectiveState = (GroundUnitObjectiveState)tempI;
        }
        if (int.TryParse(ObjectiveElement.GetAttribute(GroundUnitObjective.UnitsForCreationAtt), out tempI))
        {
            guo.UnitsForCreation = (UnitName)tempI;
        }

        guo.ObjectiveGameObjectName = ObjectiveElement.GetAttribute(GroundUnitObjective.ObjectiveGameObjectNameAtt);
        guo.ObjectiveGameObject =  GameObject.Find(guo.ObjectiveGameObjectName);
        guo.CrafingGameObjectPrefabPath = ObjectiveElement.GetAttribute(GroundUnitObjective.CrafingGameObjectPrefabPathAtt);
        guo.CrafingGameObjectPrefab = (GameObject)Resources.Load(guo.CrafingGameObjectPrefabPath) ;
        guo.CraftPostion = TriggerInformation.ParseVector3(ObjectiveElement.GetAttribute(GroundUnitObjective.CraftPostionAtt));
        // These TryParse calls write straight into the fields, so a failed parse sets them to 0 or
        // false, replacing the initial values of 10 and 60.
        int.TryParse(ObjectiveElement.GetAttribute(GroundUnitObjective.UnitCreationCountAtt), out guo.UnitCreationCount);
        int.TryParse(ObjectiveElement.GetAttribute(GroundUnitObjective.UnitCreationLimitAtt), out guo.UnitCreationLimit);
        int.TryParse(ObjectiveElement.GetAttribute(GroundUnitObjective.ObjectiveIndexAtt), out guo.ObjectiveIndex);
        bool.TryParse(ObjectiveElement.GetAttribute(GroundUnitObjective.ObjectiveIsCriticalAtt), out guo.IsCritical);
        return guo;
    }
    #endregion
    public override string ToString()
    {
        // Appends the target's name directly after the completion flag when a script is attached.
        return ObjectiveState + "; completed: " + isObjectiveComplete + string.Empty + (ObjectiveScript == null ? string.Empty : ObjectiveScript.name);
    }

    /// <summary>
    /// Clearing the event first means destroying the building or target cannot trigger completion
    /// listeners during teardown.
    /// </summary>
    public void CleanUp()
    {
        OnUnitCompleteObjective = null;
        if (unitsBuilding != null)
        {
            GameObject.Destroy(unitsBuilding.gameObject);
            unitsBuilding = null;
        }
        if (ObjectiveScript != null)
        {
			ObjectiveScript.OnDestroyed -= ObjectiveScript_OnDestroyed;
            ObjectiveScript.DestroyCrashModels();
        }
    }

    /// <summary>
    /// Copies configuration and shares the same scene and prefab references; runtime state such as
    /// the script, building, completion flag and spawn counter is not copied, so the clone needs
    /// Init.
    /// </summary>
    public GroundUnitObjective Clone()
    {
        return new GroundUnitObjective()
        {
            ObjectiveState = ObjectiveState,
            UnitsForCreation = UnitsForCreation,
            ObjectiveGameObjectName=ObjectiveGameObjectName,
            ObjectiveGameObject=ObjectiveGameObject,
            CrafingGameObjectPrefabPath=CrafingGameObjectPrefabPath,
            CrafingGameObjectPrefab=CrafingGameObjectPrefab,
            CraftPostion=CraftPostion,
            UnitCreationCount=UnitCreationCount,
            UnitCreationLimit=UnitCreationLimit,
            ObjectiveIndex=ObjectiveIndex,
            IsCritical=IsCritical,
            ObjectiveSector=ObjectiveSector
        };
    }
}
