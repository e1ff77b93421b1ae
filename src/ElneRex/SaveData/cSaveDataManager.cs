using UnityEngine;

namespace ElneRex.SaveData
{
	/// <summary>
	/// Owns every cSaveDataComponent in the scene: loads each from its file when it wakes and
	/// writes them all on SaveGame and when the app is paused. A component's file is named by its
	/// save key, or by its type name when the key is empty.
	/// </summary>
	public class cSaveDataManager : MonoBehaviour
	{
		static cSaveDataManager ms_Instance;

		private cSaveDataComponent[] m_Components;

		/// <summary>
		/// Also answers before this manager's Awake, so components waking first see it.
		/// </summary>
		public static cSaveDataManager GetInstance()
		{
			if (ms_Instance == null)
			{
				ms_Instance = FindObjectOfType<cSaveDataManager>();
			}
			return ms_Instance;
		}

		void Awake()
		{
			ms_Instance = this;
			DontDestroyOnLoad(gameObject);

			// Loaded in Awake so every Start already reads saved values.
			m_Components = FindObjectsOfType<cSaveDataComponent>();
			for (int i = 0; i < m_Components.Length; ++i)
			{
				m_Components[i].LoadFile(GetFileName(m_Components[i]));
			}
		}

		void OnDestroy()
		{
			if (ms_Instance == this)
			{
				ms_Instance = null;
			}
		}

		void OnApplicationPause(bool bPaused)
		{
			if (bPaused)
			{
				SaveGame();
			}
		}

		public void SaveGame()
		{
			for (int i = 0; i < m_Components.Length; ++i)
			{
				if (m_Components[i] != null)
				{
					m_Components[i].SaveFile(GetFileName(m_Components[i]));
				}
			}
		}

		public static string GetFileName(cSaveDataComponent component)
		{
			return string.IsNullOrEmpty(component.SaveKey) ? component.GetType().Name : component.SaveKey;
		}
	}
}
