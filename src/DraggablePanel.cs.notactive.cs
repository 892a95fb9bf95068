/*
 * Lets the content under boundsParent be dragged inside a clipped UIPanel, and pulls it back
 * toward the clip edges each frame. The first Update or drag calls Init, which sizes the
 * BoxCollider to the content's widget bounds. It also works out the clip rectangle and decides,
 * per axis, whether the content is bigger than the clip. OnDrag then moves the content only on
 * axes where it is bigger. Update compares the content rectangle with the clip rectangle and
 * applies the correction from Demphing.
 */
using UnityEngine;

[AddComponentMenu("NGUI extends/DraggablePanel")]
public class DraggablePanel : UnityBehaviour
{
    public UIScrollBar verticalScroll;

    public UIPanel panel;
    public Vector2 MovingScale;
    public Transform boundsParent;

    Rect bounds;
    Rect clipBounds;

    public bool inited = false;
    public bool dragInit = false;

    float maxHeight;
    float maxWidth;

    bool clipLargeThanColiderOnY = true;
    bool clipLargeThanColiderOnX = true;

    BoxCollider bCol;
    /// <summary>
    /// Gets the BoxCollider on first use. If there is none, it adds a widget collider through
    /// NGUITools and uses that one.
    /// </summary>
    BoxCollider BoxCol
    {
        get
        {
            if(bCol == null)
            {
                bCol = gameObject.gameObject.GetComponent<BoxCollider>();
                if(bCol == null)
                {
                    Debug.LogWarning("Warning: BoxCollider not set from editor, can be Z order problem, some errors may occurs ");
                    NGUITools.AddWidgetCollider(gameObject);
                    bCol = gameObject.GetComponent<BoxCollider>();
                }
            }

            return bCol;
        }
    }

    /// <summary>
    /// The next Update sees inited as false and runs Init again, which recomputes all bounds.
    /// </summary>
    public void SetNeedReinit()
    {
        inited = false;
    }

    public void RecalculateBounds()
    {
        // The collider takes the x/y centre and the size of the content, but keeps its own z
        // centre.
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(boundsParent);

        BoxCol.center = new Vector3(b.center.x, b.center.y, BoxCol.center.z);
        BoxCol.size = b.size;

        // clipRange holds the centre in x,y, the width in z and the height in w. For example,
        // (0,0,200,100) gives x from -100 to 100 and y from -50 to 50.
        clipBounds.yMax = panel.clipRange.y + panel.clipRange.w / 2.0f;
        clipBounds.yMin = panel.clipRange.y - panel.clipRange.w / 2.0f;

        clipBounds.xMax = panel.clipRange.x + panel.clipRange.z / 2.0f;
        clipBounds.xMin = panel.clipRange.x - panel.clipRange.z / 2.0f;

        maxHeight = Mathf.Abs(clipBounds.yMax - clipBounds.yMin - BoxCol.size.y);
        maxWidth = Mathf.Abs(clipBounds.xMax - clipBounds.xMin - BoxCol.size.x);

        // The flag is true when the clip is larger than the content on that axis, so OnDrag blocks
        // movement there. The scrollbar is shown only when the content is taller than the clip.
        clipLargeThanColiderOnY = (clipBounds.yMax - clipBounds.yMin) / BoxCol.size.y > 1.0f;
        clipLargeThanColiderOnX = (clipBounds.xMax - clipBounds.xMin) / BoxCol.size.x > 1.0f;

        if (verticalScroll != null)
        {
            Active(verticalScroll.cachedTransform, !clipLargeThanColiderOnY, true);
        }
    }

    void Init()
    {
        if(boundsParent == null)
        {
            Debug.LogWarning("Warning: bounds parent not set, setting this.Transform, some errors may occurs ");
            boundsParent = Transform;
        }
        inited = true;

        RecalculateBounds();
    }

    /// <summary>
    /// If the content's top edge sits below the clip top, the content moves up by the gap.
    /// Otherwise, if its bottom edge sits above the clip bottom, it moves down by that gap. The
    /// same is done for x. The result is scaled by MovingScale times 10; for example, a gap of 5
    /// with MovingScale.y of 0.01 gives 0.5 per frame.
    /// </summary>
    Vector3 Demphing()
    {
        Vector3 delta = Vector3.zero;

        if(bounds.yMax < clipBounds.yMax)
        {
            delta.y = clipBounds.yMax - bounds.yMax;
        }
        else if(bounds.yMin > clipBounds.yMin)
        {
            delta.y = clipBounds.yMin - bounds.yMin;
        }

        if(bounds.xMax < clipBounds.xMax)
        {
            delta.x = clipBounds.xMax - bounds.xMax;
        }
        else if (bounds.xMin > clipBounds.xMin)
        {
            delta.x = clipBounds.xMin - bounds.xMin;
        }

        delta.x *= MovingScale.x * 10.0f;
        delta.y *= MovingScale.y * 10.0f;

        return delta;
    }

    void Update()
    {
        if(!inited)
        {
            Init();
            // On the frame that initialises, no correction is applied.
            return;
        }

        // The content rectangle is the collider's centre and half-size, offset by boundsParent's
        // local position.
        bounds.yMax = boundsParent.localPosition.y + BoxCol.center.y + BoxCol.size.y / 2.0f;
        bounds.yMin = boundsParent.localPosition.y + BoxCol.center.y - BoxCol.size.y / 2.0f;

        bounds.xMax = boundsParent.localPosition.x + BoxCol.center.x + BoxCol.size.x / 2.0f;
        bounds.xMin = boundsParent.localPosition.x + BoxCol.center.x - BoxCol.size.x / 2.0f;

        boundsParent.localPosition += Demphing();
    }

    void OnDrag(Vector2 delta)
    {
        // dragInit is never reset, so this path runs Init only on the first drag.
        if(!dragInit)
        {
            dragInit = true;
            Init();
        }

        delta.x *= MovingScale.x;
        delta.y *= MovingScale.y;

        if (clipLargeThanColiderOnX)
            delta.x = 0;

        if (clipLargeThanColiderOnY)
            delta.y = 0;
        
        // Movement on a blocked axis was zeroed above, so this line moves only the axes that can
        // scroll.
        if ((!clipLargeThanColiderOnY) || (!clipLargeThanColiderOnX))
            boundsParent.Translate(delta, Space.Self);
    }
}
