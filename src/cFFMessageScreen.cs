/*
 * Fills a message panel from remote data each time it is enabled, and tells the remote data
 * manager that the message has been shown. The title, body and link come from that manager. With
 * no link it shows the one-button layout, otherwise the two-button layout.
 */
using System.Security.Cryptography;
using UnityEngine;
using TMPro;
using ElneRex;
using ElneRex.RemoteData;

public class cFFMessageScreen : MonoBehaviour
{
    public TextMeshProUGUI m_Title;
    public TextMeshProUGUI m_Body;
    public GameObject m_OneButtonLayout;
    public GameObject m_TwoButtonLayout;

    private void OnEnable()
    {
        string sTitle, sMessage, sURL;
        cRemoteDataManager.GetInstance().GetFFMessageContents(out sTitle, out sMessage, out sURL);
        cRemoteDataManager.GetInstance().SetFFMessageShown();

        if (m_Title != null)
        {
            m_Title.text = sTitle;
        }

        if (m_Body != null)
        {
            m_Body.text = sMessage;
        }

        if (string.IsNullOrEmpty(sURL) && m_OneButtonLayout != null && m_TwoButtonLayout != null)
        {
            m_OneButtonLayout.SetActive(true);
            m_TwoButtonLayout.SetActive(false);
        }
        else
        {
            m_OneButtonLayout.SetActive(false);
            m_TwoButtonLayout.SetActive(true);
        }
    }
}
