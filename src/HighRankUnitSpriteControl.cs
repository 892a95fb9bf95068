/*
 * A pooled rank badge that follows a unit on screen. Attach marks it busy, sets the rank sprite
 * and subscribes to the unit's death and destroy events. Either event unsubscribes, clears the
 * unit, marks the badge free and hides it. Update places the badge 3.5 units above the unit,
 * converted to screen coordinates.
 */
using Assets.Scripts.Utils;

[UnityEngine.AddComponentMenu("Gui/Controls/Cool down control")]
public class HighRankUnitSpriteControl : UnityBehaviour
{
    public int rank;
    public UISprite rankSprite;

    UnitBase cahcedUnit;

    public bool free = true;

    public void Attach(UnitBase unit) 
    {
        cahcedUnit = unit;
        free = false;

        // Removing the handlers first keeps a reattached unit from calling them twice.
        unit.OnDied -= unit_OnDied;
        unit.OnDied += unit_OnDied;

        unit.OnGameObjectDestoyed -= unit_OnGameObjectDestoyed;
        unit.OnGameObjectDestoyed += unit_OnGameObjectDestoyed;

        // The sprite name is built from the rank's integer value, so rank 3 gives Rank_3.
        rankSprite.spriteName = "Rank_" + (int)unit.UnitRank;
        rank = (int)unit.UnitRank;

        Active(Transform, true, true);
    }

    void unit_OnGameObjectDestoyed(UnitBase sender)
    {
        sender.OnDied -= unit_OnDied;
        sender.OnGameObjectDestoyed -= unit_OnGameObjectDestoyed;

        free = true;
        cahcedUnit = null;

        Active(Transform, false, true);
    }

    public void Update()
    {
        // The cached unit is read without a null check, so this expects a unit to be attached.
        rankSprite.enabled = cahcedUnit.IsActive;

        Transform.localPosition = GameViewCamera.ScreenCoords(cahcedUnit.Transform.position + UnityEngine.Vector3.up * 3.5f);
    }

    void unit_OnDied(UnitBase sender)
    {
        sender.OnDied -= unit_OnDied;
        sender.OnGameObjectDestoyed -= unit_OnGameObjectDestoyed;

        free = true;
        cahcedUnit = null;

        Active(Transform, false, true);
    }

    /// <summary>
    /// Unsubscribing here stops the unit's events from calling into a destroyed badge.
    /// </summary>
    private void OnDestroy()
    {
        if (cahcedUnit != null)
        {
            cahcedUnit.OnDied -= unit_OnDied;
            cahcedUnit.OnGameObjectDestoyed -= unit_OnGameObjectDestoyed;
        }
    }
}
