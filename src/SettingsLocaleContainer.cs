/*
 * Unity GUI container that turns a chosen language label into a Language value and sets it on the
 * current profile. Its Init and SetInfo do nothing.
 */
using UnityEngine;
using System;

[AddComponentMenu("Gui/Container/SettingsLocaleContainer ")]
public class SettingsLocaleContainer : ContainerElementBase
{
		public override void Init ()
		{
		}

		public void SetInfo ()
		{

		}

		/// <summary>
		/// Compares the label ordinally, ignoring case, against five fixed labels. Some labels are
		/// native names and others English names. An unmatched label leaves the language unchanged.
		/// </summary>
		void OnSelectionChange (string item)
		{
			if (string.Equals(item, "English", StringComparison.OrdinalIgnoreCase)) {
				Profile.Current.SetLanguage(Language.English);
			}
			
			else if (string.Equals(item, "Русский", StringComparison.OrdinalIgnoreCase))
			{
				Profile.Current.SetLanguage(Language.Russian);
			}
			
			else if (string.Equals(item, "Español", StringComparison.OrdinalIgnoreCase))
			{
				Profile.Current.SetLanguage(Language.Spanish);
			}
			
			else if (string.Equals(item, "Chinese", StringComparison.OrdinalIgnoreCase))
			{
				Profile.Current.SetLanguage(Language.Chinese);
			}
			
			else if (string.Equals(item, "German", StringComparison.OrdinalIgnoreCase))
			{
				Profile.Current.SetLanguage(Language.German);
			}
		}
}
