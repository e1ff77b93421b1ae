/*
 * Shows the saved high score in a child TextMeshPro, refreshed each time the object is enabled.
 */
using UnityEngine;
using TMPro;

public class cHighScoreIndicator : MonoBehaviour
{
  TextMeshPro m_HighScore;

	void Awake ()
  {
    m_HighScore = GetComponentInChildren<TextMeshPro>();	
	}

  void OnEnable()
  {
    int highScore = cSaveDataComponent_Player.GetInstance().GetSaveData().GetHighScore();
    m_HighScore.SetText("{0}", highScore);
  }
}
