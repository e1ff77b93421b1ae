// Stand-in for the iOS haptic feedback plugin (iOSHapticFeedback): there is no Taptic engine off iOS, so triggers do nothing.
/// <summary>
/// Singleton reached through Instance; Trigger asks for one haptic pulse.
/// </summary>
public class iOSHapticFeedback
{
	public enum iOSFeedbackType
	{
		SelectionChange,
		ImpactLight,
		ImpactMedium,
		ImpactHeavy,
		Success,
		Warning,
		Failure,
		None
	}

	static iOSHapticFeedback s_Instance;

	public static iOSHapticFeedback Instance
	{
		get
		{
			if (s_Instance == null)
				s_Instance = new iOSHapticFeedback();
			return s_Instance;
		}
	}

	/// <summary>
	/// The game runs as the Android platform, where the plugin has no haptics.
	/// </summary>
	public void Trigger(iOSFeedbackType feedbackType)
	{
	}
}
