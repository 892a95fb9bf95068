/*
 * Keeps the settings tab choice in a static field, starting on controls.
 */
using UnityEngine;

public class TabContainerSettings : TabContainer
{
    static TabElementType ActiveTab = TabElementType.settingsContols;
    public override TabElementType LastActiveTab { get { return ActiveTab; } set { ActiveTab = value; } }
}
