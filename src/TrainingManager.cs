/*
 * Runs the in-game tutorial as a fixed chain of eleven steps. Awake hooks game-state changes so
 * that Init runs on entering InGame. Init hides the HUD parts through static Hide events,
 * registers the manager, and builds steps 0 to 10, each with a delay and an action that shows
 * dialogs, raises Show/Hide events or drives MissionManager. Update counts down Time steps and
 * runs them. Steps 5 and 8 are Action steps: they wait until OnCurrentEventTrigerActive is called,
 * and steps 4 and 7 hook that call to MissionManager.OnNextWave. After each action the next key
 * becomes current, and the chain stops after step 10.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Сласс реализует тутариал в игре
/// </summary>
public class TrainingManager : UnityBehaviour
{
    /// <summary>
    /// The step waiting to run; it becomes null once the last step has run, which stops Update.
    /// </summary>
    public TrainingEvent CurrentTrainingEvent;
    public GameObject CircleAndArrow;
    public GameObject SwitchingWeaponHelper;
    /// <summary>
    /// Key of CurrentTrainingEvent in TrainingEvents.
    /// </summary>
    private int currentEventIndex;

    #region Events
    /// <summary>
    /// These static Show/Hide events let HUD parts react to tutorial steps without holding a
    /// reference to this manager. Init raises all five Hide events, so the tutorial starts with
    /// those parts hidden.
    /// </summary>
    public static event System.Action OnSwitchingWeaponShow;
    
    public static event System.Action OnSwitchingWeaponHide;
    
    public static event System.Action OnHealthBarShow;
    
    public static event System.Action OnHealthBarHide;
    
    public static event System.Action OnZoomIconLightShow;

    public static event System.Action OnZoomIconLightHide;

    public static event System.Action OnReloadShow;

    public static event System.Action OnReloadHide;

    public static event System.Action OnRadarShow;

    public static event System.Action OnRadarHide;

    #endregion
    /// <summary>
    /// Triger responsible for running actions per time or per action
    /// </summary>
    private Dictionary<int, TrainingEvent> TrainingEvents;

    private bool isInited;

    private List<UnitBase> artillery;

    public static TrainingManager Instance { get; private set; }

    public void Init()
    {
        // The guard keeps repeated entries into InGame from rebuilding the steps and restarting
        // the tutorial.
        if(!isInited)
        {
            artillery = new List<UnitBase>();
            BBHelper.ClearMessageStack();

            if(TrainingManager.OnSwitchingWeaponHide != null)
            {
                TrainingManager.OnSwitchingWeaponHide.Invoke();
            }

            if(TrainingManager.OnHealthBarHide != null)
            {
                TrainingManager.OnHealthBarHide.Invoke();
            }

            if(TrainingManager.OnZoomIconLightHide != null)
            {
                TrainingManager.OnZoomIconLightHide.Invoke();
            }

            if(TrainingManager.OnReloadHide != null)
            {
                TrainingManager.OnReloadHide.Invoke();
            }

            if(OnRadarHide != null)
            {
                OnRadarHide();
            }

            // Instance is set here, not in Awake, so it stays null until the game first enters
            // InGame.
            TrainingManager.Instance = this;
            GameContent.RegisterManager(Instance);

            if(CircleAndArrow != null)
            {
                UnityBehaviour.Active(CircleAndArrow.transform, false);
            }

            // Steps are keyed by consecutive ints, and CurrentTrainingAction advances only while
            // the next key exists, so a gap would end the tutorial early. Time steps chain one
            // after another: step 0 fires about 5 s after Init, step 1 at about 16 s, and steps 2,
            // 3 and 4 at about 27, 38 and 49 s.
            TrainingEvents = new Dictionary<int, TrainingEvent>();
            TrainingEvents.Add(0, new TrainingEvent()
            {
                EventDelay = 5f,
            });

            TrainingEvents.Add(1, new TrainingEvent()
            {
                EventDelay = 11f,
            });

            TrainingEvents.Add(2, new TrainingEvent()
            {
                EventDelay = 11f,
            });

            TrainingEvents.Add(3, new TrainingEvent()
            {
                EventDelay = 11f,
            });

            TrainingEvents.Add(4, new TrainingEvent()
            {
                EventDelay = 11f,
            });

            // Action step: it waits for OnCurrentEventTrigerActive and then runs 1 s later.
            TrainingEvents.Add(5, new TrainingEvent()
            {
                TrigerType = TrainingTrigerType.Action,
                EventDelay = 1f,
            });

            TrainingEvents.Add(6, new TrainingEvent()
            {
                EventDelay = 10f,
            });

            TrainingEvents.Add(7, new TrainingEvent()
            {
                EventDelay = 10f,
            });

            // No EventDelay is set, so the float default of 0 lets Invoke run it without delay
            // once triggered.
            TrainingEvents.Add(8, new TrainingEvent()
            {
                TrigerType = TrainingTrigerType.Action,
            });

            TrainingEvents.Add(9, new TrainingEvent()
            {
                EventDelay = 15f,
            });

            TrainingEvents.Add(10, new TrainingEvent()
            {
                EventDelay = 20f,
            });

            TrainingEvents[0].TrainingAction = () =>
            {
                BBHelper.Show(HelperEvents.BigEyes_Training_dialog_1, false, 9f, HelperType.Sergeant);
            };

            TrainingEvents[1].TrainingAction = () =>
            {
                if(TrainingManager.OnHealthBarShow != null)
                {
                    TrainingManager.OnHealthBarShow.Invoke();
                }

                BBHelper.Show(HelperEvents.BigEyes_Training_dialog_health_bar, false, 9f, HelperType.Alba);
            };

            TrainingEvents[2].TrainingAction = () =>
            {
                if(TrainingManager.OnHealthBarHide != null)
                {
                    TrainingManager.OnHealthBarHide.Invoke();
                }

                if(TrainingManager.OnRadarShow != null)
                {
                    TrainingManager.OnRadarShow.Invoke();
                }

                BBHelper.Show(HelperEvents.BigEyes_InfoRadar, false, 9f, HelperType.Alba);
            };

            TrainingEvents[3].TrainingAction = () =>
            {
                if(TrainingManager.OnRadarHide != null)
                {
                    TrainingManager.OnRadarHide.Invoke();
                }

                if(TrainingManager.OnZoomIconLightShow != null)
                {
                    TrainingManager.OnZoomIconLightShow.Invoke();
                }

                BBHelper.Show(HelperEvents.BigEyes_Training_dialog_zoom, false, 9f, HelperType.Alba);
            };

            TrainingEvents[4].TrainingAction = () =>
            {
                if(TrainingManager.OnZoomIconLightHide != null)
                {
                    TrainingManager.OnZoomIconLightHide.Invoke();
                }

                BBHelper.Show(HelperEvents.BigEyes_Training_dialog_2, false, 11f, HelperType.Sergeant);
                SpawnUnitWithCircleAndArrow(new Vector3(380, 4, 240), UnitName.Hummer, false, false);
                // Removing before adding keeps a single subscription even if this runs again; the
                // next wave then triggers step 5.
                MissionManager.OnNextWave -= OnCurrentEventTrigerActive;
                MissionManager.OnNextWave += OnCurrentEventTrigerActive;
                MissionManager.skipLastWaveMessage = true;
            };

            TrainingEvents[5].TrainingAction = () =>
            {
                BBHelper.Hide();
                BBHelper.Show(HelperEvents.BigEyes_Training_dialog_reload, false, 8f, HelperType.Alba);

                if(TrainingManager.OnReloadShow != null)
                {
                    TrainingManager.OnReloadShow.Invoke();
                }
            };

            TrainingEvents[6].TrainingAction = () =>
            {
                if(TrainingManager.OnReloadHide != null)
                {
                    TrainingManager.OnReloadHide.Invoke();
                }

                BBHelper.Show(HelperEvents.BigEyes_Training_dialog_3, false, 6f, HelperType.Alba);
            };

            TrainingEvents[7].TrainingAction = () =>
            {
                BBHelper.Show(HelperEvents.BigEyes_Training_dialog_4, false, 10f, HelperType.Sergeant);
                // Re-subscribed so that the next wave triggers step 8.
                MissionManager.OnNextWave -= OnCurrentEventTrigerActive;
                MissionManager.OnNextWave += OnCurrentEventTrigerActive;
                MissionManager.skipNextWave = true;
            };

            TrainingEvents[8].TrainingAction = () =>
            {
                BBHelper.Hide();
                // Step 8 is the last Action step, so the wave hook is dropped here.
                MissionManager.OnNextWave -= OnCurrentEventTrigerActive;
                BBHelper.Show(HelperEvents.BigEyes_Training_dialog_19, false, 8f, HelperType.Alba);
            };

            TrainingEvents[9].TrainingAction = () =>
            {
                BBHelper.Show(HelperEvents.BigEyes_Training_dialog_20, false, 17f, HelperType.Sergeant);
            };

            TrainingEvents[10].TrainingAction = () =>
            {
                Profile.Current.CompleteTutorial();
                // Key 10 is the last one, so after this action CurrentTrainingEvent becomes null
                // and the tutorial stops.
                MissionManager.NextWave(true);
            };

            CurrentTrainingEvent = TrainingEvents[0];
            currentEventIndex = 0;

            isInited = true;
        }

    }

    private UnitBase SpawnUnitWithCircleAndArrow(Vector3 position, UnitName type, bool isMoving, bool isFiring)
    {
        // The unit is spawned at Rank1. Movement, weapon and, if present, animation follow the
        // flags, so step 4's Hummer stands still and does not fire.
        UnitBase u = MissionManager.AddUnit(type, position, StageRank.Rank1);
        var move = u.gameObject.GetComponent<GroundUnitMovement>() as GroundUnitMovement;
        move.enabled = isMoving;
        var weap = u.gameObject.GetComponent<GroundUnitWeapon>() as GroundUnitWeapon;
        weap.enabled = isFiring;

        if(u.gameObject.GetComponent<UnityEngine.Animation>() != null)
        {
            var anim = u.gameObject.GetComponent<UnityEngine.Animation>() as UnityEngine.Animation;
            anim.enabled = isMoving;
        }

        // A copy of the marker is placed at the unit's local position, and the unit's OnDied
        // handler destroys it, so the marker disappears with the unit.
        GameObject circleAndArrow = (GameObject)Instantiate(this.CircleAndArrow, Vector3.zero, default(Quaternion));
        circleAndArrow.transform.localPosition = u.gameObject.transform.localPosition;
        UnityBehaviour.Active(circleAndArrow.transform, true);
        u.OnDied += (obj) => Destroy(circleAndArrow.gameObject);
        return u;
    }

    /// <summary>
    /// Метод вызывается при засчитывании сектора
    /// </summary>
    private void OnSectorEngaged()
    {
        // Detaches itself so it runs once per subscription, then each unit in artillery is killed
        // through Die(3f).
        MissionManager.OnSectorEngaged -= OnSectorEngaged;
        foreach (var i in artillery)
        {
            i.Die(3f);
        }
    }

    private void SkipNextEvent()
    {
        // Acts only on entering SwitchingWeapons. It unsubscribes, hides the switching-weapon
        // helper and moves to the next step without running the current step's action.
        if(GameStateManager.CurrentState == GameState.SwitchingWeapons)
        {
            GameStateManager.OnGameStateChanged -= SkipNextEvent;
            if(TrainingManager.OnSwitchingWeaponHide != null)
            {
                TrainingManager.OnSwitchingWeaponHide.Invoke();
            }

            currentEventIndex++;
            CurrentTrainingEvent = TrainingEvents[currentEventIndex];
        }
    }

    private void OnDestroy()
    {
        // MissionManager.OnNextWave is static, so without this it would keep calling into this
        // destroyed manager.
        MissionManager.OnNextWave -= OnCurrentEventTrigerActive;
        BBHelper.ClearMessageStack();
    }

    private void Awake()
    {
        // Init is called on every change into InGame; its isInited guard makes only the first call
        // count.
        GameStateManager.OnGameStateChanged += () =>
        {
            if(GameStateManager.CurrentState == GameState.InGame)
            {
                Init();
            }
        };
    }

    public void OnCurrentEventTrigerActive()
    {
        // Invoke looks the method up by name, so renaming CurrentTrainingAction breaks this call
        // without any compile error. The delay is the current step's EventDelay, for example 1 s
        // for step 5.
        this.Invoke("CurrentTrainingAction", CurrentTrainingEvent.EventDelay);
    }

    private void CurrentTrainingAction()
    {
        // The null check makes a late trigger after the last step do nothing.
        if(CurrentTrainingEvent != null)
        {
            CurrentTrainingEvent.TrainingAction.Invoke();
            // Moves to key currentEventIndex + 1 when it exists; otherwise the current step is
            // cleared.
            if(TrainingEvents.ContainsKey(currentEventIndex + 1))
            {
                currentEventIndex++;
                CurrentTrainingEvent = TrainingEvents[currentEventIndex];
            }
            else
            {
                this.CurrentTrainingEvent = null;
            }
        }
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(isInited && CurrentTrainingEvent != null)
        {
            // Action steps are skipped here and advance only through OnCurrentEventTrigerActive.
            // EventDelay is decremented in place, so the stored value is used up and not restored.
            if(CurrentTrainingEvent.TrigerType == TrainingTrigerType.Time)
            {
                CurrentTrainingEvent.EventDelay -= Time.deltaTime;
                if(CurrentTrainingEvent.EventDelay <= 0)
                {
                    CurrentTrainingAction();
                }
            }
        }
    }
}
