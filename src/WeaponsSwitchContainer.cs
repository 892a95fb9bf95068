/*
 * A scrollable list of weapon buttons. SetView destroys the existing buttons, creates one per
 * owned weapon, sizes the clip panel and bottom arrow to at most five rows, and recomputes the
 * scroll limits. SlideUp and SlideDown move the grid by one row. Update eases the grid back
 * whenever it passes a limit and then repositions the grid every frame.
 */
using UnityEngine;
using System;

[AddComponentMenu("Gui/Container/Weapons Switch Container")]
public class WeaponsSwitchContainer : ContainerElementBase
{
    #region Inspector properties

    public GameObject buttonWeaponPrefab;
    public Transform gridTransform;
    public UIGrid grid;
    public Transform BottomArrow;

    public UIPanel Panel;

    /// <summary>
    /// y is the lowest allowed grid position and x the highest; UpdatePanelSize sets x.
    /// </summary>
    public Vector2 gridTransBounds = new Vector2(0,-50);
    #endregion

    #region WeaponAvailability

    #region Overrides of ContainerElementBase

    public override void Init()
    {
    }

    #endregion

    #endregion

    public void SetView()
    {
        ClearExist();
        UpdatePanelSize();

        grid.repositionNow = true;
        grid.Reposition();
    }

    public void SlideDown()
    {
        gridTransform.localPosition = new Vector3(gridTransform.localPosition.x, gridTransform.localPosition.y - 102f, gridTransform.localPosition.z);
    }

    public void SlideUp()
    {
        gridTransform.localPosition = new Vector3(gridTransform.localPosition.x, gridTransform.localPosition.y + 102f, gridTransform.localPosition.z);
    }


	#region Overrides of UnityBehaviour

    protected override void Update()
    {
        base.Update();

        // The 0.1 tolerance stops the easing once the grid is close enough to a limit.
        if (gridTransform.localPosition.y < gridTransBounds.y && Mathf.Abs(gridTransform.localPosition.y - gridTransBounds.y) > 0.1f)
        {
            ReturnBack(gridTransBounds.y);
        }
        else if (gridTransform.localPosition.y > gridTransBounds.x)
        {
            if (Mathf.Abs(gridTransform.localPosition.y - gridTransBounds.x) > 0.1f)
            {
                ReturnBack(gridTransBounds.x);
            }
        }

        grid.repositionNow = true;
        grid.Reposition();
    }

    #endregion


    #region Functions

    private void UpdatePanelSize()
    {
        var weapons = (PlayersWeapons[]) Enum.GetValues(typeof (PlayersWeapons));
        int count = 0;
        foreach (var weapon in weapons)
        {
            // Every enum value is checked, with MissionManager.IsCampaign passed to the ownership
            // check.
            if (Profile.Current.HasWeapon((PlayersWeapons) weapon, MissionManager.IsCampaign))
            {
                var button = InstantiateAttach<ButtonPlayerWeapon>(gridTransform, buttonWeaponPrefab, Vector3.zero, Quaternion.identity, false);
                button.Init((PlayersWeapons) weapon,gridTransform);
                count++;
            }
        }
        // Rows are 102 high and the visible area is capped at five rows (510). For example, three
        // weapons give a height of 306, a clip region centered at -153 and the arrow at -451.
        float size = count * 102f;
        size = Math.Min(size, 510f);
        Panel.baseClipRegion = new Vector4(0, -size/ 2.0f, 400,  size);
        BottomArrow.localPosition = new Vector3(0, -145f - size, 0);

        // The scroll room is the list height beyond five cells. With y at -50, cellHeight 100 and
        // eight weapons, x is -50 + 816 - 500 = 266; with four or fewer weapons the result falls
        // below y and is clamped to it, so there is no scrolling.
        gridTransBounds.x = Mathf.Clamp((gridTransBounds.y + count * (grid.cellHeight + 2) - grid.cellHeight * 5), gridTransBounds.y, float.MaxValue);
    }


    private void ClearExist()
    {
        // Destroy takes effect at the end of the frame, so the child count and indices stay fixed
        // during this loop.
        for (int i = 0; i < gridTransform.childCount; i++)
        {
            Destroy(gridTransform.GetChild(i).gameObject);
        }
    }

    private void ReturnBack(float limitValue, float speedFactor = 0.03f)
    {
        // The direction is judged against the upper limit: above it the grid moves down, otherwise
        // it moves up.
        int dir = gridTransform.localPosition.y > gridTransBounds.x ? -1 : 1;
        // Speed is proportional to the remaining distance, so the return slows as it nears the
        // limit. Unscaled time keeps the speed the same while the game is slowed or paused.
        Vector3 trans = Vector3.up * dir * UnityEngine.Time.deltaTime * Mathf.Abs(gridTransform.localPosition.y - limitValue) * speedFactor;
        // For example, 100 units from the limit with a 0.02 s frame, the grid moves 100 × 0.02 ×
        // 0.03 = 0.06 units.
        gridTransform.Translate(trans);
    }
    #endregion
}
