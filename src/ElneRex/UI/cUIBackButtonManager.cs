using UnityEngine;
using System.Collections.Generic;

namespace ElneRex.UI
{
	/// <summary>
	/// Keeps the registered back-button listeners in registration order and hands a hardware back
	/// press to the newest one that handles it.
	/// </summary>
	public class cUIBackButtonManager : MonoBehaviour
	{
		static cUIBackButtonManager ms_Instance;

		private List<IUIBackButtonListener> m_Listeners = new List<IUIBackButtonListener>();

		void Awake()
		{
			ms_Instance = this;
		}

		void OnDestroy()
		{
			if (ms_Instance == this)
			{
				ms_Instance = null;
			}
		}

		public static cUIBackButtonManager GetInstance()
		{
			return ms_Instance;
		}

		public void RegisterBackButton(IUIBackButtonListener listener)
		{
			// Re-registering moves the listener to the top.
			m_Listeners.Remove(listener);
			m_Listeners.Add(listener);
		}

		public void DeRegisterBackButton(IUIBackButtonListener listener)
		{
			m_Listeners.Remove(listener);
		}

		void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				BackButtonPressed();
			}
		}

		/// <summary>
		/// Newest first; stops at the first listener that handles the press.
		/// </summary>
		public bool BackButtonPressed()
		{
			for (int i = m_Listeners.Count - 1; i >= 0; --i)
			{
				if (m_Listeners[i].BackButtonPressed())
				{
					return true;
				}
			}

			return false;
		}
	}
}
