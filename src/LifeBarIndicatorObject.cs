/*
 * Builds the screen-space vertices of a bar for one linked unit or building from a template of
 * quads, and writes them into mesh lists that many bars share. Update runs first each frame: it
 * reads the owner's health and shield fractions, decides whether the bar shows, and scales each
 * quad's width by its fraction. AddToMesh then copies the result in at the running vertex count,
 * so calling it for many bars in turn packs them one after another into one mesh.
 */
using UnityEngine;

/// <summary>
/// One life bar of a unit or building: three quads of the template (black back, green health,
/// blue shield) placed over its owner on the screen.
/// </summary>
public class LifeBarIndicatorObject
{
    /// <summary>
    /// Bar size in screen pixels, and its height above the owner's position.
    /// </summary>
    public static Vector2 BarSize = new Vector2(60, 6);
    public static float HeightAboveOwner = 5f;

    /// <summary>
    /// Kept by reference. One quad is four vertices, and widths in Update has one entry per quad,
    /// so the template can hold at most 12 vertices.
    /// </summary>
    Vector3[] templateVerts;
    Color32[] colors;
    Vector3[] verts;
    UnitBase unit;
    GroundUnitBuilding building;
    bool visible;

    public bool Assigned { get; private set; }

    public LifeBarIndicatorObject(Vector3[] templateVerts, Color32[] colors)
    {
        this.templateVerts = templateVerts;
        this.colors = colors;
        verts = new Vector3[templateVerts.Length];
    }

    public void Link(UnitBase unit)
    {
        this.unit = unit;
        building = null;
        Assigned = true;
    }

    public void Link(GroundUnitBuilding building)
    {
        this.building = building;
        unit = null;
        Assigned = true;
    }

    public void UnLink()
    {
        unit = null;
        building = null;
        Assigned = false;
        visible = false;
    }

    public void Update()
    {
        // Cleared first so that every early return below leaves the bar hidden for AddToMesh.
        visible = false;
        if (!Assigned || (unit == null && building == null))
        {
            return;
        }
        Transform owner = unit != null ? unit.Transform : building.Transform;
        // A building's fraction is clamped to 0..1; a unit's is used as given.
        float health01 = unit != null ? unit.Health01 : Mathf.Clamp01(building.HitPoints01);
        float shield01 = unit != null && unit.initialShieldEnergy > 0 ? unit.Shield01 : 0;
        // Damaged means health below full, or shield below full on a unit that carries one. In the
        // Hitted rendering mode only damaged owners get a bar.
        bool hitted = health01 < 1 || (unit != null && unit.initialShieldEnergy > 0 && shield01 < 1);
        if (!owner.gameObject.activeSelf || (LifebarSettings.CurrentLifeBarsRendering == LifeBarRenderingType.Hitted && !hitted))
        {
            return;
        }
        Vector3 position = owner.position + Vector3.up * HeightAboveOwner;
        // Nothing is drawn for owners behind the camera.
        if (Vector3.Dot(GameViewCamera.MainCameraTransform.forward, position - GameViewCamera.MainCameraTransform.position) <= 0)
        {
            return;
        }
        // Centres the bar on the owner: with BarSize.x of 60, the corner sits 30 pixels left of
        // the projected point.
        Vector3 corner = (Vector3)GameViewCamera.ScreenCoords(position) - new Vector3(BarSize.x / 2, 0, 0);
        float[] widths = { 1, health01, shield01 };
        for (int i = 0; i < verts.Length; i++)
        {
            Vector3 v = templateVerts[i];
            // Vertex i belongs to quad i / 4, and that quad's fraction scales only x. For health
            // 0.5, a template x of 1 lands 60 * 0.5 = 30 pixels right of the corner.
            verts[i] = corner + new Vector3(v.x * BarSize.x * widths[i / 4], v.y * BarSize.y, 0);
        }
        visible = true;
    }

    /// <summary>
    /// Writes this bar's quads over the lists from index verts on, and moves verts past them.
    /// </summary>
    public void AddToMesh(BetterList<Vector3> allVerts, BetterList<Color32> allColors, BetterList<int> allIndicies, ref int vertsCount)
    {
        if (!visible)
        {
            return;
        }
        for (int i = 0; i < verts.Length; i++)
        {
            Set(allVerts, vertsCount + i, verts[i]);
            Set(allColors, vertsCount + i, colors[i]);
        }
        // Six indices per four vertices: 12 vertices already written give index 18.
        int index = vertsCount / 2 * 3;
        for (int quad = vertsCount; quad < vertsCount + verts.Length; quad += 4)
        {
            Set(allIndicies, index++, quad);
            Set(allIndicies, index++, quad + 2);
            Set(allIndicies, index++, quad + 1);
            Set(allIndicies, index++, quad + 2);
            Set(allIndicies, index++, quad + 3);
            Set(allIndicies, index++, quad + 1);
        }
        vertsCount += verts.Length;
    }

    /// <summary>
    /// Overwrites slots the lists already hold from earlier frames and appends past them. An
    /// appended value lands at index only when index equals size.
    /// </summary>
    static void Set<T>(BetterList<T> list, int index, T value)
    {
        if (index < list.size)
        {
            list[index] = value;
        }
        else
        {
            list.Add(value);
        }
    }
}
