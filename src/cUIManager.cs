/*
 * Builds and runs the scene's UI pages. Start loads each prefab listed in the serialized draw
 * order from Resources, parents the copies under the canvas named "UI" and orders them by that
 * list. Pages, text updaters and gem displays then register themselves, and show, hide, query and
 * refresh calls go through the dictionaries and lists they fill. Awake publishes the manager on
 * cMasterManager and subscribes to the store's can't-afford event; OnDestroy removes that
 * subscription.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class cUIManager : MonoBehaviour 
{
	//
	// PUBLIC MEMBERS
	//
	[HideInInspector]
	public Camera m_UICamera;

	[HideInInspector]
	public Vector2 m_ReferenceResolution;

	//
	// PRIVATE MEMBERS
	//
	private Dictionary<cPage.ePage, cPage>		m_Pages			= new Dictionary<cPage.ePage, cPage>();
	private Dictionary<cTextUpdater.eText, cTextUpdater> m_TextToUpdate = new Dictionary<cTextUpdater.eText, cTextUpdater>();

	/// <summary>
	/// Registration order, used by every loop over all pages; UpdateCurrencyDisplays walks it from
	/// the newest entry back.
	/// </summary>
	private List<cPage>							m_PageList		= new List<cPage>();
	private List<cGemsDisplay>					m_GemsList		= new List<cGemsDisplay>();

	/// <summary>
	/// GetPageDrawOrder hands out this same list instance, so a caller's edits change what Start
	/// loads.
	/// </summary>
	[SerializeField, HideInInspector]
	private List<sPageResource>					m_PageDrawOrder	= new List<sPageResource>();
	//
	// PUBLIC METHODS
	//
	private 
	void					Awake()
	{
		cMasterManager.GetInstance().m_UIManager = this;
        ElneRex.Store.cFatStoreManager.OnCantAffordVirtualItem += CantAffordItem;
	}

	private
	void					OnDestroy()
	{
        // Removes the static event's reference to this component so CantAffordItem is no longer
        // called once it is destroyed.
        ElneRex.Store.cFatStoreManager.OnCantAffordVirtualItem -= CantAffordItem;
    }

	private 
	void					Start()
	{
		// The search only runs when no camera was assigned; it takes the first camera named
		// exactly "UICamera" and leaves the field null if none matches.
		if (m_UICamera == null)
		{
			Camera[] cameras = GameObject.FindObjectsOfType<Camera>();
			for(int i = 0, length = cameras.Length; i < length; ++i)
			{
				if(cameras[i].name.CompareTo("UICamera") == 0)
				{
					m_UICamera = cameras[i];
					break;
				}
			}
		}

		Transform transUIHolder = FindUIHolder();
		SetUpReferenceResolution();

		List<Transform> l_InstantiatedPages = new List<Transform>();
		Dictionary<cPage.ePage, int> l_PageIndices = new Dictionary<cPage.ePage, int>();

		// iterate through all pages and instantiate the prefabs on to the scene in the order that we specified
		for (int i = 0; i < m_PageDrawOrder.Count; ++i)
		{
			GameObject asset = Resources.Load<GameObject>(m_PageDrawOrder[i].m_Path);
			if (asset == null)
			{
				// A missing prefab is skipped, but later entries keep their own draw-order index,
				// so a gap is left in the indices.
				Debug.LogError("UI page prefab not found: " + m_PageDrawOrder[i].m_Type + " at path: " + m_PageDrawOrder[i].m_Path);
				continue;
			}
			else
			{
				// here we first make sure that the child at index 0 is disabled
				asset.transform.GetChild(0).gameObject.SetActive(false);

				// Child 0 is turned off on the loaded asset before cloning, so each copy starts
				// with that child inactive. The index Add that follows throws if one page type
				// appears twice in the draw order.
				GameObject instance = GameObject.Instantiate(asset);

				// store the index of the created page
				l_PageIndices.Add(m_PageDrawOrder[i].m_Type, i);

				// add the page to our list from where we can sort our controls later
				l_InstantiatedPages.Add(instance.transform);

				// Passing false keeps the prefab's local layout relative to the canvas; if
				// FindUIHolder returned null the page goes to the scene root.
				instance.transform.SetParent(transUIHolder, false);
			}
		}

		// iterate through all pages and if they are cPage type order them as specified in the draw order
		for (int i = 0, length = l_InstantiatedPages.Count; i < length; ++i)
		{
			cPage page = l_InstantiatedPages[i].GetComponent<cPage>();
			if (page != null)
			{
				// The sibling index is the entry's draw-order position, so for order [A, B] B gets
				// index 1 and draws over A. The key is the component's m_Page, which must match
				// some m_Type or the lookup throws.
				l_InstantiatedPages[i].SetSiblingIndex(l_PageIndices[page.m_Page]);
			}
		}
	}

	public
	void					ShowPage(cPage.ePage page)
	{
		if (m_Pages.ContainsKey(page) == true)
		{
			m_Pages[page].Show();
		}
		else
		{
			Debug.LogError("[ShowPage] Page " + page + " doesn't exist in the scene!", this.gameObject);
		}

	}

	public
	void					HidePage(cPage.ePage page)
	{
		if (m_Pages.ContainsKey(page) == true)
		{
			m_Pages[page].Hide();
		}
		else
		{
			Debug.LogError("[HidePage] Page " + page + " doesn't exist in the scene!", this.gameObject);
		}
	}

	public
	void					HideAllActivePages(cPage.ePage exception, bool includeCurrencyPages = false)
	{
		for (int i = 0, length = m_PageList.Count; i < length; ++i)
		{
			if (m_PageList[i].IsPageActive() == true)
			{
				// Currency, spades and map-fragment pages stay open unless includeCurrencyPages is
				// true; the exception page is never hidden.
				if (includeCurrencyPages == false &&
					(m_PageList[i].m_Page == cPage.ePage.CURRENCY_SCREEN || m_PageList[i].m_Page == cPage.ePage.SPADES_SCREEN || m_PageList[i].m_Page == cPage.ePage.MAP_FRAGMENTS_SCREEN))
					continue;

				if (m_PageList[i].m_Page != exception)
				{
					m_PageList[i].Hide();
				}
			}
		}
	}

	public
	bool					IsPageActive(cPage.ePage page)
	{
		if (m_Pages.ContainsKey(page) == true)
		{
			return m_Pages[page].IsPageActive();
		}
		else
		{
			Debug.LogError("[IsPageActive] Page " + page + " doesn't exist in the scene!", this.gameObject);
		}

		return false;
	}

	public
	int						GetActivePageCount(bool includeCurrencyPages = true)
	{
		int count = 0;
		for (int i = 0, length = m_PageList.Count; i < length; ++i)
		{
			if (m_PageList[i].IsPageActive() == true)
			{
				if (includeCurrencyPages == false &&
					(m_PageList[i].m_Page == cPage.ePage.CURRENCY_SCREEN || m_PageList[i].m_Page == cPage.ePage.SPADES_SCREEN || m_PageList[i].m_Page == cPage.ePage.MAP_FRAGMENTS_SCREEN))
					continue;

				count++;
			}
		}

		return count;
	}

	public
	int						GetPageShownCount(cPage.ePage page)
	{
		// An unregistered page returns 0 without logging, unlike IsPageActive.
		if (m_Pages.ContainsKey(page) == true)
		{
			return m_Pages[page].GetShownCount();
		}

		return 0;
	}

	public
	void					RegisterPage(cPage.ePage page, cPage pageObject)
	{
		m_Pages.Add(page, pageObject);
		m_PageList.Add(pageObject);
	}

	public
	void					RegisterText(cTextUpdater.eText text, cTextUpdater textUpdater)
	{
		m_TextToUpdate.Add(text, textUpdater);
	}

	public
	void					UpdateText(cTextUpdater.eText text, string value)
	{
		// Text keys that were never registered are silently ignored.
		if (m_TextToUpdate.ContainsKey(text) == true)
		{
			m_TextToUpdate[text].UpdateText(value);
		}

	}

	public
	bool					IsTransitioning()
	{
		// Returns true as soon as any registered page is mid-transition; an empty list gives
		// false.
		for (int i = 0 ,length = m_PageList.Count; i < length; ++i)
		{
			if (m_PageList[i].IsInTransition() == true)
			{
				return true;
			}
		}

		return false;
	}

	public
	Animator				TryGetPageAnimator(cPage.ePage page)
	{
		if (m_Pages.ContainsKey(page) == true)
		{
			return m_Pages[page].GetAnimator();
		}

		return null;
	}

	public 
	cPage					TryGetPage(cPage.ePage page)
	{
		if (m_Pages.ContainsKey(page) == true)
		{
			return m_Pages[page];
		}

		return null;
	}

	public
	void					RegisterGemsDisplay(cGemsDisplay item)
	{
		m_GemsList.Add(item);
	}

	public
	void					RefreshGemsDisplay()
	{
		for(int i = 0 , length = m_GemsList.Count; i < length; ++i)
		{
			m_GemsList[i].RefreshWithoutDelay();
		}
	}

	public
	void					RefreshGemsDisplayAfterPurchase()
	{
		for(int i = 0 , length = m_GemsList.Count; i < length; ++i)
		{
			m_GemsList[i].RefreshAfterPurchase();
		}
	}

	public
	Transform				FindUIHolder()
	{
		// The first active CanvasScaler whose object is named exactly "UI" is taken as the parent
		// for all pages.
		CanvasScaler[] canvases = GameObject.FindObjectsOfType<CanvasScaler>();
		
		for(int i = 0, length = canvases.Length; i < length; ++i)
		{
			if(canvases[i].name.CompareTo("UI") == 0)
			{
				return canvases[i].transform;
			}
		}

		Debug.LogError("Couldn't find UI holder object, make sure that it is present in the scene and has Canvas Scaler component assigned");
		return null;
	}

	public
	void					SetUpReferenceResolution()
	{
		CanvasScaler[] canvases = GameObject.FindObjectsOfType<CanvasScaler>();
		
		// With no break, the last canvas named "UI" sets the value; with none, the field keeps its
		// previous value.
		for(int i = 0, length = canvases.Length; i < length; ++i)
		{
			if(canvases[i].name.CompareTo("UI") == 0)
			{
				m_ReferenceResolution = canvases[i].referenceResolution;
			}
		}
	}

	public
	List<sPageResource>		GetPageDrawOrder()
	{
		return m_PageDrawOrder;
	}

	public
	void						UpdateCurrencyDisplays()
	{
		// this method updates currency displays of active pages except the ones that don't even have the currency gui
		for (int i = m_PageList.Count - 1; i >= 0; --i)
		{
			// Scanning from the newest registration, the first page that is active, not fading out
			// and not ignoring currency is refreshed, and then the loop stops. Currency, spades
			// and map-fragment pages are passed over, so at most one page updates. The null test
			// also catches destroyed pages.
			if (m_PageList[i] != null &&
				m_PageList[i].IsPageActive() == true &&
				m_PageList[i].IsTransitioningOut() == false &&
				m_PageList[i].m_bIgnoreCurrency == false)
			{ 
				if (m_PageList[i].m_Page == cPage.ePage.CURRENCY_SCREEN 
					|| m_PageList[i].m_Page == cPage.ePage.SPADES_SCREEN || m_PageList[i].m_Page == cPage.ePage.MAP_FRAGMENTS_SCREEN)
					continue;

				m_PageList[i].UpdateCurrencyDisplays();
				break;
			}
		}
	}

	public
	void						CantAffordItem(string itemID, string currencyID, int cost, int amountNeeded)
	{
		// if we can't afford a coin item then go to the coin shop
		if (currencyID == "currency_coins")
		{
			ShowPage(cPage.ePage.COIN_SHOP_SCREEN);

			// shake the coin display
			cMasterManager.GetInstance().m_CoinDisplay.Pulse();
		}
		// if we can't afford a spades item then go to the spades unavailable page
		else if(currencyID == "currency_spades")
        {
			// Currency IDs other than these two strings get no reaction.
			ShowPage(cPage.ePage.NO_SPADES_SCREEN);
			cMasterManager.GetInstance().m_LifeTimeSpadesManager.OnOutOfSpadesPopup();
        }

	}

	/// <summary>
	/// Pairs a page type with the Resources path that Start passes to Resources.Load.
	/// </summary>
	[System.Serializable]
	public struct sPageResource
	{
		//
		// PUBLIC MEMBERS
		//
		public cPage.ePage			m_Type;
		public string				m_Path;
	}

}
