/*
 * Serves as the base for clickable list and panel elements. It records whether the current press
 * turned into a drag so that subclasses can ignore clicks that end a scroll. It also passes drag
 * deltas up the hierarchy.
 */
using UnityEngine;

[AddComponentMenu("Gui/Container/ContainerElementBase")]
public abstract class ContainerElementBase : UnityBehaviour {
    protected bool pressed = false;
    protected bool dragged = false;

    public abstract void Init();

    protected virtual void OnClick() { }

    protected virtual void Update()
    {
        // dragged is cleared only after the press has ended, so a drag that starts during a press
        // stays flagged for the rest of that press.
        if (!pressed) dragged = false;
    }

    protected virtual void OnPress( bool press )
    {        
        pressed = press;
    }

    protected virtual void OnDrag( Vector2 delta )
    {
        dragged = true;
        if (Transform.parent != null)
        {
            // The message starts at the parent, so a scrolling container above the element still
            // gets the drag.
            Transform.parent.SendMessageUpwards("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
        }
    }
}
