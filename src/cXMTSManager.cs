using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;
using ElneRex.Store;

/// <summary>
/// "X marks the spot" dig spots of the dungeon: how many a course shows, the dig paid with one
/// spade (the FatStore good xmts_open), the reward it turns up and the no-spades popup.
/// </summary>
public class cXMTSManager : MonoBehaviour
{
	/// <summary>
	/// Indexes m_Rewards, so their order must match.
	/// </summary>
	public enum eRewardType
	{
		COINS,
		MAP,
		SCORE,
		ZOMBIE,
	}

	/// <summary>
	/// One entry per eRewardType: the weight of that type and its weighted amounts.
	/// </summary>
	public cXMTSReward[]		m_Rewards = new cXMTSReward[4];

	/// <summary>
	/// The zombie characters a dig can turn up, with their reveal object.
	/// </summary>
	public List<cXMTS_Zombie>	m_Zombies = new List<cXMTS_Zombie>();

	[HideInInspector] public bool			m_bWatchedAVideo;
	[HideInInspector] public cXMTSScreen	m_Screen;

	private bool					m_bShowCharacterWon;

	private eRewardType				m_NextRewardType;
	private int						m_NextRewardAmount;
	private cXMTS_Zombie			m_NextZombie;
	private eRewardType				m_PreviousRewardType;
	private int						m_PreviousRewardAmount;

	private void Awake()
	{
		cMasterManager.GetInstance().m_XMTSManager = this;
		StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
	}

	private void OnDestroy()
	{
		StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
	}

	public int AmountOfXMTS()
	{
		return cMasterManager.GetInstance().m_DifficultyManager.GetDungeonDifficultyInfo().m_XMTSAmount;
	}

	/// <summary>
	/// Spades gained while a dig spot waits on the no-spades popup (a video or a purchase): the spot
	/// is landed on again, which now pays and digs.
	/// </summary>
	private void OnCurrencyBalanceChanged(VirtualCurrency currency, int balance, int amountAdded)
	{
		cDungeon_Manager dungeon = cDungeon_Manager.GetInstance();
		if (currency.ItemId == FatStore.SPADES_CURRENCY_ITEM_ID && amountAdded > 0 && dungeon != null && dungeon.GetState() == cDungeon_Manager.eState.STATE_XMTS)
		{
			cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.NO_SPADES_SCREEN);

			Vector3 position = cDungeon_PlayerController.GetInstance().transform.position;
			cDungeon_Tile tile = cDungeon_SetManager.GetInstance().GetSetAtWorldPosition(position).GetTileAtWorldPosition(position);
			dungeon.SetState(cDungeon_Manager.eState.STATE_PLAYING);
			tile.OnPlayerLand();
		}
	}

	/// <summary>
	/// Rolls the reward type by weight (map pieces only while fewer than three are held, a zombie
	/// only while one is locked), then its amount.
	/// </summary>
	public void CalculateReward()
	{
		List<cXMTS_Zombie> lockedZombies = new List<cXMTS_Zombie>();
		for (int i = 0; i < m_Zombies.Count; i++)
		{
			cCharacterManager.cCharacterItem item = cMasterManager.GetInstance().m_CharacterManager.GetCharacterWithSoomlaID(m_Zombies[i].m_SoomlaID);
			if (item != null && !item.m_Unlocked)
			{
				lockedZombies.Add(m_Zombies[i]);
			}
		}

		int[] weights = new int[m_Rewards.Length];
		for (int i = 0; i < m_Rewards.Length; i++)
		{
			weights[i] = m_Rewards[i].m_Chance;
			if ((i == (int)eRewardType.MAP && cTapesDisplay.GetLockerKeysCollected() >= 3) ||
				(i == (int)eRewardType.ZOMBIE && lockedZombies.Count == 0))
			{
				weights[i] = 0;
			}
		}

		int type = RollWeighted(weights);
		m_NextRewardType = (eRewardType)type;

		if (m_NextRewardType == eRewardType.ZOMBIE)
		{
			m_NextZombie = lockedZombies[Random.Range(0, lockedZombies.Count)];
			m_NextRewardAmount = 1;
		}
		else
		{
			cXMTS_Chance[] infos = m_Rewards[type].m_Infos;
			m_NextRewardAmount = infos[RollWeighted(System.Array.ConvertAll(infos, info => info.m_Chance))].m_Amount;
		}
	}

	/// <summary>An index drawn with the given weights.</summary>
	private int RollWeighted(int[] weights)
	{
		int total = 0;
		for (int i = 0; i < weights.Length; i++)
		{
			total += weights[i];
		}

		int roll = Random.Range(0, total);
		int index = 0;
		while (index < weights.Length - 1 && roll >= weights[index])
		{
			roll -= weights[index];
			index++;
		}
		return index;
	}

	public eRewardType GetNextRewardType()
	{
		return m_NextRewardType;
	}

	public int GetNextRewardAmount()
	{
		return m_NextRewardAmount;
	}

	public eRewardType GetPreviousRewardType()
	{
		return m_PreviousRewardType;
	}

	public int GetPreviousRewardAmount()
	{
		return m_PreviousRewardAmount;
	}

	/// <summary>
	/// Grants the rolled reward, flying coins and map pieces out of the reward screen.
	/// </summary>
	public void GiveReward()
	{
		cMasterManager master = cMasterManager.GetInstance();
		switch (m_NextRewardType)
		{
			case eRewardType.COINS:
			{
				master.m_CoinDisplay.PrepareForCurrencyChange(cCurrencyDisplay.eReason.XMTS_REWARD, m_Screen.m_CoinSpawnPos, false);
				master.m_CoinDisplay.GiveCurrency(cCurrencyDisplay.eReason.XMTS_REWARD, m_NextRewardAmount);
				cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(cSaveDataComponent_Stats.eStats.COINS_COLLECTED, m_NextRewardAmount);
				break;
			}
			case eRewardType.MAP:
			{
				master.m_MapDisplay.SetSpawnStartPos(m_Screen.m_CoinSpawnPos, false, cTapesDisplay.eAwardType.XMTS);
				cTapesDisplay.IncreaseLockerKeysCollected("XMTS Reward", m_NextRewardAmount, false);
				break;
			}
			case eRewardType.SCORE:
			{
				cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(cSaveDataComponent_Stats.eStats.PLAYER_SCORE, m_NextRewardAmount);
				break;
			}
			case eRewardType.ZOMBIE:
			{
				master.m_CharacterManager.GiveCharacterForFree(master.m_CharacterManager.GetCharacterWithSoomlaID(m_NextZombie.m_SoomlaID), "XMTS Reward");
				if (m_NextZombie.m_Object != null)
				{
					m_NextZombie.m_Object.SetActive(true);
				}
				m_bShowCharacterWon = true;
				break;
			}
		}

		cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(cSaveDataComponent_Stats.eStats.XMTS_DUG_UP, 1);

		m_PreviousRewardType = m_NextRewardType;
		m_PreviousRewardAmount = m_NextRewardAmount;
		cAnalyticsManager.GetInstance().LogXMTS(cAnalyticsManager.eXMTSActivation.YES);
	}

	/// <summary>
	/// Ends the dig spot and resumes the dungeon. bDug: the spot was dug (a zombie first shows the
	/// character-won page, whose leave button comes back here); false: left without spades.
	/// </summary>
	public void LeaveXMTS(bool bDug)
	{
		cUIManager uiManager = cMasterManager.GetInstance().m_UIManager;

		if (bDug && m_bShowCharacterWon)
		{
			m_bShowCharacterWon = false;
			if (m_NextZombie.m_Object != null)
			{
				m_NextZombie.m_Object.SetActive(false);
			}
			uiManager.HidePage(cPage.ePage.X_M_T_S_SCREEN);
			uiManager.ShowPage(cPage.ePage.CHARACTER_WON_SCREEN);
			return;
		}

		uiManager.HidePage(cPage.ePage.X_M_T_S_SCREEN);
		uiManager.HidePage(cPage.ePage.NO_SPADES_SCREEN);

		if (bDug)
		{
			cDungeon_PlayerController.GetInstance().Dig(false);
		}
		else
		{
			cAnalyticsManager.GetInstance().LogXMTS(cAnalyticsManager.eXMTSActivation.NO);
		}

		cDungeon_Manager.GetInstance().SetState(cDungeon_Manager.eState.STATE_PLAYING);

		if (cMasterManager.GetInstance().m_TutorialManager.IsTutorialActive(cTutorialManager.eTutorialIndex.TUTORIAL_DUNGEON))
		{
			cMasterManager.GetInstance().m_TutorialManager.ProgressTutorial(cTutorialManager.eTutorialIndex.TUTORIAL_DUNGEON);
		}
	}

	/// <summary>
	/// NO_SPADES_BUY: the emergency spade pack; once spades arrive the dig goes on.
	/// </summary>
	public void BuyMoreSpades()
	{
		cFatStoreManager.GetInstance().BuyItem(FatStore.SPADE_PACK_SMALL_ITEM_ID);
	}

	/// <summary>
	/// NO_SPADES_WATCH_VIDEO: a rewarded video at "FreeSpades" gives its reward in spades (and sets
	/// m_bWatchedAVideo), which resumes the dig.
	/// </summary>
	public void WatchVideoForSpades()
	{
		cMasterManager.GetInstance().m_VideoAdsManager.AttemptToWatchVideo(cVideoAdsManager.eAdType.FREE_SPADES, cGameManager.eState.NONE, cPage.ePage.NO_SPADES_SCREEN);
	}
}
