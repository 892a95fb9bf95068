using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools LifeBarIndicatorObject instances for every script given a bar and merges them into a
/// single dynamic mesh on this object each frame.
/// </summary>
public class LifeBarIndicator : UnityBehaviour {
    
    #region Static Interface
  
    public static int vertsCount = 0;
    
    static Vector3[] MeshTemplateVertecies = null;
    static Color32[] MeshTemplateColors = null;
    
    /// <summary>
    /// Keyed by the owning script; values are reused once unlinked, so one object can sit under
    /// several keys over time.
    /// </summary>
    static Dictionary<UnityBehaviour, LifeBarIndicatorObject> cache = new Dictionary<UnityBehaviour, LifeBarIndicatorObject>();

    /// <summary>
    /// Assigns the specified script and creates instanse of LifeBarIndicatorObject to it 
    /// </summary>
    /// <param name="script">Scipt can be only GrounUnitBulding (me, enemy) or UnitBase</param>
    public static void Assign(UnityBehaviour script)
    {
        lock (cache)
        {
            // Reuses the first unassigned pooled object before allocating, so the pool grows only
            // to the peak number of live bars.
            LifeBarIndicatorObject lifebarObject = GetFromCacheOrInstantiateNew(script.Transform);

            if (script is GroundUnitBuilding)  // Test if it is MeTank or Building
                lifebarObject.Link(script as GroundUnitBuilding); // Link it
            else if (script is UnitBase)  // Test if it's enemy
                lifebarObject.Link(script as UnitBase);
            else
            {
                // Nothing is cached on this path, but an object taken from the pool stays in it
                // under its old key, unlinked.
                Debug.LogError("Error: can't assing lifebar to object \"" + script.name + "\" because it's no building or unit");
                return;
            }

            // A reused pooled object is removed from under its previous key.
            UnityBehaviour oldKey = null;
            bool foundOldKey = false;
            foreach (var pair in cache)
            {
                if (pair.Value == lifebarObject && !ReferenceEquals(pair.Key, script))
                {
                    oldKey = pair.Key;
                    foundOldKey = true;
                    break;
                }
            }
            if (foundOldKey)
                cache.Remove(oldKey);

            // Assigning the same script twice replaces its entry; the previous object stays linked
            // under no key of its own.
            if (cache.ContainsKey(script))
            {
                cache[script] = lifebarObject;
            }
            else
            {
                cache.Add(script, lifebarObject);
            }
        }
    }

    /// <summary>
    /// Unlinks without removing the entry, so the object becomes free for the next Assign while
    /// still listed under this script.
    /// </summary>
    public static void Die(UnityBehaviour script)
    {
        LifeBarIndicatorObject obj = null;
        // Unlike Assign, this does not take the cache lock.
        if (cache.TryGetValue(script, out obj))
        {
            obj.UnLink();
        }
    }
    
    public static void UnlinkAll()
    {
        foreach (var pair in cache)
        {
            pair.Value.UnLink();
        }
    }
    
    /// <summary>
    /// Creates new instance of LifeBarIndicatorObject
    /// </summary>
    /// <returns></returns>
    static LifeBarIndicatorObject CreateNewOne()
    {
        // The template is built lazily on the first bar and shared by all later ones.
        if (MeshTemplateVertecies == null)
        {
            CreateMeshTemplate(); // Creates template of Mesh if not created yet.
        }

        LifeBarIndicatorObject newOne = new
        	LifeBarIndicatorObject((Vector3[])MeshTemplateVertecies.Clone(), (Color32[])MeshTemplateColors.Clone());
        return newOne; // Clones template of mesh and return
    }
    
    /// <summary>
    /// Builds three stacked quads of four vertices on a unit square, indices 0-3, 4-7 and 8-11,
    /// each layer with a single colour.
    /// </summary>
    static void CreateMeshTemplate()
    {
        MeshTemplateVertecies = new Vector3[12];
        MeshTemplateColors = new Color32[12];
        
        //front (black)
        MeshTemplateVertecies[0] = MeshTemplateVertecies[4] = MeshTemplateVertecies[8] = new Vector3(0.0f, 0.0f, 0.0f); //Left bottom
        MeshTemplateVertecies[1] = MeshTemplateVertecies[5] = MeshTemplateVertecies[9] = new Vector3(1.0f, 0.0f, 0.0f); //Right bottom
        MeshTemplateVertecies[2] = MeshTemplateVertecies[6] = MeshTemplateVertecies[10] = new Vector3(0.0f, 1.0f, 0.0f); //Left Top
        MeshTemplateVertecies[3] = MeshTemplateVertecies[7] = MeshTemplateVertecies[11] = new Vector3(1.0f, 1.0f, 0.0f); //Right Top
        
        MeshTemplateColors[0] = MeshTemplateColors[1] = MeshTemplateColors[2] = MeshTemplateColors[3] = Color.black; // Front - black
        MeshTemplateColors[4] = MeshTemplateColors[5] = MeshTemplateColors[6] = MeshTemplateColors[7] = new Color32(0, 255, 20, 255);// Middle - some bright green 
        MeshTemplateColors[8] = MeshTemplateColors[9] = MeshTemplateColors[10] = MeshTemplateColors[11] = new Color32(50, 149, 255, 255);//Back - light blue 
    }
    
    /// <summary>
    /// Gets free instance of LifeBarIndicatorObject or instantiates new if there's no free objects
    /// </summary>
    /// <param name="t">Transform object </param>
    /// <returns></returns>
    static LifeBarIndicatorObject GetFromCacheOrInstantiateNew(Transform t)
    {
        // Returns the first free object in dictionary order; with nothing free a new one is
        // created.
        foreach (var pair in cache)
        {
            if (!pair.Value.Assigned)
                return pair.Value;
        }

        // No one free - create new one
        return CreateNewOne();
    }
    #endregion
 
    MeshFilter meshFilter;
    Mesh mesh;
    
    BetterList<UnityEngine.Vector3> allVerts = new BetterList<UnityEngine.Vector3>();
    BetterList<UnityEngine.Color32> allColors = new BetterList<UnityEngine.Color32>();
    BetterList<int> allindicies = new BetterList<int>();

    
     void Awake ()
    {
        meshFilter = GetComponent<MeshFilter>(); //Gets mesh filter to create mesh 
        if (meshFilter == null){ //if there's no mesh filter => destroy script
            Debug.LogError("Error: no mesh filer attached to object with LifebarIndiocatorScript. Destroying!");
            GameObject.Destroy(this);
            return;
        }
        mesh = meshFilter.mesh; // Creates mesh
        mesh.MarkDynamic(); // Makes it able to rebuild each fram
        
        // Scales against a 1536-pixel reference height, e.g. a 768-pixel screen gives scale 2.
        float scale = (float)1536 / Screen.height;
        transform.localScale = new Vector3(scale, scale, 1);
    }
    
    void Update ()
    {
        if (LifebarSettings.CurrentLifeBarsRendering != LifeBarRenderingType.None)
        {
            // Updates every cached bar, including unlinked ones; each object decides what an
            // unlinked bar adds.
            Renderer.enabled = true;
            foreach (var pair in cache)
            {
                pair.Value.Update ();
            }   
            
            UpdateMesh ();
        }
        else
            Renderer.enabled = false;
    }
    
    void UpdateMesh ()
    {
        // Counts vertices added this frame; zero means no bar contributed.
        int verts = 0;
        
        foreach (var pair in cache)
            pair.Value.AddToMesh (allVerts, allColors, allindicies, ref verts);
        
        if (verts != 0)
        {
            mesh.vertices = allVerts.ToArray ();
            mesh.colors32 = allColors.ToArray ();
            // Index count is verts / 2 * 3, i.e. 6 indices for every 4 vertices (two triangles per
            // quad); 12 vertices give 18 indices.
            mesh.triangles = allindicies.SubArray (verts / 2 * 3);
        }
        else if (mesh.vertexCount > 0)
        {
            mesh.Clear ();
        }
    }
}
