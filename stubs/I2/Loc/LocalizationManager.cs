// Stand-in for I2 Localization (I2.Loc.LocalizationManager, LanguageSource): languages and terms read from the
// I2Languages.csv data file embedded in the game assembly.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

namespace I2.Loc
{
	/// <summary>
	/// One table of terms: a column of translations per language, one row per term ("Category/Term").
	/// </summary>
	public class LanguageSource
	{
		public List<string> mLanguages = new List<string>();
		public List<string> mLanguageCodes = new List<string>();
		public Dictionary<string, string[]> mTerms = new Dictionary<string, string[]>();

		/// <summary>
		/// Header "Key,English [en],Spanish [es]", then one row per term; fields may be quoted with "".
		/// </summary>
		public void ImportCSV(string csv)
		{
			List<List<string>> rows = ReadCSV(csv);
			for (int i = 1; i < rows[0].Count; ++i)
			{
				string header = rows[0][i].Trim();
				int bracket = header.IndexOf('[');
				mLanguages.Add(bracket < 0 ? header : header.Substring(0, bracket).Trim());
				mLanguageCodes.Add(bracket < 0 ? "" : header.Substring(bracket + 1).TrimEnd(']').Trim());
			}
			for (int r = 1; r < rows.Count; ++r)
			{
				if (rows[r].Count < 2 || rows[r][0].Length == 0)
					continue;
				string[] translations = new string[mLanguages.Count];
				for (int i = 0; i < translations.Length && i + 1 < rows[r].Count; ++i)
					translations[i] = rows[r][i + 1];
				mTerms[rows[r][0]] = translations;
			}
		}

		static List<List<string>> ReadCSV(string csv)
		{
			List<List<string>> rows = new List<List<string>>();
			List<string> row = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < csv.Length; ++i)
			{
				char c = csv[i];
				if (quoted)
				{
					if (c == '"' && i + 1 < csv.Length && csv[i + 1] == '"')
					{
						field.Append('"');
						++i;
					}
					else if (c == '"')
						quoted = false;
					else
						field.Append(c);
				}
				else if (c == '"')
					quoted = true;
				else if (c == ',')
				{
					row.Add(field.ToString());
					field.Length = 0;
				}
				else if (c == '\n')
				{
					row.Add(field.ToString());
					field.Length = 0;
					rows.Add(row);
					row = new List<string>();
				}
				else if (c != '\r')
					field.Append(c);
			}
			if (field.Length > 0 || row.Count > 0)
			{
				row.Add(field.ToString());
				rows.Add(row);
			}
			return rows;
		}
	}

	/// <summary>
	/// Current language, term look-up and re-localizing the texts when the language changes.
	/// </summary>
	public static class LocalizationManager
	{
		public delegate object _GetParam(string param);
		public delegate void OnLocalizeCallback();

		/// <summary>
		/// Raised after the language changed and every Localize component was updated.
		/// </summary>
		public static event OnLocalizeCallback OnLocalizeEvent;

		public static List<LanguageSource> Sources = new List<LanguageSource>();

		const string DataFileResource = "I2Languages.csv";
		const string LanguagePrefsKey = "I2 Language";

		static string mCurrentLanguage;
		static string mLanguageCode;
		static bool mChangeCultureInfo = false;

		public static string CurrentLanguage
		{
			get
			{
				InitializeIfNeeded();
				return mCurrentLanguage;
			}
			set
			{
				InitializeIfNeeded();
				string language = GetSupportedLanguage(value);
				if (!string.IsNullOrEmpty(language) && language != mCurrentLanguage)
					SetLanguageAndCode(language, GetLanguageCode(language));
			}
		}

		static void InitializeIfNeeded()
		{
			if (!string.IsNullOrEmpty(mCurrentLanguage))
				return;
			UpdateSources();
			// The language chosen last time, else the first of the data file.
			string language = GetSupportedLanguage(PlayerPrefs.GetString(LanguagePrefsKey, ""));
			if (string.IsNullOrEmpty(language))
				language = Sources[0].mLanguages[0];
			SetLanguageAndCode(language, GetLanguageCode(language), false);
		}

		/// <summary>
		/// Loads the data file that ships inside the game assembly, when no source is loaded yet.
		/// </summary>
		public static void UpdateSources()
		{
			if (Sources.Count > 0)
				return;
			using (Stream stream = typeof(LocalizationManager).Assembly.GetManifestResourceStream(DataFileResource))
			using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
			{
				LanguageSource source = new LanguageSource();
				source.ImportCSV(reader.ReadToEnd());
				Sources.Add(source);
			}
		}

		static void SetLanguageAndCode(string language, string code, bool localize = true)
		{
			mCurrentLanguage = language;
			mLanguageCode = code;
			PlayerPrefs.SetString(LanguagePrefsKey, language);
			if (mChangeCultureInfo)
				SetCurrentCultureInfo();
			if (localize)
				LocalizeAll(true);
		}

		public static List<string> GetAllLanguages(bool SkipDisabled = true)
		{
			UpdateSources();
			List<string> languages = new List<string>();
			foreach (LanguageSource source in Sources)
				foreach (string language in source.mLanguages)
					if (!languages.Contains(language))
						languages.Add(language);
			return languages;
		}

		public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true, bool SkipDisabled = true)
		{
			if (Initialize)
				InitializeIfNeeded();
			foreach (string language in GetAllLanguages())
			{
				if (language == Language)
					return true;
				if (AllowDiscartingRegion && WithoutRegion(language) == WithoutRegion(Language))
					return true;
			}
			return false;
		}

		// "English (Canada)" -> "English"
		static string WithoutRegion(string language)
		{
			int paren = language.IndexOf('(');
			return (paren < 0 ? language : language.Substring(0, paren)).Trim();
		}

		static string GetSupportedLanguage(string language)
		{
			if (string.IsNullOrEmpty(language))
				return null;
			List<string> languages = GetAllLanguages();
			if (languages.Contains(language))
				return language;
			foreach (string supported in languages)
				if (WithoutRegion(supported) == WithoutRegion(language))
					return supported;
			return null;
		}

		static string GetLanguageCode(string language)
		{
			foreach (LanguageSource source in Sources)
			{
				int index = source.mLanguages.IndexOf(language);
				if (index >= 0)
					return source.mLanguageCodes[index];
			}
			return "";
		}

		/// <summary>
		/// The term's text in the current language (or overrideLanguage); null when the term is unknown.
		/// </summary>
		public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null)
		{
			InitializeIfNeeded();
			string language = overrideLanguage ?? mCurrentLanguage;
			foreach (LanguageSource source in Sources)
			{
				string[] translations;
				int index = source.mLanguages.IndexOf(language);
				if (index >= 0 && source.mTerms.TryGetValue(Term, out translations))
				{
					string translation = translations[index];
					if (applyParameters)
						ApplyLocalizationParams(ref translation, null);
					return translation;
				}
			}
			return null;
		}

		/// <summary>
		/// Replaces each {[NAME]} with getParam(NAME); with no getParam there is nothing to replace.
		/// </summary>
		public static void ApplyLocalizationParams(ref string translation, _GetParam getParam, bool allowLocalizedParameters = true)
		{
			if (translation == null || getParam == null)
				return;
			int start = translation.IndexOf("{[");
			while (start >= 0)
			{
				int end = translation.IndexOf("]}", start);
				if (end < 0)
					break;
				string name = translation.Substring(start + 2, end - start - 2);
				object value = getParam(name);
				if (value == null)
				{
					start = translation.IndexOf("{[", end);
					continue;
				}
				string text = value.ToString();
				translation = translation.Substring(0, start) + text + translation.Substring(end + 2);
				start = translation.IndexOf("{[", start + text.Length);
			}
		}

		/// <summary>
		/// When enabled, the thread's culture follows the current language (number and date formats).
		/// </summary>
		public static void EnableChangingCultureInfo(bool bEnable)
		{
			mChangeCultureInfo = bEnable;
			if (bEnable)
			{
				InitializeIfNeeded();
				SetCurrentCultureInfo();
			}
		}

		static void SetCurrentCultureInfo()
		{
			CultureInfo culture = string.IsNullOrEmpty(mLanguageCode) ? CultureInfo.InvariantCulture : CultureInfo.CreateSpecificCulture(mLanguageCode);
			Thread.CurrentThread.CurrentCulture = culture;
			Thread.CurrentThread.CurrentUICulture = culture;
		}

		/// <summary>
		/// Updates every active Localize component, then raises OnLocalizeEvent.
		/// </summary>
		public static void LocalizeAll(bool Force = false)
		{
			foreach (Localize localize in Object.FindObjectsOfType<Localize>())
				localize.OnLocalize(Force);
			if (OnLocalizeEvent != null)
				OnLocalizeEvent();
		}
	}
}
