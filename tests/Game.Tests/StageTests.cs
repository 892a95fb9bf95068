using System.Linq;
using UnityEngine;
using Xunit;

// A stage as a player plays it: the host's boot, the map, the stage, the briefing, play.
public class StageTests
{
	static void Play(string mode = "Campaign", int map = 0, int stage = 0)
	{
		MenuTests.Start();
		Choose(mode, map, stage, PlayAction.StartOver);
	}

	static void Choose(string mode, int map, int stage, PlayAction action)
	{
		MenuTests.Click("MainMenuUI(Clone)/" + mode);
		MenuTests.Click(MenuTests.Items<BigStagesContainer>()[map].Button.gameObject);
		if (mode != "Infinity")
			MenuTests.Click(MenuTests.Items<StageSmallContainer>()[stage].Button.gameObject);
		MenuTests.Click(MenuTests.Items<ButtonPlayStage>().First(b => b.playAction == action).gameObject);
	}

	[Fact]
	public void CampaignStageLoadsBehindTheLoadingScreenAndWaitsForTheClick()
	{
		Play();
		Engine.Run(3);
		Assert.Equal((int)Level.Level0, Application.loadedLevel);
		Assert.Equal(GameState.WaitingUserForStartLevel, GameStateManager.CurrentState);
		Assert.True(MenuTests.Find("LoadingScreen(Clone)/ClickToContinue").activeInHierarchy);
		Tap();
		Assert.Equal(GameState.InGame, GameStateManager.CurrentState);
		Assert.Null(MenuTests.Find("LoadingScreen(Clone)"));
	}

	// A tap anywhere: a mouse button down one frame.
	internal static void Tap(int button = 0)
	{
		Input.SetMouseButton(button, true);
		Engine.Step();
		Input.SetMouseButton(button, false);
		Engine.Step();
	}

	// Fire held, unaimed, until the stage ends (within ten minutes); the units warn on their way in.
	static bool HoldFireTillTheEnd()
	{
		bool warned = false;
		MissionManager.showedEngageSectorWarning = -1;
		Input.SetMouseButton(0, true);
		bool ended = Engine.RunUntil(() => (warned |= MissionManager.showedEngageSectorWarning >= 0) & GameStateManager.CurrentState == GameState.StageComplete, 30 * 600);
		Input.SetMouseButton(0, false);
		Assert.True(warned, "the units come on with a warning");
		return ended;
	}

	[Fact]
	public void PauseStopsTheGameResumeGoesOnAndMenuLeavesTheStage()
	{
		Play();
		Engine.Run(3);
		Tap();
		MenuTests.Click("IngameUI(Clone)/Pause");
		Engine.Run(2);
		Assert.Equal(GameState.OnPause, GameStateManager.CurrentState);
		Assert.Equal(0f, global::Time.timeScale);
		MenuTests.Click("EscMenu(Clone)/Resume");
		Engine.Run(2);
		Assert.Equal(GameState.InGame, GameStateManager.CurrentState);
		Assert.True(Fight(20000, 1));
		MenuTests.Click("IngameUI(Clone)/Pause");
		Engine.Run(2);
		MenuTests.Click("EscMenu(Clone)/Menu");
		Engine.Run(5);
		Assert.Equal((int)Level.Menu, Application.loadedLevel);
		Assert.Equal(GameState.Menu, GameStateManager.CurrentState);
		Assert.True(MenuTests.Find("MainMenuUI(Clone)").activeSelf);

		// Continue starts the stage again at the wave it was left in
		Choose("Campaign", 0, 0, PlayAction.Continue);
		Engine.Run(3);
		Tap();
		Assert.Equal(1, MissionManager.CurrentWaveIndex);
	}

	// Every unit that shows dies, until the stage ends (or the given wave comes on) or the frames run out.
	static bool Fight(int frames = 20000, int wave = -1)
	{
		bool ended = Engine.RunUntil(() =>
		{
			if (MissionManager.CurrentWave != null)
				foreach (UnitBase unit in MissionManager.CurrentWave.AliveUnits.ToArray())
					if (!unit.IsDead && unit.gameObject.activeInHierarchy)
						unit.Die(0);
			return GameStateManager.CurrentState == GameState.StageComplete || (wave >= 0 && MissionManager.CurrentWaveIndex == wave);
		}, frames);
		Engine.Step();
		return ended;
	}

	[Fact]
	public void WonStagePaysItsRewardsAndStarsAndOpensTheNextStageWhichNextStarts()
	{
		Play();
		Engine.Run(3);
		Tap();
		Profile p = Profile.Current;
		long money = p.Money, exp = p.Experience;
		StageInformation stage = MissionManager.CurrentStageInfo;
		Assert.True(Fight());
		Assert.True(MenuTests.Find("StageComplete(Clone)").activeInHierarchy);
		Assert.True(p.Money > money);
		Assert.True(p.Experience > exp);
		Assert.True(p.IsStageOpened(Level.Level0, 1, true));
		Assert.Equal(stage.stageBonuses.Count, MenuTests.Find("StageComplete(Clone)/Stars").transform.childCount);
		// the new rank's alert; with no new rank the next win asks for a rating, whose OK opens the store page
		MenuTests.Click("Alert(Clone)/Center");
		p.AddExperience(8000);
		MenuTests.Click("StageComplete(Clone)/Next");
		MenuTests.Click(MenuTests.Items<ButtonPlayStage>().First(b => b.playAction == PlayAction.StartOver).gameObject);
		Engine.Run(3);
		Assert.Equal(1, MissionManager.CurrentStageInfo.stageIndex);
		Assert.Equal(GameState.WaitingUserForStartLevel, GameStateManager.CurrentState);
		Tap();
		Assert.True(Fight());
		MenuTests.Click("Alert(Clone)/Left");
		string bundle = Product.GetPackBundleId(PackName.Pack5000);
		Assert.Equal("market://details?id=" + bundle.Remove(bundle.IndexOf(".android.")), Application.lastOpenedURL);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void LostStageOffersRetryWhichLoadsItAgain()
	{
		Play();
		Engine.Run(3);
		Tap();
		StageInformation stage = MissionManager.CurrentStageInfo;
		// the units end their routes at the turrets and destroy them one by one
		Assert.True(HoldFireTillTheEnd());
		Assert.False(Profile.Current.IsStageOpened(Level.Level0, 1, true));
		MenuTests.Click("StageFailed(Clone)/Retry");
		Engine.Run(3);
		Assert.Same(stage, MissionManager.CurrentStageInfo);
		Assert.Equal(GameState.WaitingUserForStartLevel, GameStateManager.CurrentState);
		// Depot too: its breach gives up sector 0, then the units destroy the turrets behind it
		MissionManager.LoadStage(MissionManager.AllMissions[0].CampaignStages[1]);
		Engine.Run(3);
		Tap();
		Assert.True(HoldFireTillTheEnd());
	}

	// Survival stages pay for each kill; the endless stage never runs out of waves.
	[Fact]
	public void SurvivalPaysEachKillAndTheEndlessStageKeepsLaunchingWaves()
	{
		Play("Survival");
		Engine.Run(3);
		Tap();
		Assert.False(MissionManager.CurrentStageInfo.isCampaignStage);
		long money = Profile.Current.Money;
		Assert.True(Engine.RunUntil(() => MissionManager.CurrentWave.AliveUnitsNow.Count > 0, 100));
		MissionManager.CurrentWave.AliveUnitsNow.First().Die(0);
		Assert.True(Profile.Current.Money > money);

		Play("Infinity");
		Engine.Run(3);
		Tap();
		Assert.True(MissionManager.CurrentStageInfo.isTimekillerStage);
		InfinityWave wave = Assert.IsType<InfinityWave>(MissionManager.CurrentWave);
		Assert.Equal(Profile.Current.LastUsedWeapon, TurretHelper.SelectedTurret.CurrentWeapon.WeaponType);
		Assert.False(Fight(3000));
		Assert.True(wave.currentGroup > 3);
		// lost, with a boat cruising by the defeat's buttons: Menu leaves for the main menu
		Assert.True(Engine.RunUntil(() => GameStateManager.CurrentState == GameState.StageComplete, 30 * 600));
		MenuTests.Click("StageFailed(Clone)/Menu");
		Engine.Run(5);
		Assert.Equal((int)Level.Menu, Application.loadedLevel);
	}

	[Fact]
	public void TutorialRunsItsLessonsToTheEndAndCompletesIt()
	{
		MenuTests.Start();
		MenuTests.Click("MainMenuUI(Clone)/Education");
		MenuTests.Click(MenuTests.Items<ButtonPlayStage>().First(b => b.playAction == PlayAction.StartOver).gameObject);
		Engine.Run(3);
		Assert.Equal((int)Level.Level0_Education, Application.loadedLevel);
		Tap();
		Assert.Same(TrainingManager.Instance, UnityEngine.Object.FindObjectOfType(typeof(TrainingManager)));
		// the lessons run by time to the marked target, whose death brings the wave that the last lessons hold
		Assert.True(Engine.RunUntil(() => MissionManager.skipLastWaveMessage, 5000));
		Assert.True(GameObject.Find("CircleAndArrow(Clone)").activeSelf);
		// the turret's fire alone, aimed at each unit in turn, kills the target and the last wave
		Input.SetMouseButton(0, true);
		Assert.True(Engine.RunUntil(() =>
		{
			UnitBase unit = MissionManager.CurrentWave.AliveUnits.FirstOrDefault(u => u.IsActive);
			Transform gun = TurretHelper.SelectedTurret.CurrentWeapon.transform;
			Vector3 to = unit == null ? gun.forward : (unit.collider.bounds.center - gun.position).normalized;
			Input.SetAxis("Horizontal", Mathf.Clamp(Vector3.Dot(to, gun.right) * 10, -1, 1));
			Input.SetAxis("Vertical", Mathf.Clamp(-Vector3.Dot(to, gun.up) * 10, -1, 1));
			return GameStateManager.CurrentState == GameState.StageComplete;
		}, 30 * 300));
		Assert.True(Profile.Current.ProfileTutorialComplete);
		Assert.Null(TrainingManager.Instance.CurrentTrainingEvent);
		Assert.True(MenuTests.Find("StageComplete(Clone)/Training").activeInHierarchy);
		Assert.False(MenuTests.Find("StageComplete(Clone)/Next").activeInHierarchy);
	}
}
