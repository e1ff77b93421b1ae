// Stand-in for the Unity.Lang.Utils build-variant helper: the plain build (not the C4 variant); URLs go to Application.OpenURL.
namespace Unity.Lang
{
	public static class Utils
	{
		/// <summary>
		/// True only in the C4 build variant (no adverts, no remove-ads button); this is the plain build.
		/// </summary>
		public static bool isC4Mod()
		{
			return false;
		}

		public static void OpenURL(string url)
		{
			UnityEngine.Application.OpenURL(url);
		}

		/// <summary>
		/// Opens a store URL; in the plain build it is opened as any URL.
		/// </summary>
		public static void isC4NOP(string url)
		{
			UnityEngine.Application.OpenURL(url);
		}
	}
}
