/*
 * Reward screen driven by a timed three-state machine. Enabling the screen registers it with the
 * manager and enters INTRO, which hides the button, shows a placeholder and has the manager
 * calculate a reward. After one second, GIVE_PRIZE shows the reward text and grants the reward,
 * and a second later IDLE shows the button. The serializable helper classes only hold chance,
 * amount, zombie and reward data.
 */
using TMPro;
using I2.Loc;
using System.Text;
using UnityEngine;

[System.Serializable]
public class cXMTS_Chance
{
	public int m_Amount;
	public int m_Chance;
}

[System.Serializable]
public class cXMTS_Zombie
{
	public GameObject m_Object;
	public Animator m_Animator;
	public string m_SoomlaID;
}

[System.Serializable]
public class cXMTSReward
{
	public int m_Chance;
	public cXMTS_Chance[] m_Infos;
}


public class cXMTSScreen : MonoBehaviour
{
	enum eState
	{
		INTRO,
		GIVE_PRIZE,
		IDLE,
	}

	public TextMeshProUGUI m_RewardText;

	public GameObject m_Button;

	public Transform m_CoinSpawnPos;
	
	private eState m_State;
	private float m_Timer;

	void OnEnable()
	{
		// Stores this screen on the manager each time it is enabled.
		cMasterManager.GetInstance().m_XMTSManager.m_Screen = this;

		SetState(eState.INTRO);
	}

	void Update()
	{
		UpdateState();
	}

	private void SetState(eState state)
	{
		m_State = state;

		switch(m_State)
		{
			case eState.INTRO:
			{
				m_Timer = 1.00f;
				m_Button.SetActive(false);

				m_RewardText.SetText("...");

				// Calculated here so that UpdateText can read the next reward type and amount in
				// GIVE_PRIZE.
				cMasterManager.GetInstance().m_XMTSManager.CalculateReward();

				break;
			}

			case eState.GIVE_PRIZE:
			{
				iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.Failure);

				m_Timer = 1.00f;

				// The text is built before GiveReward runs, so it reads the calculated values
				// before they are granted.
				UpdateText();

				cMasterManager.GetInstance().m_XMTSManager.GiveReward();

				break;
			}

			case eState.IDLE:
			{
				m_Button.SetActive(true);

				break;
			}
		}
	}

	private void UpdateState()
	{
		switch(m_State)
		{
			case eState.INTRO:
			{
				// Each timer counts down per frame; on reaching zero it clamps to 0 and advances,
				// so each step lasts about one second.
				if(m_Timer > 0.00f)
				{
					m_Timer -= Time.deltaTime;
					if(m_Timer <= 0.00f)
					{
						m_Timer = 0.00f;

						SetState(eState.GIVE_PRIZE);
					}
				}

				break;
			}

			case eState.GIVE_PRIZE:
			{
				if(m_Timer > 0.00f)
				{
					m_Timer -= Time.deltaTime;
					if(m_Timer <= 0.00f)
					{
						m_Timer = 0.00f;

						SetState(eState.IDLE);
					}
				}

				break;
			}

			case eState.IDLE:
			{

				// No timer runs in IDLE; only a new OnEnable restarts the sequence.
				break;
			}
		}
	}

	private void UpdateText()
	{
		cXMTSManager.eRewardType reward = cMasterManager.GetInstance().m_XMTSManager.GetNextRewardType();
		int amount = cMasterManager.GetInstance().m_XMTSManager.GetNextRewardAmount();

		StringBuilder builder = new StringBuilder();
		cCurrencyInfoManager.cCurrencyInfo currencyInfo = null;

		switch(reward)
		{
			case cXMTSManager.eRewardType.COINS:
			{
				builder.Append(ScriptLocalization.UI_XMTS.RewardText);
				builder.Replace("[amount]", amount.ToString());
				// An amount above 1 picks the plural word, so 1 gives Coin and 3 gives Coins; the
				// placeholders in the localized text are replaced in place.
				builder.Replace("[currency]", amount > 1 ? ScriptLocalization.UI_Currency.Coins : ScriptLocalization.UI_Currency.Coin);
				currencyInfo = cMasterManager.GetInstance().m_CurrencyInfoManager.GetCurrencyInfo(cCurrencyInfoManager.eCurrencyType.COINS);

				break;
			}

			case cXMTSManager.eRewardType.MAP:
			{
				builder.Append(ScriptLocalization.UI_XMTS.RewardText);
				builder.Replace("[amount]", amount.ToString());
				builder.Replace("[currency]", amount > 1 ? ScriptLocalization.UI_Currency.Maps : ScriptLocalization.UI_Currency.Map);
				currencyInfo = cMasterManager.GetInstance().m_CurrencyInfoManager.GetCurrencyInfo(cCurrencyInfoManager.eCurrencyType.MAPS);

				break;
			}

			case cXMTSManager.eRewardType.SCORE:
			{
				builder.Append(ScriptLocalization.UI_XMTS.RewardText);
				builder.Replace("[amount]", amount.ToString());
				builder.Replace("[currency]", amount > 1 ? ScriptLocalization.UI_Currency.Points : ScriptLocalization.UI_Currency.Point);
				currencyInfo = cMasterManager.GetInstance().m_CurrencyInfoManager.GetCurrencyInfo(cCurrencyInfoManager.eCurrencyType.POINTS);
 
				break;
			}

			case cXMTSManager.eRewardType.ZOMBIE:
			{
				builder.Append(ScriptLocalization.UI_XMTS.RewardZombie);
				// Zombie rewards use a new currency info carrying the zombie set's font material
				// and gradient, and their text has no amount.
				currencyInfo = new cCurrencyInfoManager.cCurrencyInfo();
				currencyInfo.m_FontMaterial = cMasterManager.GetInstance().m_CharacterManager.GetSetDetails(cCharacterManager.eCharacterSets.ZOMBIES).m_FontMaterial;
				currencyInfo.m_TextGradient = cMasterManager.GetInstance().m_CharacterManager.GetSetDetails(cCharacterManager.eCharacterSets.ZOMBIES).m_TextGradient;

				break;
			}
		}

		// Each of the four handled reward types sets currencyInfo before these lines read it.
		m_RewardText.fontSharedMaterial = currencyInfo.m_FontMaterial;
		m_RewardText.colorGradientPreset = currencyInfo.m_TextGradient;
		m_RewardText.SetText(builder);
	}
}
