using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

namespace ElneRex.RemoteData
{
	/// <summary>
	/// Reads the remote document, hands each registered component the data when its blob is there, and keeps the
	/// studio message and whether it has been shown.
	/// The remote document, read from m_RemoteDataPath in place of the studio's server:
	/// <remotedata>
	///   <message id="any-id">                           the studio message, shown once per id
	///     <title>...</title> <body>...</body> <url>...</url>    (url may be left out)
	///   </message>
	///   <blob crc="8 hex digits">                       a component's part: crc = Crc32 of the UTF-8 crc name ("tweakables")
	///     <freeGiftInterval_0>600</freeGiftInterval_0>  values, one element per key
	///   </blob>
	/// </remotedata>
	/// </summary>
	public class cRemoteDataManager : MonoBehaviour
	{
		class cRegisteredComponent
		{
			public Action<cRemoteData, string> m_OnProcessed;
			public string m_CRCName;
		}

		const string m_FFMessageShownKey = "FFMessageShownID";

		static cRemoteDataManager m_Instance;
		static List<cRegisteredComponent> m_Components = new List<cRegisteredComponent>();

		[Tooltip("The remote document; empty = remotedata.xml in the persistent data folder")]
		public string m_RemoteDataPath = string.Empty;

		cRemoteData m_RemoteData;

		string m_FFMessageID = string.Empty;
		string m_FFMessageTitle = string.Empty;
		string m_FFMessageBody = string.Empty;
		string m_FFMessageURL = string.Empty;
		bool m_bFFMessageShown = true;

		void Awake()
		{
			m_Instance = this;

			if (string.IsNullOrEmpty(m_RemoteDataPath))
			{
				m_RemoteDataPath = Path.Combine(Application.persistentDataPath, "remotedata.xml");
			}
		}

		void Start()
		{
			LoadRemoteData();
		}

		void OnDestroy()
		{
			if (m_Instance == this)
			{
				m_Instance = null;
			}
		}

		void Update()
		{
			if (!m_bFFMessageShown)
			{
				FFMessageManager.GetInstance().TryShowMessage();
			}
		}

		public static cRemoteDataManager GetInstance()
		{
			return m_Instance;
		}

		/// <summary>
		/// onProcessed is called with the data and crcName whenever the document has that name's blob, at once if
		/// it is already read.
		/// </summary>
		public static void RegisterComponent(Action<cRemoteData, string> onProcessed, string crcName)
		{
			cRegisteredComponent component = new cRegisteredComponent();
			component.m_OnProcessed = onProcessed;
			component.m_CRCName = crcName;
			m_Components.Add(component);

			if (m_Instance != null && m_Instance.m_RemoteData != null)
			{
				m_Instance.ProcessComponent(component);
			}
		}

		public static void UnregisterComponent(Action<cRemoteData, string> onProcessed)
		{
			m_Components.RemoveAll(component => component.m_OnProcessed.Equals(onProcessed));
		}

		public void GetFFMessageContents(out string title, out string body, out string url)
		{
			title = m_FFMessageTitle;
			body = m_FFMessageBody;
			url = m_FFMessageURL;
		}

		public void SetFFMessageShown()
		{
			m_bFFMessageShown = true;
			PlayerPrefs.SetString(m_FFMessageShownKey, m_FFMessageID);
			PlayerPrefs.Save();
		}

		void LoadRemoteData()
		{
			if (!File.Exists(m_RemoteDataPath))
			{
				Debug.Log("[cRemoteDataManager] No remote data at " + m_RemoteDataPath);
				return;
			}

			XmlDocument document = new XmlDocument();
			try
			{
				document.Load(m_RemoteDataPath);
			}
			catch (XmlException e)
			{
				Debug.LogWarning("[cRemoteDataManager] Remote data unreadable: " + e.Message);
				return;
			}

			XmlNode message = document.DocumentElement["message"];
			if (message != null && message.Attributes["id"] != null)
			{
				m_FFMessageID = message.Attributes["id"].Value;
				m_FFMessageTitle = GetText(message, "title");
				m_FFMessageBody = GetText(message, "body");
				m_FFMessageURL = GetText(message, "url");
				m_bFFMessageShown = PlayerPrefs.GetString(m_FFMessageShownKey, string.Empty) == m_FFMessageID;
			}

			m_RemoteData = new cRemoteData(document);

			// A copy, as a component may register or unregister from its callback.
			foreach (cRegisteredComponent component in m_Components.ToArray())
			{
				ProcessComponent(component);
			}
		}

		void ProcessComponent(cRegisteredComponent component)
		{
			if (m_RemoteData.GetNodeFromXML(component.m_CRCName, null) != null)
			{
				component.m_OnProcessed(m_RemoteData, component.m_CRCName);
			}
		}

		static string GetText(XmlNode parent, string name)
		{
			XmlNode node = parent[name];
			return node != null ? node.InnerText.Trim() : string.Empty;
		}
	}
}
