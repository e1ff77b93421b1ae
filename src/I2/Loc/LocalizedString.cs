/*
 * Stores a term name plus RTL options and can stand in for a string. A string converts into it as
 * the term, and converting it back looks up the translation and applies localization parameters.
 */
using UnityEngine;

namespace I2.Loc 
{
	[System.Serializable]
	public struct LocalizedString
	{
		public string			mTerm;
		public bool				mRTL_IgnoreArabicFix;
		public int				mRTL_MaxLineLength;
		public bool				mRTL_ConvertNumbers;

		public static implicit operator string (LocalizedString s) { return s.ToString(); }
		public static implicit operator LocalizedString (string term) { return new LocalizedString {mTerm=term}; }

		public override string ToString ()
		{
			string localizedText = LocalizationManager.GetTermTranslation (mTerm, !mRTL_IgnoreArabicFix, mRTL_MaxLineLength, !mRTL_ConvertNumbers);
			LocalizationManager.ApplyLocalizationParams (ref localizedText, null);
			return localizedText;
		}
	};
}
