/*
 * Extends UILocalize so a label can use its own text as the key, with optional upper-casing and an
 * appended colon.
 */
using UnityEngine;

/// <summary>
/// Localization is a dictionary lookup system that relies on special keys.
/// </summary>
[AddComponentMenu("NGUI extends/UILocalizeExtend")]
[ExecuteInEditMode]
public class UILocalizeExtend : UILocalize
{
    public bool upperCase = false;
    public bool addColon = false;

    override protected void OnLocalize()
    {
        if (string.IsNullOrEmpty(key))
        {
            UILabel lbl = GetComponent<UILabel>();
            if (lbl != null) key = lbl.text;
        }
        // The colon is added before upper-casing; value stays unchanged while the key is empty.
        string translation = string.Format("{0}{1}",Localization.Get(key),(addColon ? ":" : string.Empty)); 
        if (!string.IsNullOrEmpty(key)) value = upperCase ? translation.ToUpper() : translation;
    }
}
