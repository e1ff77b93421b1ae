/*
 * Builds every UI page prefab the UI manager loads from Resources/UI, plus PersistentCall, which
 * wires a Button or Slider to a named method when it wakes. s_Pages is the single list:
 * RegisterPages registers a factory per entry under "UI/" plus the page's enum name, and
 * PageDrawOrder gives cUIManager the same paths in the same order, so the two stay in step. Each
 * page goes through NewPage, then buttons and components under content child 0, then Finish, which
 * moves the whole tree to the UI layer. Buttons and clickables are named after their eButton value
 * or role, which is the name GameHost.Press looks for.
 */
using ElneRex.Store;
using I2.Loc;
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// A listener saved with a prefab (a Button's onClick or a Slider's onValueChanged calling a method
	/// by name, with its string argument), as the editor keeps persistent calls: it is added when the object
	/// wakes, so clones get it.
	/// </summary>
	public class PersistentCall : MonoBehaviour
	{
		/// <summary>
		/// The component whose method is called; it must be set before Call runs.
		/// </summary>
		public MonoBehaviour m_Target;
		/// <summary>
		/// Name of an instance method on m_Target's runtime type, public or not.
		/// </summary>
		public string m_Method;
		/// <summary>
		/// Passed as the method's first parameter. It is null when no argument was given.
		/// </summary>
		public string m_Argument;

		void Awake()
		{
			// Listeners are hooked in Awake, so every instance, clones included, wires itself to
			// its own Button or Slider.
			Button button = GetComponent<Button>();
			if (button != null)
			{
				button.onClick.AddListener(Call);
			}
			Slider slider = GetComponent<Slider>();
			if (slider != null)
			{
				// The slider's new value is dropped; the method always receives m_Argument.
				slider.onValueChanged.AddListener(value => Call());
			}
		}

		void Call()
		{
			// Example: method "BuyItem" with argument "x" is invoked as BuyItem("x"). A method
			// with no parameters gets an empty array, and any parameter after the first gets its
			// declared default value.
			MethodInfo method = m_Target.GetType().GetMethod(m_Method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method.Invoke(m_Target, Array.ConvertAll(method.GetParameters(), p => p.Position == 0 ? m_Argument : p.DefaultValue));
		}
	}

	/// <summary>
	/// The UI page prefabs under Resources/UI: each root carries cPage and its transition controller,
	/// child 0 is the content, and each cButton sits on an object named after its eButton value.
	/// </summary>
	public static partial class Scenes
	{
		/// <summary>
		/// The length given to both TransitionIn and TransitionOut in PageController.
		/// </summary>
		const float PageTransitionTime = 0.25f;

		/// <summary>The pages in draw order: later ones draw on top.</summary>
		static readonly (cPage.ePage Page, Func<GameObject> Make)[] s_Pages =
		{
			(cPage.ePage.GAMEPLAY_SCREEN, GameplayScreen),
			(cPage.ePage.TITLE_SCREEN, TitleScreen),
			(cPage.ePage.RESULTS_SCREEN, ResultsScreen),
			(cPage.ePage.SETTINGS_SCREEN, SettingsScreen),
			(cPage.ePage.CREDITS_SCREEN, CreditsScreen),
			(cPage.ePage.CHARACTER_SELECT_SCREEN, CharacterSelectScreen),
			(cPage.ePage.FREE_GIFT_SCREEN, FreeGiftScreen),
			(cPage.ePage.DUNGEON_STAGE_COMPLETE_SCREEN, () => ButtonsPage(cPage.ePage.DUNGEON_STAGE_COMPLETE_SCREEN, Flags(false, false, true), cButton.eButton.DUNGEON_STAGE_COMPLETE_CONTINUE)),
			(cPage.ePage.SAILING_STAGE_COMPLETE_SCREEN, () => ButtonsPage(cPage.ePage.SAILING_STAGE_COMPLETE_SCREEN, Flags(false, false, true), cButton.eButton.SAILING_STAGE_COMPLETE_CONTINUE)),
			(cPage.ePage.CONTINUE_SCREEN, ContinueScreen),
			(cPage.ePage.X_M_T_S_SCREEN, XMTSScreen),
			(cPage.ePage.NO_SPADES_SCREEN, NoSpadesScreen),
			(cPage.ePage.LOOT_CAVE_LOSS_SCREEN, () => ButtonsPage(cPage.ePage.LOOT_CAVE_LOSS_SCREEN, Flags(false, false, false), cButton.eButton.TREASURE_CAVE_LOSS_CONTINUE, cButton.eButton.TREASURE_CAVE_LOSS_WATCH_VIDEO)),
			(cPage.ePage.LOOT_CAVE_SECOND_LOSS_SCREEN, () => ButtonsPage(cPage.ePage.LOOT_CAVE_SECOND_LOSS_SCREEN, Flags(false, false, false), cButton.eButton.TREASURE_CAVE_LOSS_CONTINUE)),
			(cPage.ePage.CHARACTER_WON_SCREEN, () => ButtonsPage(cPage.ePage.CHARACTER_WON_SCREEN, Flags(false, false, false), cButton.eButton.SHARE_CHARACTER_SHARE, cButton.eButton.SHARE_CHARACTER_LEAVE)),
			(cPage.ePage.DUPLICATE_CHARACTER_SCREEN, () => ButtonsPage(cPage.ePage.DUPLICATE_CHARACTER_SCREEN, Flags(true, false, false), cButton.eButton.SHARE_CHARACTER_SHARE, cButton.eButton.SHARE_CHARACTER_LEAVE)),
			(cPage.ePage.SET_COMPLETE_SCREEN, SetCompleteScreen),
			(cPage.ePage.PAUSE_SCREEN, () => ButtonsPage(cPage.ePage.PAUSE_SCREEN, Ignore(), cButton.eButton.PAUSE_CONTINUE, cButton.eButton.PAUSE_QUIT)),
			(cPage.ePage.RESUME_PLAY_SCREEN, ResumePlayScreen),
			(cPage.ePage.COIN_SHOP_SCREEN, CoinShopScreen),
			(cPage.ePage.SPADES_SHOP_SCREEN, SpadesShopScreen),
			(cPage.ePage.LIFETIME_SPADES_POPUP_SCREEN, () => StoreItems(ButtonsPage(cPage.ePage.LIFETIME_SPADES_POPUP_SCREEN, Flags(false, true, false), cButton.eButton.LEAVE_LIFETIME_SPADES), FatStore.SPADE_PACK_MEDIUM_ITEM_ID)),
			(cPage.ePage.LIMITED_TIME_OFFER_SCREEN, () => ButtonsPage(cPage.ePage.LIMITED_TIME_OFFER_SCREEN, Flags(true, false, false), cButton.eButton.FREE_COINS_WATCH_AD, cButton.eButton.FREE_COINS_LEAVE)),
			(cPage.ePage.REMOVE_POP_UP_ADS_SCREEN, () => StoreItems(ButtonsPage(cPage.ePage.REMOVE_POP_UP_ADS_SCREEN, Ignore(), cButton.eButton.REMOVE_ADS_BACK), FatStore.REMOVE_ADVERTS_01_ITEM_ID)),
			(cPage.ePage.DISABLE_ADS_SCREEN, () => ButtonsPage(cPage.ePage.DISABLE_ADS_SCREEN, Ignore(), cButton.eButton.ADS_WATCH_AD, cButton.eButton.ADS_NO_THANKS)),
			(cPage.ePage.RATE_ME_SCREEN, () => ButtonsPage(cPage.ePage.RATE_ME_SCREEN, Ignore(), cButton.eButton.RATE_ME_SCREEN_OK, cButton.eButton.RATE_ME_SCREEN_LATER)),
			(cPage.ePage.ALLOW_NOTIFICATIONS_SCREEN, () => ButtonsPage(cPage.ePage.ALLOW_NOTIFICATIONS_SCREEN, Ignore(), cButton.eButton.ALLOW_NOTIFICATIONS_OK, cButton.eButton.ALLOW_NOTIFICATIONS_LATER)),
			(cPage.ePage.ELNEREX_MESSAGE_SCREEN, MessageScreen),
			(cPage.ePage.DEBUG_SCREEN, () => ButtonsPage(cPage.ePage.DEBUG_SCREEN, Ignore(), cButton.eButton.HIDE_DEBUG_SCREEN)),
			(cPage.ePage.CURRENCY_SCREEN, () => CurrencyScreen(cPage.ePage.CURRENCY_SCREEN, cCurrencyDisplay.eCurrencyType.COINS)),
			(cPage.ePage.SPADES_SCREEN, () => CurrencyScreen(cPage.ePage.SPADES_SCREEN, cCurrencyDisplay.eCurrencyType.SPADES)),
			(cPage.ePage.MAP_FRAGMENTS_SCREEN, MapFragmentsScreen),
			(cPage.ePage.TUTORIAL_POPUP_SCREEN, TutorialPopupScreen),
			(cPage.ePage.TUTORIAL_FINGER_SCREEN, TutorialFingerScreen),
			(cPage.ePage.MAP_TRANSITION_SCREEN, () => ButtonsPage(cPage.ePage.MAP_TRANSITION_SCREEN, Ignore())),
			(cPage.ePage.TRANSITION_SCREEN, () => ButtonsPage(cPage.ePage.TRANSITION_SCREEN, Ignore())),
		};

		/// <summary>Buttons whose Android back press is the same as a tap.</summary>
		static readonly HashSet<cButton.eButton> s_BackButtons = new HashSet<cButton.eButton>
		{
			cButton.eButton.PAUSE_GAME, cButton.eButton.PAUSE_CONTINUE, cButton.eButton.SETTINGS_SCREEN_LEAVE, cButton.eButton.CREDITS_SCREEN_LEAVE,
			cButton.eButton.CHARACTER_SELECT_LEAVE, cButton.eButton.FREE_GIFT_LEAVE, cButton.eButton.COIN_STORE_EXIT, cButton.eButton.SPADE_STORE_EXIT,
			cButton.eButton.LEAVE_LIFETIME_SPADES, cButton.eButton.FREE_COINS_LEAVE, cButton.eButton.REMOVE_ADS_BACK, cButton.eButton.ADS_NO_THANKS,
			cButton.eButton.RATE_ME_SCREEN_LATER, cButton.eButton.ALLOW_NOTIFICATIONS_LATER, cButton.eButton.FF_MESSAGE_CLOSE, cButton.eButton.HIDE_DEBUG_SCREEN,
			cButton.eButton.NO_SPADES_EXIT,
		};

		internal static string PagePath(cPage.ePage page)
		{
			// Example: "UI/TITLE_SCREEN". RegisterPages and PageDrawOrder both build paths here,
			// so the registered path and the one the UI manager asks for always match.
			return "UI/" + page;
		}

		internal static void RegisterPages()
		{
			foreach ((cPage.ePage Page, Func<GameObject> Make) entry in s_Pages)
			{
				// Only the factory is stored and the page is built when its path is loaded.
				// StoreItems and SetPanels read the store and character managers at that moment,
				// so those managers must exist first.
				Func<GameObject> make = entry.Make;
				Engine.RegisterResource(PagePath(entry.Page), () => make());
			}
		}

		internal static List<cUIManager.sPageResource> PageDrawOrder()
		{
			List<cUIManager.sPageResource> order = new List<cUIManager.sPageResource>();
			foreach ((cPage.ePage Page, Func<GameObject> Make) entry in s_Pages)
			{
				// Same order as s_Pages.
				order.Add(new cUIManager.sPageResource { m_Type = entry.Page, m_Path = PagePath(entry.Page) });
			}
			return order;
		}

		//-------------------------------------------------------------------------
		// Building blocks
		//-------------------------------------------------------------------------
		static object[] Flags(bool coins, bool spades, bool maps, bool coinStore = false, bool spadeStore = false)
		{
			// Alternating cPage field names and values, in the form Build.Set takes. The coin and
			// spade store buttons default to hidden.
			return new object[] { "m_bShowCoinDisplay", coins, "m_bShowSpadeDisplay", spades, "m_bShowMapsDisplay", maps, "m_bShowCoinStoreButton", coinStore, "m_bShowSpadeStoreButton", spadeStore };
		}

		/// <summary>Overlays leave the currency pages as they are.</summary>
		static object[] Ignore()
		{
			return new object[] { "m_bIgnoreCurrency", true };
		}

		/// <summary>The page root (cPage with its type and controller, the Animator) and its hidden content root, child 0.</summary>
		static GameObject NewPage(cPage.ePage type, object[] flags, out Transform content)
		{
			// The page's Animator sits on the root next to cPage. The free gift page alone gets
			// the controller with the chest event.
			GameObject root = Build.Ui(type.ToString(), null, typeof(Animator));
			cPage page = Build.Add<cPage>(root, "m_Page", type, "m_AnimatorController", PageController(type == cPage.ePage.FREE_GIFT_SCREEN));
			Build.Set(page, flags);
			GameObject contentRoot = Build.Ui("Content", root.transform, typeof(Image));
			// The content starts inactive, so its components do not wake until something activates
			// it. Anything placed on the root beside it is awake from the start.
			contentRoot.SetActive(false);
			content = contentRoot.transform;
			return root;
		}

		/// <summary>
		/// Hidden → TransitionIn → StaticOn (cPageStaticOn ends the transition-in) and TransitionOut → StaticOff
		/// (cPageStaticOff ends the transition-out); the free gift's transition-in launches its chest.
		/// </summary>
		static RuntimeAnimatorController PageController(bool freeGift)
		{
			RuntimeAnimatorController c = new RuntimeAnimatorController(freeGift ? "FreeGiftPage" : "Page");
			// Hidden is the resting start state.
			c.AddState("Hidden", 1f, true);
			RuntimeAnimatorController.State transitionIn = c.AddState("TransitionIn", PageTransitionTime, false, "StaticOn");
			c.AddState("StaticOn", 1f, true).AddBehaviour(new cPageStaticOn());
			c.AddState("TransitionOut", PageTransitionTime, false, "StaticOff");
			c.AddState("StaticOff", 1f, true).AddBehaviour(new cPageStaticOff());
			// TransitionIn can start from rest or cut into a transition-out. TransitionOut starts
			// from the on state or a running transition-in, so a page closed before it has
			// finished showing can still leave.
			foreach (string from in new string[] { "Hidden", "TransitionOut", "StaticOff" })
			{
				c.AddTrigger("TransitionIn", "TransitionIn", from);
			}
			foreach (string from in new string[] { "TransitionIn", "StaticOn" })
			{
				c.AddTrigger("TransitionOut", "TransitionOut", from);
			}
			if (freeGift)
			{
				// 0.1 into the transition-in, the StartChest event goes to the page root, where
				// FreeGiftScreen puts cFreeGiftScreenAnimationEvents.
				transitionIn.AddEvent(0.1f, "StartChest");
			}
			return c;
		}

		/// <summary>A looping default state, and a state per trigger (entered from any state) that goes back to it.</summary>
		static RuntimeAnimatorController TriggerController(string name, string idle, float length, params string[] triggers)
		{
			RuntimeAnimatorController c = new RuntimeAnimatorController(name);
			// The idle state loops, and each trigger's state returns to it once its length has
			// passed.
			c.AddState(idle, 1f, true);
			foreach (string trigger in triggers)
			{
				c.AddState(trigger, length, false, idle);
				c.AddTrigger(trigger, trigger);
			}
			return c;
		}

		static GameObject Button(Transform parent, cButton.eButton type)
		{
			// The object takes the enum's name, e.g. "PAUSE_GAME", which is what "press
			// PAUSE_GAME" matches. It answers the back button only when listed in s_BackButtons.
			GameObject go = Build.Ui(type.ToString(), parent, typeof(Image), typeof(Button));
			Build.Add<cButton>(go, "m_Button", type, "m_RespondToBackButton", s_BackButtons.Contains(type));
			return go;
		}

		/// <summary>A button whose onClick calls method on target, with argument if given (a persistent call of the prefab).</summary>
		static GameObject Clickable(string name, Transform parent, MonoBehaviour target, string method, string argument = null)
		{
			GameObject go = Build.Ui(name, parent, typeof(Image), typeof(Button));
			// With no argument, the method's first parameter receives null.
			Build.Add<PersistentCall>(go, "m_Target", target, "m_Method", method, "m_Argument", argument);
			return go;
		}

		/// <summary>A button per store item in the page's content, named after its item ID, whose onClick buys it.</summary>
		static GameObject StoreItems(GameObject page, params string[] itemIds)
		{
			foreach (string id in itemIds)
			{
				// The store manager is read when the page is built, not when tapped. Each button
				// is named by its item ID, so pressing that name buys the item.
				Clickable(id, page.transform.GetChild(0), cFatStoreManager.GetInstance(), "BuyItem", id);
			}
			// Finish runs again because these buttons were added after ButtonsPage had finished
			// and need the UI layer too.
			return Finish(page);
		}

		static TextMeshProUGUI Text(string name, Transform parent, string text = "")
		{
			TextMeshProUGUI label = Build.Ui(name, parent, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
			label.text = text;
			return label;
		}

		static void Updater(Transform parent, cTextUpdater.eText type)
		{
			// The label is named after its text type, e.g. "HIGH_SCORE".
			Build.Add<cTextUpdater>(Text(type.ToString(), parent).gameObject, "m_Text", type);
		}

		/// <summary>
		/// A holder for the 3D models a page shows (ships, chests, characters), placed where the UI camera
		/// sees them, away from the game world, so their colliders meet nothing of it.
		/// </summary>
		static GameObject ModelHolder(string name, Transform parent)
		{
			GameObject holder = Build.Go(name, parent);
			// Placed far below the game world, so models shown on pages neither overlap it nor
			// collide with it.
			holder.transform.localPosition = new Vector3(0f, -10000f, 0f);
			return holder;
		}

		static AnimationCurve Linear()
		{
			// A straight ramp from (0, 0) to (1, 1).
			return Build.Curve(0f, 0f, 1f, 1f);
		}

		/// <summary>A count-up that eases out and reaches its total a little before the end.</summary>
		static AnimationCurve EaseOut()
		{
			// Keys (0, 0), (0.8, 1) and (1, 1): with a 1-second count-up the total is shown from
			// 0.8 seconds onward.
			return Build.Curve(0f, 0f, 0.8f, 1f, 1f, 1f);
		}

		static GameObject Finish(GameObject root)
		{
			// Includes inactive children, so the hidden content and its subtree are covered. Layer
			// 5 is Unity's built-in UI layer.
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.layer = 5;
			}
			return root;
		}

		static GameObject ButtonsPage(cPage.ePage type, object[] flags, params cButton.eButton[] buttons)
		{
			Transform content;
			GameObject root = NewPage(type, flags, out content);
			foreach (cButton.eButton button in buttons)
			{
				Button(content, button);
			}
			return Finish(root);
		}

		//-------------------------------------------------------------------------
		// Pages
		//-------------------------------------------------------------------------
		static GameObject GameplayScreen()
		{
			Transform content;
			GameObject root = NewPage(cPage.ePage.GAMEPLAY_SCREEN, Flags(true, true, true), out content);
			// The pause button also carries cPauseButton and is handed to the HUD as
			// m_PauseButton.
			GameObject pause = Button(content, cButton.eButton.PAUSE_GAME);
			pause.AddComponent<cPauseButton>();
			Build.Add<cHUDScreen>(content.gameObject, "m_PauseButton", pause, "m_ScoreText", Text("Score", content, "0"));
			return Finish(root);
		}

		static GameObject ResumePlayScreen()
		{
			Transform content;
			GameObject root = NewPage(cPage.ePage.RESUME_PLAY_SCREEN, Ignore(), out content);
			content.gameObject.AddComponent<cResumePlayScreen>();
			return Finish(root);
		}

		static GameObject TitleScreen()
		{
			Transform content;
			// Tap to play needs the title to be the only page up, so it shows no currency pages; its spade store
			// button is its own.
			GameObject root = NewPage(cPage.ePage.TITLE_SCREEN, Flags(false, false, false, false, true), out content);
			// The holder is handed to cTitleScreen as m_DebugButtons, so the screen controls the
			// debug button through it.
			GameObject debug = Build.Ui("DebugButtons", content);
			Button(debug.transform, cButton.eButton.SHOW_DEBUG_SCREEN);
			GameObject tapToPlay = Build.Ui("TapToPlay", content);
			Text("Label", tapToPlay.transform, "Tap to play");
			GameObject noAds = Button(content, cButton.eButton.REMOVE_ADS_ENTER);
			noAds.AddComponent<cRemoveAdsButton>();
			Build.Add<cTitleScreen>(content.gameObject,
				"m_DebugButtons", debug,
				"m_FreeGiftButton", Button(content, cButton.eButton.FREE_GIFT_ENTER),
				"m_CharacterSelectButton", Button(content, cButton.eButton.CHARACTER_SELECT_ENTER),
				"m_FacebookButton", Button(content, cButton.eButton.FB_LIKE_BUTTON),
				"m_NoAdsButton", noAds,
				"m_TapToPlayHolder", tapToPlay);
			GameObject spadeStore = Build.Ui("SpadeStoreButton", content);
			// The SPADE_STORE_OPEN button sits under its own holder, which carries
			// cSpadeStoreButton.
			Build.Add<cSpadeStoreButton>(spadeStore, "m_CoinButton", Button(spadeStore.transform, cButton.eButton.SPADE_STORE_OPEN));
			Button(content, cButton.eButton.SETTINGS_SCREEN_ENTER);
			Button(content, cButton.eButton.SHOW_LEADERBOARDS);
			Updater(content, cTextUpdater.eText.HIGH_SCORE);
			return Finish(root);
		}

		static GameObject SettingsScreen()
		{
			Transform content;
			GameObject root = NewPage(cPage.ePage.SETTINGS_SCREEN, Flags(true, false, false, true), out content);
			Button(content, cButton.eButton.SETTINGS_SCREEN_LEAVE);
			Button(content, cButton.eButton.TOGGLE_MUSIC);
			Button(content, cButton.eButton.TOGGLE_SFX);
			Button(content, cButton.eButton.CREDITS_SCREEN_ENTER);
			Button(content, cButton.eButton.NATIVE_SERVICE_LOGIN);
			Button(content, cButton.eButton.VIEW_ACHIEVEMENTS);

			// A plain Button wired by PersistentCall to OnButtonPress with no argument, not a
			// cButton.
			GameObject replayKit = Build.Ui("TOGGLE_REPLAY_KIT", content, typeof(Image), typeof(Button));
			cReplayKitButton replayKitButton = Build.Add<cReplayKitButton>(replayKit,
				"m_IconOn", Build.Ui("IconOn", replayKit.transform, typeof(Image)),
				"m_IconOff", Build.Ui("IconOff", replayKit.transform, typeof(Image)));
			Build.Add<PersistentCall>(replayKit, "m_Target", replayKitButton, "m_Method", "OnButtonPress");

			// Creates LANGUAGE_ENGLISH and LANGUAGE_SPANISH, each calling ApplyLanguage on its own
			// SetLanguage.
			foreach (string language in new string[] { "English", "Spanish" })
			{
				GameObject languageButton = Build.Ui("LANGUAGE_" + language.ToUpperInvariant(), content, typeof(Image), typeof(Button));
				SetLanguage setLanguage = Build.Add<SetLanguage>(languageButton, "_Language", language);
				Build.Add<PersistentCall>(languageButton, "m_Target", setLanguage, "m_Method", "ApplyLanguage");
			}
			Build.Ui("LANGUAGE_DROPDOWN", content, typeof(Dropdown), typeof(SetLanguageDropdown));

			// A whole-number slider from 0 to 2. "press QUALITY_SLIDER 2" sets its value, and when
			// the value changes onValueChanged runs the PersistentCall, which calls SetNewQuality.
			GameObject quality = Build.Ui("QUALITY_SLIDER", content, typeof(Slider));
			Slider slider = quality.GetComponent<Slider>();
			slider.minValue = 0f;
			slider.maxValue = 2f;
			slider.wholeNumbers = true;
			Build.Add<cSlider>(quality, "m_Slider", cSlider.eSlider.QUALITY, "m_bAccessSliderGlobally", true);
			cQualitySlider qualitySlider = Build.Add<cQualitySlider>(quality, "m_Slider", slider);
			Build.Add<PersistentCall>(quality, "m_Target", qualitySlider, "m_Method", "SetNewQuality");

			Updater(content, cTextUpdater.eText.COMPLETED_RUNS);
			return Finish(root);
		}

		static GameObject CreditsScreen()
		{
			return ButtonsPage(cPage.ePage.CREDITS_SCREEN, Flags(false, false, false),
				cButton.eButton.CREDITS_SCREEN_LEAVE, cButton.eButton.OPEN_MATIZ_FONT_LINK, cButton.eButton.OPEN_LAMINA_FONT_LINK);
		}

		static GameObject ContinueScreen()
		{
			GameObject root = ButtonsPage(cPage.ePage.CONTINUE_SCREEN, Flags(true, false, false, true),
				cButton.eButton.CONTINUE_SCREEN_WATCH_VIDEO, cButton.eButton.CONTINUE_SCREEN_BUY, cButton.eButton.CONTINUE_SCREEN_GIVE_UP);
			// The cost label is added after ButtonsPage has finished, so Finish runs again.
			Updater(root.transform.GetChild(0), cTextUpdater.eText.CONTINUE_COST);
			return Finish(root);
		}

		static GameObject ResultsScreen()
		{
			Transform content;
			GameObject root = NewPage(cPage.ePage.RESULTS_SCREEN, Flags(true, false, false), out content);
			// The player model's holder sits far below the world, like every ModelHolder.
			cResultsPlayer player = ModelHolder("Player", content).AddComponent<cResultsPlayer>();

			GameObject score = Build.Ui("Score", content);
			GameObject high = Build.Ui("HighScore", score.transform);
			GameObject standard = Build.Ui("StandardScore", score.transform);
			// The score waits 0.25, counts for 1 along EaseOut, then its scale goes 1, 1.3 at the
			// half, and back to 1 over 0.3.
			Build.Add<cResultsScoreCountUp>(score,
				"m_fInitialDelay", 0.25f, "m_fCountupTime", 1f, "m_fScalePopTime", 0.3f,
				"m_AnimCurve", EaseOut(), "m_ScalePopCurve", Build.Curve(0f, 1f, 0.5f, 1.3f, 1f, 1f),
				"m_HighscoreHolder", high, "m_StandardScoreHolder", standard,
				"m_StandardScoreText", Text("Value", standard.transform, "0"), "m_HighscoreText", Text("Value", high.transform, "0"),
				"m_Player", player);

			cResultsCountUp coins = null;
			float delay = 0.5f;
			// Delays grow by 0.25 from 0.5, so COINS starts at 0.5, SECRETS at 0.75, DUNGEONS at
			// 1.0 and SAILING at 1.25. Each line is named after its stat.
			foreach (cResultsCountUp.eStatType stat in new cResultsCountUp.eStatType[] { cResultsCountUp.eStatType.COINS, cResultsCountUp.eStatType.SECRETS, cResultsCountUp.eStatType.DUNGEONS, cResultsCountUp.eStatType.SAILING })
			{
				GameObject line = Build.Ui(stat.ToString(), content);
				Text("Value", line.transform, "0");
				cResultsCountUp countUp = Build.Add<cResultsCountUp>(line, "m_StatType", stat, "m_fInitialDelay", delay, "m_fCountupTime", 0.5f, "m_fScalePopTime", 0.3f,
					"m_AnimCurve", EaseOut(), "m_ScalePopCurve", Build.Curve(0f, 1f, 0.5f, 1.3f, 1f, 1f));
				// Keeps only the first count-up, COINS, for the double-coins button.
				coins = coins ?? countUp;
				delay += 0.25f;
			}

			GameObject doubleCoins = Build.Ui("DoubleCoins", content);
			GameObject holder = Build.Ui("ButtonHolder", doubleCoins.transform);
			cResultsDoubleCoinsButton doubleButton = Build.Add<cResultsDoubleCoinsButton>(doubleCoins,
				"m_CoinsCountup", coins, "m_ButtonHolder", holder, "m_DoubleText", Text("Doubled", doubleCoins.transform, "x2").gameObject);
			// Pressing RESULTS_DOUBLE_COINS calls ButtonPress on the double-coins component.
			Clickable("RESULTS_DOUBLE_COINS", holder.transform, doubleButton, "ButtonPress");

			Button(content, cButton.eButton.RESULTS_MAINMENU);
			Button(content, cButton.eButton.GAME_RESULT_SHARE);
			Updater(content, cTextUpdater.eText.PREVIOUS_SCORE);
			return Finish(root);
		}

		static GameObject XMTSScreen()
		{
			Transform content;
			GameObject root = NewPage(cPage.ePage.X_M_T_S_SCREEN, Flags(true, true, true), out content);
			Build.Add<cXMTSScreen>(content.gameObject,
				"m_RewardText", Text("Reward", content),
				"m_Button", Button(content, cButton.eButton.XTMS_CONTINUE),
				"m_CoinSpawnPos", Build.Ui("CoinSpawn", content).transform);
			return Finish(root);
		}

		static GameObject NoSpadesScreen()
		{
			GameObject root = ButtonsPage(cPage.ePage.NO_SPADES_SCREEN, Flags(false, true, false),
				cButton.eButton.NO_SPADES_WATCH_VIDEO, cButton.eButton.NO_SPADES_BUY, cButton.eButton.NO_SPADES_EXIT);
			Transform content = root.transform.GetChild(0);
			// The video spade amount label sits in the content beside the three buttons.
			Build.Add<cNoSpadesScreen>(content.gameObject, "m_VideoSpadesAmount", Text("VideoSpades", content));
			return Finish(root);
		}

		static GameObject CoinShopScreen()
		{
			GameObject root = StoreItems(ButtonsPage(cPage.ePage.COIN_SHOP_SCREEN, Flags(true, false, false), cButton.eButton.COIN_STORE_EXIT), FatStore.COIN_PACK_SMALL_ITEM_ID,
				FatStore.COIN_PACK_MEDIUM_ITEM_ID, FatStore.COIN_PACK_LARGE_ITEM_ID, FatStore.COIN_PACK_HUGE_ITEM_ID, FatStore.COIN_PACK_HUMONGOUS_ITEM_ID);
			Transform content = root.transform.GetChild(0);
			// The balance is keyed by "currency_coins", the same ID State reads.
			Build.Add<cGemsDisplay>(content.gameObject, "m_CurrencySoomlaID", "currency_coins", "m_ValueText", Text("Balance", content));
			GameObject spinner = Build.Ui("Spinner", content);
			// The bounce curve rises to 10 at the half and falls back to 0; one revolution takes
			// 2.
			Build.Add<cCoinSpinner>(spinner, "m_Coin", Build.Ui("Coin", spinner.transform, typeof(Image)), "m_Bounce", Build.Curve(0f, 0f, 0.5f, 10f, 1f, 0f), "m_RevolutionTime", 2f);
			return Finish(root);
		}

		static GameObject SpadesShopScreen()
		{
			GameObject root = StoreItems(ButtonsPage(cPage.ePage.SPADES_SHOP_SCREEN, Flags(true, true, false, true),
				cButton.eButton.SPADE_STORE_EXIT, cButton.eButton.SPADE_LIFETIME_OFFER_OPEN), FatStore.SPADE_PACK_SMALL_ITEM_ID, FatStore.SPADE_PACK_FOR_COINS_ITEM_ID);
			Transform content = root.transform.GetChild(0);
			Build.Add<cGemsDisplay>(content.gameObject, "m_CurrencySoomlaID", "currency_spades", "m_ValueText", Text("Balance", content));
			return Finish(root);
		}

		static GameObject MessageScreen()
		{
			Transform content;
			GameObject root = NewPage(cPage.ePage.ELNEREX_MESSAGE_SCREEN, Ignore(), out content);
			// Both layouts hold a FF_MESSAGE_CLOSE button, so a press finds whichever one is
			// active first.
			GameObject one = Build.Ui("OneButtonLayout", content);
			Button(one.transform, cButton.eButton.FF_MESSAGE_CLOSE);
			GameObject two = Build.Ui("TwoButtonLayout", content);
			Button(two.transform, cButton.eButton.FF_MESSAGE_OK);
			Button(two.transform, cButton.eButton.FF_MESSAGE_CLOSE);
			Build.Add<cFFMessageScreen>(content.gameObject,
				"m_Title", Text("Title", content), "m_Body", Text("Body", content),
				"m_OneButtonLayout", one, "m_TwoButtonLayout", two);
			return Finish(root);
		}

		/// <summary>
		/// A coin or spade counter (IAwake, so it registers as the page wakes); the coin page also holds the coin shop
		/// button. The flying-icon pool sits beside the content, so it is made with the page and waits there while hidden.
		/// </summary>
		static GameObject CurrencyScreen(cPage.ePage type, cCurrencyDisplay.eCurrencyType currency)
		{
			Transform content;
			GameObject root = NewPage(type, Flags(false, false, false), out content);
			GameObject display = Build.Ui("Display", content, typeof(Animation));
			Animation pulse = display.GetComponent<Animation>();
			// The pulse clip is named after the currency, e.g. "COINS_pulse", and lasts 0.3.
			pulse.AddClip(currency + "_pulse", 0.3f);
			GameObject icon = Build.Ui("Icon", display.transform, typeof(Image));
			RectTransform spawner = Build.Ui("Spawner", display.transform).GetComponent<RectTransform>();
			RectTransform target = Build.Ui("Target", display.transform).GetComponent<RectTransform>();
			GameObject particles = Build.Ui("Particles", display.transform);
			GameObject particle = Build.Ui("Particle", particles.transform, typeof(Image), typeof(cCollectableUiObjectParticle));
			// The hidden particle is the template for the pool of 10 that the collect animation
			// uses.
			particle.SetActive(false);

			// Placed on the root beside the content, so it wakes with the page while the content
			// is still hidden.
			cCollectableUiObjectAnimation collect = Build.Add<cCollectableUiObjectAnimation>(Build.Ui("Collectables", root.transform),
				"m_ParticleHolder", particles.transform, "m_OriginalStartTransform", spawner, "m_OriginalEndTransform", target,
				"m_ParticleExample", particle.GetComponent<cCollectableUiObjectParticle>(), "m_nParticleCount", 10);

			Build.Add<cCurrencyDisplay>(display,
				"m_CurrencyType", currency, "m_ValueText", Text("Value", display.transform, "0"),
				"m_SpawnerTransform", spawner, "m_TargetRectTransform", target, "m_ChangeCurve", Linear(),
				"m_CollectableAnim", collect, "m_DisplayItemSpin", icon.AddComponent<cDisplayItemSpin>(), "m_PulseAnim", pulse);

			// Only the coin counter carries the coin store button.
			if (currency == cCurrencyDisplay.eCurrencyType.COINS)
			{
				GameObject coinStore = Build.Ui("CoinStoreButton", content);
				Build.Add<cCoinStoreButton>(coinStore, "m_CoinButton", Button(coinStore.transform, cButton.eButton.COIN_STORE_OPEN));
			}
			return Finish(root);
		}

		static GameObject MapFragmentsScreen()
		{
			Transform content;
			GameObject root = NewPage(cPage.ePage.MAP_FRAGMENTS_SCREEN, Flags(false, false, false), out content);
			GameObject display = Build.Ui("Maps", content);
			GameObject[] icons = new GameObject[3];
			ParticleSystem[] effects = new ParticleSystem[3];
			cMapPieceObject[] pieces = new cMapPieceObject[3];
			for (int i = 0; i < 3; i++)
			{
				icons[i] = Build.Ui("Icon" + i, display.transform, typeof(Image));
				// Icons sit 100 apart at x -100, 0 and 100, and start hidden.
				icons[i].transform.localPosition = new Vector3(-100f + i * 100f, 0f, 0f);
				icons[i].SetActive(false);
				// The effects are parented to the icons' parent, so they stay active while the
				// icons are hidden.
				effects[i] = Build.Go("Effect" + i, icons[i].transform.parent, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
				GameObject piece = Build.Go("MapPiece" + i, display.transform, typeof(MeshFilter), typeof(MeshRenderer));
				piece.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = "MapPiece" };
				piece.SetActive(false);
				pieces[i] = new cMapPieceObject { m_Object = piece };
			}
			Build.Add<cTapesDisplay>(display,
				"m_Icons", icons, "m_Effects", effects, "m_mapTransform", Build.Ui("MapSpawn", display.transform).GetComponent<RectTransform>(),
				"m_ExplodeScaleCurve", Linear(), "m_HomingPositionCurve", Linear(), "m_HomingScaleCurve", Linear(), "m_3DMaps", pieces);
			return Finish(root);
		}

		static GameObject TutorialPopupScreen()
		{
			Transform content;
			GameObject root = NewPage(cPage.ePage.TUTORIAL_POPUP_SCREEN, Ignore(), out content);
			GameObject upper = Build.Ui("UpperPanel", content, typeof(Image));
			GameObject lower = Build.Ui("LowerPanel", content, typeof(Image));
			Build.Add<cTutorialPopupScreen>(content.gameObject,
				"m_UpperPanel", upper, "m_UpperTitleText", Text("Title", upper.transform), "m_UpperBodyText", Text("Body", upper.transform),
				"m_LowerPanel", lower, "m_LowerTitleText", Text("Title", lower.transform), "m_LowerBodyText", Text("Body", lower.transform),
				"m_FreeGiftButton", Button(content, cButton.eButton.FREE_GIFT_ENTER),
				"m_CharacterSelectButton", Button(content, cButton.eButton.CHARACTER_SELECT_ENTER),
				"m_ContinueButton", Button(content, cButton.eButton.TUTORIAL_POPUP_CONTINUE),
				"m_SpadesShopButton", Button(content, cButton.eButton.SPADE_STORE_OPEN));
			return Finish(root);
		}

		/// <summary>
		/// The finger and its Animator sit beside the content: the screen finds the Animator as the page wakes,
		/// while the content is still hidden, and shows the finger and background itself.
		/// </summary>
		static GameObject TutorialFingerScreen()
		{
			Transform content;
			GameObject root = NewPage(cPage.ePage.TUTORIAL_FINGER_SCREEN, Ignore(), out content);
			// The finger goes on the root, not the content, for the reason given above.
			GameObject finger = Build.Ui("Finger", root.transform, typeof(Animator));
			Build.Set(finger.GetComponent<Animator>(), "m_Controller", TriggerController("TutorialFinger", "Idle", 1f, "Tap", "SwipeRight", "SwipeLeftRight", "LootCaveTap"));
			GameObject background = Build.Ui("Background", finger.transform, typeof(Image));
			background.SetActive(false);
			Build.Add<cTutorialFingerScreen>(finger, "m_Background", background, "m_FingerHolder", Build.Ui("FingerHolder", finger.transform, typeof(Image)));
			return Finish(root);
		}

		static GameObject FreeGiftScreen()
		{
			Transform content;
			GameObject root = NewPage(cPage.ePage.FREE_GIFT_SCREEN, Flags(true, true, true), out content);
			GameObject buttons = Build.Ui("Buttons", content, typeof(Animator));
			// The buttons rest in Hidden; Accept and SecondChance each play for 0.5 and return to
			// Hidden.
			Build.Set(buttons.GetComponent<Animator>(), "m_Controller", TriggerController("FreeGiftButtons", "Hidden", 0.5f, "Accept", "SecondChance"));
			Button(buttons.transform, cButton.eButton.FREE_GIFT_LEAVE);
			Button(buttons.transform, cButton.eButton.FREE_GIFT_WATCH_VIDEO);

			cFreeGiftScreen screen = Build.Add<cFreeGiftScreen>(content.gameObject,
				"m_ButtonAnimator", buttons.GetComponent<Animator>(),
				"m_RewardText", Text("Reward", content),
				"m_ShipParentObject", ModelHolder("ShipParent", content),
				"m_ChestPrefab", FreeGiftChest(),
				"m_DriftwoodChestHolder", ModelHolder("DriftwoodChestHolder", content));
			// Added after the screen component exists, because the screen is both the click target
			// and the owner of the field.
			Build.Set(screen, "m_ChestButton", Clickable("FREE_GIFT_CHEST", content, screen, "TappedChest"));
			// Placed on the root, where the page Animator sends StartChest.
			Build.Add<cFreeGiftScreenAnimationEvents>(root, "m_Screen", screen);
			return Finish(root);
		}

		/// <summary>The chest the gift ship brings: launched onto the driftwood, then opened by a tap.</summary>
		static GameObject FreeGiftChest()
		{
			// A 3D model made with Build.Go, so it is not put on the UI layer.
			GameObject chest = Build.Go("FreeGiftChest", null, typeof(Animator), typeof(MeshFilter), typeof(MeshRenderer));
			chest.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = "FreeGiftChest" };
			RuntimeAnimatorController c = new RuntimeAnimatorController("FreeGiftChest");
			c.AddState("FreeGift_chest_idle", 1f, true);
			// The launch returns to idle, while the opening ends in the looping open state.
			// LaunchChest and open_chest are the triggers.
			c.AddState("FreeGift_chest_launch", 1f, false, "FreeGift_chest_idle");
			c.AddState("FreeGift_chest_opening", 1f, false, "FreeGift_chest_open");
			c.AddState("FreeGift_chest_open", 1f, true);
			c.AddTrigger("LaunchChest", "FreeGift_chest_launch");
			c.AddTrigger("open_chest", "FreeGift_chest_opening");
			Build.Set(chest.GetComponent<Animator>(), "m_Controller", c);
			Build.Add<cFreeGiftChest>(chest, "m_PrizeHolder", Build.Go("PrizeHolder", chest.transform));
			return chest;
		}

		static GameObject CharacterSelectScreen()
		{
			Transform content;
			GameObject root = NewPage(cPage.ePage.CHARACTER_SELECT_SCREEN, Flags(true, false, false, true), out content);
			// The set panels go under ScrollContent, which the screen moves.
			GameObject scroll = Build.Ui("ScrollContent", content);
			Build.Add<cCharacterSelectScreen>(content.gameObject,
				"m_SetPanels", SetPanels(scroll.transform),
				"m_ScrollContent", scroll.transform,
				"m_CentrePoint", Build.Ui("CentrePoint", content).transform);
			Button(content, cButton.eButton.CHARACTER_SELECT_ACCEPT);
			Button(content, cButton.eButton.CHARACTER_SELECT_LEAVE);
			return Finish(root);
		}

		static GameObject SetCompleteScreen()
		{
			GameObject root = ButtonsPage(cPage.ePage.SET_COMPLETE_SCREEN, Flags(false, false, false),
				cButton.eButton.SET_UNLOCKED_SHARE, cButton.eButton.SHARE_CHARACTER_LEAVE);
			Transform content = root.transform.GetChild(0);
			// Here the panels go straight under the content, with no scroll holder.
			Build.Add<cSetUnlockedScreen>(content.gameObject, "m_SetPanels", SetPanels(content), "m_SetNameText", Text("SetName", content));
			return Finish(root);
		}

		/// <summary>
		/// A panel per character set the character manager lists (as the prefab lists the same crew), with a slot
		/// per character holding its select model; no ship placeholder, as the panels wake hidden.
		/// </summary>
		static List<cSetPanel> SetPanels(Transform parent)
		{
			List<cSetPanel> panels = new List<cSetPanel>();
			// Read when the page is built; before the master manager or its character manager
			// exists, no panels are made.
			cCharacterManager characters = cMasterManager.GetInstance() != null ? cMasterManager.GetInstance().m_CharacterManager : null;
			if (characters == null)
			{
				return panels;
			}
			// One controller is shared by every select model. Each triggered state plays for 1.5
			// and returns to select_idle.
			RuntimeAnimatorController controller = TriggerController("CharacterSelect", "select_idle", 1.5f,
				"select_locked", "select_unlocked", "celebrate_flip", "intro_wave", "intro_lookaround");
			foreach (cCharacterManager.eCharacterSets set in Enum.GetValues(typeof(cCharacterManager.eCharacterSets)))
			{
				// A set with no characters gets no panel.
				List<cCharacterManager.cCharacterItem> items = characters.m_Characters.FindAll(item => item.m_Set == set);
				if (items.Count == 0)
				{
					continue;
				}
				GameObject panel = Build.Ui("Set_" + set, parent);
				// Spacing counts only the panels already made, so skipped sets leave no gap: the
				// third panel sits at x 3000.
				panel.transform.localPosition = new Vector3(panels.Count * 1500f, 0f, 0f);
				List<cSetPanelObject> slots = new List<cSetPanelObject>();
				for (int i = 0; i < items.Count; i++)
				{
					GameObject slot = Build.Ui(items[i].m_SoomlaID, panel.transform);
					// Slots are 300 apart and named after the character's ID.
					slot.transform.localPosition = new Vector3(i * 300f, 0f, 0f);
					GameObject highlight = Build.Ui("Highlight", slot.transform, typeof(Image));
					highlight.SetActive(false);
					GameObject model = Build.Go("Model", slot.transform, typeof(Animator), typeof(MeshFilter), typeof(MeshRenderer));
					Build.Set(model.GetComponent<Animator>(), "m_Controller", controller);
					model.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = items[i].m_SoomlaID };
					// Fidgets pick between intro_wave and intro_lookaround, with intervals ranging
					// from 4 to 8.
					Build.Add<cCharacterSelectObject>(model,
						"m_UnlockedTrigger", "select_unlocked", "m_LockedTrigger", "select_locked", "m_CelebrateTrigger", "celebrate_flip",
						"m_FidgetTriggers", new string[] { "intro_wave", "intro_lookaround" }, "m_FidgetAnimInterval", new Vector2(4f, 8f));
					slots.Add(Build.Add<cSetPanelObject>(slot, "m_SoomlaID", items[i].m_SoomlaID, "m_Highlight", highlight));
				}
				panels.Add(Build.Add<cSetPanel>(panel,
					"m_Set", set, "m_BuyButton", Build.Ui("BuySet", panel.transform, typeof(Image)),
					"m_BonusText", Text("Bonus", panel.transform), "m_Characters", slots));
			}
			return panels;
		}
	}
}
