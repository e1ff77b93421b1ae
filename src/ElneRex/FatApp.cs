using System;
using UnityEngine;

namespace ElneRex
{
	/// <summary>
	/// The studio's platform wrapper, on a GameObject named "FatApp" (the name the native side sends messages to):
	/// app identity and store links, network status, screenshots and the share sheet, native alerts, ReplayKit.
	/// On Android it goes through FatApp_AndroidJava.
	/// </summary>
	public class FatApp : MonoBehaviour
	{
		public enum eOnlineStatus
		{
			ONLINE_STATUS_NONE,
			ONLINE_STATUS_WIFI,
			ONLINE_STATUS_3G
		}

		const string m_RateURLFormat_iOS = "itms-apps://itunes.apple.com/app/id{0}?action=write-review";
		const string m_ShareURLFormat_iOS = "https://itunes.apple.com/app/id{0}";

		static FatApp m_Instance;

		public string m_GameName = string.Empty;
		[Tooltip("Build number (changelist) of this version of the app")]
		public int m_P4Version = 0;
		public string m_AndroidPackageName = string.Empty;
		public string m_iOSAppID = string.Empty;

		Action<int> m_NativeAlertCallback;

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

		public static FatApp GetInstance()
		{
			return m_Instance;
		}

		/// <summary>
		/// Store page for rating; empty when this platform's app id is not set.
		/// </summary>
		public string RATE_APP_URL
		{
			get { return IsIOS() ? FormatURL(m_RateURLFormat_iOS, m_iOSAppID) : FormatURL(URLBuilder.app_format_android, m_AndroidPackageName); }
		}

		/// <summary>
		/// Web store page added to shares; empty when this platform's app id is not set.
		/// </summary>
		public string SHARE_APP_URL
		{
			get { return IsIOS() ? FormatURL(m_ShareURLFormat_iOS, m_iOSAppID) : FormatURL(URLBuilder.app_format_web, m_AndroidPackageName); }
		}

		public int GetP4Version()
		{
			return m_P4Version;
		}

		public eOnlineStatus GetOnlineStatus()
		{
			switch (Application.internetReachability)
			{
				case NetworkReachability.ReachableViaLocalAreaNetwork:
					return eOnlineStatus.ONLINE_STATUS_WIFI;
				case NetworkReachability.ReachableViaCarrierDataNetwork:
					return eOnlineStatus.ONLINE_STATUS_3G;
			}
			return eOnlineStatus.ONLINE_STATUS_NONE;
		}

		//REPLAYKIT (iOS only)
		public bool IsReplayKitAvailable()
		{
#if UNITY_IOS
			return UnityEngine.Apple.ReplayKit.ReplayKit.APIAvailable;
#else
			return false;
#endif
		}

		public bool IsReplayKitRecording()
		{
#if UNITY_IOS
			return UnityEngine.Apple.ReplayKit.ReplayKit.isRecording;
#else
			return false;
#endif
		}

		/// <summary>
		/// Starts recording the screen (with the microphone off); true when recording started.
		/// </summary>
		public bool ReplayKitStartRecording()
		{
#if UNITY_IOS
			return UnityEngine.Apple.ReplayKit.ReplayKit.StartRecording(false, false);
#else
			return false;
#endif
		}

		public void ReplayKitStopRecording()
		{
#if UNITY_IOS
			UnityEngine.Apple.ReplayKit.ReplayKit.StopRecording();
#endif
		}

		//SHARING
		/// <summary>
		/// Grabs the frame just rendered (call from OnPostRender).
		/// </summary>
		public Texture2D TakeScreenshot()
		{
			Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			texture.Apply();
			return texture;
		}

		public void ShowShareSheet(string text, string subject, Texture2D image, string url)
		{
			byte[] png = image != null ? image.EncodeToPNG() : null;
			if (Application.platform == RuntimePlatform.Android)
			{
				FatApp_AndroidJava.ShowShareSheet(text, subject, png, string.IsNullOrEmpty(url) ? null : url);
			}
			else
			{
				Debug.Log("[FatApp] share sheet (no native share here): " + text + " | " + subject + " | " + url);
			}
		}

		//NATIVE ALERTS
		/// <summary>
		/// Shows a native alert; onClosed gets the index of the button pressed (0 = cancelButton, 1 = otherButton).
		/// </summary>
		public void ShowNativeAlert(string title, string message, string cancelButton, string otherButton, Action<int> onClosed)
		{
			m_NativeAlertCallback = onClosed;
			if (Application.platform == RuntimePlatform.Android)
			{
				FatApp_AndroidJava.ShowNativeAlert(title, message, cancelButton, otherButton);
			}
			else
			{
				// No native alert here: answered as the cancel button.
				Debug.Log("[FatApp] native alert (no native alert here): " + title + " | " + message);
				onNativeAlertCallback("0");
			}
		}

		// Sent by the native side (FatApp_AndroidJava) with the button code.
		void onNativeAlertCallback(string code)
		{
			Action<int> callback = m_NativeAlertCallback;
			m_NativeAlertCallback = null;
			if (callback != null)
			{
				callback(int.Parse(code));
			}
		}

		bool IsIOS()
		{
			return Application.platform == RuntimePlatform.IPhonePlayer;
		}

		static string FormatURL(string format, string appID)
		{
			return string.IsNullOrEmpty(appID) ? string.Empty : string.Format(format, appID);
		}
	}
}
