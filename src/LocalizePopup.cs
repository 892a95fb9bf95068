/*
 * In Awake, sets the selection of the popup list on the same object to the name of the profile's
 * language. Languages not listed fall back to English, and nothing happens if there is no
 * UIPopupList.
 */
using UnityEngine;

[AddComponentMenu("Gui/Controls/LocalizePopup")]
public class LocalizePopup : UnityBehaviour
{
    UIPopupList list;

    private void Awake()
    {
        list = GetComponent<UIPopupList>();
        if (list != null)
        {
            // Profile.Current is read without a null check, so a profile must exist when this
            // runs. Russian and Spanish use their native names, while Chinese and German use
            // English names.
            switch (Profile.Current.Language)
            {
                case Language.Russian:
                    {
                        list.selection = "Русский";
                    }
                    break;
                case Language.English:
                    {
                        list.selection = "English";
                    }
                    break;
                case Language.Spanish:
                    {
                        list.selection = "Español";
                    }
                    break;
                case Language.Chinese:
                    {
                        list.selection = "Chinese";
                    }
                    break;
                case Language.German:
                    {
                        list.selection = "German";
                    }
                    break;
                // Any language not listed above selects English.
                default:
                    {
                        list.selection = "English";
                    }
                    break;
            }
        }
        
    }
}
