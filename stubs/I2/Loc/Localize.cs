// Stand-in for I2 Localization (I2.Loc.Localize): the component that shows a term's text on its object's text.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
	/// <summary>
	/// Puts the translation of Term into the TextMeshPro or UI Text on the same object, when enabled and
	/// whenever the language changes.
	/// </summary>
	public class Localize : MonoBehaviour
	{
		public string Term;

		void OnEnable()
		{
			OnLocalize(true);
		}

		public void OnLocalize(bool Force = false)
		{
			if (string.IsNullOrEmpty(Term))
				return;
			string translation = LocalizationManager.GetTermTranslation(Term);
			if (translation == null)
				return;

			TMP_Text tmpText = GetComponent<TMP_Text>();
			if (tmpText != null)
				tmpText.text = translation;
			Text uiText = GetComponent<Text>();
			if (uiText != null)
				uiText.text = translation;
		}
	}
}
