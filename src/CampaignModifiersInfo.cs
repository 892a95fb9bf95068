/*
 * Fills a localized label with one line per campaign modifier, or with a single space when the
 * list is null or empty.
 */
using System.Collections.Generic;
using System.Text;

public class CampaignModifiersInfo : UnityBehaviour
{
    public UILocalize labelActivetext;

    public void Init(List<KeyValuePair<ModifierEffect, int>> modifiers)
    {
        var stringBuilder = new StringBuilder();
        if (modifiers != null && modifiers.Count > 0)
        {
            foreach (var impact in modifiers)
            {
                // Each line uses NGUI color tags and shows the quoted localized modifier name
                // followed by "x" and its value, so a value of 2 gives x2.
                stringBuilder.AppendFormat("[FFFFFF]\"{0}\" [DDDD00]x{1}{2}", Localization.Get(Modifier.GetModifierName(impact.Key) + "_name"),
                    impact.Value, System.Environment.NewLine);
            }
        }
        else
        {
            stringBuilder.Append(" ");
        }

        // The built text is assigned to the localize key, not directly to the label text.
        labelActivetext.key = stringBuilder.ToString();
    }
}
