using UnityEngine;
using ElneRex;

// after the gift is claimed, we have to get the number of times its claimed in a day
// if the number of time its claimed is equal to the next item in the array, the next gift is in 3 hours
// if the number of time its claimed is smaller than the next item in the array, the next gift is in 1 hours
// 3 1 1 1 1 1 0 0 0 0 0 ....
//
public sealed class cLocalNotificationRules : cLocalNotificationManagerRules
{
  /// <summary>
  /// Gifts needed before each request, read by index; past the end the last entry repeats.
  /// </summary>
  public int[] m_GiftsBetweenRequests;

  const string m_FreeGiftIndexKey = "pref_notif_Index";
  const string m_FreeGiftCounterKey = "pref_free_gift_counter";

  bool m_QueuePopup = false;

  public override void SetupRules()
  {
    // Both keys are seeded together, only when the index key is absent.
    if (!PlayerPrefs.HasKey(m_FreeGiftIndexKey))
    {
      PlayerPrefs.SetInt(m_FreeGiftIndexKey, 0);
      PlayerPrefs.SetInt(m_FreeGiftCounterKey, 0);
    }
  }

  public override bool PassRulesForFirstRequest()
  {
    // Passes once per queued popup, since a true result clears the queue.
    if (cMasterManager.GetInstance().m_SaveDataStats.GetNumberOfCompletedRuns() >= cMasterManager.GetInstance().m_TweakablesManager.m_NumberOfRunsBeforeNotificationRequest && m_QueuePopup)
    {
      m_QueuePopup = false;
      return true;
    }

    return false;
  }

  public override bool PassRulesForReRequest()
  {
    // Re-requests use the same rule as the first request.
    return PassRulesForFirstRequest();
  }

  public void SetFreeGiftGiven()
  {
    int iIndex = PlayerPrefs.GetInt(m_FreeGiftIndexKey, 0);
    int iCounter = PlayerPrefs.GetInt(m_FreeGiftCounterKey, 0);

    ++iCounter;

    if (iIndex >= m_GiftsBetweenRequests.Length)
    {
      iIndex = m_GiftsBetweenRequests.Length - 1;
    }

    int iLimit = m_GiftsBetweenRequests[iIndex];

    // Reaching the limit queues a popup, restarts the count and moves to the next entry; e.g. with
    // 3 then 1, the third gift asks, then every gift.
    if (iCounter >= iLimit)
    {
      m_QueuePopup = true;
      iCounter = 0;
      ++iIndex;
    }
    else if (cUserNotificationManager.GetInstance().GetTimeLastAsked() == 0)
    {
      m_QueuePopup = true;
    }
    else
    {
      m_QueuePopup = false;
    }

    PlayerPrefs.SetInt(m_FreeGiftCounterKey, iCounter);
    PlayerPrefs.SetInt(m_FreeGiftIndexKey, iIndex);

    PlayerPrefs.Save();
  }
}
