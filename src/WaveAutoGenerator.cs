/*
 * Builds the StageInformation for a survival (time-killer) stage. Level0 and Level1 each get a
 * name, a briefing key, an icon atlas, a sprite, Rank1, the time-killer flag and DeathSector 3.
 * Any other level keeps only what the constructor and StageLevel set. Every result carries a wave
 * table whose single key 0 holds no groups.
 */
using System.Collections.Generic;

public class WaveAutoGenerator
{
    public static StageInformation GetTimeKillerStageInformation(Level level)
    {
        StageInformation stageInfo = new StageInformation(false, level);
        stageInfo.StageLevel = level;
        switch (level)
        {
            case Level.Level0:
                stageInfo.stageName = "Survival";
                stageInfo.briefingInfo = "MissionInfo_s_killtime";
                stageInfo.atlasPrefabPath = "Atlases/icons/Icons_atlas_1";
                // The atlas is taken as the UIAtlas component of a prefab loaded through Resources
                // from atlasPrefabPath.
                stageInfo.atlas = ((UnityEngine.GameObject)UnityEngine.Resources.Load(stageInfo.atlasPrefabPath, typeof(UnityEngine.GameObject))).GetComponent<UIAtlas>();
                stageInfo.selectedSpriteName = "icon_camp_st2";
                stageInfo.Rank = StageRank.Rank1;
                stageInfo.isTimekillerStage = true;
                stageInfo.DeathSector = 3;
                break;
            case Level.Level1:
                stageInfo.stageName = "Survival";
                stageInfo.briefingInfo = "MissionInfo_s_killtime";
                stageInfo.atlasPrefabPath = "Atlases/icons2/Icons_atlas_2";
                stageInfo.atlas = ((UnityEngine.GameObject)UnityEngine.Resources.Load(stageInfo.atlasPrefabPath, typeof(UnityEngine.GameObject))).GetComponent<UIAtlas>();
                stageInfo.selectedSpriteName = "icon_add1_1_brief";
                stageInfo.Rank = StageRank.Rank1;
                stageInfo.isTimekillerStage = true;
                stageInfo.DeathSector = 3;
                break;
        }
        stageInfo.StageWaves = new Dictionary<int, List<WaveGroup>>();
        stageInfo.StageWaves.Add((int)0, null);
        return stageInfo;
    }

}
