using System.Collections.Generic;

namespace Host
{
	// Placeholder until the UI pages are written (delete this file when ScenesPages.cs defines these).
	public static partial class Scenes
	{
		internal static void RegisterPages() { }
		internal static List<cUIManager.sPageResource> PageDrawOrder() { return new List<cUIManager.sPageResource>(); }
	}
}
