/*
 * Builds and drives the game's whole 2D interface from one scene object. Awake runs Init, which
 * keeps one instance and finds or creates each panel, deactivated, in static fields. Screen
 * requests go through ShowGUIScreen, which hides the shared panels, records the screen in the
 * NavigationState history and activates what that screen needs. Calls made before the instance
 * exists are held and replayed later: screens in DelayInitializedScreens, alerts in a queue that
 * HideAlert and InitAlertUi drain. Game state change events pick the screen and effects per state,
 * and Update handles the back button and per-frame network and cooldown updates.
 */
using System;
using System.Collections.Generic;
using ExtensionMethods;
using UnityEngine;
using Assets.Scripts.Audio;

/// <summary>
/// Static members and the Instance property let any code reach the interface without a reference;
/// methods that use Instance.Transform or a prefab need Init to have run first.
/// </summary>
public class GuiManager : UnityBehaviour
{
	#region Fields

	#region prefab
	/// <summary>
	/// Prefabs assigned in the inspector; Init instantiates one only when no child of this object
	/// has the same name as the prefab.
	/// </summary>
	public GameObject ContentPanelPrefab;
	public GameObject UpperStaticPanelPrefab;
	public GameObject MainMenuUIPrefab;
	public GameObject EscMenuPrefab;
	public GameObject IngameUIprefab;
	public GameObject AircraftWeaponsUIprefab;
	public GameObject SwitchWeaponsUIprefab;
	public GameObject AlertUiPrefab;
	public GameObject NewsDialogPrefab;
	public GameObject AchievementPrefab;
	public GameObject AchievementInfoPrefab;
	public GameObject LoadingScreenPrefab;
	public GameObject MainMenuBackgroundPrefab;
	public GameObject EmpEffectPrefab;
	public GameObject StageCompletePrefab;
	public GameObject StageFailedPrefab;
	public GameObject FirstRunScreenPrefab;
	public GameObject WarningEnagagePrefab;
	public GameObject HighRankUnitUIPrefab;
	public GameObject NearDeathEffectPrefab;
	public GameObject SniperRiffleAim;
	public GameObject CoolDownCompletePrefab;
	public GameObject BBHelperPrefab;
	public GameObject WaitingControlPrefab;
	public GameObject FriendsScoresPrefab;

	#endregion

	#region scene objects
	/// <summary>
	/// If left empty, Init searches for the camera among this object's parents, and the alert
	/// dialog's depth is computed from its near clip plane.
	/// </summary>
	public Camera UiCamera;
	public Camera LifeBarCamera;

	/// <summary>
	/// Panel references are static, so they outlive a manager instance; Init assigns each one only
	/// while it is still null.
	/// </summary>
	private static ContentPanel ContentPanelScript;
	private static GameObject UpperStaticPanel;
	private static GameObject MainMenuUI;
	private static GameObject EscMenuUI;
	private static GameObject AircraftWeaponsUI;
	private static GameObject AlertUi;
	private static GameObject NewsDialog;
	private static GameObject AchievementUI;
	private static GameObject AchievementInfoUI;
    private static GameObject BBHelperUI;
	private static WeaponsSwitchContainer SwitchWeaponsUI;
	private static GameObject IngameUi;
	private static GameObject NetworkUI;
    private static GameObject FriendsScoresUI;
	
	
	private static EmpEffect empEffect;
	private static StageComplete stageCompleteScript;
	private static StageFailed stageFailedScript;
	private static LoadingScreen loadingScreen;
	private static GameObject NearDeathObject;
	private static GameObject FirstRunScreenObject;
    private static GameObject WaitingControlObject;
    private static SniperRiffleAim SniperAim;
    private static CooldownComplete CoolDownCompleteObject;
	private static Transform LoginFormTransform;
	#endregion
	
	/// <summary>
	/// Путь к префабу KillInfo
	/// </summary>
	static string KillInfoPerefabPath = "Prefabs/UI/Helpers/KillInfo";

	/// <summary>
	/// список контейнеров для идентификации надписей убиств
	/// </summary>
	static List<KillInfoLabels> CacheLabels = new List<KillInfoLabels>(); 

	/// <summary>
	/// кеширование хайранг интерфейса, отоброжение только на 5
	/// </summary>
	static HashSet<HighRankUnitSpriteControl> HighRankUnitsMarks = new HashSet<HighRankUnitSpriteControl>();
		
	

	/// <summary>
	/// When false, ShowMainMenuBackground creates no background.
	/// </summary>
	public bool UseBGImage = true;

	#region private property

	/// <summary>
	/// кешируем лейблы сообщений о сообщений для отображения сообщений для игрока
	/// </summary>
	static int MaxCacheLabels = 5; 
	
	#endregion

	/// <summary>
	/// список запросов по отображенним страниц
	/// при вызове ShowScreen предыдущий экран добавляется в список история
	/// при вызове HistoryBack последний экран удаляется и показывается такой же как в ShowGUIScreen() 
	/// </summary>
	static List<GUIScreen> NavigationState = new List<GUIScreen>();
	
	/// <summary>
	/// экраны, запрошенные до инициализации GUIManager; показываются при инициализации
	/// </summary>
	static List<GUIScreen> DelayInitializedScreens = new List<GUIScreen>();

	/// <summary>
	/// Очередь из задержанных вызова методов вида ShowAlert(), когда GuiManager еще не был
	/// проинициализирован.
	/// </summary>
	static Queue<AlertDialogInitParams> AlertBeforeInitDelayedParamsQueue = new Queue<AlertDialogInitParams>();

	/// <summary>
	/// Set by ShowFirstRunScreen to the final show value, after the in-game override.
	/// </summary>
	static bool FirstRunScreenShow = false;
	
	/// <summary>
	/// Получить текущий окно
	/// </summary>
	public static GUIScreen CurrentScreen
	{
		get
		{
			// The last history entry is the visible screen; an empty history reads as none.
			if(NavigationState.Count > 0)
				return NavigationState[NavigationState.Count - 1];
			return GUIScreen.none;
		}
	}


	#endregion

	#region Instance
	/// <summary>
	/// Set once in Init; a later instance that finds it already set destroys itself.
	/// </summary>
	public static GuiManager Instance { get; private set; }

	#region static property
	/// <summary>
	/// Проверка и включение лайбаров
	/// </summary>
	public static bool LifeBarCameraEnabled
	{
		get
		{
			// Reads false when there is no instance or no life bar camera, whatever the settings
			// say.
			if(Instance != null && Instance.LifeBarCamera != null)
				return Instance.LifeBarCamera.enabled;
			return false;
		}
		set
		{
			// With life bars off this setter can only switch the camera off;
			// switching it on is ignored there.
			if (LifebarSettings.CurrentLifeBarsRendering != LifeBarRenderingType.None)
			{
				if (Instance != null && Instance.LifeBarCamera != null)
					Instance.LifeBarCamera.enabled = value;
			}
			else
			{
				if (value == false)
				{
					if (Instance != null && Instance.LifeBarCamera != null)
						Instance.LifeBarCamera.enabled = value;
				}
			}
			
		}
	}

	public static bool LifeBarCameraUseRenderTexture
	{
		set
		{
			// No null checks here, so Instance and its LifeBarCamera must already exist when this
			// is set.
			if(value)
				Instance.LifeBarCamera.targetTexture = GameViewCamera.gameViewTexture;
			else
				Instance.LifeBarCamera.targetTexture = null;
		}
	}

	/// <summary>
	/// Проверка и включение камеры рендера интерфейса, т.к. во время выбора самолета необходимо 
	/// выключать камеру
	/// </summary>
	public static bool GuiCameraEnabled
	{
		get 
		{ 
			// False before Init or when no UI camera was found.
			if(Instance != null && Instance.UiCamera != null)
				return Instance.UiCamera.enabled;
			return false;
		}
		set 
		{
			if(Instance != null && Instance.UiCamera != null)
				Instance.UiCamera.enabled = value;
		}
	}
	#endregion
	#endregion
	
	#region static methods

	/// <summary>
	/// Показать эффект "почти умер"
	/// </summary>
	/// <param name="show"></param>
	public static void ShowNearDeathEffect (bool show)
	{
		// Does nothing before Init; the effect object is created on the first call, attached to
		// this object, and then reused.
		if(Instance != null)
		{
			if( NearDeathObject == null)
				NearDeathObject = InstantiateAttach(Instance.Transform, Instance.NearDeathEffectPrefab, Vector3.zero, Quaternion.identity, false);
			// Calls Active only when the state really changes, so repeated calls with the same
			// value do nothing.
			if(NearDeathObject.activeSelf != show)
            {
				Active(NearDeathObject, show);
            }
		}
	}


	/// <summary>
	/// Метод должен быть вызван при убиство вражеского юнита (в UnitBase.OnCalculatStatistic())
	/// показывает инфу на прайс и опыт координатах WSPosition
	/// </summary>
	/// <param name="money"></param>
	/// <param name="experience"></param>
	/// <param name="WSPosition"></param>
	public static void ShowKillUnitInfos(int money, int experience, Vector3 WSPosition)
	{
		if(Instance != null)
		{
			// Pooling runs in three steps: first an inactive label is reused, otherwise a new one
			// is made while the pool holds fewer than MaxCacheLabels, otherwise the oldest label
			// is recycled.
			KillInfoLabels cache = null;
			foreach (KillInfoLabels cacheLabel in CacheLabels)
			{
				if(!cacheLabel.IsActive)
				{
					cache = cacheLabel;
					break;
				}
			}
			
			// New labels are loaded from Resources by path, parented to the UI camera and started
			// inactive; Init is expected to activate them.
			if (cache == null && CacheLabels.Count < MaxCacheLabels)
			{
				var obj = (GameObject)Instantiate(Resources.Load(KillInfoPerefabPath));
				obj.transform.parent = Instance.UiCamera.transform;
				
				cache = obj.GetComponent<KillInfoLabels>();
				CacheLabels.Add(cache);
				Active(obj, false);
			}
			else
				if(cache == null)
				{
					// With five labels all busy, the one at index 0 is taken and moved to the end,
					// so the next overflow takes the next oldest, round-robin.
					cache = CacheLabels[0];
					CacheLabels.RemoveAt(0);
					CacheLabels.Add(cache);

				}
			
			if(cache != null)
			{
				// Scale is reset to one because reparenting under the camera can leave another
				// scale on the label.
				cache.Transform.localScale = new Vector3(1, 1, 1);
				// The random offset is x in -1..1 and y in 0..1, so labels from kills at the same
				// spot spread sideways and only upward.
				cache.Init(money, experience, new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(0f, 1f)), WSPosition);
			}
		}
		else
			Debug.LogError("Error: can't show kill info labels cause Instance == null");
	}

	
	/// <summary>
	/// перевод координат точки point из системы с началом в углу экрана в систему с началом в центре экрана
	/// </summary>
	public static Vector2 PointScreenFromCornerToCenter(Vector2 point)
	{
		// Example: on a 1920x1080 screen the point (960,540) maps to (0,0), and the corner (0,0)
		// maps to (-960,-540).
		var screen = new Vector2(Screen.width, Screen.height);
		Vector2 center = screen/2;
		return point - center;
	}

	/// <summary>
	/// Растояние точки point от центра экрана
	/// </summary>
	public static float SqrOffsetFromScreenCenter(Vector2 point)
	{
		// Squared length, so no square root is taken; example on 1920x1080: (1060,540) gives an
		// offset of (100,0) and returns 10000.
		return PointScreenFromCornerToCenter(point).sqrMagnitude;
	}

	public static void ShowStageCompleteScreen(bool complete, string text, List<Bonus> achieved, List<Bonus> all)
	{
		// Removes leftover combat visuals before the result screen; requires Init to have run,
		// since Instance.Transform is read below.
		ShowNearDeathEffect(false);
		LifeBarIndicator.UnlinkAll();
		
		// Showing none also destroys any earlier complete or failed screen and clears history by
		// default.
		ShowGUIScreen(GUIScreen.none);
		Active(UpperStaticPanel, false);
		// Clearing again makes sure StageComplete is the only history entry whatever history state
		// existed before.
		ClearNavigationHistory();
		
		// StageComplete is added directly rather than through ShowGUIScreen, so it is recorded as
		// current without hiding panels again; a later ShowGUIScreen(StageComplete) reactivates
		// stageCompleteScript.
		NavigationState.Add(GUIScreen.StageComplete);
		// Only the success screen receives the text and bonus lists; the failed screen is just
		// instantiated.
		if(complete)
		{
			stageCompleteScript = InstantiateAttach<StageComplete> (Instance.Transform, Instance.StageCompletePrefab, Vector3.zero, Quaternion.identity, false);
			stageCompleteScript.Show(text, achieved, all);
		}
		else
		{
			stageFailedScript = InstantiateAttach<StageFailed> (Instance.Transform, Instance.StageFailedPrefab, Vector3.zero, Quaternion.identity, false);
		}

	}

	public static void ShowAchievementUnlock(AchievementName name, int level)
	{
        // Audio calls come first so the achievement sound starts with the popup.
        AudioManager.PauseAllAudioClip(3.0f);
        AudioManager.PlayAudioClipMusic(AudioEvent.Achivement, false, 1, false, 1);
		Achievement achieve = AchievementHelper.GetAchievement(name);
		// Passing true includes inactive children, which is needed because the popup is inactive
		// here; only the first localize component and first sprite found are changed.
		var locals = AchievementUI.gameObject.GetComponentsInChildren<UILocalizeExtend>(true);
		if (locals.Length > 0)
			locals[0].key = achieve.Name;

		var sprites = AchievementUI.gameObject.GetComponentsInChildren<UISprite>(true);
		if (sprites.Length > 0)
			sprites[0].spriteName = name.ToString();

		// The popup is switched on and then the three-argument Active overload is called with
		// false and 3; the level value is used only in the log line.
		Active(AchievementUI, true);
		Active(AchievementUI, false, 3);
		Debug.Log("Achievement unlocked \"" + name + "\" " + level + " grade");
	}

    public static void RegisterHighRankUnit(UnitBase unit)
    {
        if(Instance != null)
        {
            // Asks the existing marks for a reusable one through the Free extension, given the
            // unit's rank as an int.
            var cache = HighRankUnitsMarks.Free((int) unit.UnitRank);
            // Marks share the MaxCacheLabels limit of five; a new one is attached to this object's
            // parent, not to the manager.
            if (cache == null && HighRankUnitsMarks.Count < MaxCacheLabels)
            {
                cache = InstantiateAttach<HighRankUnitSpriteControl>(Instance.Transform.parent, Instance.HighRankUnitUIPrefab, Vector3.zero, Quaternion.identity, false);
                HighRankUnitsMarks.Add(cache);
            }
            // When five marks exist and Free returns none, this unit gets no mark.
            if (cache != null)
                cache.Attach(unit);
        }
    }
		
	/// <summary>
	/// показать окно screen.
	/// </summary>
	public static void ShowGUIScreen(GUIScreen screen, bool clearHistoryOnNone = true)
	{
		// Before Init, requests are only stored; Init replays each one in order through this same
		// method.
		if(Instance == null)
		{
			DelayInitializedScreens.Add(screen);
			return;
		}
		
		// A repeat of the current screen is not added again, which keeps HistoryBack and the back
		// button from landing on the same screen twice; FirstRunScreen is never recorded.
		if(screen != CurrentScreen && screen != GUIScreen.FirstRunScreen)
			NavigationState.Add(screen);
		
		// Every call first hides all shared panels and shows the upper static panel; the cases
		// below switch back on only what their screen uses.
		Active(IngameUi, false);
		Active(AircraftWeaponsUI, false);
		Active(SwitchWeaponsUI.Transform, false);
		Active(UpperStaticPanel, true);
		Active(EscMenuUI, false);
		Active(MainMenuUI, false);
		Active(NetworkUI, false);
        Active(FriendsScoresUI, false);
		// The stage complete screen is only deactivated here, not destroyed, so it can be shown
		// again when navigating back to StageComplete.
		if(stageCompleteScript != null)
			Active(stageCompleteScript.gameObject, false, false);

		// Ads are hidden on every screen; only MainMenuScreen shows them again.
		AdContainer.Hide();
		
		switch(screen)
		{
		case GUIScreen.AchievementsScreen:
				ContentPanel.SetView(ContainerElementType.Achievements);
				break;
		case GUIScreen.NewAchivementScreen:
			    ContentPanel.SetView(ContainerElementType.NewAchivements);
			    break;
		case GUIScreen.AllProfilesScreeen:
			ContentPanel.SetView(ContainerElementType.Profiles);
			break;
		case GUIScreen.Avatars:
			ContentPanel.SetView(ContainerElementType.Avatars);
			break;
		case GUIScreen.CreateProfileScreen:
			ContentPanel.SetView(ContainerElementType.ProfileCreate);
			break;
        case GUIScreen.EmailLoginScreen:
            ContentPanel.SetView(ContainerElementType.LoginProfile);
            break;
		case GUIScreen.CampaignStagesScreen:
			ContentPanel.SetView(ContainerElementType.StagesCampaign);
			break;
		case GUIScreen.DailyBonusScreen:
			ContentPanel.SetView(ContainerElementType.DailyBonus);
			break;
		// The pause screen uses the Esc menu instead of the content panel and hides the upper
		// panel.
		case GUIScreen.IngamePauseScreen:
            BBHelper.Hide();
			ContentPanel.SetView(ContainerElementType.Hide);
			Active(UpperStaticPanel, false);
			Active(EscMenuUI, true);
			break;
		// Not part of history, so back navigation cannot return to the first run screen.
		case GUIScreen.FirstRunScreen:
			Active(UpperStaticPanel, false);
			ShowFirstRunScreen(true);
			break;
		case GUIScreen.MainMenuScreen:
			ContentPanel.SetView(ContainerElementType.Hide);
			Active(MainMenuUI, true);
            AdContainer.Show();
			break;
		case GUIScreen.ProfileEditScreen:
			ContentPanel.SetView(ContainerElementType.ProfileEdit);
			break;
		case GUIScreen.RatingScreen:
			break;
		case GUIScreen.SettingsScreeen:
			ContentPanel.SetView(ContainerElementType.Options);
			break;
		case GUIScreen.ShopScreen:
			ContentPanel.SetView(ContainerElementType.ShopItems);
			break;
		case GUIScreen.ShowAllSurvivalsScreen:
			ContentPanel.SetView(ContainerElementType.ShowAllSurvivalMaps);
			break;
			case GUIScreen.ShowAllCampaignsScreen:
			ContentPanel.SetView(ContainerElementType.ShowAllCampaignMaps);
			break;
		case GUIScreen.ShowInfinityScreen:
			ContentPanel.SetView(ContainerElementType.ShowAllInifinityMaps);
			break;
		case GUIScreen.SurvivalStagesScreen:
			ContentPanel.SetView(ContainerElementType.StagesSurvival);
			break;
		case GUIScreen.StageDetailedInfo:
			ContentPanel.SetView(ContainerElementType.Briefing);
			break;
		case GUIScreen.ShopDetailedWeaponInfo:
			ContentPanel.SetView(ContainerElementType.ShopWeaponDetailedItem);
			break;
		case GUIScreen.ShopDetailedShiledInfo:
			ContentPanel.SetView(ContainerElementType.ShopShiledDetailedItem);
			break;
		// Aircraft targeting shows only the aircraft weapons panel, with content and upper panel
		// hidden.
		case GUIScreen.AircraftTargeting:
				Active(AircraftWeaponsUI, true);
			Active(UpperStaticPanel, false);
			ContentPanel.SetView(ContainerElementType.Hide);
			break;
		// The in-game panel stays visible behind the weapon switch panel, and SetView is called
		// after activation.
		case GUIScreen.SwitchWeapon:
			Active(SwitchWeaponsUI.Transform, true);
			Active(IngameUi.transform, true);
			SwitchWeaponsUI.SetView();
			ContentPanel.SetView(ContainerElementType.Hide);
			Active(UpperStaticPanel, false);
			break;
		// Reached after ShowStageCompleteScreen or through back navigation; with no stage complete
		// object only the panels are hidden.
		case GUIScreen.StageComplete:
			Active(UpperStaticPanel, false);
			ContentPanel.SetView(ContainerElementType.Hide);
			if(stageCompleteScript != null)
				Active(stageCompleteScript.gameObject, true, false);
			break;
		case GUIScreen.Credits:
			ContentPanel.SetView(ContainerElementType.Credits);
		break;
		case GUIScreen.ContinueStageScreen:
			ContentPanel.SetView(ContainerElementType.LastPlayingStage);
			break;
        case GUIScreen.FriendsScores:
            ContentPanel.SetView(ContainerElementType.FriendsScores);
            break;
			case GUIScreen.ShowNetworkLobby:
			ContentPanel.SetView(ContainerElementType.NetworkLobby);
			break;
		case GUIScreen.ShowNetworkStages:
			ContentPanel.SetView(ContainerElementType.NetworkStages);
			break;
		case GUIScreen.Education:
			ContentPanel.SetView(ContainerElementType.Education);
			break;
		case GUIScreen.FirstRunLogin:
			ClearNavigationHistory();
			Active(UpperStaticPanel, false);
			ContentPanel.SetView(ContainerElementType.NewLoginSystem);
			break;
		case GUIScreen.NewLoginSystem:
			ContentPanel.SetView(ContainerElementType.NewLoginSystem);
			break;
		case GUIScreen.Socials:
			ContentPanel.SetView(ContainerElementType.Socials);
			break;
			// None is the reset screen: it hides menu panels outside the Menu state and destroys
			// any stage result screens.
			case GUIScreen.none:
			// In the Menu state the upper panel stays on, as set above.
			if(GameStateManager.CurrentState != GameState.Menu)
			{
				Active(UpperStaticPanel, false);
				ContentPanel.SetView(ContainerElementType.Hide);
			}
			// Destroyed objects are set to null so later checks see that they are gone.
			if(stageCompleteScript != null)
			{
				Destroy(stageCompleteScript.gameObject);
				stageCompleteScript = null;
			}
			if(stageFailedScript != null)
			{
				Destroy(stageFailedScript.gameObject);
				stageFailedScript = null;
			}
			// With clearHistoryOnNone false, none stays in history as the current screen.
			if(clearHistoryOnNone)
				ClearNavigationHistory();
			break;
		default:
			Debug.LogWarning("Waring: show screen \"" + screen + "\" not implemented");
			break;
		}

	}
		
	/// <summary>
	/// Обновить текст диалога предупреждения.
	/// </summary>
	public static void UpdateAlertText(string text)
	{
		// Requires Init to have run, since AlertUi is used with no null check.
		var dialog = AlertUi.GetComponent<AlertDialog>();
		dialog.UpdateMessage(text);
	}

	public static void ShowAlert(AlertDialogInitParams alertParams)
	{
		ShowAlert(alertParams.captionKey, alertParams.messageKey, alertParams.btnKeys, alertParams.actions);
	}

    public static void ShowNetworkGUI(bool active)
    {
		Active(NetworkUI.transform, active);
    }
		
	/// <summary>
	/// показать диалог предупреждения
	/// </summary>
	/// <param name="captionKey">Ключ SqlDB для заголовка</param>
	/// <param name="messageKey">Ключ SqlDB для текста</param>
	/// <param name="btnKeys">Ключи SqlDB для текста кнопок</param>
	/// <param name="actions">Обработчики нажатия кнопок</param>
	/// <param name="skipHide">Скрывать диалог после нажатия (ветворить диалог в закрытом состоянии - удалить кнопку)</param>
    public static void ShowAlert(string captionKey, string messageKey, string[] btnKeys = null, Action[] actions = null, bool[] skipHide = null)
	{
		// Parameters are packed first so the same object can be queued; skipHide is not part of
		// it.
		var initParams = new AlertDialogInitParams(captionKey, messageKey, btnKeys, actions);
		// A dialog that is already open makes new alerts wait in the queue; HideAlert shows the
		// next one, so alerts appear one by one in call order.
		if(AlertUi == null || AlertUi.activeSelf)
		{
			AlertBeforeInitDelayedParamsQueue.Enqueue(initParams);
			return;
		}
			
		// Defaults: a single ok button, a null action for each button, and skipHide false for
		// each.
		if(btnKeys == null)
			btnKeys = new string[]{"ok"};
		
		// A caller's skipHide must hold at least as many entries as there are buttons (up to
		// three), since it is indexed below.
		if(actions == null)
			actions = new Action[btnKeys.Length];
		
		if(skipHide == null)
			skipHide = new bool[btnKeys.Length];
		
		// Rejected calls only log an error: null message, an empty button list, or a count
		// mismatch such as two buttons with one action.
		if(messageKey != null && btnKeys.Length > 0 && btnKeys.Length == actions.Length)
		{
			var dialog = AlertUi.GetComponent<AlertDialog>();
			Active(AlertUi, true);
			// A single button goes into the second of InitData's three button positions; two
			// buttons take the first and third; three fill all of them.
			if(btnKeys.Length == 1)
			{
				// один button
				dialog.InitData(captionKey, messageKey, null, btnKeys[0], null, null, actions[0], null, false, skipHide[0], false);
			} else {
				if(btnKeys.Length == 2) {
					// два button
					dialog.InitData(captionKey, messageKey, btnKeys[0], null, btnKeys[1], actions[0], null, actions[1], skipHide[0], false, skipHide[1]);
				} else {
					// три button
					if(btnKeys.Length > 2)
					{
						// Only the first three buttons and actions are used; any after the third
						// are ignored.
						dialog.InitData(captionKey, messageKey, btnKeys[0], btnKeys[1], btnKeys[2], actions[0], actions[1], actions[2], skipHide[0], skipHide[1], skipHide[2]);
					}
				}
			}
		}
		else
		{
			Debug.LogError("Error: incorrect params");
		}
	}
	
	/// <summary>
	/// скрыть диалог
	/// </summary>
	public static void HideAlert()
	{
		// Hiding frees the dialog, so the next queued alert, if any, is shown right away.
		Active(AlertUi, false);
		if(AlertBeforeInitDelayedParamsQueue != null && AlertBeforeInitDelayedParamsQueue.Count > 0)
			ShowAlert(AlertBeforeInitDelayedParamsQueue.Dequeue());
	}

	
	public static void ShowNews(string messageKey, PackName[] packs)
	{
		// Unlike ShowAlert, a news request before Init is dropped rather than queued.
		if(NewsDialog == null)
			return;
		
		var dialog = NewsDialog.GetComponent<NewsDialog>();
		
		Active(NewsDialog, true);
		dialog.InitData(messageKey, packs);
	}

	public static void HideNews()
	{
		Active(NewsDialog, false);
	}


	/// <summary>
	/// Requires Init; SetInfo is called before activation.
	/// </summary>
	public static void ShowAchievementInfo (Achievement achievement) 
	{
		var info = AchievementInfoUI.GetComponent<AchievementInfo>();
		info.SetInfo(achievement);
		Active (AchievementInfoUI, true);
	}
	
	public static void HideAchievementInfo () 
	{
		Active(AchievementInfoUI, false);
	}

	/// <summary>
	/// Очистить историю навигаци.
	/// </summary>
	public static void ClearNavigationHistory()
	{
		// Only the screen list is cleared; panels stay as they are until the next ShowGUIScreen.
		NavigationState.Clear();
	}

	/// <summary>
	/// Проверка наличия элементов в истории навигации.
	/// </summary>
	/// <returns>If the navigation history have items, than <c>true</c> else <c>false</c>.</returns>
	public static bool HaveNavigationQueue()
	{
		// One entry is just the current screen, so at least two are needed to have somewhere to go
		// back to.
		return NavigationState.Count > 1;
	}

	#region for general usage
	public static void ShowLoadingScreen ()
	{
		// Only one loading screen at a time; a second call while one exists does nothing.
		if(Instance != null && loadingScreen == null)
		{
			loadingScreen = InstantiateAttach<LoadingScreen>(Instance.Transform, Instance.LoadingScreenPrefab, Vector3.zero, Quaternion.identity, false);
			// Kept across scene loads so it can stay visible while the next level loads.
			DontDestroyOnLoad(loadingScreen.gameObject);
			loadingScreen.Init();
		}
	}
	

	/// <summary>
	/// Показать/скрыть эффект ЭМИ
	/// </summary>
	/// <param name="show"></param>
	public static void ShowEmpEffect(bool show)
	{
		// Before Init or without an EMP effect both directions do nothing.
		if(empEffect != null)
		{
			if(show)
				empEffect.Init();
			else
				empEffect.Hide();
		}
	}
	

	/// <summary>
	/// Показать/скрыть экран первого запуска
	/// </summary>
	/// <param name="show"></param>
	public static void ShowFirstRunScreen(bool show)
	{
		if(Instance != null)
		{
			// During gameplay, loading and waiting states any request is turned into a hide, so a
			// show call there destroys an existing screen instead.
			if (GameStateManager.CurrentState == GameState.InGame || GameStateManager.CurrentState == GameState.InNetworkGame || GameStateManager.CurrentState == GameState.LoadingLevelInProgress ||
			    GameStateManager.CurrentState == GameState.LevelStartingLoad || GameStateManager.CurrentState == GameState.WaitingForOtherPlayer || GameStateManager.CurrentState == GameState.WaitingUserForStartLevel)
			{
				show = false;
			}
			Debug.Log("GUIManagerFirstRunScreen " + show.ToString());
			// Each show call creates a new object and stores it, replacing the earlier reference.
			if(show)
				FirstRunScreenObject = InstantiateAttach(Instance.Transform, Instance.FirstRunScreenPrefab, Vector3.zero, Quaternion.identity, true);
			else if(FirstRunScreenObject != null)
			{
				Debug.Log("DestroyFirstRunScreen");
				Destroy(FirstRunScreenObject);
			}
			FirstRunScreenShow = show;
		}
		else
			Debug.LogError("Error: can't show first run screen, instance == null");
	}

	
	/// <summary>
	/// Надпись о воздушной тревоге в начале уровня
	/// </summary>
	public static void ShowWarningEnagage()
	{
		if(Instance != null)
			InstantiateAttach(Instance.Transform, Instance.WarningEnagagePrefab, Vector3.zero, Quaternion.identity, true);
		else
			Debug.LogError("Error: can't ShowWarningEnagage, instance == null");
	}
	
	
	public static void ShowRiffleAim()
	{
	    	    
	    // The scope shows only while zoomed, outside weapon switching, and when the selected
	    // turret's current weapon is of type IWS2000; any other case hides it.
	    if (InputManager.CurrentZoomState != ZoomState.None &&
			!Turret.IsSwitchingWeaponNow &&
	        (TurretHelper.SelectedTurret != null) &&
	        (TurretHelper.SelectedTurret.CurrentWeapon != null) &&
	        (TurretHelper.SelectedTurret.CurrentWeapon.WeaponType == PlayersWeapons.IWS2000))
	    {
	        ShowRiffleAim(true);
	    }
	    else
	    {
	        ShowRiffleAim(false);
	    }

	}

    /// <summary>
    /// Показать/скрыть прицел снайперской винтовки
    /// </summary>
	public static void ShowRiffleAim(bool show)
	{
		if(Instance != null)
		{
			// Created once on first use and reused after that.
			if(SniperAim == null)
				SniperAim = InstantiateAttach<SniperRiffleAim>(Instance.Transform, Instance.SniperRiffleAim, Vector3.zero, Quaternion.identity, true);
			SniperAim.Show(show);
			// The weapon view and the scope are opposites: showing the scope hides the weapon and
			// the other way around.
			TurretCamera.ViewWeapon(!show);
		}
		else
			Debug.LogError("Error: can't ShowRiffleAim, instance == null");
	}

	
	public static void ShowNotValidApkRun ()
	{
		// Two buttons, so they take the first and third dialog positions, with download and exit
		// actions.
		ShowAlert("CritError", "not_valid_apk", new string[] { "download", "exit" }, new Action[] { GameContent.DownloadNExit, GameContent.ExitGame });
		Analytics.LogScreen("Not valid APK run");
	}

	public static void ShowPurchaseVerificationErrorAlert(int errorCode, int successCode)
	{
		var error = false;
		// Only error codes 22 to 26 inclusive produce a dialog; all other codes return silently.
		if (errorCode >= 22 &&
			errorCode <= 26)
		{
			error = true;
		}

		if (!error)
		{
			return;
		}

		var errorDetail = "";
		// Example: errorCode 23 with successCode 0 gives the localized error_code_23 text, a
		// newline, then the no_validation_error text; successCode 5 would instead append the
		// also_validation_error text, a space and 5.
		errorDetail += Localization.Get("error_code_" + errorCode) + System.Environment.NewLine;
		// The built text is passed as the message argument, and the dialog gets the default single
		// ok button.
		errorDetail += successCode == 0 ? Localization.Get("no_validation_error") : Localization.Get("also_validation_error") +" "+ successCode.ToString();

		ShowAlert("error", errorDetail);
	}

	public static void FadeIn(float duration, Color color, float startAlpha, int alphaSign, bool inOut)
	{
		// The EMP effect object also serves as the full-screen fade; with no such object the call
		// does nothing.
		if(GuiManager.empEffect != null)
			GuiManager.empEffect.Show(duration, color, startAlpha, alphaSign, inOut);
	}

	public static void SetActiveLifeBars(bool isActive)
	{
		if (Instance != null)
		{
			if (Instance.LifeBarCamera != null)
			{
				// Switches the camera's whole GameObject, while LifeBarCameraEnabled switches only
				// the Camera component.
				Active(Instance.LifeBarCamera.gameObject, isActive);
			}
		}
	}

    public static void ShowAircraftWeaponCooldownComplete(AircraftSupportWeaponType type)
    {
        if (Instance != null)
        {
            // The notice object is created once on first use; each later call shows it again with
            // the sprite for the given support weapon type.
            if (CoolDownCompleteObject == null)
                CoolDownCompleteObject = InstantiateAttach<CooldownComplete>(Instance.Transform, Instance.CoolDownCompletePrefab, Vector3.zero, Quaternion.identity, true);
            CoolDownCompleteObject.Show(AircraftSupportHelper.GetIngameSupportSpriteName(type));
        }
        else
            Debug.LogError("Error: cannot ShowAircraftWeaponCooldownComplete() cause GuiManager Instance == null ");
    }
	#endregion
	

	

	/// <summary>
	/// Метод возвращает предыдущее окно если такового нет то экран не меняется
	/// </summary>
	public static void HistoryBack()
	{
		// Needs two or more entries; with just the current screen nothing changes.
		if(NavigationState.Count > 1)
		{
			// The current screen is removed first so that CurrentScreen names the previous one.
			NavigationState.RemoveAt(NavigationState.Count - 1);
			// That screen is already last in the list, so ShowGUIScreen does not record it again
			// and history shrinks by one.
			ShowGUIScreen(CurrentScreen);
		}
	}

	#endregion
	#region private methods
	/// <summary>
	/// Метод иницилизирует элементы интерфейса:
	/// метод проверяет наличии объекта и если нет то создает его
	/// </summary>
	void Init ()
	{
		// Runs from Awake and from Update when Instance is null; a second manager removes itself
		// and keeps the first one's panels.
		if(Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		
		// The kill label pool starts empty for each new instance.
		CacheLabels = new List<KillInfoLabels>();

		// получение камеры за которой закреплен этот объект
		if (UiCamera == null)
			UiCamera = NGUITools.FindInParents<Camera>(gameObject);

		// Only logged; the alert dialog set up below reads UiCamera.nearClipPlane.
		if(UiCamera == null)
			Debug.LogError("Error: can't get ui camera");
		
		//init ui screens
		if(ContentPanelScript == null)
		{
			// Each panel follows the same pattern: reuse a child named like its prefab if one
			// exists, otherwise instantiate the prefab under this object, then deactivate it so
			// nothing is visible until a screen asks for it.
			var panelTransform = Transform.FindChild(ContentPanelPrefab.name);
			if(panelTransform == null)
				ContentPanelScript = InstantiateAttach<ContentPanel>(Transform, ContentPanelPrefab, Vector3.zero, Quaternion.identity, true);
			else
				ContentPanelScript = panelTransform.GetComponent<ContentPanel>();
			// The content panel is deactivated here; ContentPanel.SetView is what later changes
			// its view.
			Active(ContentPanelScript.Transform, false);
		}
		if(UpperStaticPanel == null)
		{
			var panelTransform = Transform.FindChild(UpperStaticPanelPrefab.name);
			if(panelTransform == null)
				UpperStaticPanel = InstantiateAttach(Transform, UpperStaticPanelPrefab, Vector3.zero, Quaternion.identity, false);
			else
				UpperStaticPanel = panelTransform.gameObject;
			Active(UpperStaticPanel, false);
		}
		// The main menu panel is the only one whose prefab may be missing; without it MainMenuUI
		// stays null.
		if(MainMenuUI == null && MainMenuUIPrefab != null)
		{
			var panelTransform = Transform.FindChild(MainMenuUIPrefab.name);
			if(panelTransform == null)
				MainMenuUI = InstantiateAttach(Transform, MainMenuUIPrefab, Vector3.zero, Quaternion.identity, false);
			else
				MainMenuUI = panelTransform.gameObject;
			Active(MainMenuUI, false);
		}
		if(EscMenuUI == null)
		{
			var panelTransform = Transform.FindChild(EscMenuPrefab.name);
			if(panelTransform == null)
				EscMenuUI = InstantiateAttach(Transform, EscMenuPrefab, Vector3.zero, Quaternion.identity, false);
			else
				EscMenuUI = panelTransform.gameObject;
			Active(EscMenuUI, false);
		}
		if(IngameUi == null)
		{
			var panelTransform = Transform.FindChild(IngameUIprefab.name);
			if(panelTransform == null)
				IngameUi = InstantiateAttach(Transform, IngameUIprefab, Vector3.zero, Quaternion.identity, false);
			else
				IngameUi = panelTransform.gameObject;
			Active(IngameUi, false);
		}
		if(AircraftWeaponsUI == null)
		{
			var panelTransform = Transform.FindChild(AircraftWeaponsUIprefab.name);
			if(panelTransform == null)
				AircraftWeaponsUI = InstantiateAttach(Transform, AircraftWeaponsUIprefab, Vector3.zero, Quaternion.identity, false);
			else
				AircraftWeaponsUI = panelTransform.gameObject;
			Active(AircraftWeaponsUI, false);
		}
		// The weapon switch panel is stored as its component, since ShowGUIScreen calls SetView on
		// it.
		if(SwitchWeaponsUI == null)
		{
			var panelTransform = Transform.FindChild(SwitchWeaponsUIprefab.name);
			if (panelTransform == null)
				SwitchWeaponsUI = InstantiateAttach<WeaponsSwitchContainer>(Transform, SwitchWeaponsUIprefab, Vector3.zero, Quaternion.identity, false);
			else
				SwitchWeaponsUI = panelTransform.gameObject.GetComponent<WeaponsSwitchContainer>();
			
			Active(SwitchWeaponsUI.Transform, false);
		}
		
		// Runs after the UI camera lookup because the alert dialog's position uses the camera's
		// near clip plane, and it shows one alert held from before Init.
		InitAlertUi();
		InitNewsUi();
		if(AchievementUI == null)
		{
			var panelTransform = Transform.FindChild(AchievementPrefab.name);
			if(panelTransform == null)
				AchievementUI = InstantiateAttach(Transform, AchievementPrefab, new Vector3(0, 0, 0), Quaternion.identity, false);
			else
				AchievementUI = panelTransform.gameObject;
			Active(AchievementUI, false);
		}
		if(AchievementInfoUI == null)
		{
			var panelTransform = Transform.FindChild(AchievementInfoPrefab.name);
			if(panelTransform == null)
				AchievementInfoUI = InstantiateAttach(Transform, AchievementInfoPrefab, Vector3.zero, Quaternion.identity, true);
			else
				AchievementInfoUI = panelTransform.gameObject;
			Active(AchievementInfoUI, false);
		}
		// The EMP effect is looked up among this object's children but created under the parent.
		if(empEffect == null)
		{
			var panelTransform = Transform.FindChild(EmpEffectPrefab.name);
			if(panelTransform == null)
				empEffect = InstantiateAttach<EmpEffect>(Transform.parent, EmpEffectPrefab, Vector3.zero, Quaternion.identity, true);
			else
				empEffect = panelTransform.gameObject.GetComponent<EmpEffect>();
			Active(empEffect.Transform, false);
		}
        if (BBHelperUI == null)
        {
            var panelTransform = Transform.FindChild(BBHelperPrefab.name);
            if (panelTransform == null)
                BBHelperUI = InstantiateAttach(Transform, BBHelperPrefab, Vector3.zero, Quaternion.identity, true);
            else
                BBHelperUI = panelTransform.gameObject;
            Active(BBHelperUI, false);
        }
        if (FriendsScoresUI == null)
        {
            var panelTransform = Transform.FindChild(FriendsScoresPrefab.name);
            if (panelTransform == null)
                FriendsScoresUI = InstantiateAttach(Transform, FriendsScoresPrefab, Vector3.zero, Quaternion.identity, false);
            else
                FriendsScoresUI = panelTransform.gameObject;
            Active(FriendsScoresUI, false);
        }
        if (WaitingControlObject == null)
		{
			var panelTransform = Transform.FindChild(WaitingControlPrefab.name);
			if(panelTransform == null)
				WaitingControlObject = InstantiateAttach(Transform, WaitingControlPrefab, Vector3.zero, Quaternion.identity, true);
			else
				WaitingControlObject = panelTransform.gameObject;
            Active(WaitingControlObject, false);
		}
		// Removing the handler before adding it keeps a repeated Init from subscribing it twice.
		GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
		GameStateManager.OnGameStateChanged += GameStateManager_OnGameStateChanged;

		InputManager.InitJoystick();
		GameContent.RegisterManager(this);
		// Screens requested before Init are replayed in call order, so the last one ends up
		// visible.
		foreach(var screen in DelayInitializedScreens)
			ShowGUIScreen(screen);
		

		// The manager and its child panels persist across scene loads, which is why the panel
		// fields can remain valid.
		DontDestroyOnLoad(Instance.gameObject);
		// Starting in the menu shows the background at once, since no state change event will do
		// it for this state.
		if(GameStateManager.CurrentState == GameState.Menu)
			ShowMainMenuBackground();
	}

	
	void InitAlertUi()
	{
		if(AlertUi == null)
		{
			var panelTransform = Transform.FindChild(AlertUiPrefab.name);
			// Placed slightly in front of the camera's near clip plane, at depth near plane plus
			// 0.8.
			if(panelTransform == null)
				AlertUi = InstantiateAttach(Transform, AlertUiPrefab, new Vector3(0, 0, UiCamera.nearClipPlane + 0.8f), Quaternion.identity, false);
			else
				AlertUi = panelTransform.gameObject;
			Active(AlertUi, false);
		}
		
		// Only one queued alert is shown here; the rest follow one at a time as each is hidden.
		if(AlertBeforeInitDelayedParamsQueue != null && AlertBeforeInitDelayedParamsQueue.Count > 0)
		{
			var parameter = AlertBeforeInitDelayedParamsQueue.Dequeue();
			ShowAlert(parameter);
		}
	}
	
	void InitNewsUi()
	{
		// Same find-or-create pattern as the panels in Init, ending deactivated.
		if(NewsDialog == null)
		{
			var panelTransform = Transform.FindChild(NewsDialogPrefab.name);
			if(panelTransform == null)
				NewsDialog = InstantiateAttach(Transform, NewsDialogPrefab, Vector3.zero, Quaternion.identity, true);
			else
				NewsDialog = panelTransform.gameObject;
			Active(NewsDialog, false);
		}
	}
	#endregion
	
	void Start()
	{
		// Starts the server connection check once the scene has started.
		CheckConnectionAgain();	
	}
	
	void CheckConnectionAgain()
	{
		// Unsubscribing first keeps retries from adding the handler more than once.
		ServerConnection.ServerCommunication.CheckConnectionEnd -= ServerCommunication_OnCheckConnectionEnd;
		ServerConnection.ServerCommunication.CheckConnectionEnd += ServerCommunication_OnCheckConnectionEnd;
        ServerConnection.ServerCommunication.InitializeConnection();
	}
	
	void ServerCommunication_OnCheckConnectionEnd (bool status)
	{ 
		ServerConnection.ServerCommunication.CheckConnectionEnd -= ServerCommunication_OnCheckConnectionEnd;
		// The handler removes itself first, so each check fires it only once.
		if(status)
		{
			// Logs in automatically only when a current profile has both email and password
			// stored.
			if (Profile.Current != null && !string.IsNullOrEmpty(Profile.Current.Email) && !string.IsNullOrEmpty(Profile.Current.Password))
			{
				ServerConnection.ServerCommunication.LogIn(Profile.Current.Email, Profile.Current.Password);
			}
		}
		else
		{
			// A failed check retries after 5 seconds by method name through Invoke, subscribing
			// again and repeating until a check succeeds.
			Invoke("CheckConnectionAgain", 5);
		}
	}

	void Awake ()
	{
		// Setting up in Awake lets other objects call the static methods from their own Start.
		Init();
	}
	
	void TEST(int e, int s)	
	{
		ShowPurchaseVerificationErrorAlert(e, s);
		Debug.Log(e + " " + s);
	}
	void Update()
	{
		// Sets the manager up again if Instance has become null.
		if(Instance == null)
			Init();

		// Network requests and cooldowns are advanced from here every frame, including while menus
		// are open.
		ServerConnection.Web.WebRequestManager.Update();
		CooldownControl.UpdateCoolDowns();
		// Back goes one step through history only in pause, menu or stage complete states, only
		// when there is somewhere to go back to, and not while an alert is open.
		if((GameStateManager.CurrentState == GameState.OnPause || GameStateManager.CurrentState == GameState.Menu|| GameStateManager.CurrentState == GameState.StageComplete) && InputManager.IsBackPressed && NavigationState.Count > 1 && !AlertUi.activeSelf)
		{
			// Same steps as HistoryBack: drop the current entry, then show the one now last.
			NavigationState.RemoveAt(NavigationState.Count - 1);
			ShowGUIScreen(CurrentScreen);
			ButtonBack.IsPressed = false;
		}
		else
			if(GameStateManager.CurrentState == GameState.Menu && InputManager.IsBackPressed && !HaveNavigationQueue())
		{
			// Back on the main menu with no history asks whether to exit; Yes calls ExitGame and
			// No has no action.
			ShowAlert("AUSExit", "Are_you_sure", new string[]{"Yes", "No"}, new Action[]{GameContent.ExitGame, null});
			ButtonBack.IsPressed = false;
		}
	}
	#region on GameState change
	
	/// <summary>
	/// Handles every game state change: the in-game panel and sniper scope are hidden first, then
	/// each state turns on its own screen and effects.
	/// </summary>
	static void GameStateManager_OnGameStateChanged ()
	{
		//close all not always active windows
		Active(IngameUi, false);
		ShowRiffleAim(false);
		
		// in targeting mode
		if(GameStateManager.CurrentState == GameState.AircraftTargetingMode)
		{
			ShowGUIScreen(GUIScreen.AircraftTargeting);		
			ShowNearDeathEffect(false);
			ShowEmpEffect(false);
		}
		// Curr game  state is MENU
		else if(GameStateManager.CurrentState == GameState.Menu)
		{
			// Returning to the menu from ActivePause leaves the interface as it is; any other way
			// into the menu resets history, menu screen, background and high rank marks.
			if (GameStateManager.PreviousState != GameState.ActivePause)
			{
				ClearNavigationHistory();
				ShowGUIScreen(GUIScreen.MainMenuScreen);
				ShowMainMenuBackground();
				ClearHighRankUnitUI();
				ShowNearDeathEffect(false);
			}
		}
		// game state is Pause
		else if(GameStateManager.CurrentState == GameState.OnPause)
		{
			// History is cleared before the pause screen so it is the only entry, and back
			// navigation has nothing to pop.
			ClearNavigationHistory();
			ShowGUIScreen(GUIScreen.IngamePauseScreen);
			ShowNearDeathEffect(false);
			
			// Life bars are switched off for the pause.
			LifeBarCameraEnabled = false;
		}
		//show ingame GUI
		else if(GameStateManager.CurrentState == GameState.InGame ||GameStateManager.CurrentState == GameState.InNetworkGame)
		{			
			// In-game has no history: showing none resets the screens, then the in-game panel
			// comes back and the scope is checked again.
			ClearNavigationHistory();
			ShowGUIScreen(GUIScreen.none);
			Active(IngameUi, true);
			ShowRiffleAim();
			// Has no effect when life bar rendering is set to None, per the setter's rule.
			LifeBarCameraEnabled = true;
		}
		else if(GameStateManager.CurrentState == GameState.LoadingLevelInProgress)
		{
			ClearNavigationHistory();
			ShowNearDeathEffect(false);
		}
		else if(GameStateManager.CurrentState == GameState.SwitchingWeapons)
		{			
			// Weapon switching keeps history, so the switch screen is added on top of it.
			ShowGUIScreen(GUIScreen.SwitchWeapon);
		}
		else if(GameStateManager.CurrentState == GameState.LevelStartingLoad || GameStateManager.CurrentState == GameState.StageLoading)
		{
			// Level loading drops menu screens, shows the persistent loading screen and removes
			// the previous level's rank marks.
			ShowGUIScreen(GUIScreen.none);
			ShowLoadingScreen();
			ClearHighRankUnitUI();
			ShowNearDeathEffect(false);
		}
		else if(GameStateManager.CurrentState == GameState.WaitingUserForStartLevel || GameStateManager.CurrentState == GameState.WaitingForOtherPlayer)
		{
			// The explicit settings check matches the setter, which would ignore true anyway when
			// rendering is None.
			if (LifebarSettings.CurrentLifeBarsRendering != LifeBarRenderingType.None)
			{
				LifeBarCameraEnabled = true;
			}
        }
        else if (GameStateManager.CurrentState == GameState.StageComplete)
        {
            // Achievement info and the cooldown notice are hidden when a stage completes; the
            // result screen itself comes from ShowStageCompleteScreen.
            HideAchievementInfo();
			HideAircraftWeaponCooldownComplete();
        } 
	}
	
	static void ShowMainMenuBackground()
	{
		if(Instance != null && Instance.UseBGImage)
		{				
			// Each call creates a new background and keeps it across scene loads.
			var background = InstantiateAttach<MainMenuBackground>(Instance.Transform, Instance.MainMenuBackgroundPrefab, Vector3.zero, Quaternion.identity, false);
			DontDestroyOnLoad(background.gameObject);
			background.Init();
		}
	}
	
	static void ClearHighRankUnitUI()
	{
		// Marks already destroyed compare equal to null and are skipped; the set is then emptied,
		// so RegisterHighRankUnit creates new marks up to the limit of five.
		foreach(var cache in HighRankUnitsMarks)
		{
			if(cache != null)
				Destroy(cache.gameObject);
		}
		HighRankUnitsMarks.Clear();
	}
	
	static void HideAircraftWeaponCooldownComplete()
	{
		// Does nothing when the notice was never created.
		if(Instance != null && CoolDownCompleteObject != null)
			CoolDownCompleteObject.Hide();
	}
	#endregion
}
