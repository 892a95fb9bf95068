/*
 * Keeps the shop tab choice in a public static field that other screens can preset.
 */
using UnityEngine;


public class TabContainerShop : TabContainer
{

    public static TabElementType ActiveTab = default(TabElementType);

    public override TabElementType LastActiveTab
    {
        get { return ActiveTab; }
        set { ActiveTab = value; }
    }
}
