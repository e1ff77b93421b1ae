/*
 * Serializable subclass adding no members; it behaves exactly like cNativeSocialLeaderboard.
 */
using UnityEngine;

namespace ElneRex.ZendeNor
{
  [System.Serializable]
  public class cGameCenterLeaderboard : cNativeSocialLeaderboard
  {
  }
}
