using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static MenuTests;

// Screens through the booted menu's GuiManager, ContentPanel and alert.
public class UiTests : IDisposable
{
	public UiTests()
	{
		Debug.errorCount = 0;
	}

	// The shop keeps its tab. A logged error fails.
	public void Dispose()
	{
		TabContainerShop.ActiveTab = TabElementType.weapon;
		Assert.Equal(0, Debug.errorCount);
	}

	static AlertDialog Alert
	{
		get { return Find("Alert(Clone)").GetComponent<AlertDialog>(); }
	}

	static string L(string key)
	{
		return Localization.Get(key);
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

	static void RefuseBadInput(GameObject button)
	{
		Transform inputs = button.transform.parent;
		foreach (string[] bad in new[] { new[] { "ivan@", "secret", "invalid_email_caption" }, new[] { "ivan@mail.com", "abc", "invalid_pass_caption" } })
		{
			inputs.Find("Email").GetComponent<UIInput>().text = bad[0];
			inputs.Find("Password").GetComponent<UIInput>().text = bad[1];
			Click(button);
			Assert.Equal(L(bad[2]), Alert.message.text);
			Click(Alert.buttonCenter.gameObject);
		}
	}

	// The first run's login page and, with a profile, the login form under the menu refuse a bad
	// e-mail or a password under 4 letters.
	[Fact]
	public void LoginButtonsRefuseABadEmailOrAShortPassword()
	{
		GameBoot.Start();
		Pump();
		Click("FirstRunScreen(Clone)/Next");
		Transform page = Items<ButtonCreateorLogin>()[0].transform.parent;
		RefuseBadInput(page.Find("LogIn").gameObject);
		RefuseBadInput(page.Find("Restore").gameObject);
		Assert.Null(Profile.Current);
		page.Find("Name").GetComponent<UIInput>().text = "Ivan";
		Click(page.Find("Offline").gameObject);
		Click(GameObject.Find("LoginFormControl/Footer/Show"));
		RefuseBadInput(GameObject.Find("LoginFormControl").transform.Find("Form/LoginForm/LogIn").gameObject);
		Assert.False(Profile.Current.Registered);
	}

	// An alert asked for while one is open waits its turn; a button runs its action and hides the
	// alert unless told not to, and the next one shows.
	[Fact]
	public void AlertsShowInTurnAndRunTheirButtonsActions()
	{
		var ran = new List<string>();
		Start();
		GuiManager.ShowAlert("first_caption", "first", new[] { "Yes", "No" }, new Action[] { () => ran.Add("yes"), null });
		Assert.True(Alert.gameObject.activeSelf);
		Assert.Equal(L("first_caption").ToUpper(), Alert.label.text);
		Assert.Equal(L("first"), Alert.message.text);
		Assert.False(Alert.buttonCenter.gameObject.activeSelf);

		GuiManager.ShowAlert(null, "second");
		Assert.Equal(L("first"), Alert.message.text);
		Click(Alert.buttonLeft.gameObject);
		Assert.Equal(new[] { "yes" }, ran);
		Assert.Equal(L("second"), Alert.message.text);
		Assert.False(Alert.label.gameObject.activeSelf);
		Assert.Equal(L("ok"), Alert.buttonCenter.GetComponent<UILabel>().text);
		Click(Alert.buttonCenter.gameObject);
		Assert.False(Alert.gameObject.activeSelf);

		GuiManager.ShowAlert("third", "third", new[] { "ok" }, new Action[] { () => ran.Add("third") }, new[] { true });
		Click(Alert.buttonCenter.gameObject);
		Assert.Equal(new[] { "yes", "third" }, ran);
		Assert.True(Alert.gameObject.activeSelf);
	}

	static void Escape()
	{
		Input.SetKey(KeyCode.Escape, true);
		Engine.Step();
		Input.SetKey(KeyCode.Escape, false);
		Engine.Run(2);
	}

	// A new screen goes on the history (a repeated one once); HistoryBack, the back key and one tap on
	// Back each step down it once; back on the main menu asks whether to quit: No stays, Yes quits.
	[Fact]
	public void ScreensAndTheBackKeyWalkTheHistory()
	{
		Start();
		foreach (GUIScreen s in new[] { GUIScreen.SettingsScreeen, GUIScreen.CreateProfileScreen, GUIScreen.CreateProfileScreen, GUIScreen.EmailLoginScreen })
			GuiManager.ShowGUIScreen(s);
		GuiManager.HistoryBack();
		Assert.Equal(GUIScreen.CreateProfileScreen, GuiManager.CurrentScreen);
		Escape();
		Assert.Equal(GUIScreen.SettingsScreeen, GuiManager.CurrentScreen);
		Click("UpperStaticPanel(Clone)/Back");
		Engine.Run(2);
		Assert.Equal(GUIScreen.MainMenuScreen, GuiManager.CurrentScreen);
		Assert.True(Find("MainMenuUI(Clone)").activeSelf);
		Assert.False(Find("ContentPanel(Clone)").activeSelf);
		Assert.False(Alert.gameObject.activeSelf);

		Escape();
		Assert.Equal(L("Are_you_sure"), Alert.message.text);
		Click(Alert.buttonRigdth.gameObject);
		Assert.False(Alert.gameObject.activeSelf);
		Click("UpperStaticPanel(Clone)/Back");
		Click(Alert.buttonLeft.gameObject);
		Assert.True(Engine.QuitRequested);
	}

	// ContentPanel fills each view's paging grid: map cards, a map's stage cards (a locked map or stage
	// does not open), the settings page, the shop's tabs and a tile per item of the tab.
	[Fact]
	public void ContentPanelFillsTheStageSettingsAndShopViews()
	{
		Start();
		ContentPanel panel = Find("ContentPanel(Clone)").GetComponent<ContentPanel>();
		GridSlidable grid = panel.ContainerGrid;
		Click("MainMenuUI(Clone)/Campaign");
		Assert.Single(grid.GetComponentsInChildren<BigStagesContainer>());
		Click(grid.RightArrow.gameObject);
		var maps = panel.GetComponentsInChildren<BigStagesContainer>();
		Assert.Equal(2, maps.Length);
		Click(maps[1].Button.gameObject);
		Assert.Equal(GUIScreen.ShowAllCampaignsScreen, GuiManager.CurrentScreen);
		Click(maps[0].Button.gameObject);
		Assert.Equal(GUIScreen.CampaignStagesScreen, GuiManager.CurrentScreen);
		Assert.Equal(L("MapNameCamp_Alto").ToUpper(), panel.Header.text);
		var stages = grid.GetComponentsInChildren<StageSmallContainer>();
		Assert.Equal(Math.Min(6, MissionManager.AllMissions[0].CampaignStages.Count), stages.Length);
		Assert.Equal(Vector3.zero, stages[0].Lock.transform.localScale);
		Assert.Equal(Vector3.one, stages[1].Lock.transform.localScale);
		Click(stages[1].Button.gameObject);
		Assert.Equal(GUIScreen.CampaignStagesScreen, GuiManager.CurrentScreen);

		GuiManager.ShowGUIScreen(GUIScreen.SettingsScreeen);
		Assert.Single(grid.GetComponentsInChildren<SettingsContainer>());

		GuiManager.ShowGUIScreen(GUIScreen.ShopScreen);
		TabContainerShop shop = Assert.Single(grid.GetComponentsInChildren<TabContainerShop>());
		Transform tiles = shop.GetComponentsInChildren<TabGridContainer>()[0].GridTransform;
		Assert.Equal(Enum.GetValues(typeof(PlayersWeapons)).Length, tiles.childCount);
		var tabs = shop.ButtonsTabElementsTransForm.GetComponentsInChildren<TabElementButton>();
		Assert.Equal(4, tabs.Length);
		Click(tabs[3].gameObject);
		Assert.Equal(Enum.GetValues(typeof(PackName)).Length, tiles.childCount);
		Assert.Equal(TabElementType.money, TabContainerShop.ActiveTab);
	}
}
