/*
 * Hides this label on enable when in-app purchases are available.
 */
using UnityEngine;

public class LabelCantMakePurchases : UnityBehaviour
{
    void OnEnable()
    {
        if (InApp.CanMakePurchase())
        {
            UnityBehaviour.Active(Transform, false, true);
        }
    }
}
