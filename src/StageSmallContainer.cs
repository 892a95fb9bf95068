/*
 * Shows one stage cell in a stage list: its number, image, a lock when it is closed, and one full
 * or empty star for each stage bonus. A click stores the stage in the static SelectedDetailedInfo
 * and then opens the detailed info screen, which can read it there.
 */
using UnityEngine;

[AddComponentMenu("Gui/Container/stage small container")]
public class StageSmallContainer : ContainerElementBase
{
    public static StageInformation SelectedDetailedInfo { get; set; }

    private StageInformation data;
    public UILabel StageIndexText;

    public UISprite LevelImage;
    public GameObject StarFullSprite;
    public GameObject StarEmptySprite;
    public Transform StarParent;
    public BigStagesInfoButton Button;
    public GameObject Lock;

    private float xOffset = 83f;

    public override void Init()
    {
    }

    public void SetInfo(StageInformation info, int LastOpenedStage)
    {
        data = info;

        // The stage is open if the profile says so, if unlock-all is set, or if its index is at
        // most LastOpenedStage. For example, LastOpenedStage 3 opens indices 0 to 3.
        bool isOpened = Profile.Current.IsStageOpened(info.StageLevel, info.stageIndex, info.isCampaignStage) || LastOpenedStage + 1 > data.stageIndex || Profile.Current.UnlockAll;

        StageIndexText.text = (info.stageIndex + 1).ToString();

        // The scale is restored after the sprite and atlas are swapped. The z position moves
        // forward by one on every SetInfo call.
        Vector3 scale = LevelImage.cachedTransform.localScale;
        LevelImage.spriteName = info.selectedSpriteName;
        LevelImage.atlas = info.atlas;
        LevelImage.cachedTransform.localScale = scale;
        LevelImage.cachedTransform.localPosition += Vector3.forward;

        Button.Init(this, isOpened);
        
        // The lock is shown or hidden through its scale, and is skipped when no lock is assigned.
        if (!isOpened && Lock != null)
        {
            Lock.transform.localScale = new Vector3(1, 1, 1);
        }
        else if (Lock != null)
        {
            Lock.transform.localScale = Vector3.zero;
        }

        for (int i = 0; i < data.stageBonuses.Count; i++)
        {
            UISprite sp;
            if (Profile.Current.HasBonus(data.StageLevel, data.stageIndex, data.stageBonuses[i]))
            {
                // Stars are 83 units apart, so the third star sits at x = 166.
                sp = UnityBehaviour.InstantiateAttach<UISprite>(StarParent, StarFullSprite, Vector3.zero, Quaternion.identity, Vector3.zero + Vector3.right * (xOffset * i));
            }
            else
            {
                sp = UnityBehaviour.InstantiateAttach<UISprite>(StarParent, StarEmptySprite, Vector3.zero, Quaternion.identity, Vector3.zero + Vector3.right * (xOffset * i));
            }
            sp.depth = 7;
        }
    }

    /// <summary>
    /// The data is stored before the screen is shown, so the new screen can read it.
    /// </summary>
    public void click()
    {
        SelectedDetailedInfo = data;
        GuiManager.ShowGUIScreen(GUIScreen.StageDetailedInfo, true);
    }
}
