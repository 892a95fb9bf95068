/*
 * On Start, fills a grid with one entry for each bonus of MissionManager.CurrentStageInfo, each
 * marked by whether the profile has earned it. The grid is then repositioned, and the NoStars
 * label is shown only when the stage has no bonuses. If there is no current stage, nothing is
 * built.
 */
using UnityEngine;

public class StarContainer : ContainerElementBase
{
    public UIGrid Grid;
    public UILabel NoStars;
    public GameObject bonusesInfoPrefab;

    public override void Init()
    {
    }

	// Use this for initialization
	private void Start ()
	{
        SetStarsInfo();
	}

    private void SetStarsInfo()
    {
        if (MissionManager.CurrentStageInfo != null)
        {
            StageInformation info = MissionManager.CurrentStageInfo;
            for (int i = 0; i < info.stageBonuses.Count; i++)
            {
                StageBonusDetailedInfo bonus = UnityBehaviour.InstantiateAttach<StageBonusDetailedInfo>(Grid.transform, bonusesInfoPrefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity, false);
                bonus.SetInfo(Profile.Current.HasBonus(info.StageLevel, info.stageIndex, info.stageBonuses[i]), info.stageBonuses[i]);
            }
            Grid.Reposition();
            NoStars.enabled = info.stageBonuses.Count == 0;
        }
    }
	// Update is called once per frame
	private void Update ()
	{
	    
	}
}
