using UnityEngine;

namespace ElneRex
{

  // /////////////////////////////////////////////
  /// <summary>
  /// This class renresents the set of rules we need to pass in order to request a notification
  /// </summary>

  // /////////////////////////////////////////////
  public abstract class cLocalNotificationManagerRules : MonoBehaviour
  {
    /// <summary>
    /// SetupRules prepares state; the two Pass methods say whether a notification request may be
    /// made now.
    /// </summary>
    public abstract void SetupRules();
    public abstract bool PassRulesForFirstRequest();
    public abstract bool PassRulesForReRequest();
  }
}
