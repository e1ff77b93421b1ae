/*
 * Forwards the player's answer from the rate-me buttons to the cRateMeManager held by
 * cMasterManager, and logs an error instead when that manager is missing.
 */
using UnityEngine;

namespace ElneRex {
public class cRateMeButtonResponder : MonoBehaviour {

	public void DoRateMe() {
        if (cMasterManager.GetInstance().m_RateMeManager != null) {
            // Marks the rating as given, then opens the store link.
            cMasterManager.GetInstance().m_RateMeManager.PlayerResponse_DoRateMe();
        }
        else {
            Debug.LogError("[cRateMeButtonResponder] Trying to access cRateMeManager, but it's null!");
        }
    }

 	public void DontRateMe() {
        if (cMasterManager.GetInstance().m_RateMeManager != null) {
            cMasterManager.GetInstance().m_RateMeManager.PlayerResponse_DontRateMe();
        }
        else {
            Debug.LogError("[cRateMeButtonResponder] Trying to access cRateMeManager, but it's null!");
        }
    }

}

}
