/*
 * Registers with the game manager on Awake so that manager can show or hide the linked coin button
 * object.
 */
using UnityEngine;

public class cCoinStoreButton : MonoBehaviour
{
  public GameObject m_CoinButton;

  void Awake()
  {
    cMasterManager.GetInstance().m_GameManager.RegisterCoinButton(this);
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
