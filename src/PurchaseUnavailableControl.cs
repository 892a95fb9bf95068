/*
 * A container element with an empty Init that adds an NGUI widget collider at start, so its area
 * can receive touches.
 */
using UnityEngine;


public class PurchaseUnavailableControl : ContainerElementBase
{
    #region Overrides of MonoBehavior

    public override void Init()
    {
    }

    void Start()
    {
		NGUITools.AddWidgetCollider(gameObject);
	}
    #endregion
}
