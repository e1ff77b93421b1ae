/*
 * Decides when the lifetime spades popup appears by comparing a saved game count with a tweakable
 * threshold. It registers itself on the master manager at Awake.
 */
using UnityEngine;

public class cLifeTimeSpadesPopupManager : MonoBehaviour
{
  void Awake()
  {
    cMasterManager.GetInstance().m_LifeTimeSpadesManager = this;
  }

  public bool CanShow()
  {
    int iThreshold = cMasterManager.GetInstance().m_TweakablesManager.m_iLifetimeSpadesThreshold;
    int iGameCount = cSaveDataComponent_Player.GetInstance().GetSaveData().GetLifeTimeSpadesGameCount();

    if (iGameCount >= iThreshold)
    {
      return true;
    }

    return false;
  }

  public void Show()
  {
    // The count is reset before the page is shown, so CanShow stays false until the count reaches
    // the threshold again.
    cSaveDataComponent_Player.GetInstance().GetSaveData().ResetLifeTimeSpadesGameCount();

    cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.LIFETIME_SPADES_POPUP_SCREEN);
  }

  public void OnOutOfSpadesPopup()
  {
    int iSpadesThreshold = cMasterManager.GetInstance().m_TweakablesManager.m_iLifetimeSpadesThreshold;
    int iSpadesIAPThreshold = cMasterManager.GetInstance().m_TweakablesManager.m_iLifetimeSpadesIAPThreshold;
    int iGameCount = cSaveDataComponent_Player.GetInstance().GetSaveData().GetLifeTimeSpadesGameCount();

    // Raises the count to the threshold minus the IAP threshold, so the popup comes that many
    // games sooner. With threshold 20 and IAP threshold 5, a count of 3 becomes 15; a higher count
    // is left alone.
    if(iGameCount < (iSpadesThreshold - iSpadesIAPThreshold))
    {
      cSaveDataComponent_Player.GetInstance().GetSaveData().SetLifetimeSpadesGameCount(iSpadesThreshold - iSpadesIAPThreshold);
    }
  }
}
