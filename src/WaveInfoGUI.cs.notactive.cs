/*
 * While the game or a network game is running, fills the wave bar with the current wave's share of
 * units and labels the wave. An infinity wave shows its current group number. Otherwise the label
 * shows the 1-based wave index over the stage's total waves.
 */
using UnityEngine;

[AddComponentMenu("Gui/IngameUI/WaveInfoGUI")]
public class WaveInfoGUI : UnityBehaviour
{
    public UISprite waveFg;
    public UILabel WaveIndex;

    float maxScaleX;
    float minScaleX;
    Vector3 fgScale;

    string[] fasterThanStringBiulder = new string[] { "Rank_0", "Rank_1", "Rank_2", "Rank_3", "Rank_4", "Rank_5", "Rank_6", "Rank_7", "Rank_8", "Rank_9", "Rank_10" };

    void Awake()
    {
    }

    void Update()
    {
        if(GameStateManager.CurrentState == GameState.InGame || GameStateManager.CurrentState == GameState.InNetworkGame)
        {
            if (MissionManager.CurrentWave != null)
            {
                waveFg.fillAmount = MissionManager.CurrentWave.UnitsInWavePercentOfAll;
            }
            else
            {
                // With no current wave, the bar is shown empty.
                waveFg.fillAmount = 0f;
            }

            if (MissionManager.CurrentWave is InfinityWave)
            {
                // InfinityWave shows only its group count.
                WaveIndex.text = ((InfinityWave)(MissionManager.CurrentWave)).currentGroup.ToString();
            }
            else if (MissionManager.CurrentStageInfo != null)
            {
                // The index is 0-based, so an index of 2 in a 5-wave stage reads "3/5".
                WaveIndex.text = (MissionManager.CurrentWaveIndex + 1).ToString() + "/" + MissionManager.TotalWavesInCurrentStage.ToString();
            }
        }
    }
}
