/*
 * Shows a countdown label above each active mortar hit indicator. It keeps a shared pool of timer
 * objects. Assign reuses a free timer, or the one already linked to the same indicator, and
 * otherwise creates one under the life-bar camera. Each Update refreshes the label and the
 * position, and unlinks the timer once its indicator is null or inactive. OnDestroy removes the
 * timer from the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class MortarTimer : UnityBehaviour
{
    #region Static Interface
    static HashSet<MortarTimer> cache = new HashSet<MortarTimer>();

    static Vector2 ScreenDimsHalf;

    /// <summary>
    /// The prefab is loaded from Resources when the static members are first used.
    /// </summary>
    static GameObject MortarTimerPrefab = (GameObject)Resources.Load("Prefabs/UI/Helpers/MortarTimer");

    public static MortarTimer Assign(MortarHitIndicator mhi)
    {
        if (GuiManager.Instance != null)
        {
            // The half screen size is stored on every Assign, and AffectColorToIndicatorsAndPos
            // uses it to clamp positions.
            ScreenDimsHalf = new Vector2(Screen.width, Screen.height) / 2;
            
            foreach (MortarTimer lbi in cache)
            {
                if (!lbi.Assigned || lbi.affectedMhi == mhi)
                {
                    lbi.Link(mhi);
                    return lbi;
                }
            }

            var mt = InstantiateAttach<MortarTimer>(GuiManager.Instance.LifeBarCamera.transform, MortarTimerPrefab, Vector3.zero, Quaternion.identity, false);
            mt.Link(mhi);

            cache.Add(mt);
            return mt;
        }
        // Returns null when there is no GuiManager, so no timer can be parented.
        return null;
    }
    
    #endregion
    
    MortarHitIndicator affectedMhi;
    
    public UILocalize timer;

    float lastTimeToDie;
    bool Assigned;
    
    void Update()
    {
        if (affectedMhi != null)
        {
            if (!affectedMhi.IsActive)
            {
                UnLink();
                return;
            }
            if (affectedMhi.TimerStart)
            {
                // The label changes only after the time drops by more than 0.1 from what it last
                // showed. For example, going from 3.0 to 2.85 updates it, but going to 2.95 does
                // not.
                if (lastTimeToDie - affectedMhi.ElapsedTime > 0.1f)
                {
                    timer.key = affectedMhi.ElapsedTime.ToString("0.0");
                    lastTimeToDie = affectedMhi.ElapsedTime;
                }
             
            }
            AffectColorToIndicatorsAndPos();
        }
        else
        {
            UnLink();
        }
    }
    
    public void Link(MortarHitIndicator mhi)
    {
        UnityBehaviour.Active(Transform, true, true);
        Assigned = true;
        affectedMhi = mhi;
        Transform.localScale = Vector3.one;

        // Rewrites the text only when the hit time differs from the one shown by more than 0.1,
        // which avoids needless label updates when a timer is reused.
        if (Mathf.Abs(lastTimeToDie - mhi.HitTime) > 0.1f)
        {
            timer.key = mhi.HitTime.ToString("0.0");
            lastTimeToDie = mhi.HitTime;
        }
    }

    public void UnLink()
    {
        UnityBehaviour.Active(Transform, false, true);
        Assigned = false;
        affectedMhi = null;
    }

    void OnDestroy()
    {
        cache.Remove(this);
    }
    
    /// <summary>
    /// Projects a point 7 units above the indicator to screen coordinates. It then clamps that
    /// point to ±half the screen, so the label stays on screen.
    /// </summary>
    void AffectColorToIndicatorsAndPos()
    {
        Vector3 NewPos = (Vector3)GameViewCamera.ScreenCoords(affectedMhi.Transform.position + Vector3.up * 7.0f);

        NewPos.x = Mathf.Clamp(NewPos.x, -ScreenDimsHalf.x, ScreenDimsHalf.x);
        NewPos.y = Mathf.Clamp(NewPos.y, -ScreenDimsHalf.y, ScreenDimsHalf.y);

        Transform.localPosition = NewPos;
    }
}
