/*
 * Base component for a UI page. Awake registers it with the UI manager under m_Page, takes the
 * first child as the page content, sets up an unscaled, disabled Animator and gathers the page's
 * buttons, sliders, legacy animations and text updaters, then hides the content. Show and Hide
 * fire the TransitionIn and TransitionOut triggers and lock all controls. TransitionInComplete and
 * TransitionOutComplete must be called when those transitions end: the first unlocks the controls
 * and the second deactivates the content. The two transition flags tie these calls together.
 */
using UnityEngine;
using System.Collections.Generic;
using ArabicSupport;

public class cPage : MonoBehaviour
{
    [HideInInspector]
    public ePage m_Page = ePage.NOT_SET; // This should be set when instantiating a page prefab

    private GameObject m_PageObject; // This should be the main child which contains all page assets
    private Animator m_Animator;
    /// <summary>
    /// Only updaters flagged m_bRefreshOnPageTransition; each is refreshed on every Show.
    /// </summary>
    private List<cTextUpdater> m_TextToUpdate = new List<cTextUpdater>();
    public RuntimeAnimatorController m_AnimatorController;

    /// <summary>
    /// Legacy Animation components not tagged KeepAnimationCullingType. They are forced to
    /// AlwaysAnimate while the page is shown and set back to BasedOnRenderers once it has
    /// transitioned out.
    /// </summary>
    private List<Animation> m_Animations = new List<Animation>();

    private cButton[] m_Buttons;
    /// <summary>
    /// Keyed by the button's enum value cast to int; holds only globally accessible buttons, and
    /// the first one found keeps a duplicated key.
    /// </summary>
    private Dictionary<int, cButton> m_ButtonReferences = new Dictionary<int, cButton>();

    private cSlider[] m_Sliders;
    private Dictionary<int, cSlider> m_SliderReferences = new Dictionary<int, cSlider>();

    /// <summary>
    /// Trigger hashes are computed once per page instance rather than on every SetTrigger call.
    /// </summary>
    private int m_TransitionInTrigger = Animator.StringToHash("TransitionIn");
    private int m_TransitionOutTrigger = Animator.StringToHash("TransitionOut");

    private cGameManager m_GameManager;
    private cUIManager m_UIManager;

    /// <summary>
    /// Read only by UpdateCurrencyDisplays to decide which overlay pages and store buttons appear
    /// alongside this page.
    /// </summary>
    public bool m_bShowCoinDisplay = false;	
	public bool m_bShowCoinStoreButton = false;	
	public bool m_bShowSpadeStoreButton = false;
	public bool m_bShowSpadeDisplay = false;
	public bool m_bShowMapsDisplay = false;
	public bool m_bIgnoreCurrency = false;

    private bool m_bIsTransitioningIN = false;
    private bool m_bIsTransitioningOUT = false;

    /// <summary>
    /// Counts Show calls that pass the early-return guard, including a Show that interrupts a
    /// transition out.
    /// </summary>
    private int m_nShownCount = 0;

    public enum ePage
    {
        NOT_SET = 0,
        VIDEO_LOADING,
        REMOVE_ADS_SCREEN,
        TITLE_SCREEN,
        TRANSITION_SCREEN,
        SETTINGS_SCREEN,
        CREDITS_SCREEN,
        FREE_GIFT_SCREEN,
        GAMEPLAY_SCREEN,
        LOCKER_SCREEN,
        RESULTS_SCREEN,
        CONTINUE_SCREEN,
        ADS_PAGE,
        GAME_OVER_SCREEN,
        FRAMERATE_OVERALL_SCREEN,
        RATE_ME_SCREEN,
        CHARACTER_SELECT_SCREEN,
        DISABLE_ADS_SCREEN,
        ELNEREX_MESSAGE_SCREEN,
        CHARACTER_WON_SCREEN,
        FREE_GEMS_SCREEN,
        COLLECTIONS_SCREEN,
        PAUSE_SCREEN,
        SAILING_STAGE_COMPLETE_SCREEN,
        VIDEO_LOADING_SCREEN,
        DUNGEON_STAGE_COMPLETE_SCREEN,
        NO_SPADES_SCREEN,
        X_M_T_S_SCREEN,
        MAP_TRANSITION_SCREEN,
        FRAMERATE_OVERLAY_SCREEN,
        ALLOW_NOTIFICATIONS_SCREEN,
        PURCHASE_IN_PROGRESS_SCREEN,
        COIN_SHOP_SCREEN,
        SPADES_SHOP_SCREEN,
        LIFETIME_SPADES_POPUP_SCREEN,
        LOOT_CAVE_LOSS_SCREEN,
        CURRENCY_SCREEN,
        SPADES_SCREEN,
        LOOT_CAVE_SECOND_LOSS_SCREEN,
        MAP_FRAGMENTS_SCREEN,
        DUPLICATE_CHARACTER_SCREEN,
        DEBUG_SCREEN,
        TUTORIAL_POPUP_SCREEN,			// Popup used for in game
        TUTORIAL_FINGER_SCREEN,			// Finger used for tutorial popup
        REMOVE_POP_UP_ADS_SCREEN,		// Ad used to remove pop up ads
        LIMITED_TIME_OFFER_SCREEN,		// Ad used for the limited time offer
		RESUME_PLAY_SCREEN,
        SET_COMPLETE_SCREEN,
    };

    void Awake()
    {
        m_GameManager = cMasterManager.GetInstance().m_GameManager;
        m_UIManager = cMasterManager.GetInstance().m_UIManager;

        // Registration uses m_Page as it stands at Awake, so the value must already be set by
        // then.
        m_UIManager.RegisterPage(m_Page, this);

        // Requires at least one child; everything visible is toggled through it.
        m_PageObject = transform.GetChild(0).gameObject;

        m_Animator = gameObject.GetComponent<Animator>();
        if (m_Animator == null)
        {
            m_Animator = gameObject.AddComponent<Animator>();            
        }
        if (m_AnimatorController == null)
        {
			Debug.LogError("Page "+m_Page.ToString()+" Animator not assigned!", gameObject);
        }
        else
        {
            m_Animator.runtimeAnimatorController = m_AnimatorController;
        }

        // Catches the case where no controller field was set and an Animator already on the object
        // also has none.
        if (m_Animator.runtimeAnimatorController == null)
        {
			Debug.LogError("Page "+m_Page.ToString()+" Animator not assigned!", gameObject);
        }

        // Transitions keep playing while Time.timeScale is 0, for example on a pause page.
        m_Animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        // Stays disabled until Show or Hide needs it, and is disabled again by
        // TransitionOutComplete.
        m_Animator.enabled = false;

        SetupButtonReferences();
        SetupSlidersReferences();
        SetupAnimationReferences();
        SetupTextToUpdate();

        // Runs while the content is still active, before it is hidden below;
        // GetComponentsInChildren(true) would also reach inactive children.
        AwakeScripts();

        MeshRenderer[] childRenderers = GetComponentsInChildren<MeshRenderer>(true);

        for (int i = 0; i < childRenderers.Length; ++i)
        {
            childRenderers[i].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }
        // Every page starts hidden; Show and Hide rely on activeInHierarchy of this object.
        m_PageObject.SetActive(false);
    }

    public void Show()
    {
        // Returns if the page is already visible, unless it is transitioning out, in which case
        // the transition in is restarted.
        if(m_PageObject.activeInHierarchy && !m_bIsTransitioningOUT)
        {
            return;
        }

        m_PageObject.SetActive(true);

        // Controls stay locked until TransitionInComplete.
        SetButtonsInteractable(false);
        SetSlidersInteractable(false);

        SetAnimationsCulling(AnimationCullingType.AlwaysAnimate);

        int iTextToUpdateCount = m_TextToUpdate.Count;
        for (int i = 0; i < iTextToUpdateCount; ++i)
        {
            m_TextToUpdate[i].Update();
        }

        if (m_Animator)
        {
            m_Animator.enabled = true;
            m_Animator.SetTrigger(m_TransitionInTrigger);

            m_bIsTransitioningIN = true;
            m_bIsTransitioningOUT = false;
        }

        ++m_nShownCount;

        m_GameManager.PageTransitionInStarted(m_Page);

        if(m_Page == ePage.TRANSITION_SCREEN || m_Page == ePage.MAP_TRANSITION_SCREEN)
        {
            // Input is blocked for the whole transition and unblocked in TransitionOutComplete.
            cMasterManager.GetInstance().m_InputManager.SetInputBlockerActive(cInputManager.InputBlocker.Transition, true);
        }

        Input.multiTouchEnabled = false;
    }

    public void Hide()
    {
        // Ignores a Hide on an already hidden page or a repeated Hide during a transition out.
        if(!m_PageObject.activeInHierarchy || m_bIsTransitioningOUT)
        {
            return;
        }

        if (m_Animator)
        {
            m_Animator.enabled = true;
            m_Animator.SetTrigger(m_TransitionOutTrigger);
            m_bIsTransitioningOUT = true;
        }
        else
        {
            m_PageObject.SetActive(false);
        }

        SetButtonsInteractable(false);
        SetSlidersInteractable(false);

        // Clearing this means a TransitionInComplete that arrives after Hide leaves the controls
        // locked.
        m_bIsTransitioningIN = false;
    }

    public void TransitionInComplete()
    {
        // Guarded so that only a transition in that has not been cancelled by Hide unlocks
        // controls and notifies the game manager.
        if (m_bIsTransitioningIN)
        {
            SetButtonsInteractable(true);
            SetSlidersInteractable(true);

            m_GameManager.PageTransitionInEnded(m_Page);

            m_bIsTransitioningIN = false;
        }
    }

    public void TransitionOutComplete()
    {
        // Unlike TransitionInComplete, this has no flag check and does its full work every time it
        // is called.
        if (m_Animator)
        {
            m_Animator.enabled = false;
        }

        m_GameManager.PageTransitionOutEnded(m_Page);

        m_bIsTransitioningOUT = false;

        if(m_PageObject)
        {
            m_PageObject.SetActive(false);
        }

        if (m_Page == ePage.TRANSITION_SCREEN || m_Page == ePage.MAP_TRANSITION_SCREEN)
        {
            cMasterManager.GetInstance().m_InputManager.SetInputBlockerActive(cInputManager.InputBlocker.Transition, false);
        }

        // Back to renderer-based culling now that the page is hidden.
        SetAnimationsCulling(AnimationCullingType.BasedOnRenderers);
    }

    public bool IsInTransition()
    {
        return m_bIsTransitioningIN || m_bIsTransitioningOUT;
    }

    public bool IsTransitioningOut()
    {
        return m_bIsTransitioningOUT;
    }

    public bool IsPageActive()
    {
        return (m_PageObject && m_PageObject.activeInHierarchy);
    }

    public int GetShownCount()
    {
        return m_nShownCount;
    }

    public Animator GetAnimator()
    {
        return m_Animator;
    }

    /// <summary>
    /// Finds only buttons that had m_bAccessButtonGlobally set when Awake ran; returns null for any
    /// other type.
    /// </summary>
    public cButton TryGetButton(cButton.eButton type)
    {
        int iButtonType = (int)type;

        if (m_ButtonReferences.ContainsKey(iButtonType))
        {
            return m_ButtonReferences[iButtonType];
        }

        return null;

    }

    public cSlider TryGetSlider(cSlider.eSlider type)
    {
        int iSliderType = (int)type;
        if (m_SliderReferences.ContainsKey(iSliderType))
        {
            return m_SliderReferences[iSliderType];
        }

        return null;
    }

    public void SetButtonsInteractable(bool bInteractable)
    {
        // Null only before SetupButtonReferences has run.
        if(m_Buttons == null)
        {
            return;
        }

        int iButtonsCount = m_Buttons.Length;
        for (int i = 0; i < iButtonsCount; ++i)
        {
            if (m_Buttons[i] != null)
            {
                m_Buttons[i].SetInteractable(bInteractable);
            }
        }
    }

    void SetSlidersInteractable(bool bInteractable)
    {
        if (m_Sliders == null)
        {
            return;
        }

        int iSlidersCount = m_Sliders.Length;
        for (int i = 0; i < iSlidersCount; ++i)
        {
            if (m_Sliders[i] != null)
            {
                m_Sliders[i].SetInteractable(bInteractable);
            }
        }
    }

    void SetupAnimationReferences()
    {
        Animation[] animations = GetComponentsInChildren<Animation>(true);
        int iAnimationsCount = animations.Length;
        for (int i = 0; i < iAnimationsCount; ++i)
        {            
            // CompareTo returns 0 on an exact tag match, so tagged animations are skipped and keep
            // their own culling type.
            if(animations[i].tag.CompareTo("KeepAnimationCullingType") != 0)
            {
                animations[i].cullingType = AnimationCullingType.BasedOnRenderers;
                m_Animations.Add(animations[i]);
            }
        }
    }

    void SetupButtonReferences()
    {
        m_Buttons = GetComponentsInChildren<cButton>(true); 

        int iButtonsCount = m_Buttons.Length;
        for (int i = 0; i < iButtonsCount; ++i)
        {
            cButton button = m_Buttons[i];

            if(!button.m_bAccessButtonGlobally)
            {
                continue;
            }

            int key = (int)button.m_Button;
            if (!m_ButtonReferences.ContainsKey(key))
            {
                m_ButtonReferences.Add(key, button);
            }
        }

        // Buttons start locked and are enabled only by TransitionInComplete.
        SetButtonsInteractable(false);
    }

    void SetupSlidersReferences()
    {
        m_Sliders = GetComponentsInChildren<cSlider>(true);

        int iSlidersCount = m_Sliders.Length;
        for (int i = 0; i < iSlidersCount; ++i)
        {
            cSlider slider = m_Sliders[i];

            if (!slider.m_bAccessSliderGlobally)
            {
                continue;
            }

            int key = (int)slider.m_Slider;
            if (!m_SliderReferences.ContainsKey(key))
            {
                m_SliderReferences.Add(key, slider);
            }
        }

        SetSlidersInteractable(false);
    }

    void SetupTextToUpdate()
    {
        cTextUpdater[] texts = GetComponentsInChildren<cTextUpdater>(true);
        int iTextsCount = texts.Length;
        for (int i = 0; i < iTextsCount; ++i)
        {
            if (texts[i].m_bRefreshOnPageTransition)
            {
                m_TextToUpdate.Add(texts[i]);
            }
        }
    }

    void SetAnimationsCulling(AnimationCullingType cullingType)
    {
        int iAnimationCount = m_Animations.Count;
        for (int i = 0; i < iAnimationCount; ++i)
        {
            m_Animations[i].cullingType = cullingType;
        }
    }

    /// <summary>
    /// Appends to the list without clearing it, and covers every button on the page, not just the
    /// globally accessible ones.
    /// </summary>
    public void GetButtonsRectTransforms(ref List<RectTransform> buttonsRectTransform)
    {
        int iButtonsCount = m_Buttons.Length;
        for (int i = 0; i < iButtonsCount; ++i)
        {
            buttonsRectTransform.Add(m_Buttons[i].GetComponent<RectTransform>());
        }
    }

    /// <summary>
    /// Public, so a later call runs OnAwake again on every IAwake component, including components
    /// on inactive children.
    /// </summary>
    public void AwakeScripts()
    {
        IAwake[] scripts = GetComponentsInChildren<IAwake>(true);
        int iScriptsCount = scripts.Length;

        for (int i = 0; i < iScriptsCount; ++i)
        {
            scripts[i].OnAwake();
        }
    }

    public void UpdateCurrencyDisplays()
    {
        // The currency, spades and map fragment pages never drive the overlays themselves, and
        // m_bIgnoreCurrency leaves the overlays as they are.
        if (m_bIgnoreCurrency || m_Page == ePage.CURRENCY_SCREEN || m_Page == ePage.SPADES_SCREEN || m_Page == ePage.MAP_FRAGMENTS_SCREEN)
        {
            return;
        }
        // Each overlay is explicitly shown or hidden, so showing a page replaces whatever the
        // previous page selected.
        if (m_bShowCoinDisplay)
            cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.CURRENCY_SCREEN);
        else
            cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.CURRENCY_SCREEN);
        
        cMasterManager.GetInstance().m_GameManager.ShowCoinStoreButton(m_bShowCoinStoreButton);

        if (m_bShowSpadeDisplay)
            cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.SPADES_SCREEN);
        else
            cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.SPADES_SCREEN);
        
        cMasterManager.GetInstance().m_GameManager.ShowSpadeStoreButton(m_bShowSpadeStoreButton);
		
		if (m_bShowMapsDisplay)
            cMasterManager.GetInstance().m_UIManager.ShowPage(cPage.ePage.MAP_FRAGMENTS_SCREEN);
        else
            cMasterManager.GetInstance().m_UIManager.HidePage(cPage.ePage.MAP_FRAGMENTS_SCREEN);
    }
}
