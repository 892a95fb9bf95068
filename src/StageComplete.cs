/*
 * Fills the stage summary screen with reward values, a unit total, buttons and panels chosen by
 * level, and one star per bonus, with the earned stars filled. Show subscribes to game state
 * changes, and the first change after that unsubscribes and destroys the whole screen.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Gui/Controls/StageComplete")]
public class StageComplete : UnityBehaviour
{
	public UILabel		Victorylabel;
	
	public UILabel		killValue;
	public UILabel		accuracyValue;
	public UILabel		moneyValue;
	public UILabel		expValue;
	
	public Transform	SummaryBonus;
	public Transform	BattleStats;
	
	public UILabel		trainingLabel;
	
	public Transform	background;
	public Transform	buttonNext;
	public Transform	buttonRetry;
	
	public Transform	starTransf;
	public GameObject	emptyStar;
	public UISprite		fullStar;

	private float xPadding = 83f;
	
    public void Show(string text, List<Bonus> achieved, List<Bonus> all)
    {
		// Removing before adding avoids a second subscription if Show runs again on the same
		// object.
		GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
		GameStateManager.OnGameStateChanged += GameStateManager_OnGameStateChanged;

		moneyValue.text = AchievementHelper.AdditionalBonusMoney.ToString();
		expValue.text = AchievementHelper.AdditionalBonusExp.ToString();

		int Kills = 0;
		// Sums TotalUnitsCount over every wave group of every wave in the current stage.
		foreach(List<WaveGroup> wgl in MissionManager.CurrentStageInfo.StageWaves.Values)
		{
			foreach(WaveGroup wg in wgl)
			{
				Kills += wg.TotalUnitsCount;
			}
		}

		killValue.text = Kills.ToString();

		if(GameContent.Instance.CurrentLevel == Level.Level0_Network || GameContent.Instance.CurrentLevel == Level.Level0_Education)
		{
			UnityBehaviour.Active(buttonNext, false, true);
			UnityBehaviour.Active(buttonRetry, false, true);
		}
		else
		{
			UnityBehaviour.Active(buttonNext, true, true);
			UnityBehaviour.Active(buttonRetry, true, true);
		}

		// This check runs after the level check, so on the last stage Next stays hidden even when
		// the level branch showed it.
		if(MissionManager.IsLastStage)
		{
			UnityBehaviour.Active(buttonNext, false, true);
		}

		if(GameContent.Instance.CurrentLevel == Level.Level0_Education)
		{
			UnityBehaviour.Active(SummaryBonus, false, true);
			UnityBehaviour.Active(BattleStats, false, true);
			UnityBehaviour.Active(trainingLabel.gameObject.transform, true, true);
		}
		else
		{
			UnityBehaviour.Active(SummaryBonus, true, true);
			UnityBehaviour.Active(BattleStats, true, true);
			UnityBehaviour.Active(trainingLabel.gameObject.transform, false, true);
		}


		// Integer division centres odd counts. Three bonuses start at -83, giving -83, 0 and 83;
		// four start at -166, giving -166, -83, 0 and 83.
		float start = -(all.Count / 2 * xPadding);
		for(int i = 0; i < all.Count; i++)
		{
			UnityBehaviour.InstantiateAttach(starTransf, emptyStar, Vector3.zero, Quaternion.identity, Vector3.right * start, Quaternion.identity, true, false);
			start += xPadding;
		}

		// The first achieved.Count children get the full sprite, capped by childCount.
		for(int i = 0; i < starTransf.childCount && i < achieved.Count; i++)
		{
			UISprite star = starTransf.GetChild(i).GetComponent<UISprite>();
			star.spriteName = fullStar.spriteName;
		}

		AchievementHelper.ProcessAchievemnts();
    }
	
	public void OnContinueButtonClick()
	{
	}
	
	private void GameStateManager_OnGameStateChanged()
	{
		GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
		Destroy(gameObject);
	}

}
