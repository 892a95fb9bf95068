/*
 * Drives one menu content area. SetView takes a screen type, readies the shared slidable grid and
 * the panel, builds that screen's items from prefabs through one of the Fill methods, and sets the
 * localized header. The component registers itself as a static instance in Awake, so the static
 * entry points do nothing until a panel has woken. Each Fill method replaces Items with new
 * containers and passes them, with a start index, to ContainerGrid.SetViewElements. The
 * friends-score screen is asynchronous: FriendsCallback answers a friends request and starts a
 * chain of picture requests, one per friend, and the last step of that chain fills the grid.
 */
using System;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

[AddComponentMenu("Gui/Container/ContentPanelScript")]
public class ContentPanel : UnityBehaviour
{
	/// <summary>
	/// Grid that every screen fills. SetView initializes it on first use and moves it back to the
	/// origin on each call.
	/// </summary>
	public GridSlidable ContainerGrid;
	/// <summary>
	/// SetPanelSize checks this panel for null before resizing its clip range, but SetView and
	/// SetVisibleBackgroundAndHeader move its transform without that check.
	/// </summary>
	public UIPanel MainPanel;
	
	// Elements that will be presented in grid
	// * ProfileContainer
	public GameObject ProfileContainerPrefab;
	// * ProfileEdiContainer
	public GameObject ProfileEditPrefab;
	// * DailyBonusContainer
	public GameObject DailyBonusPrefab;
	// Small stage info
	public GameObject SmallStageInfoPrefab;
	// Chaper info
	public GameObject BigStagesInfoPrefab;
	// Readiness information
	public GameObject BriefingInfoPrefab;
	// Settings panel
	public GameObject SettingsPanelPrefab;
	// Shop panel
	public GameObject TabContainerStorePanelPrefab;
	// Avatar
	public GameObject AvatarPrefab;
	// achievement
	public GameObject AchievementPrefab;
	/// <summary>
	/// Used only by FillNewAchivements, while AchievementPrefab serves FillAchievements.
	/// </summary>
	public GameObject NewAchievementPrefab;
	// Credit
	public GameObject CreditsPrefab;
	// FriendsScore
	public GameObject FriendScorePrefab;
	/// <summary>
	/// Instantiated at most once, in FillFriendsScores, and kept in the static inviteButton
	/// afterwards.
	/// </summary>
	public GameObject FriendShareButtonPrefab;
	// Network lobby
	public GameObject NetworkLobbyPrefab;
	// Login
	public GameObject  LoginPrefab;
	// Social Buttons
	public GameObject  SocialPrefab;
	
	// Panel elements
	public UILocalizeExtend HeaderLabelLocalize;
	/// <summary>
	/// Gets its text at the end of every SetView call, from whatever key HeaderLabelLocalize holds
	/// at that point.
	/// </summary>
	public UILabel Header;
	/// <summary>
	/// SetPanelSize sets this sprite's width without a null check, so it must be assigned.
	/// </summary>
	public UISprite HeaderBackground;
	public UISprite Background;
	/// <summary>
	/// Of the shown screens, only ShopItems changes this sprite, and it hides it.
	/// </summary>
	public UISprite BackgroundShadow;
	public UISprite BackgroundPanelLines;
	
	// Object for internal and external calls
	[System.NonSerialized] private List<ContainerElementBase> Items = new List<ContainerElementBase>();
	/// <summary>
	/// Rebuilt by each FriendsCallback and then read by index by the picture chain.
	/// </summary>
	[System.NonSerialized] private List<FacebookFrienditem> friendList = new List<FacebookFrienditem>();
		
	// Vars
	private static ContentPanel Instance;
	/// <summary>
	/// Static, so one button is reused across screens. SetView hides it on every call, and only
	/// FillFriendsScores shows it again.
	/// </summary>
	private static ButtonFBFriendInvite inviteButton;
	
	/// <summary>
	/// Maps a screen type to the grid page that was showing when SetView last left that screen.
	/// </summary>
	private static Dictionary<ContainerElementType, int> screenHistory = new Dictionary<ContainerElementType, int>();
	/// <summary>
	/// Starts as Hide, so the first SetView call has no page to record.
	/// </summary>
	private static ContainerElementType currentScreen = ContainerElementType.Hide;
	/// <summary>
	/// Start page passed to SetViewElements. Each Fill method sets it to 0 before it builds the
	/// grid.
	/// </summary>
	private static int screenIndex = 0;

	/// <summary>
	/// Switches the content area to viewType. The steps common to every screen run first, then the
	/// switch adds per-screen grid layout, panel size, header key and content, and the header label
	/// is refreshed last.
	/// </summary>
	public static void SetView(ContainerElementType viewType)
	{
		// Returns without doing anything until Awake has set Instance.
		if (Instance == null)
			return;
		
		// Grid setup and listener registration run only while the grid reports it is not ready, so
		// listeners are not added a second time on later calls.
		if (!Instance.ContainerGrid.IsReady)
		{
			Instance.ContainerGrid.Init();
			Instance.ContainerGrid.InitListeners();
		}
		// Moves the grid back to its origin so the new screen does not start at the offset the
		// previous screen was scrolled to.
		Instance.ContainerGrid.Transform.localPosition = Vector3.zero;
		Active(Instance.Transform, true, true);
		
		// Hidden here for every screen. FriendsScores makes it visible again inside
		// FillFriendsScores.
		if (inviteButton != null)
			Active(inviteButton.gameObject.transform, false, true);
		
		// remember the page of the screen we are leaving
		if (currentScreen != ContainerElementType.Hide)
		{
			// Records the page of the screen being left. It must run before currentScreen is
			// overwritten a few lines below.
			if (screenHistory.ContainsKey(currentScreen))
				screenHistory[currentScreen] = Instance.ContainerGrid.ScreenIndex;
			else
				screenHistory.Add(currentScreen, Instance.ContainerGrid.ScreenIndex);
		}
		
		// The paging indicator gets a fixed y of -563 on every call, and the x and z values it
		// already had are kept.
		Transform indicator = Instance.ContainerGrid.pagingIndicatorTransform;
		indicator.localPosition = new Vector3(indicator.localPosition.x, -563f, indicator.localPosition.z);
		
		// Looks up the page saved for the incoming screen and uses 0 if none was saved.
		currentScreen = viewType;
		if (screenHistory.ContainsKey(currentScreen))
			screenIndex = screenHistory[currentScreen];
		else
			screenIndex = 0;
		
		// Default size and position for every screen. Cases below may override them, and a
		// SetVisibleBackgroundAndHeader(false) call moves the panel back to y 0.
		Instance.SetPanelSize(1536f, 1024f);
		Instance.MainPanel.transform.localPosition = new Vector3(0f, -64f, 0f);
		
		// A view type with no case keeps the defaults above, leaves the previous grid contents,
		// and still refreshes the header.
		switch (viewType)
		{
		case ContainerElementType.ProfileCreate:
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 110, 200, 1, 1, Vector3.zero);
			Instance.FillCreateProfiles();
			Instance.HeaderLabelLocalize.key = "register_caption";
			break;
		case ContainerElementType.LoginProfile:
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 110, 200, 1, 1, Vector3.zero);
			Instance.FillCreateProfiles();
			Instance.HeaderLabelLocalize.key = "login_caption";
			break;
		case ContainerElementType.Profiles:
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 110, 200, 1, 4, Vector3.zero);
			Instance.FillAllProfiles();
			Instance.HeaderLabelLocalize.key = "Profiles";
			break;
		case ContainerElementType.ProfileEdit:
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 1536, 1024, 1, 1, Vector3.zero);
			Instance.SetVisibleBackgroundAndHeader(false);
			Instance.FillProfileForEdit();
			Instance.HeaderLabelLocalize.key = "Person";
			break;
		// Empties the grid and deactivates the whole panel. The header is still refreshed below.
		case ContainerElementType.Hide:
			Instance.ContainerGrid.SetViewElements(null, 0);
			Active(Instance.Transform, false, true);
			break;
		case ContainerElementType.ShowAllSurvivalMaps:
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 1536, 1024, 1, 1, Vector3.zero);
			Instance.FillCampaginsOrSurvivals(BigStagesContainer.StagesContainerContentType.Survival);
			indicator.localPosition = new Vector3(indicator.localPosition.x, -563f, indicator.localPosition.z);
			Instance.SetVisibleBackgroundAndHeader(false);
			break;
		case ContainerElementType.ShowAllCampaignMaps:
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 1536, 1024, 1, 1, Vector3.zero);
			Instance.FillCampaginsOrSurvivals(BigStagesContainer.StagesContainerContentType.Campaign);
			Instance.SetVisibleBackgroundAndHeader(false);
			break;
		case ContainerElementType.ShowAllInifinityMaps:
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 1536, 1024, 1, 1, Vector3.zero);
			Instance.FillCampaginsOrSurvivals(BigStagesContainer.StagesContainerContentType.Infinity);
			indicator.localPosition = new Vector3(indicator.localPosition.x, -563f, indicator.localPosition.z);
			Instance.SetVisibleBackgroundAndHeader(false);
			break;
		case ContainerElementType.StagesCampaign:
			// No header key is set here, because FillStages picks the key from the clicked map.
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 512, 512, 3, 6, new Vector3(-0.33f, 0.27f, 0f));
			Instance.FillStages(true);
			break;
		case ContainerElementType.StagesSurvival:
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 430, 460, 3, 6, new Vector3(-0.33f, 0.225f, 0f));
			// Overrides the 1536 by 1024 default set before the switch.
			Instance.SetPanelSize(1404f, 1004f);
			Instance.FillStages(false);
			break;
		case ContainerElementType.Briefing:
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 1536, 1300, 1, 1, Vector3.zero);
			Instance.FillBriefing();
			Instance.SetVisibleBackgroundAndHeader(false);
			break;
		case ContainerElementType.LastPlayingStage:
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 110, 160, 1, 1, Vector3.zero);
			Instance.FillLastStageBriefing();
			// The header key is the stage name, and it changes only when a last opened stage
			// exists.
			if (Profile.Current.LastOpenedStage != null)
				Instance.HeaderLabelLocalize.key = Profile.Current.LastOpenedStage.stageName;
			break;
		case ContainerElementType.Options:
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 1536, 1024, 1, 1, Vector3.zero);
			Instance.FillSettings();
			Instance.HeaderLabelLocalize.key = "Options";
			Instance.SetVisibleBackgroundAndHeader(false);
			break;
		case ContainerElementType.ShopItems:
			// Grid cells and panel both use 5000 by 3000, so the single shop tab container fills
			// the area.
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 5000, 3000, 1, 1, Vector3.zero);
			Instance.SetPanelSize(5000f, 3000f);
			Instance.FillShopItems();
			Instance.SetVisibleBackgroundAndHeader(false);
			Instance.BackgroundShadow.gameObject.SetActive(false);
			break;
		case ContainerElementType.ShopWeaponDetailedItem:
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 110, 160, 1, 1, Vector3.zero);
			Instance.FillShopDetailedItemWeapon();
			Instance.HeaderLabelLocalize.key = "Store";
			break;
		case ContainerElementType.ShopShiledDetailedItem:
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 110, 160, 1, 1, Vector3.zero);
			Instance.FillShopDetailedItemShield();
			Instance.HeaderLabelLocalize.key = "Store";
			break;
		case ContainerElementType.Avatars:
			Instance.SetPanelSize(1536f, 1024f);
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 430, 460, 3, 6, new Vector3(-0.3f, 0.225f, 0f));
			Instance.FillAvatars();
			Instance.HeaderLabelLocalize.key = "ChooseAvatar";
			break;
		case ContainerElementType.Achievements:
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 136, 133, 5, 15, new Vector3(-0.33f, 0.27f, 0f));
			Instance.FillAchievements();
			Instance.HeaderLabelLocalize.key = "AchievementsScreen";
			break;
		case ContainerElementType.NewAchivements:
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 430, 460, 3, 6, new Vector3(-0.33f, 0.225f, 0f));
			Instance.SetPanelSize(1404f, 1004f);
			Instance.FillNewAchivements();
			Instance.HeaderLabelLocalize.key = "AchievementsScreen";
			break;
		case ContainerElementType.DailyBonus:
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 1536, 1300, 1, 1, Vector3.zero);
			Instance.FillDailyBonus();
			Instance.SetVisibleBackgroundAndHeader(false);
			break;
		case ContainerElementType.Credits:
			// Credits uses zero-sized cells because it holds a single container.
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 0, 0, 1, 1, Vector3.zero);
			Instance.FillCredits();
			Instance.HeaderLabelLocalize.key = "credits_header";
			break;
		case ContainerElementType.FriendsScores:
			// The grid stays empty when this case returns. The friend rows arrive later through
			// the picture callback chain.
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 96, 720, 1, 3, new Vector3(-0.33f, 0.27f, 0f));
			Instance.FillFriendsScores();
			Instance.HeaderLabelLocalize.key = "Friends_scores_header";
			break;
		case ContainerElementType.NetworkLobby:
			Instance.HeaderLabelLocalize.key = "network";
			// Cell size matches the 1404 by 1004 panel set on the next line.
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 1404, 1004, 1, 1, Vector3.zero);
			Instance.SetPanelSize(1404f, 1004f);
			Instance.FillNetworkLobby();
			break;
		case ContainerElementType.NetworkStages:
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 430, 460, 3, 6, new Vector3(-0.33f, 0.225f, 0f));
			Instance.SetPanelSize(1404f, 1004f);
			Instance.FillNetworkStages();
			Instance.HeaderLabelLocalize.key = "create";
			break;
		case ContainerElementType.Education:
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 1536, 1300, 1, 1, Vector3.zero);
			Instance.FillEducationStages();
			Instance.SetVisibleBackgroundAndHeader(false);
			break;
		case ContainerElementType.NewLoginSystem:
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 1536, 1024, 1, 1, Vector3.zero);
			Instance.SetPanelSize(1536f, 1024f);
			Instance.FillNewLoginSystem();
			Instance.SetVisibleBackgroundAndHeader(false);
			break;
		case ContainerElementType.Socials:
			Instance.ContainerGrid.SetInfo(UIGrid.Arrangement.Horizontal, 1536, 1024, 1, 1, Vector3.zero);
			// The panel is 2048 by 1536, larger than the 1536 by 1024 cell used for the single
			// socials container.
			Instance.SetPanelSize(2048f, 1536f);
			Instance.SetVisibleBackgroundAndHeader(false);
			Instance.FillSocials();
			Instance.HeaderLabelLocalize.key = "socials";
			break;
		}
		
		// Cases that set no key, such as Briefing, reuse the key left by an earlier screen.
		Instance.Header.text = Localization.Get(Instance.HeaderLabelLocalize.key).ToUpper();
	}
	
	/// <summary>
	/// Forwards to the static GridSlidable.ShowIndex and does not involve Instance.
	/// </summary>
	public static void SlideToScreen(int screen)
	{ 
		GridSlidable.ShowIndex(screen);
	}
	
	/// <summary>
	/// The last component to wake becomes the target of every static call.
	/// </summary>
	void Awake()
	{ 
		Instance = this;
	}
	
	/// <summary>
	/// Resizes the clip range, the grid collider and the background sprites. The clip height gets
	/// an extra 512, so 1536 by 1024 gives a clip of 1536 by 1536, while the collider and sprites
	/// get exactly 1536 by 1024.
	/// </summary>
	void SetPanelSize(float width, float heigh)
	{
		if (MainPanel != null)
			MainPanel.clipRange = new Vector4(MainPanel.clipRange.x, MainPanel.clipRange.y, width, heigh + 512f);
		
		// Only x and y of the collider follow the panel size. Its depth is kept.
		BoxCollider gridCollider = ContainerGrid.gameObject.GetComponent<BoxCollider>();
		if (gridCollider != null)
			gridCollider.size = new Vector3(width, heigh, gridCollider.size.z);
		
		if (Background != null)
		{
			Background.width = (int)width;
			Background.height = (int)heigh;
		}
		
		if (BackgroundPanelLines != null)
		{
			BackgroundPanelLines.width = (int)width;
			BackgroundPanelLines.height = (int)heigh;
		}
		
		// Only the width of the header strip follows the panel size. Its height is left as it is.
		HeaderBackground.width = (int)width;
	}
	
	/// <summary>
	/// Showing the chrome puts the panel at y -64, and hiding it puts the panel at the origin. The
	/// header strip, the background, the header label and the panel lines are switched together.
	/// </summary>
	void SetVisibleBackgroundAndHeader(bool visible)
	{ 
		if (visible)
			Instance.MainPanel.transform.localPosition = new Vector3(0f, -64f, 0f);
		else
			Instance.MainPanel.transform.localPosition = Vector3.zero;
		
		Instance.HeaderBackground.gameObject.SetActive(visible);
		Instance.Background.gameObject.SetActive(visible);
		Instance.HeaderLabelLocalize.gameObject.SetActive(visible);
		Instance.BackgroundPanelLines.gameObject.SetActive(visible);
	}
	
	private void FillCreateProfiles()
	{
	}
	
	private void FillLoginProfile()
	{
	}
		
	/// <summary>
	/// Creates one ProfileContainer for each entry in ProfileEditButtonSwitch.profiles, in list
	/// order. An empty list gives an empty grid.
	/// </summary>
	private void FillAllProfiles()
	{
		screenIndex = 0;
		Items = new List<ContainerElementBase>();
		for (int i = 0; i < ProfileEditButtonSwitch.profiles.Count; i++)
		{
			ProfileContainer container = InstantiateAttach<ProfileContainer>(Transform, ProfileContainerPrefab, Vector3.zero, Quaternion.identity, false);
			container.SetProfileLite(ProfileEditButtonSwitch.profiles[i]);
			Items.Add(container);
			Active(container.Transform, false, true);
		}
		ContainerGrid.SetViewElements(Items, screenIndex);
	}
	
	private void FillProfileForEdit()
	{
		screenIndex = 0;
		Items = new List<ContainerElementBase>();
		// Uses plain Instantiate, so unlike most screens the edit container is not attached under
		// this transform here.
		GameObject editObject = (GameObject)Instantiate(ProfileEditPrefab);
		ProfileEditContainer container = editObject.GetComponent<ProfileEditContainer>();
		container.SetProfile(Profile.Current);
		Items.Add(container);
		Active(editObject, false, true);
		ContainerGrid.SetViewElements(Items, screenIndex);
	}
	
	/// <summary>
	/// The daily bonus container is created with plain Instantiate and initialized before the grid
	/// receives it.
	/// </summary>
	private void FillDailyBonus()
	{
		screenIndex = 0;
		Items = new List<ContainerElementBase>();
		GameObject bonusObject = (GameObject)Instantiate(DailyBonusPrefab);
		DailyBonusContainer container = bonusObject.GetComponent<DailyBonusContainer>();
		// Init runs before the container is passed to Active and to the grid.
		container.Init();
		Items.Add(container);
		Active(bonusObject, false, true);
		ContainerGrid.SetViewElements(Items, screenIndex);
	}
	
	/// <summary>
	/// A single credits container is attached and shown as the grid's only page.
	/// </summary>
	private void FillCredits()
	{
		screenIndex = 0;
		Items = new List<ContainerElementBase>();
		CreditsContainer container = InstantiateAttach<CreditsContainer>(Transform, CreditsPrefab, Vector3.zero, Quaternion.identity, false);
		Items.Add(container);
		Active(container.Transform, false, true);
		ContainerGrid.SetViewElements(Items, screenIndex);
	}
	
	/// <summary>
	/// Builds one big map card for each loaded mission, and each card shows content of the
	/// requested type.
	/// </summary>
	private void FillCampaginsOrSurvivals(BigStagesContainer.StagesContainerContentType cType)
	{
		screenIndex = 0;
		// When missions have not been loaded, this logs and returns, and both Items and the grid
		// are left as they were.
		if (MissionManager.AllMissions == null)
		{
			Debug.LogError("Error: Not mission information has been loaded see log for details");
			return;
		}
		
		Items = new List<ContainerElementBase>();
		for (int i = 0; i < MissionManager.AllMissions.Count; i++)
		{
			// Only indices 0 and 1 are considered, so there are at most two cards. A null entry
			// among them is skipped.
			if (MissionManager.AllMissions[i] != null && i < 2)
			{
				BigStagesContainer container = InstantiateAttach<BigStagesContainer>(Transform, BigStagesInfoPrefab, Vector3.zero, Quaternion.identity, false);
				container.SetInfo(MissionManager.AllMissions[i], cType);
				Items.Add(container);
				Active(container.Transform, false, true);
			}
		}
		ContainerGrid.SetViewElements(Items, screenIndex);
	}
	
	/// <summary>
	/// Lists the small stage tiles of the map last clicked in BigStagesContainer. It uses campaign
	/// stages when isCampaign is true and survival stages otherwise.
	/// </summary>
	private void FillStages(bool isCampaign)
	{	
		screenIndex = 0;
		if (BigStagesContainer.clickedLmi == null)
		{
			Debug.LogError("Error: Not mission information has been loaded see log for details");
			return;
		}
		
		// Only Level0 and Level1 have header keys. Any other level keeps the previous key.
		switch (BigStagesContainer.clickedLmi.LevelName)
		{
		case Level.Level0:
			HeaderLabelLocalize.key = isCampaign ? "MapNameCamp_Alto" : "MapNameSurv_Alto";
			break;
		case Level.Level1:
			HeaderLabelLocalize.key = isCampaign ? "MapNameCamp_Selden" : "MapNameSurv_Selden";
			break;
		}
		
		// Every tile receives the same opened-stage value from the profile for this map and mode,
		// so each tile can compare its own stage against it.
		int openedStage = Profile.Current.GetOpenedStage(BigStagesContainer.clickedLmi.LevelName, isCampaign);
		Items = new List<ContainerElementBase>();
		List<StageInformation> stages;
		if (isCampaign)
			stages = BigStagesContainer.clickedLmi.CampaignStages;
		else
			stages = BigStagesContainer.clickedLmi.SurvivalStages;
		
		foreach (StageInformation stage in stages)
		{
			StageSmallContainer container = InstantiateAttach<StageSmallContainer>(Transform, SmallStageInfoPrefab, Vector3.zero, Quaternion.identity, false);
			container.SetInfo(stage, openedStage);
			Items.Add(container);
			Active(container.Transform, false, true);
		}
		ContainerGrid.SetViewElements(Items, screenIndex);
	}
	
	/// <summary>
	/// Builds a single briefing page for the stage stored in
	/// StageSmallContainer.SelectedDetailedInfo.
	/// </summary>
	private void FillBriefing()
	{
		Items = new List<ContainerElementBase>();
		screenIndex = 0;
		if (StageSmallContainer.SelectedDetailedInfo != null)
		{
			BriefingInfoContainer container = InstantiateAttach<BriefingInfoContainer>(Transform, BriefingInfoPrefab, Vector3.zero, Quaternion.identity, false);
			container.SetInfo(StageSmallContainer.SelectedDetailedInfo);
			Items.Add(container);
			Active(container.Transform, false, true);
			ContainerGrid.SetViewElements(Items, screenIndex);
		}
		else
		{
			// Items is reset but SetViewElements is not called, so the grid keeps showing its
			// previous elements.
			Debug.LogError("Error: Can't show briefing cause no stage was selected");
		}
	}
	
	/// <summary>
	/// Works like FillBriefing but uses the profile's last opened stage. When there is none, it
	/// only logs.
	/// </summary>
	private void FillLastStageBriefing()
	{
		Items = new List<ContainerElementBase>();
		screenIndex = 0;
		if (Profile.Current.LastOpenedStage != null)
		{
			BriefingInfoContainer container = InstantiateAttach<BriefingInfoContainer>(Transform, BriefingInfoPrefab, Vector3.zero, Quaternion.identity, false);
			container.SetInfo(Profile.Current.LastOpenedStage);
			Items.Add(container);
			Active(container.Transform, false, true);
			ContainerGrid.SetViewElements(Items, screenIndex);
		}
		else
		{
			Debug.LogError("Error: Don't have last avaliable stage");
		}
	}
	
	private void FillSettings()
	{
		Items = new List<ContainerElementBase>();
		screenIndex = 0;
		SettingsContainer container = InstantiateAttach<SettingsContainer>(Transform, SettingsPanelPrefab, Vector3.zero, Quaternion.identity, false);
		Items.Add(container);
		Active(container.Transform, false, true);
		ContainerGrid.SetViewElements(Items, screenIndex);
	}
	
	/// <summary>
	/// The container is created as TabContainerShop and held through its TabContainer base type.
	/// </summary>
	private void FillShopItems()
	{
		Items = new List<ContainerElementBase>();
		screenIndex = 0;
		TabContainer container = InstantiateAttach<TabContainerShop>(Transform, TabContainerStorePanelPrefab, Vector3.zero, Quaternion.identity, false);
		Items.Add(container);
		// SetView runs on the tab container before it is passed to Active and to the grid.
		container.SetView();
		Active(container.Transform, false, true);
		ContainerGrid.SetViewElements(Items, screenIndex);
	}
	
	private void FillShopDetailedItemWeapon()
	{ 
	}
	
	private void FillShopDetailedItemShield()
	{
	}
	
	/// <summary>
	/// Creates one avatar tile for each index from 0 to AvatarHelper.AvatarsCount - 1. The tile is
	/// given the index, not an avatar object.
	/// </summary>
	private void FillAvatars()
	{
		screenIndex = 0;
		Items = new List<ContainerElementBase>();
		for (int i = 0; i < AvatarHelper.AvatarsCount; i++)
		{
			AvatarContainer container = InstantiateAttach<AvatarContainer>(Transform, AvatarPrefab, Vector3.zero, Quaternion.identity, false);
			container.SetAvatar(i);
			Items.Add(container);
			Active(container.Transform, false, true);
		}
		ContainerGrid.SetViewElements(Items, screenIndex);
	}
	
	/// <summary>
	/// Walks every value of AchievementName in declaration order. Each button shows whether the
	/// current profile owns that achievement.
	/// </summary>
	private void FillAchievements()
	{
		Items = new List<ContainerElementBase>();
		screenIndex = 0;
		foreach (AchievementName name in Enum.GetValues(typeof(AchievementName)))
		{
			// hidden achievement is shown only after it was gained
			if (name == AchievementName.Ufologist && !Profile.Current.HasAchievement(name))
				continue;
			
			// Names with no achievement definition produce no button.
			Achievement achievement = AchievementHelper.GetAchievement(name);
			if (achievement != null)
			{
				AchivementButton button = InstantiateAttach<AchivementButton>(Transform, AchievementPrefab, Vector3.zero, Quaternion.identity, false);
				button.SetAchievement(achievement, Profile.Current.HasAchievement(name));
				Items.Add(button);
				Active(button.Transform, false, true);
			}
		}
		ContainerGrid.SetViewElements(Items, screenIndex);
	}
	
	/// <summary>
	/// Same walk and filters as FillAchievements. Each item also receives the name and the
	/// profile's gained flag besides the owned flag.
	/// </summary>
	private void FillNewAchivements()
	{  
		Items = new List<ContainerElementBase>();
		screenIndex = 0;
		foreach (AchievementName name in Enum.GetValues(typeof(AchievementName)))
		{
			if (name == AchievementName.Ufologist && !Profile.Current.HasAchievement(name))
				continue;
			
			Achievement achievement = AchievementHelper.GetAchievement(name);
			if (achievement != null)
			{
				NewAchivementButton item = InstantiateAttach<NewAchivementButton>(Transform, NewAchievementPrefab, Vector3.zero, Quaternion.identity, false);
				item.SetAchievement(achievement, name, Profile.Current.HasAchievement(name), Profile.Current.HasAchivementGained(name));
				Items.Add(item);
				// Unlike most screens, the second argument to Active here is false.
				Active(item.Transform, false, false);
			}
		}
		ContainerGrid.SetViewElements(Items, screenIndex);
	}
	
	/// <summary>
	/// Shows the invite button and the waiting control, then asks for friends. The grid is filled
	/// later, through FriendsCallback and the picture chain.
	/// </summary>
	private void FillFriendsScores()
	{
		screenIndex = 0;
		// Created on the first visit only. Later visits reuse the same button and only reactivate
		// it.
		if (inviteButton == null)
			inviteButton = InstantiateAttach<ButtonFBFriendInvite>(Transform, FriendShareButtonPrefab, Vector3.zero, Quaternion.identity, new Vector3(0f, -225f, -10f), Quaternion.identity);
		Active(inviteButton.gameObject.transform, true, true);
		
		Items = new List<ContainerElementBase>();
		// The grid is left empty here and filled only when the picture chain finishes. The waiting
		// control stays up until then or until the friends request or a picture request fails.
		WaitingControl.Show();
		// FriendsCallback receives the response when the request completes.
		FacebookManager.FindFriends2(new FacebookDelegate(FriendsCallback));
	}
	/// <summary>
	/// Index into friendList of the friend whose picture is being requested.
	/// </summary>
	private int friendCount= 0;
	/// <summary>
	/// Parses the friends response into friendList: the current user first, then friends whose
	/// score is not "0". It ranks the list and starts the picture chain with the first entry.
	/// </summary>
	private void FriendsCallback(FBResult res)
	{
		if (res.Error != null)
		{
			WaitingControl.Hide();
			return;
		}
		
		friendList = new List<FacebookFrienditem>();
		// The response text is parsed as a JSON object with the user's own id, name and score,
		// plus a friends list.
		Dictionary<string, object> data = Json.Deserialize(res.Text) as Dictionary<string, object>;
		
		// current user
		object userId, userName, userScores;
		FacebookFrienditem user = new FacebookFrienditem();
		data.TryGetValue("id", out userId);
		data.TryGetValue("name", out userName);
		// The user is added only when a score field is present. If any cast fails, the exception
		// is logged and the user is not added.
		if (data.TryGetValue("score", out userScores))
		{
			try
			{
				user.Id = (string)userId;
				user.FirstName = (string)userName;
				// When several score entries are present, the last one wins because each pass
				// overwrites Score.
				List<object> scoreList = (List<object>)((Dictionary<string, object>)userScores)["data"];
				foreach (object scoreEntry in scoreList)
				{
					Dictionary<string, object> score = (Dictionary<string, object>)scoreEntry;
					user.Score = score["score"].ToString();
				}
				user.IsUser = true;
				friendList.Add(user);
			}
			catch (Exception ex)
			{
				Debug.Log(ex.Message);
			}
		}
		
		// friends
		object friends;
		// A failed cast or missing key inside one friend entry is logged, and the code moves on to
		// the next entry.
		if (data.TryGetValue("friends", out friends))
		{
			List<object> friendsData = (List<object>)((Dictionary<string, object>)friends)["data"];
			if (friendsData.Count > 0)
			{
				foreach (object friendEntry in friendsData)
				{
					FacebookFrienditem friend = new FacebookFrienditem();
					try
					{
						Dictionary<string, object> friendData = (Dictionary<string, object>)friendEntry;
						friend.FirstName = (string)friendData["name"];
						friend.Id = (string)friendData["id"];
						object friendScores;
						if (friendData.TryGetValue("score", out friendScores))
						{
							List<object> scoreList = (List<object>)((Dictionary<string, object>)friendScores)["data"];
							foreach (object scoreEntry in scoreList)
							{
								Dictionary<string, object> score = (Dictionary<string, object>)scoreEntry;
								friend.Score = score["score"].ToString();
							}
						}
					}
					catch (Exception ex)
					{
						Debug.Log(ex.Message);
					}
					
					// Excludes friends whose score string is exactly "0". The user entry never
					// goes through this check.
					if (friend.Score != "0")
						friendList.Add(friend);
				}
			}
		}
		
		try
		{
			// FacebookManager.Friends is given this list before it is sorted, and the sort below
			// reorders it in place.
			FacebookManager.Friends = friendList;
			Items = new List<ContainerElementBase>();
			friendCount = 0;
			
			// sort by score, highest first
			for (int i = 0; i < friendList.Count - 1; i++)
			{
				// Exchange sort, highest ScoreValue first. For scores 5, 20, 10: i=0 swaps with 20
				// to give 20,5,10; i=1 swaps 5 and 10 to give 20,10,5.
				for (int j = i + 1; j < friendList.Count; j++)
				{
					if (friendList[i].ScoreValue < friendList[j].ScoreValue)
					{
						FacebookFrienditem temp = friendList[i];
						friendList[i] = friendList[j];
						friendList[j] = temp;
					}
				}
			}
			// Rank positions start at 1, so the top score gets position 1.
			for (int i = 0; i < friendList.Count; i++)
				friendList[i].ScorePosition = i + 1;
			
			// With an empty list, this indexing throws. The catch then hides the waiting control
			// and shows the no_internet alert.
			FacebookManager.GetUserPicture(friendList[friendCount].Id, new FacebookDelegate(GetFriendPictureCallback));
		}
		catch (Exception ex)
		{
			WaitingControl.Hide();
			Debug.LogError(ex.Message);
			GuiManager.ShowAlert("error", "no_internet", new string[] { "ok" }, new Action[1], null);
		}
	} 
	
	/// <summary>
	/// Handles one step of the picture chain. It builds the row for friendList[friendCount] from
	/// the returned texture, moves friendCount forward, and asks for the next picture or fills the
	/// grid after the last one.
	/// </summary>
	private void GetFriendPictureCallback(FBResult res)
	{
		// A failed picture request hides the waiting control and ends the chain, and the grid is
		// not updated.
		if (res.Error != null)
		{
			FbDebug.Error(res.Error);
			WaitingControl.Hide();
			return;
		}
		
		// Guard for a callback that arrives after every friend has been handled. It shows the rows
		// collected so far.
		if (friendCount >= friendList.Count)
		{
			ContainerGrid.SetViewElements(Items, screenIndex);
			return;
		}
		
		// Rows are added in rank order because requests are made one at a time in sorted order.
		FriendScoreItem item = InstantiateAttach<FriendScoreItem>(Transform, FriendScorePrefab, Vector3.zero, Quaternion.identity, false);
		FacebookFrienditem friend = friendList[friendCount];
		item.SetData(res.Texture, friend.FirstName, friend.Score, friend.IsUser, friend.ScorePosition.ToString());
		Items.Add(item);
		Active(item.Transform, false, false);
		
		friendCount++;
		// For three friends, callbacks run with friendCount 0, 1 and 2. The third callback raises
		// it to 3, which ends the chain and fills the grid.
		if (friendCount < friendList.Count)
		{
			FacebookManager.GetUserPicture(friendList[friendCount].Id, new FacebookDelegate(GetFriendPictureCallback));
		}
		else
		{
			WaitingControl.Hide();
			ContainerGrid.SetViewElements(Items, screenIndex);
		}
	}
	 
	/// <summary>
	/// A single lobby container is attached, passed to Active, and initialized before the grid
	/// receives it.
	/// </summary>
	private void FillNetworkLobby()
	{
		Items = new List<ContainerElementBase>();
		screenIndex = 0;
		NetworkLobby lobby = InstantiateAttach<NetworkLobby>(Transform, NetworkLobbyPrefab, Vector3.zero, Quaternion.identity, false);
		Items.Add(lobby);
		// Active is called here with false as the second argument, and Init runs after that call.
		Active(lobby.Transform, false, false);
		lobby.Init();
		ContainerGrid.SetViewElements(Items, screenIndex);
	}
	
	/// <summary>
	/// Lists the survival stages of mission index 2 as small stage tiles for creating a network
	/// game.
	/// </summary>
	private void FillNetworkStages()
	{
		screenIndex = 0;
		HeaderLabelLocalize.key = "create";
		Items = new List<ContainerElementBase>();
		List<StageInformation> stages = MissionManager.AllMissions[2].SurvivalStages;
		foreach (StageInformation stage in stages)
		{
			StageSmallContainer container = InstantiateAttach<StageSmallContainer>(Transform, SmallStageInfoPrefab, Vector3.zero, Quaternion.identity, false);
			// Every tile gets the fixed value 99 instead of the profile's opened stage.
			container.SetInfo(stage, 99);
			Items.Add(container);
			Active(container.Transform, false, true);
		}
		ContainerGrid.SetViewElements(Items, screenIndex);
	}
	
	/// <summary>
	/// Shows a briefing for the first campaign stage of mission index 3.
	/// </summary>
	private void FillEducationStages()
	{
		screenIndex = 0;
		Items = new List<ContainerElementBase>();
		BriefingInfoContainer container = InstantiateAttach<BriefingInfoContainer>(Transform, BriefingInfoPrefab, Vector3.zero, Quaternion.identity, false);
		container.SetInfo(MissionManager.AllMissions[3].CampaignStages[0]);
		Items.Add(container);
		Active(container.Transform, false, true);
		ContainerGrid.SetViewElements(Items, screenIndex);
	}
	
	/// <summary>
	/// Starts the server connection if it is not yet reported as OK, then shows the login
	/// container.
	/// </summary>
	private void FillNewLoginSystem()
	{
		if (!ServerConnection.ServerCommunication.ConnetionOk)
			ServerConnection.ServerCommunication.InitializeConnection();
		
		screenIndex = 0;
		Items = new List<ContainerElementBase>();
		// The login prefab is read through its SettingsContainer component.
		SettingsContainer container = InstantiateAttach<SettingsContainer>(Transform, LoginPrefab, Vector3.zero, Quaternion.identity, false);
		Items.Add(container);
		Active(container.Transform, false, true);
		ContainerGrid.SetViewElements(Items, screenIndex);
	}
	
	/// <summary>
	/// The socials prefab is also read through SettingsContainer and shown as the grid's only
	/// element.
	/// </summary>
	private void FillSocials()
	{
		screenIndex = 0;
		Items = new List<ContainerElementBase>();
		SettingsContainer container = InstantiateAttach<SettingsContainer>(Transform, SocialPrefab, Vector3.zero, Quaternion.identity, false);
		Items.Add(container);
		Active(container.Transform, false, true);
		ContainerGrid.SetViewElements(Items, screenIndex);
	}
}
