// Stand-in for I2 Localization's generated ScriptLocalization: one nested class per term category, each property
// the current-language text of "Category/Term" from I2Languages.csv.
namespace I2.Loc
{
	public static class ScriptLocalization
	{
		public static string Get(string Term, bool FixForRTL = false, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false, UnityEngine.GameObject localParametersRoot = null, string overrideLanguage = null)
		{
			// In this stub the RTL arguments and localParametersRoot are passed on but ignored.
			// applyParameters also changes nothing, because GetTermTranslation gives
			// ApplyLocalizationParams no parameter source, so each {[NAME]} stays as written. I2
			// Localization, by contrast, fixes right-to-left text and fills parameters from its
			// registered parameter sources.
			return LocalizationManager.GetTermTranslation(Term, FixForRTL, maxLineLengthForRTL, ignoreRTLnumbers, applyParameters, localParametersRoot, overrideLanguage);
		}

		public static class Notification
		{
			public static string FreeGift { get { return Get("Notification/FreeGift"); } }
		}

		public static class Sharing
		{
			public static string ShareCharacter { get { return Get("Sharing/ShareCharacter"); } }
			public static string ShareScore { get { return Get("Sharing/ShareScore"); } }
			public static string ShareSet { get { return Get("Sharing/ShareSet"); } }
		}

		public static class System
		{
			public static string SYS_SHARE_IMAGE { get { return Get("System/SYS_SHARE_IMAGE"); } }
			public static string SYS_SHARE_OTHER { get { return Get("System/SYS_SHARE_OTHER"); } }
			public static string SYS_SHARE_TEXT { get { return Get("System/SYS_SHARE_TEXT"); } }
		}

		public static class Tutorial_CharacterSelect
		{
			public static string CharacterUnlock1 { get { return Get("Tutorial_CharacterSelect/CharacterUnlock1"); } }
			public static string CharacterUnlock1Title { get { return Get("Tutorial_CharacterSelect/CharacterUnlock1Title"); } }
			public static string CharacterUnlock2 { get { return Get("Tutorial_CharacterSelect/CharacterUnlock2"); } }
			public static string CharacterUnlock2Title { get { return Get("Tutorial_CharacterSelect/CharacterUnlock2Title"); } }
			public static string CharacterUnlock3 { get { return Get("Tutorial_CharacterSelect/CharacterUnlock3"); } }
			public static string CharacterUnlock3Title { get { return Get("Tutorial_CharacterSelect/CharacterUnlock3Title"); } }
			public static string ForceIn { get { return Get("Tutorial_CharacterSelect/ForceIn"); } }
			public static string ForceInTitle { get { return Get("Tutorial_CharacterSelect/ForceInTitle"); } }
		}

		public static class Tutorial_FreeGift
		{
			public static string Description { get { return Get("Tutorial_FreeGift/Description"); } }
			public static string Title { get { return Get("Tutorial_FreeGift/Title"); } }
		}

		public static class Tutorial_Skeleton
		{
			public static string Description { get { return Get("Tutorial_Skeleton/Description"); } }
			public static string Title { get { return Get("Tutorial_Skeleton/Title"); } }
		}

		public static class Tutorial_Spades
		{
			public static string Description { get { return Get("Tutorial_Spades/Description"); } }
			public static string Title { get { return Get("Tutorial_Spades/Title"); } }
		}

		public static class UI_Currency
		{
			public static string _10__BOOTY { get { return Get("UI_Currency/10% BOOTY"); } }
			public static string Coin { get { return Get("UI_Currency/Coin"); } }
			public static string Coins { get { return Get("UI_Currency/Coins"); } }
			public static string Map { get { return Get("UI_Currency/Map"); } }
			public static string Maps { get { return Get("UI_Currency/Maps"); } }
			public static string Point { get { return Get("UI_Currency/Point"); } }
			public static string Points { get { return Get("UI_Currency/Points"); } }
			public static string Spade { get { return Get("UI_Currency/Spade"); } }
			public static string Spades { get { return Get("UI_Currency/Spades"); } }
		}

		public static class UI_FreeGiftScreen
		{
			public static string AwardDoubled { get { return Get("UI_FreeGiftScreen/AwardDoubled"); } }
			public static string RewardKey { get { return Get("UI_FreeGiftScreen/RewardKey"); } }
			public static string RewardKeys { get { return Get("UI_FreeGiftScreen/RewardKeys"); } }
		}

		public static class UI_XMTS
		{
			public static string RewardText { get { return Get("UI_XMTS/RewardText"); } }
			public static string RewardZombie { get { return Get("UI_XMTS/RewardZombie"); } }
		}
	}
}
