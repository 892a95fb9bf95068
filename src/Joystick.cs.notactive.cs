/*
 * Turns a touch or a right-mouse drag into a virtual stick position, measured from the joystick's
 * own screen centre. The inner sprite follows that position. On mobile, the stick takes the first
 * finger found inside touchRadius and follows only that finger until it is lifted or cancelled.
 * With no contact, Reset eases the stick back to zero. Horizontal and Vertical turn the position
 * into axis values.
 */
using System;
using UnityEngine;

public class Joystick : UnityBehaviour
{
    const float DELTA = 0.01f;
    const float EXP = 0.2f;

    public int FingerID { get; private set; }
    public Vector2 position;
    public Vector2 offset;

    /// <summary>
    /// This radius is the area that catches a touch, and also the limit of the stick's movement.
    /// </summary>
    public float touchRadius = 75.0f;
    public UISprite inner;
    UISprite outer;
    /// <summary>
    /// offset is set in Start to the joystick's screen point in centre-based coordinates, so that
    /// positions are relative to the stick.
    /// </summary>
    Vector2 guiCenter;

    bool isVisible;

    public bool Visible
    {
        get { return isVisible; }
        set
        {
            isVisible = value;
            if(gameObject.activeSelf != isVisible)
                Active(Transform, isVisible, true);
        }
    }

    /// <summary>
    /// Clamps to the radius, then divides by it and doubles, so the result lies between -2 and 2.
    /// For example, y = -37.5 with radius 75 gives 1.0. The sign is inverted.
    /// </summary>
    public float Vertical
    {
        get
        {
            return Mathf.Clamp(-position.y, -touchRadius, touchRadius) / touchRadius * 2.0f;
        }
    }

    public float Horizontal
    {
        get
        {
            // For example, x = 37.5 with radius 75 gives 0.5 × 2 = 1.0.
            return Mathf.Clamp(position.x, -touchRadius, touchRadius) / touchRadius * 2.0f;
        }
    }
    
    /// <summary>
    /// Each call removes 20% of each component and snaps a value below 0.01 to zero. For example, x
    /// goes 10 → 8 → 6.4 over successive frames.
    /// </summary>
    void Reset()
    {
        if (position.x != 0 || position.y != 0)
        {
            if (Mathf.Abs(position.x) < DELTA)
            {
                position.x = 0;
            }
            else
            {
                position.x -= position.x * EXP;
            }
            if (Mathf.Abs(position.y) < DELTA)
            {
                position.y = 0;
            }
            else
            {
                position.y -= position.y * EXP;
            }

            inner.cachedTransform.localPosition = new Vector3(position.x, position.y, inner.cachedTransform.localPosition.z);
        }
    }

    void Start()
    {
        FingerID = -1;
        offset = GuiManager.PointScreenFromCornerToCenter(UICamera.mainCamera.WorldToScreenPoint(Transform.position));
    }

    void Update()
    {
        if (Version.IsMobileOs)
        {
            if (FingerID == -1)
            {
                int tc = Input.touchCount;
                bool contact = false;

                // The loop doesn't break, so if several touches lie inside the radius, the last
                // one found takes the stick.
                for (int i = 0; i < tc; i++)
                {
                    Touch t = Input.GetTouch(i);
                    Vector2 pos = GuiManager.PointScreenFromCornerToCenter(t.position) - offset;
                    if (pos.magnitude < touchRadius)
                    {
                        position = pos;
                        FingerID = t.fingerId;
                        contact = true;
                        inner.cachedTransform.localPosition = new Vector3(pos.x, pos.y, inner.cachedTransform.localPosition.z);
                    }
                }

                if (!contact)
                    Reset();
            }
            else
            {
                int tc = Input.touchCount;
                bool contact = false;

                for (int i = 0; i < tc; i++)
                {
                    Touch t = Input.GetTouch(i);

                    if (t.fingerId == FingerID)
                    {
                        position = GuiManager.PointScreenFromCornerToCenter(t.position) - offset;
                        contact = true;

                        // Keeps the stick on the rim once the finger moves past the radius.
                        if (position.magnitude > touchRadius)
                        {
                            position = position.normalized * touchRadius;
                        }

                        // A lifted or cancelled finger frees the stick. contact is cleared, so
                        // Reset runs below in the same frame.
                        if (t.phase == TouchPhase.Canceled || t.phase == TouchPhase.Ended)
                        {
                            FingerID = -1;
                            contact = false;
                        }
                        inner.cachedTransform.localPosition = new Vector3(position.x, position.y, inner.cachedTransform.localPosition.z);
                    }
                }

                if (tc == 0 || !contact)
                {
                    FingerID = -1;
                    Reset();
                }
            }
        }
        else
        {
            // On desktop, the right mouse button (index 1) works the stick.
            bool moveTouch = Input.GetMouseButton(1);

            if (!moveTouch)
            {
                FingerID = -1;
                Reset();
            }
            else
            {
                position = GuiManager.PointScreenFromCornerToCenter(Input.mousePosition) - offset;
                if (position.magnitude > touchRadius)
                {
                    position = position.normalized * touchRadius;
                }

                inner.cachedTransform.localPosition = new Vector3(position.x, position.y, inner.cachedTransform.localPosition.z);
            }
        }
    }
    
    
    
    void OnEnable()
    {
        // Applies the stored visibility again when the object is re-enabled.
        Visible = isVisible;
    }

}
