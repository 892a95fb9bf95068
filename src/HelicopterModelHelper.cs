/*
 * Loads helicopter prefabs from Resources by HelicopterName and caches them, so each known model
 * is loaded at most once.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelicopterModelHelper
{
    private static Dictionary<HelicopterName, GameObject> LoadedModels = new Dictionary<HelicopterName, GameObject>();

    /// <summary>
    /// On a cache miss, the switch picks the Resources path for the name, stores the loaded prefab
    /// and returns it. Names without a case log an error and return null without being cached, so
    /// every later request for them logs again.
    /// </summary>
    public static GameObject GetHelicopterModel(HelicopterName name)
    {
        if (LoadedModels.ContainsKey(name))
        {
            return LoadedModels[name];
        }
        else
        {
            switch (name)
            {
                case HelicopterName.Apache:
                    GameObject prefab = Resources.Load("Prefabs/Helicopters/Apache") as GameObject;
                    LoadedModels.Add(name, prefab);
                    return prefab;
                case HelicopterName.AS332:
                    GameObject prefab1 = Resources.Load("Prefabs/Helicopters/AS-332") as GameObject;
                    LoadedModels.Add(name, prefab1);
                    return prefab1;
                case HelicopterName.CH14:
                    GameObject prefab2 = Resources.Load("Prefabs/Helicopters/CH-14") as GameObject;
                    LoadedModels.Add(name, prefab2);
                    return prefab2;
                case HelicopterName.Comanche:
                    GameObject prefab3 = Resources.Load("Prefabs/Helicopters/Comanche") as GameObject;
                    LoadedModels.Add(name, prefab3);
                    return prefab3;
                case HelicopterName.CSH:
                    GameObject prefab4 = Resources.Load("Prefabs/Helicopters/CSH") as GameObject;
                    LoadedModels.Add(name, prefab4);
                    return prefab4;
                case HelicopterName.Ka52:
                    GameObject prefab5 = Resources.Load("Prefabs/Helicopters/Ka52") as GameObject;
                    LoadedModels.Add(name, prefab5);
                    return prefab5;
                case HelicopterName.Ka58:
                    GameObject prefab6 = Resources.Load("Prefabs/Helicopters/Ka58") as GameObject;
                    LoadedModels.Add(name, prefab6);
                    return prefab6;
                default:
                    Debug.LogError("Error, given name \"" + name + "\" has no known prefabs");
                    return null;
            }
        }
    }
}
