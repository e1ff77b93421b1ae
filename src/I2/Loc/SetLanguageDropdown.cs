/*
 * On enable, fills a Dropdown on the same GameObject with every I2 language and selects the
 * current one. Changing the selection switches the language.
 */
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/SetLanguage Dropdown")]
	public class SetLanguageDropdown : MonoBehaviour
	{
		void OnEnable()
		{
			var dropdown = GetComponent<Dropdown>();
			if (dropdown == null)
				return;
			
			var current = LocalizationManager.CurrentLanguage;
			if (LocalizationManager.Sources.Count==0)
				LocalizationManager.UpdateSources();
			var languages = LocalizationManager.GetAllLanguages();

			dropdown.ClearOptions();
			dropdown.AddOptions(languages);
			dropdown.value = languages.IndexOf(current);

			// Removing the handler first keeps repeated enables from stacking duplicate handlers.
			dropdown.onValueChanged.RemoveListener( OnValueChanged );
			dropdown.onValueChanged.AddListener( OnValueChanged );
		}
		
		void OnValueChanged(int index)
		{
			var dropdown = GetComponent<Dropdown>();
			// IndexOf gives -1 when the current language is not in the list, and that index is
			// clamped to the first option.
			if (index < 0)
			{
				index = 0;
				dropdown.value = index;
			}

			LocalizationManager.CurrentLanguage = dropdown.options[index].text;
		}
	}
}
