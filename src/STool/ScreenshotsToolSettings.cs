/*
 * Asset holding screenshot settings: target resolutions, a key combination and a save path.
 */
using UnityEngine;

namespace STool
{
	[CreateAssetMenu(menuName = "STools/ScreenshotsToolSettings", fileName = "ScreenshotsToolSettings", order = 1)]
	public class ScreenshotsToolSettings : ScriptableObject {
		public Resolution[] Resolutions;
		public KeyCode[] KeysCombination;
		public string Path;
	}
}
