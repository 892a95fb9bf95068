/*
 * Limits how many unit engine sounds play at once, per audio event, keeping the ones closest to
 * the camera. Each enabled UnitAudio maps its unit's type to an event and registers the unit in a
 * static per-event list. CheckDistance, driven externally, switches every active unit's source
 * off, then on again for the closest few at the current effect volume. Units leave the list when
 * disabled or destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Audio;

public class UnitAudio : UnityBehaviour
{
    /// <summary>
    /// Keyed by audio event and holding the units registered for it; rebuilt empty by
    /// InitDistanceCache, which drops all registrations.
    /// </summary>
    private static Dictionary<AudioEvent, List<UnitBase>> distanceCache = new Dictionary<AudioEvent, List<UnitBase>>();

    private static readonly Dictionary<UnitName, AudioEvent> unitEventByType = new Dictionary<UnitName, AudioEvent>() 
    {
        { UnitName.Engineer,AudioEvent.Engineer},
        { UnitName.Hummer,AudioEvent.Hummer},
        { UnitName.LPTV7, AudioEvent.LPTV},
        { UnitName.Abrams, AudioEvent.Tank},
        { UnitName.M109, AudioEvent.Tank},
        { UnitName.Apache, AudioEvent.RotorApache},
        { UnitName.Destroyer, AudioEvent.Tank},
        { UnitName.Giant, AudioEvent.Tank},
        { UnitName.Gepard, AudioEvent.Tank},
        { UnitName.Apocalypsis, AudioEvent.Tank},
        { UnitName.BRDM, AudioEvent.Hummer},
        { UnitName.BTR, AudioEvent.Hummer},
        { UnitName.Buster, AudioEvent.Hummer},
        { UnitName.Gaz66, AudioEvent.Engineer},
        { UnitName.InfantryMoto, AudioEvent.Moto},
        { UnitName.Lightning, AudioEvent.Silent},
        { UnitName.President, AudioEvent.Silent},
        { UnitName.T80, AudioEvent.Tank},
        { UnitName.MSTA, AudioEvent.Tank}
    };

    /// <summary>
    /// Used for events missing from maxAllowedEventCount. Silent and Moto are listed with 0, so
    /// their units are never switched on.
    /// </summary>
    private static int defaultMaxAllowedEventCount = 1;
    private static readonly Dictionary<AudioEvent, int> maxAllowedEventCount = new Dictionary<AudioEvent,int>()
    {
        {AudioEvent.Engineer, 2},
        {AudioEvent.Hummer, 1},
        {AudioEvent.LPTV, 2},
        {AudioEvent.Tank, 2},
        {AudioEvent.RotorApache, 3},
        {AudioEvent.Silent, 0},
        {AudioEvent.Moto, 0},
    };

    public static void InitDistanceCache()
    {
        distanceCache = new Dictionary<AudioEvent, List<UnitBase>>();
    }

    /// <summary>
    /// When effect volume is below 0.1, nothing is selected, so every active unit in the cache is
    /// left disabled.
    /// </summary>
    public static void CheckDistance()
    {
        float volumeState = AudioManager.EffectVolume;
        foreach (KeyValuePair<AudioEvent, List<UnitBase>> pair in distanceCache)
        {
            int maxAudioSourceCount = maxAllowedEventCount.ContainsKey(pair.Key) ? maxAllowedEventCount[pair.Key] : defaultMaxAllowedEventCount;

            List<UnitBase> closetsUnits = new List<UnitBase>(maxAudioSourceCount);
            List<float> closetsUnitDistances = new List<float>(maxAudioSourceCount);
            foreach (UnitBase unit in pair.Value)
            {
                if (unit.IsActive)
                {
                    unit.Audio.enabled = false;
                    if (volumeState >= 0.1f)
                    {
                        if (closetsUnits.Count < maxAudioSourceCount)
                        {
                            closetsUnits.Add(unit);
                            closetsUnitDistances.Add(unit.sqrDistanceToCamera);
                        }
                        else
                        {
                            // Among the kept units farther than the new one, the farthest is
                            // replaced. For example, with a limit of 2 and kept distances [50,
                            // 200], a unit at 100 replaces the 200 entry, while a unit at 300
                            // replaces nothing.
                            int biggestDistanceIndex = -1;
                            float biggestDistance = float.MinValue;
                            for (int i = 0; i < maxAudioSourceCount; ++i)
                            {
                                if (unit.sqrDistanceToCamera < closetsUnitDistances[i] && biggestDistance < closetsUnitDistances[i])
                                {
                                    biggestDistanceIndex = i;
                                    biggestDistance = closetsUnitDistances[i];
                                }
                            }
                            if (biggestDistanceIndex >= 0)
                            {
                                closetsUnits[biggestDistanceIndex] = unit;
                                closetsUnitDistances[biggestDistanceIndex] = unit.sqrDistanceToCamera;
                            }
                        }
                    }
                }
            }
          
            foreach (UnitBase closestUnit in closetsUnits)
            {
                closestUnit.Audio.enabled = true;
                closestUnit.Audio.volume = volumeState;
            }
        }
    }
    
    UnitBase Owner;
    AudioEvent myEvent;

    /// <summary>
    /// Called on every enable. It resolves the owning UnitBase and removes this component when
    /// there is no owner, no event mapping for the unit type, or no AudioSource.
    /// </summary>
    private void Init()
    {
        if (Owner == null)
        {
            Owner = gameObject.GetComponent<UnitBase>();
            if (Owner == null)
            {
                Debug.LogError("Error: Object \"" + gameObject.name + "\" has no script UnitBase attached, destroying script");
                Destroy(this);
                return;
            }
        }
        if(!unitEventByType.ContainsKey(Owner.UnitType))
        {
            Destroy(this);
            return;
        }
        myEvent = unitEventByType[Owner.UnitType];

        if (Audio == null)
        {
            Debug.LogError("Error: Object \"" + gameObject.name + "\" has no audio source attached but it should contains audio event" );
            Destroy(this);
            return;
        }
        
        if (!distanceCache.ContainsKey(myEvent))
        {
            distanceCache.Add(myEvent, new List<UnitBase>());
        }

        // Repeated enables do not add duplicates, because the unit is added only when absent.
        if (distanceCache[myEvent].Contains(Owner))
        {
            Debug.LogWarning("Warning: multiple time initialization cache, already have this unit in distance cahce");
        }
        else
        {
            distanceCache[myEvent].Add(Owner);
        }

        // Each unit starts at a random point in the clip and stays silent until CheckDistance
        // selects it.
        Audio.time = Random.Range(0, Audio.clip.length);
        Audio.enabled = false;
    }

    void Update()
    {
        // In any of these paused or completed states, the source is switched off on every frame.
        if (GameStateManager.CurrentState == GameState.ActivePause ||
            GameStateManager.CurrentState == GameState.OnPause ||
            GameStateManager.CurrentState == GameState.StageComplete)
        {
            Audio.enabled = false;
        }
    }

    void OnDestroy()
    {
        if (distanceCache.ContainsKey(myEvent))
        {
            distanceCache[myEvent].Remove(Owner);
        }
    }

    void OnEnable()
    {
        Init();
    }

    /// <summary>
    /// Removing the unit here keeps disabled units out of CheckDistance; OnEnable registers it
    /// again through Init.
    /// </summary>
    void OnDisable()
    {
        if (distanceCache.ContainsKey(myEvent))
        {
            distanceCache[myEvent].Remove(Owner);
        }
    }
}
