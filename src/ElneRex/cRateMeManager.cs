/*
 * Decides when to ask the player for an app rating, keeping the status, the last-asked time and
 * the version asked on in PlayerPrefs. InitialiseOnStart must run first. It creates the
 * cRateMeRules object, loads or seeds the stored values, resets them on a version change, and then
 * sets up the rules. CheckRules picks a rule set based on the status, and
 * TryShowRateMePopupAndClearConditions stamps the time and version when the rules pass. The
 * player's answer then fixes the status.
 */
using UnityEngine;
using Unity.Lang; 

namespace ElneRex {
[System.Serializable]
public class cRateMeManager {
    //Currently, we ask Ratings from the Player
    //if he is new to the current version of the App
    //or if the player had denied Ratings and the passed the condtion (for every 2 weeks)
    public enum eRateMeStatus {
        /// <summary>
        /// Each value is stored as its int, so NOT_ASKED is -1, RATED 0 and DENIED 1; reordering
        /// these would change how saved values are read back.
        /// </summary>
        NOT_ASKED = -1,
        RATED,
        DENIED
    };

    //the rules manager that tells us if we have passed the conditions for asking stats
    private cRateMeRules m_RateMeRules = null;

    //Known player data
    eRateMeStatus m_Status = eRateMeStatus.NOT_ASKED;

    //the version of the app that the player was asked the rating
    const string m_RateMeVersionKey = "RateMeP4Version";
    int m_RateMeVersion;

    //the status of the ratings the player has given
    const string m_RateMeStatusKey = "RateMeStatus";

    //the last time the player was asked about rating
    const string m_RateMeLastAskedKey = "RateMeLastAsked";
    int m_RateMeLastAsked;

    //is the app on this device an update
    bool m_IsAppUpdate = false;


    ///Functions
    public void InitialiseOnStart() {
        //Setup RateMeRules       
        m_RateMeRules = new cRateMeRules();
        // This runs after the rules object exists, because a version change calls
        // OnVersionUpgraded on it. It also runs before SetupRules, so OnVersionUpgraded comes
        // first.
        SetupRateMeManager();

        m_RateMeRules.SetupRules();     
    }

    //Player Data
    public cRateMeRules GetRateMeRules() {
        if(m_RateMeRules != null)
            return m_RateMeRules;
 
        return null;
    }

    //Player Data
    public bool HasRatingBeenGiven() {
        return m_Status == eRateMeStatus.RATED;
    }

    public bool HasRatingBeenDenied() {
        return m_Status == eRateMeStatus.DENIED;
    }

    public bool IsWaitingToBeAsked() {
        return m_Status == eRateMeStatus.NOT_ASKED;
    }

    public int GetTimeLastAsked() {
        return m_RateMeLastAsked;
    }

    public int GetTimeSinceLastAsked() {
        System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // Counts seconds since the Unix epoch. While m_RateMeLastAsked is 0, the result is the
        // whole current timestamp.
        int timestampUtc = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;

        return timestampUtc - m_RateMeLastAsked;
    }

    void UpdateTimeAsked() {
        System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        m_RateMeLastAsked = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;

        PlayerPrefs.SetInt(m_RateMeLastAskedKey, m_RateMeLastAsked);
    }

    void UpdateVersionAsked() {
        m_RateMeVersion = FatApp.GetInstance().GetP4Version();

        PlayerPrefs.SetInt(m_RateMeVersionKey, m_RateMeVersion);
    }

    void UpdateStatus(eRateMeStatus status) {
        m_Status = status;

        PlayerPrefs.SetInt(m_RateMeStatusKey, (int)m_Status);
    }


    void SetupRateMeManager() {
        int currentVersion = FatApp.GetInstance().GetP4Version();

        // load last ask date
        if (PlayerPrefs.HasKey(m_RateMeLastAskedKey) == true)
            m_RateMeLastAsked = PlayerPrefs.GetInt(m_RateMeLastAskedKey);
        else {
            // 0 means never asked. It is written straight away so the key exists on later
            // launches.
            m_RateMeLastAsked = 0;
            PlayerPrefs.SetInt(m_RateMeLastAskedKey, m_RateMeLastAsked);
        }

        // load app version asked on
        if (PlayerPrefs.HasKey(m_RateMeVersionKey) == true) {
            m_RateMeVersion = PlayerPrefs.GetInt(m_RateMeVersionKey);
        }
        else {
            // A first launch records the current version, so that launch is not treated as an
            // update.
            m_RateMeVersion = currentVersion;
            PlayerPrefs.SetInt(m_RateMeVersionKey, m_RateMeVersion);
        }

        // load rate me status
        if (PlayerPrefs.HasKey(m_RateMeStatusKey) == true) {
            m_Status = (eRateMeStatus)PlayerPrefs.GetInt(m_RateMeStatusKey);
        }
        else {
            m_Status = eRateMeStatus.NOT_ASKED;
            PlayerPrefs.SetInt(m_RateMeStatusKey, (int)m_Status);
        }

        ///check if the app is newer than the ratemeversion
        if (currentVersion != m_RateMeVersion) {
            //reset Ratings
            m_IsAppUpdate = true;
            
            //if the Rating has been denied or not asked, reset them so we can ask again
            m_Status = eRateMeStatus.NOT_ASKED;
            // The stored version is not moved here; only UpdateVersionAsked does that. Until a
            // prompt is shown on the new version, every launch counts as an update and resets the
            // status, even for a player who had already RATED.
            m_RateMeLastAsked = 0;
            PlayerPrefs.SetInt(m_RateMeLastAskedKey, m_RateMeLastAsked);
            PlayerPrefs.SetInt(m_RateMeStatusKey, (int)m_Status);
            
            ///send the veriosn upgrade rate me rules
            m_RateMeRules.OnVersionUpgraded();
        }
    }

    bool IsAppUpdate() {
        return m_IsAppUpdate;
    }
    
    ///RATEMERULES MANAGEMENT
    bool CheckRules() {
        switch (m_Status) {
            case eRateMeStatus.NOT_ASKED: {
                    //check if the user has previously been asked Ratings on a previous app version 
                    if (IsAppUpdate() == true)
                        return m_RateMeRules.PassRulesForNewVersionRequest();
                    else
                        return m_RateMeRules.PassRulesForFirstRequest();
                }

            case eRateMeStatus.DENIED: {
                    return m_RateMeRules.PassRulesForReRequest();
                }
        }

        // RATED matches neither case, so a player who has rated is not asked again until the app
        // version changes.
        return false;
    }

    //SHOWING RATING
    public bool TryShowRateMePopupAndClearConditions() {
        if (m_RateMeRules != null) {
            if (CheckRules()) {
                // The status is left unchanged here. It only changes when the player answers
                // through PlayerResponse_DoRateMe or PlayerResponse_DontRateMe.
                UpdateTimeAsked();
                UpdateVersionAsked();
                return true;
            }
        }
        return false;
    }

    public bool CheckRateMeRules() {
        if (m_RateMeRules != null) {
            // CheckRules may change this flag while it evaluates. Saving and restoring the flag
            // keeps this check from consuming the additional conditions.
            bool tmp_AddCondition = m_RateMeRules.GetHasPassedAdditionalConditions();

            //Check (and reset) as we might not show the popup yet
            bool tmp_Return = CheckRules();
            m_RateMeRules.SetHasPassedAdditionalConditions(tmp_AddCondition);

            return tmp_Return;
        }
        return false;
    }


    //PLAYER RESPONSE
    public void PlayerResponse_DontRateMe() {
        UpdateStatus(eRateMeStatus.DENIED);
    }

    public void PlayerResponse_DoRateMe() {
        UpdateStatus(eRateMeStatus.RATED);

        //Send to app store!        
        OpenRateMeViaURL();
    }

    //PLATFORM SPECIFIC

    void OpenRateMeViaURL() {
        string url = FatApp.GetInstance().RATE_APP_URL;

        // An empty URL opens nothing, although the status has already been set to RATED.
        if (url.Length != 0) {
            Utils.isC4NOP(url);
        }
    }

    void OpenRateMeViaGameCenter() {
    }

    ///GET
    public bool CanShowRateMePopup() {
        // Unlike CheckRules, this reads results already held by the rules object and does not
        // null-check it, so InitialiseOnStart must have run first.
        switch (m_Status) {
            case eRateMeStatus.NOT_ASKED: {
                    //check if the user has previously been asked Ratings on a previous app version 
                    if (IsAppUpdate() == true)
                        return m_RateMeRules.HasPassedRulesForNewVersionRequest();
                    else
                        return m_RateMeRules.HasPassedRulesForFirstRequest();
                }

            case eRateMeStatus.DENIED: {
                    return m_RateMeRules.HasPassedRulesForReRequest();
                }
        }

        return false;
    }
 }

}
