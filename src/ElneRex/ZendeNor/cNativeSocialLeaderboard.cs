/*
 * Rate-limits refreshes of one leaderboard: LeaderboardHasRefreshed stamps the UTC time and counts
 * the refresh, and CanLeaderboardBeRefreshed allows the first refresh, then later ones only after
 * m_TimeBetweenRefreshes seconds.
 */
using System;
using UnityEngine;

namespace ElneRex.ZendeNor
{
  [System.Serializable]
  public class cNativeSocialLeaderboard
  {
    [Tooltip("This should be the leaderboard name as written in iTunes Connect or equivalent")]
    public string m_Name = string.Empty;
    
    [Tooltip("This should match a social learderboard name")]
    public string m_LinkToLeaderboardName = string.Empty;

    public cNativeSocialManager.eLeaderboardPlayerScope m_PlayerScope;
    
    [Tooltip("Note that for day and week settings, we do not have any control over the reset times etc")]
    public cNativeSocialManager.eLeaderboardTimeScope m_TimeScope;

    [Tooltip("How long between refreshes of the leaderboards")]
    public int m_TimeBetweenRefreshes = 120;

    private int m_TimesRefreshed = 0;
    private DateTime m_LastRefreshedTimestamp;
    
    public void LeaderboardHasRefreshed()
    {
      m_LastRefreshedTimestamp = DateTime.UtcNow;
      m_TimesRefreshed++;
    }

    public bool CanLeaderboardBeRefreshed()
    {
      // Zero refreshes means the unset timestamp is never read.
      if(m_TimesRefreshed == 0)
      {
        return true;
      }
      else
      {
        var timeSince = DateTime.UtcNow - m_LastRefreshedTimestamp;
        // Strictly greater: with the default 120, exactly 120 seconds elapsed still returns false.
        if(timeSince.TotalSeconds > m_TimeBetweenRefreshes)
        {
          return true;
        }
      }
      return false;
    }

    public void ForceAllowRefresh()
    {
      // Backdates the stamp one full interval, so the next check passes once any further time
      // elapses.
      m_LastRefreshedTimestamp = DateTime.UtcNow.AddSeconds(-1 * m_TimeBetweenRefreshes);
    }
  }
}
