/*
 * Holds the grass and particle toggles, applies them together with the LOD limit, and writes and
 * reads a Graphics XML fragment of the profile. Life bar mode, model quality and antialiasing are
 * not fields here: Seralize reads them from their static settings classes, and Deserealize writes
 * parsed values straight back into those classes while returning a new object with the two
 * toggles.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class GraphicsSettings
{
    static string GraphicsSettingsTag = "Graphics";


    static string GrassRenderTag = "grrend";
    static string LifeBarRendTag = "lbrend";
    static string ModelQualitTag = "mqual";
    static string AAQualityTag = "aaqual";
    static string isActiveAtt = "isActive";
    static string valueAtt = "value";

    static string PartsRenderTag="psrend";

    /// <summary>
    /// Both toggles default to true, so a profile without their elements leaves them on.
    /// </summary>
    public GraphicsSettings()
    {
        GrassRendering = true;
        ParticlesRendering = true;
    }

    public bool GrassRendering { get; set; }
    public bool ParticlesRendering { get; set; }


    /// <summary>
    /// Pushes the toggles to GrassParent and ParticlesParent and caps Unity's LOD level at
    /// LodSettings.MaxLodValue.
    /// </summary>
    public void Apply(bool withAA = false)
    {
        GrassParent.Set(GrassRendering);
        ParticlesParent.Set(ParticlesRendering);
        QualitySettings.maximumLODLevel = LodSettings.MaxLodValue;
    }

    public string Seralize()
    {
        StringBuilder builder = new StringBuilder(300);
        builder.AppendFormat("<{0}>", GraphicsSettingsTag);

        // Booleans are written as True or False, which bool.TryParse reads back; enums are written
        // as integers.
        builder.AppendFormat("<{0} {1}=\"{2}\"/>", GrassRenderTag, isActiveAtt, GrassRendering);

        builder.AppendFormat("<{0} {1}=\"{2}\"/>", LifeBarRendTag, valueAtt, (int)LifebarSettings.CurrentLifeBarsRendering);

        builder.AppendFormat("<{0} {1}=\"{2}\"/>", ModelQualitTag, valueAtt, (int)LodSettings.CurrentModelQuality);

        builder.AppendFormat("<{0} {1}=\"{2}\"/>", AAQualityTag, valueAtt, (int)AntiAliasingSettings.CurrentAntialiasingMode);

        builder.AppendFormat("<{0} {1}=\"{2}\"/>", PartsRenderTag, isActiveAtt, ParticlesRendering);

        builder.AppendFormat("</{0}>", GraphicsSettingsTag);

        return builder.ToString();
    }

    public static GraphicsSettings Deserealize(System.Xml.XmlElement profile)
    {
        GraphicsSettings graph = new GraphicsSettings();

        // Only a direct child named Graphics is read; without one, defaults are returned and the
        // static settings are left unchanged.
        var grRoot = profile.SelectSingleNode(string.Format("{0}", GraphicsSettingsTag)) as System.Xml.XmlElement;


        if (grRoot != null)
        {


            // Unknown element names are ignored, and a value that fails to parse leaves the
            // current setting as it was. Integers are cast to the enums without a range check.
            List<System.Xml.XmlElement> graphics = grRoot.ChildNodes();

            foreach (System.Xml.XmlElement el in graphics)
            {
                if (el.GetName() == GrassRenderTag)
                {
                    bool isActive = false;
                    if (bool.TryParse(el.GetAttribute(isActiveAtt), out isActive))
                    {
                        graph.GrassRendering = isActive;
                    }
                }

                else if (el.GetName() == LifeBarRendTag)
                {
                    // TryParse overwrites this initial value, and the result is used only when
                    // parsing succeeds.
                    int result = (int)LifeBarRenderingType.Hitted;
                    if (int.TryParse(el.GetAttribute(valueAtt), out result))
                    {
                        LifebarSettings.CurrentLifeBarsRendering = (LifeBarRenderingType)result;
                    }
                }

                else if (el.GetName() == ModelQualitTag)
                {
                    int result = (int)ModelQuality.High;
                    if (int.TryParse(el.GetAttribute(valueAtt), out result))
                    {
                        LodSettings.CurrentModelQuality = (ModelQuality)result;
                    }
                }
                else if (el.GetName() == PartsRenderTag)
                {
                    bool isActive = false;
                    if (bool.TryParse(el.GetAttribute(isActiveAtt), out isActive))
                    {
                        graph.ParticlesRendering = isActive;
                    }

                }
                else if (el.GetName() == AAQualityTag)
                {
                    int result = (int)AAMode.None;
                    if (int.TryParse(el.GetAttribute(valueAtt), out result))
                    {
                        AntiAliasingSettings.CurrentAntialiasingMode = (AAMode)result;
                    }
                }
            }
        }
        return graph;
    }

}
