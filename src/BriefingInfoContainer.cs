using UnityEngine;

[AddComponentMenu("Gui/Container/BriefingInfoContainer")]
public class BriefingInfoContainer : ContainerElementBase
{
    public UISprite iconBriefing;
    public UILabel BriefingTitle;
    public UILabel BriefingText;

    public Transform bonusesTransform;
    public GameObject bonusesInfoPrefab;
    public GameObject campaignModifiersInfoPrefab;
    public DraggablePanel DescriptionPanel;

    private StageInformation info;

    private int lastWave = 0;

    public override void Init()
    {
    }

    public void SetInfo(StageInformation info)
    {
        this.info = info;
        lastWave = Profile.Current.GetReachedWave(info.StageLevel, info.stageIndex, info.isCampaignStage);

        BriefingTitle.text = Localization.Get(info.stageName);
        BriefingText.text = Localization.Get(info.briefingInfo);

        if(info.isTimekillerStage)
        {
        }
        else
        {
	        iconBriefing.atlas = info.atlas;
	        iconBriefing.spriteName = info.selectedSpriteName + "_brief";
        }

        if (info.isCampaignStage)
        {
        }
        else
        {
            // Non-campaign stages list their bonuses, each marked by whether the profile already
            // has it.
            for (int i = 0; i < info.stageBonuses.Count; i++)
            {
                var bonusInfo = bonusesTransform.InstantiateAttach<StageBonusDetailedInfo>(bonusesInfoPrefab, Vector3.zero, Quaternion.identity);
                bonusInfo.SetInfo(Profile.Current.HasBonus(info.StageLevel, info.stageIndex, info.stageBonuses[i]), info.stageBonuses[i]);
            }
            bonusesTransform.GetComponent<UIGrid>().Reposition();
        }

         DescriptionPanel.SetNeedReinit();
    }

    public void Play()
    {
        this.info.startWave = 0;
        MissionManager.LoadStage(info);
    }

    public void Continue()
    {
        // The start wave is the highest wave reached, clamped to the wave list.
        this.info.startWave = Mathf.Clamp(lastWave, 0, Mathf.Max(0, info.StageWaves.Count - 1));
        MissionManager.LoadStage(info);
    }
}
