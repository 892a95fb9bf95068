/*
 * Boss unit that shows a helper hint on Init, except for the President, and another once its
 * shields run out.
 */
using UnityEngine;

public class BossUnit : GroundUnitBase
{
    private bool showedShieldWarn = false;
    public override void Init(StageRank unitRank)
    {
        showedShieldWarn = false;
        base.Init(unitRank);
		if(UnitType != UnitName.President)
       		BBHelper.Show(HelperEvents.BigEyes_GiantBoss, false, 5, HelperType.Alba);
    }

    public override void Hit(ProjectileBase pr)
    {
        // Shield energy is read before base.Hit applies this hit, and the flag limits the warning
        // to one per Init.
        if (currentShieldEnergy <= 0 && !showedShieldWarn)
        {
            showedShieldWarn = true;
            BBHelper.Show(HelperEvents.BigEyes_GiantBossShields, false, 5, HelperType.Alba);
        }
        base.Hit(pr);
    }
}
