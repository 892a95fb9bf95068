/*
 * One selectable stage row on the network-game panel: SetInfo fills it from a StageInformation, a
 * click flips its own highlight and raises OnGameSelect, and the listener decides the real
 * selection, calling Deactive on any row it replaces.
 */
using System;
using UnityEngine;

public class GameCenterSelectNetGame : UnityBehaviour
{
    #region Public Fields
    public UILabel MissionNumberLabel;
    public UISprite Image;
    public StageInformation StageInfo;
    #endregion

    #region "Private fields"

    private bool isActive;
    #endregion
    #region "Public events"

    public event Action<GameCenterSelectNetGame> OnGameSelect;
    #endregion

    #region "Public methods"

    public void SetInfo(StageInformation info)
    {
        StageInfo = info;
        // Shows a one-based number, e.g. stageIndex 0 is shown as "1".
        MissionNumberLabel.text = (info.stageIndex + 1).ToString();
        Image.spriteName = info.selectedSpriteName;
        Image.atlas = info.atlas;
        Image.color = Color.white;
        isActive = false;
    }

    public void Deactive()
    {
        Image.color = Color.white;
        isActive = false;
    }

    #endregion

    #region "Private methods"

    private void OnClick()
    {
        // Green marks the row as picked; the listener may turn it white again through Deactive,
        // for example when the same stage is clicked twice.
        isActive = !isActive;
        Image.color = isActive ? Color.green : Color.white;
        if (OnGameSelect != null)
        {
            OnGameSelect(this);
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
    #endregion
}
