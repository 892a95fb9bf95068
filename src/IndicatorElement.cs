/*
 * Stores a page index and tells GridSlidable to show that index when clicked.
 */
using UnityEngine;

public class IndicatorElement : UnityBehaviour {
    private int index;

    public void Init(int index)
    {
        this.index = index;
    }

    public void OnClick()
    {
        GridSlidable.ShowIndex(index);
    }
}
