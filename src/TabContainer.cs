/*
 * Builds one row of tab buttons, each pairing a localization name key with a tab type and pointing
 * back to this container. The concrete subclass supplies LastActiveTab, and SetView activates the
 * button whose type matches it. The subclasses keep that value in a static field, so the chosen
 * tab outlasts this container.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Gui/Container/Tab container")]
public abstract class TabContainer : ContainerElementBase
{

    public UnityEngine.GameObject ButtonTabPrefab;
    public Transform ButtonsTabElementsTransForm;
    protected static UnityEngine.Vector3 buttonsTabElementsOffset = new UnityEngine.Vector3(337, 0, 0);

    public List<string> ElementsNameKeys = new List<string>();
    public List<TabElementType> ElementsPrefabs = new List<TabElementType>();

    public abstract TabElementType LastActiveTab { get; set; }

    public override void Init()
    {
    }

    public void SetView()
    {
        TabElementButton tebtn = null;
        // Only complete pairs get a button. With 4 prefabs and 3 name keys, the error is logged
        // and 3 buttons are still built.
        int numElements = Mathf.Min(ElementsPrefabs.Count, ElementsNameKeys.Count);
        if (ElementsPrefabs.Count != ElementsNameKeys.Count)
        {
            UnityEngine.Debug.LogError("Error: not for all buttons were set elements prefabs");
        }
        
        for (int i = 0; i < numElements; i ++)
        {
            // Buttons sit 337 units apart, starting 168.5 from the parent. Button 0 lands at x
            // 168.5 and button 1 at x 505.5.
            Vector3 offsetFromParent = new UnityEngine.Vector3(168.5f, 0, 0);
            tebtn = UnityBehaviour.InstantiateAttach<TabElementButton>(ButtonsTabElementsTransForm, ButtonTabPrefab, UnityEngine.Vector3.zero, Quaternion.identity, buttonsTabElementsOffset * i + offsetFromParent);
            tebtn.SetElement(ElementsNameKeys[i], ElementsPrefabs[i], this);
            // Any number of buttons whose prefab equals LastActiveTab are activated. If none
            // match, none is activated here.
            if (ElementsPrefabs[i] == LastActiveTab)
            {
                tebtn.Activate();
            }
        }
    }
}
