/*
 * Holds Play Store link formats where {0} takes a package id, and passes a publisher search link
 * onward.
 */
namespace ElneRex
{
	internal static class URLBuilder
	{
		internal const string app_format_android = "market://details?id={0}";
		internal const string app_format_web = "http://play.google.com/store/apps/details?id={0}";

		// display the publisher page
		public static void ShowMoreGames()
		{
			Unity.Lang.Utils.isC4NOP("market://search?q=pub:Example Studio");
		}
	}
}
