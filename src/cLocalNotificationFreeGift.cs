/*
 * When the app pauses, schedules up to two free-gift reminders, each with a randomly chosen
 * message option. The first is sent only while the gift is not yet ready and fires when it becomes
 * ready. The second fires m_SecondRequestTime seconds after that point, or after now if the gift
 * is already ready.
 */
using UnityEngine;
using ElneRex;

using I2.Loc;

public class cLocalNotificationFreeGift : MonoBehaviour
{
  public string[] m_NotificationOptions;

  public int m_SecondRequestTime = 10800; // 3 hours

  void OnApplicationPause(bool paused)
  {
    if (paused && cUserNotificationManager.GetInstance() != null && cMasterManager.GetInstance() && cMasterManager.GetInstance().m_FreeGiftManager)
    {
      bool bIsFreeGiftReady = cMasterManager.GetInstance().m_FreeGiftManager.IsFreeGiftReady();

      if (cUserNotificationManager.GetInstance().CanScheduleNotifications() && m_NotificationOptions.Length > 0)
      {
        int iSecondsTillNextFreeGift = cMasterManager.GetInstance().m_FreeGiftManager.GetTimeTillNextFreeGift(true);

        if (bIsFreeGiftReady)
        {
          iSecondsTillNextFreeGift = 0;
        }

        // A wait under 30 seconds becomes 180 seconds; a wait of zero is kept.
        if (iSecondsTillNextFreeGift < 30 && iSecondsTillNextFreeGift > 0)
        {
          iSecondsTillNextFreeGift = 180;
        }

        int iNotificationOption = -1;

        // When the gift is ready, no first reminder is sent and iNotificationOption stays -1, so
        // the second pick is unrestricted.
        if(!bIsFreeGiftReady && iSecondsTillNextFreeGift != 0)
        {
          iNotificationOption = UnityEngine.Random.Range(0, m_NotificationOptions.Length);

          string translatedMessage = cUserNotificationManager.GetInstance().GetTranslatedMessage(m_NotificationOptions[iNotificationOption]);

          string message = ScriptLocalization.Notification.FreeGift;

          cUserNotificationManager.GetInstance().ScheduleNotification(message, translatedMessage, iSecondsTillNextFreeGift, true);
        }

        // A 600-second wait plus the default 10800 gives 11400 seconds for the second reminder.
        iSecondsTillNextFreeGift += m_SecondRequestTime;

        if (cUserNotificationManager.GetInstance().CanScheduleNotifications())
        {
          int iNotificationOption2 = UnityEngine.Random.Range(0, m_NotificationOptions.Length);

          // Bumping by one and wrapping to 0 keeps the two messages different whenever there are
          // at least two options. With only one option, both reminders use index 0.
          if (iNotificationOption2 == iNotificationOption)
          {
            ++iNotificationOption2;
          }

          if(iNotificationOption2 >= m_NotificationOptions.Length)
          {
            iNotificationOption2 = 0;
          }

          string message = ScriptLocalization.Notification.FreeGift;
          string translatedMessage = cUserNotificationManager.GetInstance().GetTranslatedMessage(m_NotificationOptions[iNotificationOption2]);

          cUserNotificationManager.GetInstance().ScheduleNotification(message, translatedMessage, iSecondsTillNextFreeGift, true);
        }
      }
    }
  }
}
