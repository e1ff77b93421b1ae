using UnityEngine;

using I2.Loc.SimpleJSON;


namespace I2.Loc
{
	/// <summary>
	/// Has no members besides Start; removing it from the scene leaves culture switching off.
	/// </summary>
	public class AutoChangeCultureInfo : MonoBehaviour
	{
		/// <summary>
		/// On Start it will automatically exec LocalizationManager.EnableChangingCultureInfo(true).
		/// </summary>
		public void Start()
		{
			LocalizationManager.EnableChangingCultureInfo(true);
		}
	}
}
