using System;
using System.Collections.Generic;
using System.Security;
using System.Text;
using System.Xml;
using ExtensionMethods;
using Secure;
using Statistics;
using UnityEngine;

/// <summary>
/// The player's data: account, settings, money and experience, weapons, ammo modifiers, supports, shield,
/// achievements, statistics and stage progress. Each part is saved and read through its own serializer.
/// </summary>
public class Profile
{
	#region constants

	const string ProfileNodeName = "profile";
	const string NameAtt = "name";
	const string IdAtt = "id";
	const string EmailAtt = "email";
	const string PasswordAtt = "pass";
	const string GameCenterNameAtt = "gcname";
	const string BannedAtt = "banned";
	const string AvatarAtt = "avatar";
	const string LanguageAtt = "lang";
	const string AlbaHelpAtt = "albahelp";
	const string FpsStatisticsAtt = "fpsstat";
	const string UnlockAllAtt = "unlockall";
	const string TutorialAtt = "tutorial";
	const string MoneyAtt = "money";
	const string ExperienceAtt = "exp";
	const string LastUsedWeaponAtt = "luw";
	const string LastStageLevelAtt = "lsl";
	const string LastStageIndexAtt = "lsi";
	const string LastStageCampaignAtt = "lsc";

	const string WeaponsNodeName = "weapons";
	const string WeaponNodeName = "w";
	const string ModifiersNodeName = "modifiers";
	const string ModifierNodeName = "m";
	const string SupportsNodeName = "supports";
	const string SupportNodeName = "s";
	const string ShieldsNodeName = "shields";
	const string AchievementsNodeName = "achievements";
	const string AchievementNodeName = "a";
	const string WeaponStatisticsNodeName = "weaponstats";
	const string TypeAtt = "t";
	const string LevelAtt = "l";
	const string EffectAtt = "e";
	const string CountAtt = "c";
	const string GainedAtt = "g";

	/// <summary>
	/// Statistics key of the kills made by supports.
	/// </summary>
	const int SupportsStatisticsKey = -1;
	const PlayersWeapons StartWeapon = PlayersWeapons.RPK;

	#endregion

	private SecureInt32 money = 0;
	private SecureInt32 experience = 0;

	private SortedDictionary<PlayersWeapons, int> weapons = new SortedDictionary<PlayersWeapons, int>();
	private SortedDictionary<PlayersWeapons, int> campaignWeapons = new SortedDictionary<PlayersWeapons, int>();
	private List<Modifier> modifiers = new List<Modifier>();
	private List<Modifier> campaignModifiers = new List<Modifier>();
	private Dictionary<AircraftSupportWeaponType, int> supports = new Dictionary<AircraftSupportWeaponType, int>();
	private Dictionary<AircraftSupportWeaponType, int> campaignSupports = new Dictionary<AircraftSupportWeaponType, int>();
	private Shield installedShield;
	private Shield campaignShield = Shield.CampaignShield();
	private KinematicBooster kinematicBooster;
	private Dictionary<AchievementName, int> achievements = new Dictionary<AchievementName, int>();
	private HashSet<AchievementName> gainedAchievements = new HashSet<AchievementName>();
	private Dictionary<int, PlayerWeaponStatistics> weaponStatistics = new Dictionary<int, PlayerWeaponStatistics>();
	private Dictionary<Level, GameProgressStatistics> progress = new Dictionary<Level, GameProgressStatistics>();
	private ModifierEffect currentModifierEffect = ModifierEffect.none;

	private Level lastStageLevel = Level.Level0;
	private int lastStageIndex = -1;
	private bool lastStageCampaign = true;

	private Profile()
	{
		Socialization = new ProfileSocialization();
		GraphicsSettings = new GraphicsSettings();
		ShowAlbasHelp = true;
	}

	/// <summary>
	/// A new player: the start weapon, the first stages of the first level, the device's language.
	/// </summary>
	public Profile(string profileName) : this()
	{
		ProfileName = profileName;
		weapons.Add(StartWeapon, 0);
		OpenStage(Level.Level0, 0, false);
		OpenStage(Level.Level0, 0, true);
		SetLanguage(GetLanguage(ProfileManager.GetSystemDefaultLanguage()));
	}

	public static Profile Current
	{
		get { return ProfileManager.ActiveProfile; }
	}

	#region Account

	public string ProfileName { get; private set; }
	public string ProfileId { get; set; }
	public string Email { get; private set; } = string.Empty;
	public string Password { get; private set; } = string.Empty;
	public string GameCenterProfileName { get; set; }
	public bool Banned { get; private set; }
	public ProfileSocialization Socialization { get; private set; }

	public bool Registered
	{
		get { return !string.IsNullOrEmpty(Email); }
	}

	/// <summary>
	/// An empty value keeps the registered one.
	/// </summary>
	public void RegisterEmail(string email)
	{
		if (!string.IsNullOrEmpty(email))
			Email = email;
	}

	public void RegisterPassword(string password)
	{
		if (!string.IsNullOrEmpty(password))
			Password = password;
	}

	#endregion

	#region Settings

	public int Avatar { get; set; }
	public Texture2D FBAvatar { get; set; }
	public GraphicsSettings GraphicsSettings { get; private set; }
	public Language Language { get; private set; }
	public bool ShowAlbasHelp { get; set; }
	public string SentFPSStatistics { get; set; }
	public bool UnlockAll { get; private set; }
	public bool ProfileTutorialComplete { get; private set; }

	public void SetLanguage(Language language)
	{
		Language = language;
		Localization.language = GetLocalizationName(language);
	}

	public void CompleteTutorial()
	{
		ProfileTutorialComplete = true;
	}

	/// <summary>
	/// Name of the localization file of a language.
	/// </summary>
	static string GetLocalizationName(Language language)
	{
		switch (language)
		{
			case Language.Spanish:
				return "Espanol";
			case Language.Japan:
				return "Japanese";
			default:
				return language.ToString();
		}
	}

	static Language GetLanguage(string localizationName)
	{
		foreach (Language l in Enum.GetValues(typeof(Language)))
			if (GetLocalizationName(l) == localizationName)
				return l;
		return Language.English;
	}

	#endregion

	#region Money, experience, rank

	public SecureInt32 Money
	{
		get { return money; }
	}

	public uint Experience
	{
		get { return (uint)(int)experience; }
	}

	public Rank Rank
	{
		get { return RankHelper.GetRankByExperience(experience); }
	}

	public void AddMoney(int amount)
	{
		money += amount;
	}

	public void SubMoney(int amount)
	{
		money -= amount;
	}

	public void AddExperience(int amount)
	{
		experience += amount;
	}

	#endregion

	#region Stage progress

	/// <summary>
	/// The stage last played or opened by a win.
	/// </summary>
	public StageInformation LastOpenedStage
	{
		get
		{
			if (lastStageIndex < 0)
				return null;
			List<StageInformation> stages = GetStages(lastStageLevel, lastStageCampaign);
			return stages == null ? null : stages.Find(lastStageIndex);
		}
	}

	public int GetOpenedStage(Level level, bool isCampaign)
	{
		return GetProgress(level).OpenedStages.Max(isCampaign).stageIndex;
	}

	public bool IsStageOpened(Level level, int stageIndex, bool isCampaign)
	{
		return GetProgress(level).OpenedStages.Find(stageIndex, isCampaign) != null;
	}

	public int GetReachedWave(Level level, int stageIndex, bool isCampaign)
	{
		GameProgressStatistics.OpenedStageInfo info = GetProgress(level).OpenedStages.Find(stageIndex, isCampaign);
		return info == null ? 0 : info.wave;
	}

	public bool HasBonus(Level level, int stageIndex, Bonus bonus)
	{
		return GetProgress(level).HasBonus(stageIndex, bonus);
	}

	public void AddBonus(Level level, int stageIndex, Bonus bonus)
	{
		GetProgress(level).AddBonus(stageIndex, bonus);
	}

	public void OnSatgeInit(Level level, int stageIndex, bool isCampaign)
	{
		OpenStage(level, stageIndex, isCampaign);
	}

	public void OnNextWave(Level level, int stageIndex, int wave, bool isCampaign)
	{
		GameProgressStatistics.OpenedStageInfo info = GetProgress(level).OpenStage(stageIndex, isCampaign);
		info.wave = Math.Max(info.wave, wave);
	}

	/// <summary>
	/// Opens the next stage of the level, or after its last stage the first stage of the next level.
	/// </summary>
	public void OnSatgeComplete(Level level, int stageIndex, bool isCampaign)
	{
		List<StageInformation> stages = GetStages(level, isCampaign);
		if (stages != null && stageIndex + 1 < stages.Count)
			OpenStage(level, stageIndex + 1, isCampaign);
		else if (GetStages(level + 1, isCampaign) != null)
			OpenStage(level + 1, 0, isCampaign);
	}

	void OpenStage(Level level, int stageIndex, bool isCampaign)
	{
		GetProgress(level).OpenStage(stageIndex, isCampaign);
		lastStageLevel = level;
		lastStageIndex = stageIndex;
		lastStageCampaign = isCampaign;
	}

	GameProgressStatistics GetProgress(Level level)
	{
		if (!progress.ContainsKey(level))
			progress.Add(level, new GameProgressStatistics(level));
		return progress[level];
	}

	static List<StageInformation> GetStages(Level level, bool isCampaign)
	{
		LevelMissionInformation lmi = MissionManager.AllMissions.Find(level);
		if (lmi == null)
			return null;
		return isCampaign ? lmi.CampaignStages : lmi.SurvivalStages;
	}

	#endregion

	#region Weapons

	/// <summary>
	/// The weapons of the current mode: the stage's in the campaign, the bought ones elsewhere.
	/// </summary>
	public IList<PlayersWeapons> Weapons
	{
		get { return new List<PlayersWeapons>(GetWeapons(MissionManager.IsCampaign).Keys); }
	}

	public PlayersWeapons LastUsedWeapon { get; set; }

	public bool HasWeapon(PlayersWeapons weapon, bool isCampaign)
	{
		return GetWeapons(isCampaign).ContainsKey(weapon);
	}

	public bool HasSurvivalWeapon(PlayersWeapons weapon)
	{
		return HasWeapon(weapon, false);
	}

	public int GetNumOfWeapons()
	{
		return weapons.Count;
	}

	public void AddWeapon(PlayersWeapons weapon, int level)
	{
		weapons[weapon] = level;
	}

	public void RemoveWeapon(PlayersWeapons weapon)
	{
		weapons.Remove(weapon);
	}

	public void UpgradeWeapon(PlayersWeapons weapon)
	{
		if (weapons.ContainsKey(weapon))
			weapons[weapon]++;
	}

	/// <summary>
	/// -1 when the weapon is not owned.
	/// </summary>
	public int WeaponUpgradeLevel(PlayersWeapons weapon, bool isCampaign = false)
	{
		int level;
		return GetWeapons(isCampaign).TryGetValue(weapon, out level) ? level : -1;
	}

	public void AddCampaignWeapons(PlayersWeapons weapon, int level)
	{
		campaignWeapons[weapon] = level;
	}

	/// <summary>
	/// Clears the whole campaign kit (weapons, modifiers and supports) before a stage grants its own.
	/// </summary>
	public void ClearCampaignWeapons()
	{
		campaignWeapons.Clear();
		campaignModifiers.Clear();
		campaignSupports.Clear();
	}

	SortedDictionary<PlayersWeapons, int> GetWeapons(bool isCampaign)
	{
		return isCampaign ? campaignWeapons : weapons;
	}

	#endregion

	#region Statistics

	public void Shoot(PlayersWeapons weapon)
	{
		GetStatistics((int)weapon).Shoot();
		KinematicBooster.Shooted(weapon);
	}

	public void Hit(PlayersWeapons weapon, UnitName unit, bool killed)
	{
		GetStatistics((int)weapon).Hit(unit, killed);
	}

	/// <summary>
	/// A hit of a support.
	/// </summary>
	public void Hit(UnitName unit, bool killed)
	{
		GetStatistics(SupportsStatisticsKey).Hit(unit, killed);
	}

	PlayerWeaponStatistics GetStatistics(int key)
	{
		if (!weaponStatistics.ContainsKey(key))
			weaponStatistics.Add(key, key == SupportsStatisticsKey ? new PlayerWeaponStatistics(key) : new PlayerWeaponStatistics((PlayersWeapons)key));
		return weaponStatistics[key];
	}

	#endregion

	#region Modifiers

	public void AddModifier(ProjectileType projectile, ModifierEffect effect, int count, bool isCampaign)
	{
		Modifier modifier = FindModifier(projectile, effect, isCampaign);
		if (modifier != null)
			modifier.AddCount(count);
		else
			GetModifiers(isCampaign).Add(new Modifier(count, effect, projectile));
	}

	public int GetModifiersCount(ProjectileType projectile, ModifierEffect effect, bool isCampaign = false)
	{
		Modifier modifier = FindModifier(projectile, effect, isCampaign);
		return modifier == null ? 0 : (int)modifier.ModifiersCount;
	}

	public void ShootModifyier(ProjectileType projectile, ModifierEffect effect, bool isCampaign)
	{
		Modifier modifier = FindModifier(projectile, effect, isCampaign);
		currentModifierEffect = modifier != null && modifier.Shoot() ? effect : ModifierEffect.none;
	}

	/// <summary>
	/// The modifier of the last shot, while it has charges left.
	/// </summary>
	public ModifierEffect GetCurrentModifierEffect()
	{
		return currentModifierEffect;
	}

	Modifier FindModifier(ProjectileType projectile, ModifierEffect effect, bool isCampaign)
	{
		return GetModifiers(isCampaign).Find(m => m.AffectProjectiles == projectile && m.Effect == effect);
	}

	List<Modifier> GetModifiers(bool isCampaign)
	{
		return isCampaign ? campaignModifiers : modifiers;
	}

	#endregion

	#region Supports

	public void AddSupport(AircraftSupportWeaponType support, int count, bool isCampaign)
	{
		Dictionary<AircraftSupportWeaponType, int> s = GetSupports(isCampaign);
		s[support] = ConsumableSupportCount(support, isCampaign) + count;
	}

	public void AddSupport(AircraftSupportWeaponType support, bool isCampaign)
	{
		if (!HasSupport(support, isCampaign))
			AddSupport(support, 1, isCampaign);
	}

	public bool HasSupport(AircraftSupportWeaponType support, bool isCampaign)
	{
		return GetSupports(isCampaign).ContainsKey(support);
	}

	public bool HasSurvivalSupport(AircraftSupportWeaponType support)
	{
		return HasSupport(support, false);
	}

	public bool HasConsumableSupport(AircraftSupportWeaponType support, bool isCampaign)
	{
		return ConsumableSupportCount(support, isCampaign) > 0;
	}

	public int ConsumableSupportCount(AircraftSupportWeaponType support, bool isCampaign)
	{
		int count;
		return GetSupports(isCampaign).TryGetValue(support, out count) ? count : 0;
	}

	public void SubConsumableSupport(AircraftSupportWeaponType support, bool isCampaign)
	{
		int count = ConsumableSupportCount(support, isCampaign) - 1;
		if (count > 0)
			GetSupports(isCampaign)[support] = count;
		else
			GetSupports(isCampaign).Remove(support);
	}

	public bool HasKinematicBooster()
	{
		return kinematicBooster != null;
	}

	public void AddKinematicBooster(int level)
	{
		kinematicBooster = new KinematicBooster(level);
	}

	Dictionary<AircraftSupportWeaponType, int> GetSupports(bool isCampaign)
	{
		return isCampaign ? campaignSupports : supports;
	}

	#endregion

	#region Shields

	/// <summary>
	/// The campaign's own shield in the campaign, else the bought one (null when none).
	/// </summary>
	public Shield InstalledShield
	{
		get { return MissionManager.IsCampaign ? campaignShield : installedShield; }
	}

	/// <summary>
	/// Installs a copy of the level's shield, since ShieldHelper's tables are shared.
	/// </summary>
	public void AddShield(ShieldType type, int level)
	{
		Shield info = ShieldHelper.GetInfo(type, level);
		installedShield = new Shield(info.HP, info.RechargeTimeout, info.RechargeSpeed, level);
	}

	public void RemoveShield(ShieldType type)
	{
		installedShield = null;
	}

	public bool HasShiled(ShieldType type)
	{
		return installedShield != null;
	}

	public int GetShieldLvl(ShieldType type)
	{
		return installedShield == null ? -1 : installedShield.UpgradeLevel;
	}

	#endregion

	#region Achievements

	public bool HasAchievement(AchievementName name)
	{
		return achievements.ContainsKey(name);
	}

	public void AddAchievement(AchievementName name, int level)
	{
		achievements[name] = level;
	}

	public bool HasAchivementGained(AchievementName name)
	{
		return gainedAchievements.Contains(name);
	}

	/// <summary>
	/// Takes the reward of a completed achievement, once.
	/// </summary>
	public void GainAchivement(AchievementName name)
	{
		if (!HasAchievement(name) || !gainedAchievements.Add(name))
			return;
		Achievement achievement = AchievementHelper.GetAchievement(name);
		AddMoney(achievement.sl);
		AddExperience(achievement.xp);
	}

	public int HasNotGainedCompletedAchivementsCount()
	{
		return achievements.Count - gainedAchievements.Count;
	}

	public int GetNumOfAchievements()
	{
		return achievements.Count;
	}

	#endregion

	#region Save / load

	public void Save(bool toServer)
	{
		ProfileManager.SaveProfile(this, toServer);
	}

	/// <summary>
	/// The profile file's text; the plain XML also goes to the server when asked.
	/// </summary>
	public string Serealize(bool saveToServer)
	{
		string xml = ToXml();
		if (saveToServer)
			ServerConnection.ServerCommunication.StoreProfile(xml);
		return ProfileEncoder.Encode(xml);
	}

	string ToXml()
	{
		StringBuilder b = new StringBuilder();
		b.AppendFormat("<{0}", ProfileNodeName);
		AppendAtt(b, NameAtt, ProfileName);
		AppendAtt(b, IdAtt, ProfileId);
		AppendAtt(b, EmailAtt, Email);
		AppendAtt(b, PasswordAtt, Password);
		AppendAtt(b, GameCenterNameAtt, GameCenterProfileName);
		AppendAtt(b, BannedAtt, Banned);
		AppendAtt(b, AvatarAtt, Avatar);
		AppendAtt(b, LanguageAtt, (int)Language);
		AppendAtt(b, AlbaHelpAtt, ShowAlbasHelp);
		AppendAtt(b, FpsStatisticsAtt, SentFPSStatistics);
		AppendAtt(b, UnlockAllAtt, UnlockAll);
		AppendAtt(b, TutorialAtt, ProfileTutorialComplete);
		AppendAtt(b, MoneyAtt, money);
		AppendAtt(b, ExperienceAtt, experience);
		AppendAtt(b, LastUsedWeaponAtt, (int)LastUsedWeapon);
		AppendAtt(b, LastStageLevelAtt, (int)lastStageLevel);
		AppendAtt(b, LastStageIndexAtt, lastStageIndex);
		AppendAtt(b, LastStageCampaignAtt, lastStageCampaign);
		b.Append(">");

		b.Append(Socialization.Serealize());
		b.Append(GraphicsSettings.Seralize());

		b.AppendFormat("<{0}>", WeaponsNodeName);
		foreach (KeyValuePair<PlayersWeapons, int> w in weapons)
			b.AppendFormat("<{0} {1}=\"{2}\" {3}=\"{4}\"/>", WeaponNodeName, TypeAtt, (int)w.Key, LevelAtt, w.Value);
		b.AppendFormat("</{0}><{1}>", WeaponsNodeName, ModifiersNodeName);
		foreach (Modifier m in modifiers)
			b.AppendFormat("<{0} {1}=\"{2}\" {3}=\"{4}\" {5}=\"{6}\"/>", ModifierNodeName, TypeAtt, (int)m.AffectProjectiles, EffectAtt, (int)m.Effect, CountAtt, m.ModifiersCount);
		b.AppendFormat("</{0}><{1}>", ModifiersNodeName, SupportsNodeName);
		foreach (KeyValuePair<AircraftSupportWeaponType, int> s in supports)
			b.AppendFormat("<{0} {1}=\"{2}\" {3}=\"{4}\"/>", SupportNodeName, TypeAtt, (int)s.Key, CountAtt, s.Value);
		b.AppendFormat("</{0}><{1}>", SupportsNodeName, ShieldsNodeName);
		if (installedShield != null)
			b.Append(installedShield.Serialize());
		b.AppendFormat("</{0}>", ShieldsNodeName);
		if (kinematicBooster != null)
			b.Append(kinematicBooster.Serialize());

		b.AppendFormat("<{0}>", AchievementsNodeName);
		foreach (KeyValuePair<AchievementName, int> a in achievements)
			b.AppendFormat("<{0} {1}=\"{2}\" {3}=\"{4}\" {5}=\"{6}\"/>", AchievementNodeName, TypeAtt, (int)a.Key, LevelAtt, a.Value, GainedAtt, gainedAchievements.Contains(a.Key));
		b.AppendFormat("</{0}><{1}>", AchievementsNodeName, WeaponStatisticsNodeName);
		foreach (PlayerWeaponStatistics ws in weaponStatistics.Values)
			b.Append(ws.Serealize());
		b.AppendFormat("</{0}>", WeaponStatisticsNodeName);

		foreach (GameProgressStatistics p in progress.Values)
			b.Append(p.Serealize());

		b.AppendFormat("</{0}>", ProfileNodeName);
		return b.ToString();
	}

	static void AppendAtt(StringBuilder b, string name, object value)
	{
		if (value != null)
			b.AppendFormat(" {0}=\"{1}\"", name, SecurityElement.Escape(value.ToString()));
	}

	/// <summary>
	/// Reads a profile from the profile file's text, or from plain XML (a server restore) when encoded is false.
	/// </summary>
	public static Profile Load(string data, bool encoded = true)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(encoded ? ProfileEncoder.Decode(data) : data);
		XmlElement root = doc.DocumentElement;

		Profile p = new Profile();
		p.ProfileName = root.GetAttribute(NameAtt);
		p.ProfileId = GetString(root, IdAtt);
		p.Email = GetString(root, EmailAtt) ?? string.Empty;
		p.Password = GetString(root, PasswordAtt) ?? string.Empty;
		p.GameCenterProfileName = GetString(root, GameCenterNameAtt);
		p.SentFPSStatistics = GetString(root, FpsStatisticsAtt);
		p.Banned = GetBool(root, BannedAtt, false);
		p.ShowAlbasHelp = GetBool(root, AlbaHelpAtt, true);
		p.UnlockAll = GetBool(root, UnlockAllAtt, false);
		p.ProfileTutorialComplete = GetBool(root, TutorialAtt, false);
		p.lastStageCampaign = GetBool(root, LastStageCampaignAtt, true);
		p.Avatar = GetInt(root, AvatarAtt, 0);
		p.money = GetInt(root, MoneyAtt, 0);
		p.experience = GetInt(root, ExperienceAtt, 0);
		p.LastUsedWeapon = (PlayersWeapons)GetInt(root, LastUsedWeaponAtt, (int)StartWeapon);
		p.lastStageLevel = (Level)GetInt(root, LastStageLevelAtt, (int)Level.Level0);
		p.lastStageIndex = GetInt(root, LastStageIndexAtt, -1);
		p.SetLanguage((Language)GetInt(root, LanguageAtt, 0));

		p.Socialization = ProfileSocialization.Deserialize(root);
		p.GraphicsSettings = GraphicsSettings.Deserealize(root);
		p.kinematicBooster = KinematicBooster.Deserialize(root.SelectSingleNode(KinematicBooster.TagKinematicBooster) as XmlElement);

		foreach (XmlElement node in root.ChildNodes())
		{
			string name = node.GetName();
			if (name == ShieldsNodeName)
				p.installedShield = Shield.Deserialize(node);
			else if (name == GameProgressStatistics.ProgressNodeName)
			{
				GameProgressStatistics levelProgress = GameProgressStatistics.Deserialize(node);
				p.progress[levelProgress.Level] = levelProgress;
			}
			else
				foreach (XmlElement el in node.ChildNodes())
					p.ReadItem(name, el);
		}
		return p;
	}

	void ReadItem(string listName, XmlElement el)
	{
		int type = GetInt(el, TypeAtt, 0);
		switch (listName)
		{
			case WeaponsNodeName:
				weapons[(PlayersWeapons)type] = GetInt(el, LevelAtt, 0);
				break;
			case ModifiersNodeName:
				AddModifier((ProjectileType)type, (ModifierEffect)GetInt(el, EffectAtt, 0), GetInt(el, CountAtt, 0), false);
				break;
			case SupportsNodeName:
				supports[(AircraftSupportWeaponType)type] = GetInt(el, CountAtt, 0);
				break;
			case AchievementsNodeName:
				achievements[(AchievementName)type] = GetInt(el, LevelAtt, 0);
				if (GetBool(el, GainedAtt, false))
					gainedAchievements.Add((AchievementName)type);
				break;
			case WeaponStatisticsNodeName:
				PlayerWeaponStatistics ws = PlayerWeaponStatistics.Deserialize(el);
				if (ws != null)
					weaponStatistics[ws.IsPlayerWeapon ? (int)ws.Weapon : SupportsStatisticsKey] = ws;
				break;
		}
	}

	static string GetString(XmlElement el, string att)
	{
		return el.HasAttribute(att) ? el.GetAttribute(att) : null;
	}

	static int GetInt(XmlElement el, string att, int defaultValue)
	{
		int value;
		return int.TryParse(el.GetAttribute(att), out value) ? value : defaultValue;
	}

	static bool GetBool(XmlElement el, string att, bool defaultValue)
	{
		bool value;
		return bool.TryParse(el.GetAttribute(att), out value) ? value : defaultValue;
	}

	#endregion
}
