using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Screens through GuiManager and ContentPanel, built in code with the fields their prefabs set.
public class UiTests : IDisposable
{
	static Transform prefabs;
	static AlertDialog alert;

	// GuiManager never lets go of the state event; the shop keeps its tab. A logged error fails.
	public void Dispose()
	{
		if (alert == null)
			return;
		alert = null;
		FieldInfo f = typeof(GameStateManager).GetField("OnGameStateChanged", BindingFlags.Static | BindingFlags.NonPublic);
		var handlers = (Action)f.GetValue(null);
		foreach (Delegate h in handlers.GetInvocationList())
			if (h.Method.DeclaringType == typeof(GuiManager))
				handlers -= (Action)h;
		f.SetValue(null, handlers);
		TabContainerShop.ActiveTab = TabElementType.weapon;
		Assert.Equal(0, Debug.errorCount);
	}

	// T on an object of its own under parent (null: the scene); setup sets what Fill can't.
	static T Make<T>(Transform parent, Action<T> setup = null) where T : Component
	{
		var go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		go.transform.parent = parent;
		T c = go.AddComponent<T>();
		if (setup != null)
			setup(c);
		Fill(c, go.transform);
		go.SetActive(true);
		return c;
	}

	// Each unset object, transform, engine or NGUI component field gets a child of its own.
	static void Fill(Component c, Transform under)
	{
		foreach (FieldInfo f in c.GetType().GetFields())
		{
			Type t = f.FieldType;
			if (f.GetValue(c) != null || t != typeof(GameObject) && !(typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && (t.Assembly == typeof(UILabel).Assembly || typeof(UILocalize).IsAssignableFrom(t))))
				continue;
			var go = new GameObject(f.Name);
			go.transform.parent = under;
			if (typeof(UILocalize).IsAssignableFrom(t))
				go.AddComponent<UILabel>();
			Component v = t == typeof(GameObject) || t == typeof(Transform) ? go.transform : go.AddComponent(t);
			Fill(v, go.transform);
			f.SetValue(c, t == typeof(GameObject) ? (object)go : v);
		}
	}

	static UILocalizeButton Button(AlertDialog a)
	{
		return Make<UILocalizeButton>(a.transform, b => b.gameObject.AddComponent<UILabel>());
	}

	static GameObject ContentPanelPrefab()
	{
		return Make<ContentPanel>(prefabs, cp =>
		{
			cp.ContainerGrid = Make<GridSlidable>(cp.transform, g =>
			{
				g.gameObject.AddComponent<BoxCollider>();
				g.gameObject.AddComponent<UIDragObject>();
				g.indicatorPrefab = Make<IndicatorElement>(prefabs).gameObject;
				Fill(g, cp.transform);
			});
			cp.SettingsPanelPrefab = Make<SettingsContainer>(prefabs).gameObject;
			cp.BigStagesInfoPrefab = Make<BigStagesContainer>(prefabs, b => b.Button = Make<BigStagesInfoButton>(b.transform)).gameObject;
			cp.SmallStageInfoPrefab = Make<StageSmallContainer>(prefabs, s =>
			{
				s.Button = Make<BigStagesInfoButton>(s.transform);
				s.StarFullSprite = s.StarEmptySprite = Make<UISprite>(prefabs).gameObject;
			}).gameObject;
			cp.TabContainerStorePanelPrefab = Make<TabContainerShop>(prefabs, s =>
			{
				s.ButtonTabPrefab = Make<TabElementButton>(prefabs).gameObject;
				s.ElementsNameKeys = new List<string> { "weapons", "armor", "modifiers", "money" };
				s.ElementsPrefabs = new List<TabElementType> { TabElementType.weapon, TabElementType.armor, TabElementType.modif, TabElementType.money };
				Make<TabGridContainer>(s.transform, t =>
				{
					t.GridTransform = (t.Grid = Make<UIGrid>(t.transform)).transform;
					t.TabElementGridPrefab = Make<TabGridElement>(prefabs).gameObject;
					t.panel = Make<DraggablePanel>(t.transform).gameObject.AddComponent<UIPanel>();
					t.ShopItemInfo = Make<ShopItemDetailedInfo>(t.transform, i => i.SliderControlPrefab = Make<SliderControl>(prefabs).gameObject);
				});
			}).gameObject;
		}).gameObject;
	}

	// The menu on a phone, with a new profile.
	static GuiManager Boot(Action beforeStart = null)
	{
		GameBoot.Start(RuntimePlatform.IPhonePlayer);
		GameStateManager.ChangeGameState(GameState.Menu);
		Debug.errorCount = 0;
		new GameObject("ProfileManager").AddComponent<ProfileManager>();
		ProfileManager.CreateNewProfile("player", true);
		// What earlier tests asked of an absent GuiManager.
		foreach (string name in new[] { "DelayInitializedScreens", "AlertBeforeInitDelayedParamsQueue" })
		{
			object v = typeof(GuiManager).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			v.GetType().GetMethod("Clear").Invoke(v, null);
		}
		GuiManager.ClearNavigationHistory();
		if (beforeStart != null)
			beforeStart();

		prefabs = new GameObject("Prefabs").transform;
		prefabs.gameObject.SetActive(false);
		// On a phone InputManager takes the scene's.
		Make<Joystick>(null, j => j.enabled = false);
		GuiManager gui = Make<GuiManager>(null, g =>
		{
			g.UseBGImage = false;
			g.ContentPanelPrefab = ContentPanelPrefab();
			g.SwitchWeaponsUIprefab = Make<WeaponsSwitchContainer>(prefabs).gameObject;
			g.EmpEffectPrefab = Make<EmpEffect>(prefabs).gameObject;
			g.AlertUiPrefab = Make<AlertDialog>(prefabs, a =>
			{
				a.buttonLeft = Button(a);
				a.buttonCenter = Button(a);
				a.buttonRigdth = Button(a);
			}).gameObject;
		});
		alert = gui.GetComponentsInChildren<AlertDialog>(true)[0];
		return gui;
	}

	static string L(string key)
	{
		return Localization.Get(key);
	}

	static void Enter(Component form, string field, string text)
	{
		foreach (FieldInfo f in form.GetType().GetFields())
			if (f.FieldType == typeof(UIInput) && f.Name.Contains(field))
				((UIInput)f.GetValue(form)).text = text;
	}

	// The login and profile forms refuse what RegexUtils refuses; a profile name may not carry the
	// separators of the server's profile list ('#', ';').
	[Fact]
	public void LoginFormsRefuseBadEmailsAndProfileNames()
	{
		Assert.True(RegexUtils.IsValidEmail("player.one+tag@mail.example.com"));
		foreach (string email in new[] { "", "player", "player@", "@mail.com", "player@mail", "pl ayer@mail.com", null })
			Assert.False(RegexUtils.IsValidEmail(email));

		Assert.True(RegexUtils.IsValidProfileName("Иван Petrov-2"));
		foreach (string name in new[] { "", " Ivan", "a#b", "a;b", new string('a', 33), null })
			Assert.False(RegexUtils.IsValidProfileName(name));
	}

	// Each login button refuses a bad e-mail or a password under 4 letters; a profile asked for with
	// neither is offered offline, and Yes makes it.
	[Fact]
	public void LoginButtonsRefuseABadEmailOrAShortPassword()
	{
		Boot();
		foreach (Component form in new Component[] { Make<ButtonLogIn>(null), Make<ButtonCreateorLogin>(null), Make<ButtonCreateProfile>(null), Make<ButtonRestoreProfile>(null) })
		{
			Enter(form, "rofile", "Ivan");
			foreach (string[] bad in new[] { new[] { "ivan@", "secret", "invalid_email_caption" }, new[] { "ivan@mail.com", "abc", "invalid_pass_caption" } })
			{
				Enter(form, "mail", bad[0]);
				Enter(form, "ass", bad[1]);
				UICamera.Click(form.gameObject);
				Assert.Equal(L(bad[2]), alert.message.text);
				GuiManager.HideAlert();
			}
		}

		var create = Make<ButtonCreateProfile>(null);
		Enter(create, "rofile", "Ivan");
		UICamera.Click(create.gameObject);
		Assert.Equal(L("continue_without_online"), alert.message.text);
		UICamera.Click(alert.buttonLeft.gameObject);
		Assert.Equal("Ivan", Profile.Current.ProfileName);
		Assert.Equal(GUIScreen.MainMenuScreen, GuiManager.CurrentScreen);
	}

	// Alerts asked for before GuiManager starts or while one is open wait their turn; a button runs
	// its action and hides the alert unless told not to, and the next one shows.
	[Fact]
	public void AlertsShowInTurnAndRunTheirButtonsActions()
	{
		var ran = new List<string>();
		Boot(() => GuiManager.ShowAlert("first_caption", "first", new[] { "Yes", "No" }, new Action[] { () => ran.Add("yes"), null }));
		Assert.True(alert.gameObject.activeSelf);
		Assert.Equal(L("first_caption").ToUpper(), alert.label.text);
		Assert.Equal(L("first"), alert.message.text);
		Assert.False(alert.buttonCenter.gameObject.activeSelf);

		GuiManager.ShowAlert(null, "second");
		Assert.Equal(L("first"), alert.message.text);
		UICamera.Click(alert.buttonLeft.gameObject);
		Assert.Equal(new[] { "yes" }, ran);
		Assert.Equal(L("second"), alert.message.text);
		Assert.False(alert.label.gameObject.activeSelf);
		Assert.Equal(L("ok"), alert.buttonCenter.GetComponent<UILabel>().text);
		UICamera.Click(alert.buttonCenter.gameObject);
		Assert.False(alert.gameObject.activeSelf);

		GuiManager.ShowAlert("third", "third", new[] { "ok" }, new Action[] { () => ran.Add("third") }, new[] { true });
		UICamera.Click(alert.buttonCenter.gameObject);
		Assert.Equal(new[] { "yes", "third" }, ran);
		Assert.True(alert.gameObject.activeSelf);
	}

	// A new screen goes on the history (a repeated one once); HistoryBack and the back key step down
	// it, and back on the main menu asks whether to quit.
	[Fact]
	public void ScreensAndTheBackKeyWalkTheHistory()
	{
		GuiManager gui = Boot();
		GameObject panel = gui.GetComponentsInChildren<ContentPanel>(true)[0].gameObject;
		foreach (GUIScreen s in new[] { GUIScreen.MainMenuScreen, GUIScreen.CreateProfileScreen, GUIScreen.CreateProfileScreen, GUIScreen.EmailLoginScreen })
			GuiManager.ShowGUIScreen(s);
		GuiManager.HistoryBack();
		Assert.Equal(GUIScreen.CreateProfileScreen, GuiManager.CurrentScreen);

		for (int i = 0; i < 2; i++)
		{
			Input.SetKey(KeyCode.Escape, true);
			Engine.Step();
			Input.SetKey(KeyCode.Escape, false);
			Engine.Run(2);
			Assert.Equal(GUIScreen.MainMenuScreen, GuiManager.CurrentScreen);
			Assert.True(gui.MainMenuUIPrefab.activeSelf);
			Assert.False(panel.activeSelf);
			Assert.Equal(i == 1, alert.gameObject.activeSelf);
		}
		Assert.Equal(L("Are_you_sure"), alert.message.text);
		UICamera.Click(alert.buttonLeft.gameObject);
		Assert.True(Engine.QuitRequested);
	}

	// ContentPanel fills each view's paging grid: map cards, a map's stage cards (a locked map or stage
	// does not open), the settings page, the shop's tabs and a tile per item of the tab.
	[Fact]
	public void ContentPanelFillsTheStageSettingsAndShopViews()
	{
		ContentPanel panel = Boot().GetComponentsInChildren<ContentPanel>(true)[0];
		GridSlidable grid = panel.ContainerGrid;
		GuiManager.ShowGUIScreen(GUIScreen.ShowAllCampaignsScreen);
		Assert.Single(grid.GetComponentsInChildren<BigStagesContainer>());
		UICamera.Click(grid.RightArrow.gameObject);
		var maps = panel.GetComponentsInChildren<BigStagesContainer>();
		Assert.Equal(2, maps.Length);
		UICamera.Click(maps[1].Button.gameObject);
		Assert.Equal(GUIScreen.ShowAllCampaignsScreen, GuiManager.CurrentScreen);
		UICamera.Click(maps[0].Button.gameObject);
		Assert.Equal(GUIScreen.CampaignStagesScreen, GuiManager.CurrentScreen);
		Assert.Equal(L("MapNameCamp_Alto").ToUpper(), panel.Header.text);
		var stages = grid.GetComponentsInChildren<StageSmallContainer>();
		Assert.Equal(Math.Min(6, MissionManager.AllMissions[0].CampaignStages.Count), stages.Length);
		Assert.Equal(Vector3.zero, stages[0].Lock.transform.localScale);
		Assert.Equal(Vector3.one, stages[1].Lock.transform.localScale);
		UICamera.Click(stages[1].Button.gameObject);
		Assert.Equal(GUIScreen.CampaignStagesScreen, GuiManager.CurrentScreen);

		GuiManager.ShowGUIScreen(GUIScreen.SettingsScreeen);
		Assert.Single(grid.GetComponentsInChildren<SettingsContainer>());

		GuiManager.ShowGUIScreen(GUIScreen.ShopScreen);
		TabContainerShop shop = Assert.Single(grid.GetComponentsInChildren<TabContainerShop>());
		Transform tiles = shop.GetComponentsInChildren<TabGridContainer>()[0].GridTransform;
		Assert.Equal(Enum.GetValues(typeof(PlayersWeapons)).Length, tiles.childCount);
		var tabs = shop.ButtonsTabElementsTransForm.GetComponentsInChildren<TabElementButton>();
		Assert.Equal(4, tabs.Length);
		UICamera.Click(tabs[3].gameObject);
		Engine.Step();
		Assert.Equal(Enum.GetValues(typeof(PackName)).Length, tiles.childCount);
		Assert.Equal(TabElementType.money, TabContainerShop.ActiveTab);
	}
}
