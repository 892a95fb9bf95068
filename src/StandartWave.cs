/*
 * Runs one wave of the standard wave mechanism as a component. Init parents it under the mission's
 * enemy respawn object and builds one pending release per WaveGroup, handing each group's list to
 * InstantiateGroundUnits. Update then releases those lists in order, activating each group's
 * objects once its delay since the previous release has passed, or at once when no released unit
 * is tracked. The wave counts as ended when AliveUnits is empty, and ending it force-kills the
 * remaining units and destroys the wave object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

/// <summary>
/// Объект содержащий информацию об одной волне стандартного механизма волн
/// </summary>
public class StandartWave : WaveBase
{
    #region Compile

    public WaveGroup[] Groups;

    private bool Inited;

    /// <summary>
    /// Pending releases, head first: the key is the group's DelayFromPrevious in seconds and the
    /// value is the objects to activate. Entries are removed as they are released, so an empty list
    /// means every group is out.
    /// </summary>
    private List<KeyValuePair<float, List<GameObject>>> ActivationOverTime = new List<KeyValuePair<float, List<GameObject>>>();

    public event EventHandler OnWaveEnded;

    #endregion

    /// <summary>
    /// Волна завершена, когда нет живых юнитов в волне
    /// </summary>
    public override bool IsEnded
    {
        get { return AliveUnits.Count == 0; }
    }

    public override int TotalUnitsInWave
    {
        get { return AliveUnits.Count; }
    }

    public override float UnitsInWavePercentOfAll
    {
        get
        {
            if (AliveUnits == null || AliveUnits.Count == 0) return 0;
            // Fraction of counted units still alive; for example, 3 alive out of 12 gives 0.25.
            return AliveUnits.Count / (float)wholeGroungUnits;
        }
    }

    public float UntilNextGroup
    {
        get
        {
            // Seconds left until the head entry is released; -1 means nothing is pending.
            if (ActivationOverTime.Count > 0)
                return ActivationOverTime[0].Key - ElapsedDelayTime;

            return -1f;
        }
    }

    /// <summary>
    /// Метод инициализирующий инстанс этого класса
    /// </summary>
    public override void Init()
    {
        AliveUnits = new HashSet<UnitBase>();
        AliveUnitsForNetworkSync = new Dictionary<int, UnitBase>();
        wholeGroungUnits = 0;
        AliveUnitsNow = new HashSet<UnitBase>();
        Transform.parent = MissionManager.Instance.EnemyRespawnObject.transform;
        Transform.position = Vector3.zero;

        ActivationOverTime = new List<KeyValuePair<float, List<GameObject>>>(Groups.Length);
        for (int i = 0; i < Groups.Length; i++)
        {
            ActivationOverTime.Add(new KeyValuePair<float, List<GameObject>>(Groups[i].DelayFromPrevious, new List<GameObject>(Groups[i].TotalUnitsCount)));
        } //Заполняем время активции

        AliveUnits = new HashSet<UnitBase>();
        for (int i = 0; i < Groups.Length; i++)
        {
            WaveGroup grp = Groups[i];

            // Update activates whatever this list holds when entry i comes due.
            var units = ActivationOverTime[i].Value;
            InstantiateGroundUnits(grp, units);
        }
        // Until this is set, Update logs an error every frame and does nothing else.
        Inited = true;
    }

    public override void ForceEndWave()
    {
        if (!IsEnded)
            EndWave();
    }

    protected override void CheckWaveEnd()
    {
        if (AliveUnits.Count == 0)
        {
            // OnWaveEnded is raised only on this natural end; ForceEndWave ends the wave without
            // raising it.
            EndWave();
            if (OnWaveEnded != null)
                OnWaveEnded(this, null);
        }
    }

    void Update()
    {
        if (!Inited)
        {
            Debug.LogError("Uninitialized wave!");
            return;
        }

        // Release timing advances only in live play, or while paused on the network level.
        if (GameStateManager.CurrentState == GameState.InGame || GameStateManager.CurrentState == GameState.InNetworkGame
            || ((GameStateManager.CurrentState == GameState.ActivePause || GameStateManager.CurrentState == GameState.OnPause)
            && GameContent.Instance.CurrentLevel == Level.Level0_Network))
        {
            if (ActivationOverTime.Count > 0)
            {
                ElapsedDelayTime += Time.deltaTime;
                // The delay counts from the previous release because the timer is reset below.
                // With group delays of 5 and 10, the first frame after Init has no tracked units,
                // so group 0 goes out at once, and group 1 follows once more than 10 seconds have
                // passed.
                if (ElapsedDelayTime > ActivationOverTime[0].Key || AliveUnitsNow.Count < 1)
                {
                    foreach (var obj in ActivationOverTime[0].Value)
                    {
                        UnityBehaviour.Active(obj, true);
                        AliveUnitsNow.Add(obj.GetComponent<UnitBase>());
                    }
                    StartCoroutine(SetParticlesViz());
                    ActivationOverTime.RemoveAt(0);
                    ElapsedDelayTime = 0f;
                }
            }
        }

    }

    #region Transit methods

    private void EndWave()
    {
        foreach (var unit in AliveUnits)
        {
            // This handler is unhooked before ForceDie so the forced deaths are not reported back
            // to GroundUnitDied while AliveUnits is being enumerated.
            unit.OnDied -= GroundUnitDied;
            unit.ForceDie();
        }
        AliveUnits.Clear();
        AliveUnitsForNetworkSync.Clear();

        Destroy(gameObject);
        Destroy(this);
    }

    #endregion

    IEnumerator SetParticlesViz()
    {
        yield return new WaitForSeconds(0.1f);
        ParticlesParent.Set();
    }
}
