/*
 * Loads unit prefabs from Resources by UnitName and caches each result in a static dictionary
 * shared by every caller, so each known name is loaded once per run. Most paths are under
 * Prefabs/GroundUnits; Apache comes from Prefabs/Helicopters, President and Lightning from
 * Prefabs/WaterUnits, and the achievement UFO engineer from Prefabs/Aliens.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helper class for receiving models for unit prefabs
/// </summary>
public class GroundUnitModelHelper
{
    #region private static members
    /// <summary>
    /// Filled lazily by GetGroundUnitModel; no entry is ever removed.
    /// </summary>
    private static Dictionary<UnitName, GameObject> LoadedModels = new Dictionary<UnitName, GameObject>();
    #endregion

    /// <summary>
    /// Returns the cached prefab when there is one; otherwise loads the path mapped to the name,
    /// stores the result and returns it.
    /// </summary>
    public static GameObject GetGroundUnitModel(UnitName name)
    {
        // The key check comes first, so a null stored after a failed load is returned on later
        // calls without another load attempt.
        if (LoadedModels.ContainsKey(name))
        {
            return LoadedModels[name];
        }

        switch (name)
        {
            case UnitName.Soldier:
                // The as cast gives null when the asset at the path is missing or is not a
                // GameObject, and that null is cached like a real prefab.
                GameObject soldier = Resources.Load("Prefabs/GroundUnits/infantry") as GameObject;
                LoadedModels.Add(name, soldier);
                return soldier;
            case UnitName.Engineer:
                GameObject Engineer = Resources.Load("Prefabs/GroundUnits/Engineer") as GameObject;
                LoadedModels.Add(name, Engineer);
                return Engineer;
            case UnitName.Hummer:
                GameObject Hammer = Resources.Load("Prefabs/GroundUnits/hummer") as GameObject;
                LoadedModels.Add(name, Hammer);
                return Hammer;
            case UnitName.LPTV7:
                GameObject LPTV = Resources.Load("Prefabs/GroundUnits/LPTV7") as GameObject;
                LoadedModels.Add(name, LPTV);
                return LPTV;
            case UnitName.Abrams:
                GameObject Abrams = Resources.Load("Prefabs/GroundUnits/Abrams") as GameObject;
                LoadedModels.Add(name, Abrams);
                return Abrams;
            case UnitName.M109:
                GameObject M109 = Resources.Load("Prefabs/GroundUnits/M109") as GameObject;
                LoadedModels.Add(name, M109);
                return M109;
            case UnitName.Destroyer:
                GameObject Distoryer = Resources.Load("Prefabs/GroundUnits/destroyer") as GameObject;
                LoadedModels.Add(name, Distoryer);
                return Distoryer;
            case UnitName.Gepard:
                GameObject Gepard = Resources.Load("Prefabs/GroundUnits/Gepard") as GameObject;
                LoadedModels.Add(name, Gepard);
                return Gepard;
            case UnitName.Giant:
                GameObject GIANT = Resources.Load("Prefabs/GroundUnits/GIANT") as GameObject;
                LoadedModels.Add(name, GIANT);
                return GIANT;
            case UnitName.Apache:
                // Apache is the only entry loaded from the helicopter folder.
                GameObject Apache = Resources.Load("Prefabs/Helicopters/Apache") as GameObject;
                LoadedModels.Add(name, Apache);
                return Apache;
            case UnitName.Apocalypsis:
                GameObject Apocalypsis = Resources.Load("Prefabs/GroundUnits/Apocalypse") as GameObject;
                LoadedModels.Add(name, Apocalypsis);
                return Apocalypsis;
            case UnitName.BRDM:
                GameObject BRDM = Resources.Load("Prefabs/GroundUnits/BRDM") as GameObject;
                LoadedModels.Add(name, BRDM);
                return BRDM;
            case UnitName.BTR:
                GameObject BTR = Resources.Load("Prefabs/GroundUnits/BTR") as GameObject;
                LoadedModels.Add(name, BTR);
                return BTR;
            case UnitName.Buster:
                GameObject Buster = Resources.Load("Prefabs/GroundUnits/Buster") as GameObject;
                LoadedModels.Add(name, Buster);
                return Buster;
            case UnitName.Gaz66:
                GameObject Gaz66 = Resources.Load("Prefabs/GroundUnits/Gaz66") as GameObject;
                LoadedModels.Add(name, Gaz66);
                return Gaz66;
            case UnitName.InfantryMoto:
                GameObject InfantryMoto = Resources.Load("Prefabs/GroundUnits/InfantryMoto") as GameObject;
                LoadedModels.Add(name, InfantryMoto);
                return InfantryMoto;
            case UnitName.MSTA:
                GameObject MSTA = Resources.Load("Prefabs/GroundUnits/MSTA") as GameObject;
                LoadedModels.Add(name, MSTA);
                return MSTA;
            case UnitName.President:
                // President and Lightning come from the water unit folder rather than the ground
                // unit one.
                GameObject President = Resources.Load("Prefabs/WaterUnits/President") as GameObject;
                LoadedModels.Add(name, President);
                return President;
            case UnitName.T80:
                GameObject T80 = Resources.Load("Prefabs/GroundUnits/T80") as GameObject;
                LoadedModels.Add(name, T80);
                return T80;
            case UnitName.Lightning:
                GameObject Lightning = Resources.Load("Prefabs/WaterUnits/Lightning") as GameObject;
                LoadedModels.Add(name, Lightning);
                return Lightning;
            case UnitName.AlienEgineerAchivement:
                GameObject UFOEngineer = Resources.Load("Prefabs/Aliens/Achivement_UFO_engineer") as GameObject;
                LoadedModels.Add(name, UFOEngineer);
                return UFOEngineer;
            // Names with no mapped path are logged as errors and not cached, so each later call
            // with them logs again and returns null.
            default:
                Debug.LogError("Error, given name \"" + name + "\" has no known prefabs");
                return null;
        }
    }
}
