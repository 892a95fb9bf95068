using System;
using System.IO;
using UnityEngine;
using Xunit;

// The menu's jobs as a player does them: the host's boot, taps on the menu's own objects, frames stepped.
public class MenuTests : IDisposable
{
	public void Dispose()
	{
		// GameBoot.Start zeroes the error count, so any error logged from the test's boot onward
		// fails the test here, after its body has run.
		Assert.Equal(0, Debug.errorCount);
	}

	internal static GameObject Find(string path)
	{
		return GameObject.Find("UICamera/GuiManager/" + path);
	}

	internal static void Click(GameObject go)
	{
		// The target must exist and be active in the hierarchy. Each click is followed by one
		// frame so the screen can react.
		Assert.True(go != null && go.activeInHierarchy);
		UICamera.Click(go);
		Engine.Step();
	}

	internal static void Click(string path)
	{
		Click(Find(path));
	}

	// The items that the content panel's view shows.
	internal static T[] Items<T>() where T : Component
	{
		// Returns the components of type T under the content panel's clone.
		return Find("ContentPanel(Clone)").transform.GetComponentsInChildren<T>();
	}

	// Steps frames while the stand-in answers the game's requests.
	internal static void Pump(int frames = 20)
	{
		for (int i = 0; i < frames; i++)
		{
			Assert.True(WWW.WaitForPending(10000));
			Engine.Step();
		}
	}

	// A start on data (a fresh folder without), through the first-run screen when it shows.
	internal static string Start(string data = null, string server = null)
	{
		// Three frames let the first-run screen appear. If it does, the name "Ivan" creates an
		// offline profile; then 20 frames settle the menu.
		data = GameBoot.Start(RuntimePlatform.WindowsPlayer, data, server);
		Pump(3);
		if (Find("FirstRunScreen(Clone)") != null)
		{
			Click("FirstRunScreen(Clone)/Next");
			Items<UIInput>()[0].text = "Ivan";
			Click(Items<ButtonCreateProfileOffline>()[0].gameObject);
		}
		Pump();
		return data;
	}

	internal static UILabel Label(string path)
	{
		return Find(path).GetComponent<UILabel>();
	}

	[Fact]
	public void FirstStartShowsTheFirstRunScreenAndEndsInTheMainMenuWithANewOfflineProfile()
	{
		GameBoot.Start();
		Pump(3);
		Assert.Null(Profile.Current);
		// Next leaves the first-run screen. Creating a profile while the name is still empty
		// raises the invalid-name alert, and only the second try, with a name, works.
		Click("FirstRunScreen(Clone)/Next");
		Engine.Step();
		Assert.Null(Find("FirstRunScreen(Clone)"));
		Click(Items<ButtonCreateProfileOffline>()[0].gameObject);
		Assert.Equal(Localization.Get("invalid_profilename_caption"), Label("Alert(Clone)/Message").text);
		Click("Alert(Clone)/Center");
		Items<UIInput>()[0].text = "Ivan";
		Click(Items<ButtonCreateProfileOffline>()[0].gameObject);
		Assert.Equal("Ivan", Profile.Current.ProfileName);
		Assert.False(Profile.Current.Registered);
		Assert.Equal(GUIScreen.MainMenuScreen, GuiManager.CurrentScreen);
		Assert.True(Find("MainMenuUI(Clone)").activeSelf);
		Assert.False(Find("ContentPanel(Clone)").activeSelf);
		Engine.Run(20);
		// The upper panel shows the name only after some frames have passed.
		Assert.Equal("Ivan", Label("UpperStaticPanel(Clone)/Status/Name").text);
	}

	// Sliders move as a drag moves them; Defaults puts back what it names. The graphics, the helper and
	// the avatar are the profile's: choosing the avatar saves it, and a restart loads them back.
	[Fact]
	public void EverySettingsControlChangesItsSettingAndWhatTheProfileKeepsSurvivesARestart()
	{
		string data = Start();
		Click("MainMenuUI(Clone)/Options");
		Transform s = Items<SettingsContainer>()[0].transform;
		// slide sets a slider's value and steps a frame; tick clicks a toggle or button by its
		// path under the settings.
		Action<string, float> slide = (path, v) => { s.Find(path).GetComponent<UISlider>().sliderValue = v; Engine.Step(); };
		Action<string> tick = path => Click(s.Find(path).gameObject);
		slide("Difficulty", 1);
		slide("SensX", 0.25f);
		tick("InvertY");
		slide("Music", 0.3f);
		slide("Effects", 0.6f);
		tick("Accelerometer");
		Assert.Equal(Localization.Get("Realman"), s.Find("Difficulty/Value").GetComponent<UILabel>().text);
		Assert.Equal(0.25f, InputManager.Sensetivity.x, 3);
		// InvertY shows up as a negative vertical sensitivity.
		Assert.True(InputManager.Sensetivity.y < 0);
		Assert.Equal(0.3f, AudioManager.MusicVolume, 3);
		Assert.Equal(0.6f, AudioManager.EffectVolume, 3);
		Assert.True(InputManager.IsAccelerometrInput);
		tick("Helper");
		Assert.False(Profile.Current.ShowAlbasHelp);
		// Defaults restores a sensitivity of 0.5, a positive vertical sensitivity, full music, no
		// accelerometer, and help on.
		tick("Defaults");
		Assert.Equal(0.5f, InputManager.Sensetivity.x, 3);
		Assert.True(InputManager.Sensetivity.y > 0);
		Assert.Equal(1f, AudioManager.MusicVolume);
		Assert.False(InputManager.IsAccelerometrInput);
		Assert.True(Profile.Current.ShowAlbasHelp);

		// Help is turned off again before the graphics settings, so the restart below can check
		// that it stayed off.
		tick("Helper");
		slide("Graphics/AA", 1);
		slide("Graphics/LifeBars", 0);
		slide("Graphics/Models", 0);
		tick("Graphics/Grass");
		tick("Graphics/Particles");
		Assert.Equal(AAMode.x4, AntiAliasingSettings.CurrentAntialiasingMode);
		Assert.Equal(LifeBarRenderingType.None, LifebarSettings.CurrentLifeBarsRendering);
		Assert.Equal(ModelQuality.Low, LodSettings.CurrentModelQuality);
		Assert.False(Profile.Current.GraphicsSettings.GrassRendering);
		Assert.False(Profile.Current.GraphicsSettings.ParticlesRendering);

		Click("UpperStaticPanel(Clone)/Back");
		Click("MainMenuUI(Clone)/ProfileEdit");
		Click(Items<ProfileEditContainer>()[0].avatarContainer.gameObject);
		Assert.Equal(GUIScreen.Avatars, GuiManager.CurrentScreen);
		AvatarContainer[] avatars = Items<AvatarContainer>();
		Assert.Equal(AvatarHelper.AvatarsCount, avatars.Length);
		// Picking avatar index 3 returns to profile edit, which then shows avatar_3.
		Click(avatars[3].gameObject);
		Assert.Equal(GUIScreen.ProfileEditScreen, GuiManager.CurrentScreen);
		Assert.Equal("avatar_3", Items<ProfileEditContainer>()[0].avatarContainer.Avatar.spriteName);

		// Restarting on the same data folder shows no alert and brings back the avatar, help and
		// graphics choices.
		Start(data);
		Assert.False(Find("Alert(Clone)").activeSelf);
		Profile p = Profile.Current;
		Assert.Equal(3, p.Avatar);
		Assert.False(p.ShowAlbasHelp);
		Assert.False(p.GraphicsSettings.GrassRendering);
		Assert.False(p.GraphicsSettings.ParticlesRendering);
		Assert.Equal(AAMode.x4, AntiAliasingSettings.CurrentAntialiasingMode);
		Assert.Equal(LifeBarRenderingType.None, LifebarSettings.CurrentLifeBarsRendering);
		Assert.Equal(ModelQuality.Low, LodSettings.CurrentModelQuality);
	}

	// Registered from the login form, the player logs off to a guest and back in; the profile card lists
	// the account's profiles, and one chosen is brought back from the server.
	[Fact]
	public void ProfilesLogOffListAndSwitch()
	{
		Start();
		GameObject show = GameObject.Find("LoginFormControl/Footer/Show");
		Transform form = GameObject.Find("LoginFormControl/Form").transform;
		Action<string> logIn = email =>
		{
			Click(show);
			form.Find("LoginForm/Email").GetComponent<UIInput>().text = email;
			form.Find("LoginForm/Password").GetComponent<UIInput>().text = "secret1";
			Click(form.Find("LoginForm/LogIn").gameObject);
			Pump();
			Assert.Equal(1, ServerConnection.ServerCommunication.LogedIn);
		};
		// Each run gets a new address from ten hexadecimal characters of a GUID, so each run signs
		// up a new account.
		string mail = Guid.NewGuid().ToString("N").Substring(0, 10) + "@mail.example.com";
		logIn(mail);
		Assert.Equal(mail, Profile.Current.Email);
		// Show now opens the log-off form; 20 frames run before LogOff is clicked.
		Click(show);
		Engine.Run(20);
		Click(form.Find("LogOffForm/LogOff").gameObject);
		Pump();
		Assert.Equal(0, ServerConnection.ServerCommunication.LogedIn);
		Assert.Equal(Localization.Get("guest_account"), GameObject.Find("LoginFormControl/Footer/Label").GetComponent<UILabel>().text);
		// Log back in. The account's only profile card is "Ivan", made at Start, and choosing it
		// returns to the main menu with the same email.
		logIn(mail);

		Click("MainMenuUI(Clone)/ProfileEdit");
		Click(Items<ProfileEditButtonSwitch>()[0].gameObject);
		Pump();
		Assert.Equal(GUIScreen.AllProfilesScreeen, GuiManager.CurrentScreen);
		ProfileContainer card = Assert.Single(Items<ProfileContainer>());
		Assert.Equal("Ivan", card.ProfileNameLabel.text);
		Click(card.ButtonSelect.gameObject);
		Pump();
		Assert.Equal(GUIScreen.MainMenuScreen, GuiManager.CurrentScreen);
		Assert.Equal(mail, Profile.Current.Email);
	}

	// A flag sets the profile's language: the labels follow, the chosen flag is the larger one.
	[Fact]
	public void LanguageSwitchRelabelsTheMenu()
	{
		Start();
		Click("MainMenuUI(Clone)/Options");
		Transform s = Items<SettingsContainer>()[0].transform;
		// Each flag sets the language, retranslates the Music caption, and scales the chosen flag
		// to 1.2 while English stays at 1. Chinese comes last, so after Back the Options label is
		// in Chinese.
		foreach (string[] lang in new[] { new[] { "Russian", "Музыка" }, new[] { "Spanish", "Música" }, new[] { "Chinese", "音乐" } })
		{
			Click(s.Find("Language/" + lang[0]).gameObject);
			Assert.Equal(lang[0], Profile.Current.Language.ToString());
			Assert.Equal(lang[1], s.Find("Music/Caption").GetComponent<UILabel>().text);
			Assert.Equal(Vector3.one * 1.2f, s.Find("Language/" + lang[0]).localScale);
			Assert.Equal(Vector3.one, s.Find("Language/English").localScale);
		}
		Click("UpperStaticPanel(Clone)/Back");
		Assert.Equal("设置", Label("MainMenuUI(Clone)/Options").text);
	}

	// Weapon: buy, upgrade, sell; shield: buy, upgrade, recharge; a support, a modifier pack, the booster;
	// with no money a purchase leads to the money tab.
	[Fact]
	public void ShopBuysUpgradesAndSells()
	{
		Start();
		Profile p = Profile.Current;
		// Money is set to exactly 200000. tile finds a grid element by its enum code.
		p.AddMoney(200000 - p.Money);
		Click("UpperStaticPanel(Clone)/ShopHider/Store");
		Assert.Equal(GUIScreen.ShopScreen, GuiManager.CurrentScreen);
		TabContainerShop shop = Items<TabContainerShop>()[0];
		TabElementButton[] tabs = shop.ButtonsTabElementsTransForm.GetComponentsInChildren<TabElementButton>();
		Func<int, TabGridElement> tile = code => Array.Find(shop.GetComponentsInChildren<TabGridElement>(), t => t.Enum2Int == code);
		Transform detail = shop.transform.Find("Detail");
		Func<int> money = () => p.Money;

		PlayersWeapons w = PlayersWeapons.M2;
		Click(tile((int)w).gameObject);
		int before = money();
		// The first Upgrade buys at the level 0 price, and the second raises the weapon to level
		// 1. Sell then pays the level 1 sell cost.
		Click(detail.Find("Upgrade").gameObject);
		Assert.Equal(0, p.WeaponUpgradeLevel(w, false));
		Assert.Equal(before - PriceManager.GetNextUpgradeCost(w, 0), money());
		before = money();
		Click(detail.Find("Upgrade").gameObject);
		Assert.Equal(1, p.WeaponUpgradeLevel(w, false));
		Assert.Equal(before - PriceManager.GetNextUpgradeCost(w, 1), money());
		before = money();
		Click(detail.Find("Sell").gameObject);
		Assert.False(p.HasWeapon(w, false));
		Assert.Equal(before + PriceManager.GetSellCost(w, 1), money());

		Click(tabs[1].gameObject);
		Click(tile((int)TabGridElementArmors.ShieldEnergy).gameObject);
		// Two clicks buy the energy shield and raise it to level 1. Half its HP is knocked off,
		// and Recharge fills it again for the level 1 charge cost.
		Click(detail.Find("Upgrade").gameObject);
		Click(detail.Find("Upgrade").gameObject);
		Assert.Equal(1, p.GetShieldLvl(ShieldType.Energy));
		p.InstalledShield.Hit(p.InstalledShield.HP / 2);
		before = money();
		Click(detail.Find("Recharge").gameObject);
		Assert.Equal(1f, p.InstalledShield.CurrentState);
		Assert.Equal(before - PriceManager.GetChargeCost(ShieldType.Energy, 1), money());

		Click(tile((int)TabGridElementArmors.Mine).gameObject);
		Click(detail.Find("Upgrade").gameObject);
		Assert.True(p.ConsumableSupportCount(AircraftSupportWeaponType.Mine, false) > 0);
		Click(tile((int)TabGridElementArmors.KBooster).gameObject);
		// The booster and the modifier pack ask for confirmation, and Left confirms; after the
		// pack, Right closes the alert.
		Click("Alert(Clone)/Left");
		Assert.True(p.HasKinematicBooster());

		Click(tabs[2].gameObject);
		ModifierEffect m = ModifierEffect.BulletPlusOne;
		Click(tile((int)m).gameObject);
		Click("Alert(Clone)/Left");
		Assert.Equal(ModifiersHelper.GetModifierNumInPack(m), p.GetModifiersCount(ProjectileType.Bullet, m));
		Click("Alert(Clone)/Right");

		// With no money, the upgrade raises NoMoney. The alert's Center button opens the money
		// tab, which holds one element per pack.
		p.SubMoney(p.Money);
		Click(tabs[0].gameObject);
		Click(tile((int)w).gameObject);
		Click(detail.Find("Upgrade").gameObject);
		Assert.Equal(Localization.Get("NoMoney"), Label("Alert(Clone)/Message").text);
		Click("Alert(Clone)/Center");
		Assert.Equal(TabElementType.money, TabContainerShop.ActiveTab);
		Assert.Equal(Enum.GetValues(typeof(PackName)).Length, Items<TabGridElement>().Length);
		// ActiveTab is static, so it is put back to the weapon tab.
		TabContainerShop.ActiveTab = TabElementType.weapon;
	}

	// The list shows every achievement but the hidden Ufologist; one earned shows its toast for 3 s, and
	// the present button lists it to claim its reward.
	[Fact]
	public void AchievementsListUnlockToastAndPresent()
	{
		Start();
		Click("MainMenuUI(Clone)/Achievements");
		Assert.NotEmpty(Items<AchivementButton>());
		Click("UpperStaticPanel(Clone)/Back");

		Profile p = Profile.Current;
		p.AddMoney(100000);
		AchievementHelper.ProcessAchievemnts();
		Engine.Step();
		// Financier's toast shows after one frame and is gone 100 frames later.
		Assert.True(Find("AchievementToast(Clone)").activeSelf);
		Assert.Equal(Localization.Get(AchievementHelper.GetAchievement(AchievementName.Financier).Name).ToUpper(), Label("AchievementToast(Clone)/Name").text.ToUpper());
		Engine.Run(100);
		Assert.False(Find("AchievementToast(Clone)").activeSelf);

		Engine.Run(100);
		// After 100 more frames, the present counter shows the one unclaimed achievement.
		Assert.Equal("1", Label("UpperStaticPanel(Clone)/PresentHider/Counter").text);
		Click("UpperStaticPanel(Clone)/PresentHider/Present");
		NewAchivementButton item = null;
		// Pages through at most 9 pages with the right arrow, running 30 frames per page, until an
		// active gain button turns up.
		for (int page = 0; page < 9 && item == null; page++)
		{
			item = Array.Find(Items<NewAchivementButton>(), i => i.achivementGainbtn.gameObject.activeInHierarchy);
			if (item == null)
			{
				Click(Find("ContentPanel(Clone)").GetComponent<ContentPanel>().ContainerGrid.RightArrow.gameObject);
				Engine.Run(30);
			}
		}
		int money = p.Money;
		// Claiming the achievement pays its sl.
		Click(item.achivementGainbtn.gameObject);
		Assert.True(p.HasAchivementGained(AchievementName.Financier));
		Assert.Equal(money + AchievementHelper.GetAchievement(AchievementName.Financier).sl, (int)p.Money);
	}

	// The stand-in server's time decides: a start with a profile gives day 1, a day later day 2, and not twice a day;
	// the game's Exit keeps what the bonus gave.
	[Fact]
	public void DailyBonusFromTheServersTime()
	{
		string data = Start();
		int money = Profile.Current.Money;
		// On restart, the bonus screen shows day 1 with "500 SL", pays BonusSL[0], and gives one
		// mine.
		Start(data);
		Assert.Equal(GUIScreen.DailyBonusScreen, GuiManager.CurrentScreen);
		Assert.Equal("500 SL", Items<DailyBonusContainer>()[0].SecondBonusLabel.text);
		Assert.Equal(money + DailyBonus.BonusSL[0], (int)Profile.Current.Money);
		Assert.Equal(1, Profile.Current.ConsumableSupportCount(AircraftSupportWeaponType.Mine, false));
		Click("UpperStaticPanel(Clone)/Back");
		Click("UpperStaticPanel(Clone)/Back");
		// Two Backs, then Left, confirm the game's exit, which sets QuitRequested.
		Click("Alert(Clone)/Left");
		Assert.True(Engine.QuitRequested);

		string stamp = PlayerPrefs.GetString("dbn");
		// The "dbn" value is parsed as a number of ticks once its last character is cut. A day of
		// ticks is subtracted, "1" is appended, and the change is saved before the next start.
		PlayerPrefs.SetString("dbn", (long.Parse(stamp.Remove(stamp.Length - 1)) - TimeSpan.TicksPerDay) + "1");
		PlayerPrefs.Save();
		Start(data);
		// Day 2 pays BonusSL[1] on top of day 1. A third start on the same day goes straight to
		// the main menu.
		Assert.Equal("600 SL", Items<DailyBonusContainer>()[0].SecondBonusLabel.text);
		Assert.Equal(money + DailyBonus.BonusSL[0] + DailyBonus.BonusSL[1], (int)Profile.Current.Money);
		Start(data);
		Assert.Equal(GUIScreen.MainMenuScreen, GuiManager.CurrentScreen);
	}

	// The news newer than the last shown pops up once, with its packs at the price list's prices.
	[Fact]
	public void NewsPopUpWithPackPrices()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "packs.xml"), "<root><packs><pack id=\"Pack5000\" cost=\"1.49\" discount=\"true\" /></packs></root>");
		File.WriteAllText(Path.Combine(dir, "news.xml"), "<root><news><item id=\"3\" English=\"Big sale\" package=\"Pack5000\" /></news></root>");
		var server = new GameServer.Server(0, dir);
		server.Start();
		try
		{
			// The first start makes the profile. The news shows on the second start with the
			// pack's price, and not again on the third start after Close.
			string data = Start(null, server.Url);
			Start(data, server.Url);
			Assert.True(Find("News(Clone)").activeSelf);
			Assert.StartsWith("Big sale", Label("News(Clone)/Message").text);
			Assert.Contains("1.49", Label("News(Clone)/Center/Buy/Cost").text);
			Click("News(Clone)/Close");
			Assert.False(Find("News(Clone)").activeSelf);
			Start(data, server.Url);
			Assert.False(Find("News(Clone)").activeSelf);
		}
		finally
		{
			server.Stop();
		}
	}

	// A hint shows while help is on, and hides itself; the settings' check box turns help off and on.
	[Fact]
	public void HelperHintsOnAndOff()
	{
		Start();
		Click("MainMenuUI(Clone)/Options");
		GameObject box = Items<CheckBoxAlbaHelp>()[0].gameObject;
		// Help starts on, so the first click turns it off and the second turns it on again; the
		// hint shows after 20 frames only while help is on.
		foreach (bool on in new[] { false, true })
		{
			Click(box);
			Assert.Equal(on, Profile.Current.ShowAlbasHelp);
			BBHelper.Show("helper_hint", false, 1);
			Engine.Run(20);
			Assert.Equal(on, Find("BBHelper(Clone)").activeSelf);
		}
		Assert.Equal(Localization.Get("helper_hint"), Label("BBHelper(Clone)/Text").text);
		// After 90 more frames, the hint has hidden itself.
		Engine.Run(90);
		Assert.False(Find("BBHelper(Clone)").activeSelf);
	}
}
