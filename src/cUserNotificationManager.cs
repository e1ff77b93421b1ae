using System;
using UnityEngine;
using ElneRex;

/// <summary>
/// Local notifications: asks the player for permission under the rules component on the same GameObject,
/// remembers the answer and when it was asked (PlayerPrefs), and schedules through LocalNotificationAgent.
/// </summary>
public class cUserNotificationManager : MonoBehaviour
{
	enum eNotificationStatus
	{
		NOT_ASKED = -1,
		ALLOWED,
		DENIED
	}

	const string m_NotificationStatusKey = "NotificationStatus";
	const string m_NotificationLastAskedKey = "NotificationLastAsked";

	static cUserNotificationManager m_Instance;

	cLocalNotificationManagerRules m_Rules;
	eNotificationStatus m_Status = eNotificationStatus.NOT_ASKED;
	int m_LastAsked = 0;
	bool m_bHasScheduled = false;

	void Awake()
	{
		m_Instance = this;

		m_Rules = GetComponent<cLocalNotificationManagerRules>();
		m_Rules.SetupRules();

		m_Status = (eNotificationStatus)PlayerPrefs.GetInt(m_NotificationStatusKey, (int)eNotificationStatus.NOT_ASKED);
		m_LastAsked = PlayerPrefs.GetInt(m_NotificationLastAskedKey, 0);
	}

	void Start()
	{
		// Reminders left from the last session are no longer due.
		CancelScheduledNotifications();
	}

	void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	void OnApplicationPause(bool paused)
	{
		// The player is back: the reminders scheduled on pause are dropped, and scheduled again on the next pause.
		if (!paused && m_bHasScheduled)
		{
			CancelScheduledNotifications();
		}
	}

	public static cUserNotificationManager GetInstance()
	{
		return m_Instance;
	}

	public cLocalNotificationManagerRules GetLocalNotificationRules()
	{
		return m_Rules;
	}

	public bool CanScheduleNotifications()
	{
		return m_Status == eNotificationStatus.ALLOWED;
	}

	public int GetTimeLastAsked()
	{
		return m_LastAsked;
	}

	/// <summary>
	/// Shows the permission popup when the rules pass for a first request, or for a re-request after "later".
	/// </summary>
	public bool TryShowNotificationRequest()
	{
		bool bPassed = false;
		if (m_Status == eNotificationStatus.NOT_ASKED)
		{
			bPassed = m_Rules.PassRulesForFirstRequest();
		}
		else if (m_Status == eNotificationStatus.DENIED)
		{
			bPassed = m_Rules.PassRulesForReRequest();
		}

		if (bPassed)
		{
			cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.ALLOW_NOTIFICATIONS_SCREEN);
		}
		return bPassed;
	}

	public void PlayerResponse_AllowNotifications()
	{
		UpdateStatus(eNotificationStatus.ALLOWED);
	}

	public void PlayerResponse_DenyNotifications()
	{
		UpdateStatus(eNotificationStatus.DENIED);
	}

	public string GetTranslatedMessage(string key)
	{
		return I2.Loc.ScriptLocalization.Get(key);
	}

	/// <summary>
	/// Schedules a notification secondsFromNow; bPlaySound gives it the default sound.
	/// </summary>
	public void ScheduleNotification(string title, string body, int secondsFromNow, bool bPlaySound)
	{
		LocalNotification notification = new LocalNotification();
		notification.alertAction = title;
		notification.alertBody = body;
		notification.fireDate = DateTime.Now.AddSeconds(secondsFromNow);
		notification.soundName = bPlaySound ? "default" : null;

		LocalNotificationAgent.Schedule(notification);
		m_bHasScheduled = true;
	}

	void CancelScheduledNotifications()
	{
		// Nothing is ever scheduled without the player's permission.
		if (CanScheduleNotifications())
		{
			LocalNotificationAgent.CancelAll();
		}
		m_bHasScheduled = false;
	}

	void UpdateStatus(eNotificationStatus status)
	{
		m_Status = status;
		m_LastAsked = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;

		PlayerPrefs.SetInt(m_NotificationStatusKey, (int)m_Status);
		PlayerPrefs.SetInt(m_NotificationLastAskedKey, m_LastAsked);
		PlayerPrefs.Save();
	}
}
