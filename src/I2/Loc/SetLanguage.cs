/*
 * Sets the I2 current language to _Language on click or through ApplyLanguage, and does nothing
 * when HasLanguage rejects the name.
 */
using UnityEngine;

namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/SetLanguage Button")]
	public class SetLanguage : MonoBehaviour
	{
		public string _Language;

		void OnClick()
		{
			ApplyLanguage();
		}

		public void ApplyLanguage()
		{
			if (LocalizationManager.HasLanguage(_Language, true))
				LocalizationManager.CurrentLanguage = _Language;
		}
	}
}
