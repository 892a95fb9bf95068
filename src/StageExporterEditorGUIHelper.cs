/*
 * Editor-side static helpers for the stage exporter: shared layout sizes, the triggers object
 * name, recursive trigger cleanup, and routines that add an empty list under a new numbered key.
 */
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;

public class StageExporterEditorGUIHelper
{
    public static float BriefingTextAreaHeight = 75;
    public static int ButtonPlusWidth = 25;

    public static Transform triggersTransform;
    public static string triggersTransformObjectName = "Editors_triggers";

    private static float maxSpriteSize = 75.0f;
    /// <summary>
    /// Depth-first walk calling CleanUp on every TriggerObject in the hierarchy.
    /// </summary>
    static void CleanUpTriggerObjects(Transform t)
    {
        TriggerObject trigger = t.GetComponent<TriggerObject>();
        if (trigger != null)
            trigger.CleanUp();

        for (int i = 0; i < t.childCount; i++)
            CleanUpTriggerObjects(t.GetChild(i));
    }

    static void AddSectorTriggers(ref Dictionary<int, List<TriggerInformation>> container)
    {
        // Takes the lowest unused non-negative key, e.g. keys 0, 1 and 3 give 2.
        int index = 0;
        while (container.ContainsKey(index))
            index++;
        container.Add(index, new List<TriggerInformation>());
    }

    static void AddWaveToStage(ref Dictionary<int, List<WaveGroup>> WavesPerStage)
    {
        // Same lowest-free-key search as for sector triggers.
        int index = 0;
        while (WavesPerStage.ContainsKey(index))
            index++;
        WavesPerStage.Add(index, new List<WaveGroup>());
    }
}
