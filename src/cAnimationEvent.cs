using UnityEngine;


/// <summary>
/// Forwards animation events to the nearest cAnimationEventCallback on this object or a parent.
/// </summary>
public class cAnimationEvent : MonoBehaviour
{
	private cAnimationEventCallback m_Callback;

	void Awake()
	{
		// We store a ref to parent as there could be two gameobjects with this script, and both could recieve the OnEvent.
		m_Callback = GetComponentInParent<cAnimationEventCallback>();
	}

	/// <summary>
	/// Called by an animation event. data is passed on unchanged.
	/// </summary>
	public void OnEvent(string data)
	{
		// We need to check here to avoid calling this when this object is not another parent as well.
		if (m_Callback != null)
		{
			m_Callback.OnEvent(data);
		}
	}
}
