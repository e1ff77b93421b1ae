/*
 * Registers with the game manager on Awake so that manager can show or hide the linked button
 * object.
 */
using UnityEngine;

public class cSpadeStoreButton : MonoBehaviour
{
  public GameObject m_CoinButton;

  void Awake()
  {
    cMasterManager.GetInstance().m_GameManager.RegisterSpadeButton(this);
  }

  public void ShowButton()
  {
    m_CoinButton.SetActive(true);
  }

  public void HideButton()
  {
    m_CoinButton.SetActive(false);
  }
}
