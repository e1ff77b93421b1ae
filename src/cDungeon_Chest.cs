using UnityEngine;
using TMPro;

/// <summary>
/// The treasure chest at the end of a dungeon: opens when the run completes and shows what it gave.
/// </summary>
public class cDungeon_Chest : MonoBehaviour
{
	public GameObject m_CoinsReward;
	public GameObject m_ScoreReward;
	public GameObject m_MapFragmentsReward;
	public TextMeshPro m_AmountText;

	private Animator m_Animator;

	void Awake()
	{
		m_Animator = GetComponentInChildren<Animator>();
	}

	/// <summary>
	/// Each use of the set starts with the chest shut and nothing on show.
	/// </summary>
	void OnEnable()
	{
		ShowReward(null);
	}

	public void Open(eDungeonReward reward, int amount)
	{
		m_Animator.SetTrigger("Open");

		switch (reward)
		{
			case eDungeonReward.COINS: ShowReward(m_CoinsReward); break;
			case eDungeonReward.SCORE: ShowReward(m_ScoreReward); break;
			case eDungeonReward.MAP_FRAGMENTS: ShowReward(m_MapFragmentsReward); break;
		}

		m_AmountText.gameObject.SetActive(true);
		m_AmountText.SetText("{0}", amount);

		cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.CHEST_OPEN);
	}

	private void ShowReward(GameObject reward)
	{
		GameObject[] rewards = { m_CoinsReward, m_ScoreReward, m_MapFragmentsReward };
		for (int i = 0; i < rewards.Length; i++)
		{
			rewards[i].SetActive(rewards[i] == reward);
		}

		if (reward == null)
		{
			m_AmountText.gameObject.SetActive(false);
		}
	}
}
