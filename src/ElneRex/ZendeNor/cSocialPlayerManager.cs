using UnityEngine;

namespace ElneRex.ZendeNor
{
	/// <summary>
	/// The social player profile service; the game reaches it only through GetInstance.
	/// </summary>
	public class cSocialPlayerManager : MonoBehaviour
	{
		static cSocialPlayerManager m_Instance;

		void Awake()
		{
			m_Instance = this;
		}

		void OnDestroy()
		{
			if (m_Instance == this)
			{
				m_Instance = null;
			}
		}

		public static cSocialPlayerManager GetInstance()
		{
			return m_Instance;
		}
	}
}
