/*
 * Shows or hides a tutorial hand when TrainingManager raises the show or hide event chosen by
 * Type. It shows the hand by scaling it to 1 and playing its animation, and hides it by scaling it
 * to 0. Start subscribes to one pair of events. OnDestroy removes the handlers from every pair.
 * Once the current level is no longer Level0_Education, the object destroys itself.
 */
using System;
using UnityEngine;

public class TrainingHand : UnityBehaviour
{
    public GameObject Hand;
    public TrainingHandType Type;
    public Animation Anim;
    private bool isShowen = false;

    void Awake()
    {
        
    }
    public void ShowHand()
    {
        transform.localScale = new Vector3(1, 1, 1);
        if (Anim != null)
        {
            Anim.Play();
        }
        isShowen = true;
    }
    public void HideHand()
    {
        if (Anim != null)
        {
            Anim.Stop();
        }
        // Unity's overloaded null check is false for a destroyed component, so an event that
        // arrives after destruction skips touching the transform.
        if (this != null)
        {
            transform.localScale = Vector3.zero;
        }
        isShowen = false;
    }
    
    void Start()
    {
        // Removing before adding keeps at most one subscription per event, even if this code runs
        // more than once. A Type not listed here subscribes to nothing.
        switch(Type)
        {
        case TrainingHandType.HealthBar:
            TrainingManager.OnHealthBarShow -= ShowHand;
            TrainingManager.OnHealthBarShow += ShowHand;
            TrainingManager.OnHealthBarHide -= HideHand;
            TrainingManager.OnHealthBarHide += HideHand;
            break;
        case TrainingHandType.SwitchingWeapon:
            TrainingManager.OnSwitchingWeaponShow -= ShowHand;
            TrainingManager.OnSwitchingWeaponShow += ShowHand;
            TrainingManager.OnSwitchingWeaponHide -= HideHand;
            TrainingManager.OnSwitchingWeaponHide += HideHand;
            break;
        case TrainingHandType.Zoom:
            TrainingManager.OnZoomIconLightShow -= ShowHand;
            TrainingManager.OnZoomIconLightShow += ShowHand;
            TrainingManager.OnZoomIconLightHide -= HideHand;
            TrainingManager.OnZoomIconLightHide += HideHand;
            break;
        case TrainingHandType.Reload:
            TrainingManager.OnReloadShow -= ShowHand;
            TrainingManager.OnReloadShow += ShowHand;
            TrainingManager.OnReloadHide -= HideHand;
            TrainingManager.OnReloadHide += HideHand; 
            break;
        case TrainingHandType.Radar:
	            TrainingManager.OnRadarShow -= ShowHand;
	            TrainingManager.OnRadarShow += ShowHand;
	            TrainingManager.OnRadarHide -= HideHand;
	            TrainingManager.OnRadarHide += HideHand; 
	            break;
        }
    }

    void Update()
    {
        // Checked every frame, so the hand removes itself as soon as the player is outside the
        // tutorial level.
        if (GameContent.Instance.CurrentLevel != Level.Level0_Education)
            Destroy(gameObject);
    }
    
    /// <summary>
    /// Removes the handlers from all pairs whatever the Type, because removing a handler that was
    /// never added does nothing.
    /// </summary>
    void OnDestroy()
    {
        TrainingManager.OnHealthBarShow -= ShowHand;
        TrainingManager.OnHealthBarHide -= HideHand;
        TrainingManager.OnSwitchingWeaponShow -= ShowHand;
        TrainingManager.OnSwitchingWeaponHide -= HideHand;
        TrainingManager.OnZoomIconLightShow -= ShowHand;
        TrainingManager.OnZoomIconLightHide -= HideHand;
        TrainingManager.OnReloadShow -= ShowHand;
        TrainingManager.OnReloadHide -= HideHand;
        TrainingManager.OnRadarShow -= ShowHand;
        TrainingManager.OnRadarHide -= HideHand;
    }
}
