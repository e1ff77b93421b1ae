/*
 * Walks the UI pages through the same Play helpers. Tests press named buttons, send the back key,
 * taps and swipes, then check which pages are shown, label texts, store balances and captured log
 * lines. Pages come in and go out through transitions, so most presses are followed by Settle, and
 * a press made mid-transition is refused. Store checks use whole balances: a price is read as the
 * difference between what was granted and what is left. Each test ends by requiring that no
 * exception was thrown inside game code.
 */
using System;
using System.IO;
using ElneRex.Store;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
	/// <summary>
	/// The UI pages: navigation and transitions, the back key, the title, pause, results, the store
	/// pages, free gift, tutorials, character select, sharing, settings, and the studio message.
	/// </summary>
	public class PagesTests
	{

		static string TextOf(string name)
		{
			// Returns the first TextMeshProUGUI text found on the named object or below it. The
			// name must exist, or Find gives null and this call throws.
			return Find(name).GetComponentInChildren<TextMeshProUGUI>().text;
		}

		[Fact]
		public void Job2_ButtonsMoveBetweenPagesOnceTheirPageHasComeIn()
		{
			Title();
			// The title is the only page up.
			Assert.Equal(1, Ui.GetActivePageCount());

			Press("SETTINGS_SCREEN_ENTER");
			// Still coming in: its buttons are locked, so a press does nothing.
			Assert.True(Ui.TryGetPage(cPage.ePage.SETTINGS_SCREEN).IsInTransition());
			// GameHost.Press returns whether the press was taken, so false here shows the locked
			// button refused it.
			Assert.False(GameHost.Press("SETTINGS_SCREEN_LEAVE"));
			Settle();
			// Settings replaces the title rather than opening over it.
			Assert.False(Shown(cPage.ePage.TITLE_SCREEN));
			// The settings page shows coins only.
			Assert.True(Shown(cPage.ePage.CURRENCY_SCREEN));
			Assert.False(Shown(cPage.ePage.SPADES_SCREEN) || Shown(cPage.ePage.MAP_FRAGMENTS_SCREEN));

			// Credits replace settings in turn. Leaving credits and then settings must bring the
			// title back as the single active page.
			Press("CREDITS_SCREEN_ENTER");
			Settle();
			Assert.True(Shown(cPage.ePage.CREDITS_SCREEN));
			Assert.False(Shown(cPage.ePage.SETTINGS_SCREEN));
			Press("CREDITS_SCREEN_LEAVE");
			Settle();
			Press("SETTINGS_SCREEN_LEAVE");
			Settle();
			Assert.True(Shown(cPage.ePage.TITLE_SCREEN));
			Assert.Equal(1, Ui.GetActivePageCount());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job3_Issue6_TheBackKeyPressesTheNewestBackButton()
		{
			Title();
			Press("SETTINGS_SCREEN_ENTER");
			Settle();
			// The coin shop opens over the settings: both have a back button; the shop's came last.
			Press("COIN_STORE_OPEN");
			Settle();
			Assert.True(Shown(cPage.ePage.COIN_SHOP_SCREEN));

			// Escape presses only the newest back button, the shop's, so settings stays up
			// underneath it.
			GameHost.Key(KeyCode.Escape);
			Settle();
			Assert.False(Shown(cPage.ePage.COIN_SHOP_SCREEN));
			Assert.True(Shown(cPage.ePage.SETTINGS_SCREEN));

			GameHost.Key(KeyCode.Escape);
			Settle();
			Assert.False(Shown(cPage.ePage.SETTINGS_SCREEN));
			Assert.True(Shown(cPage.ePage.TITLE_SCREEN));

			// No back button on the title: the key does nothing.
			GameHost.Key(KeyCode.Escape);
			Settle();
			Assert.True(Shown(cPage.ePage.TITLE_SCREEN));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Issue6_PagesRefreshTheirTextUpdaters()
		{
			Title();
			// A fresh save shows a high score of 0.
			Assert.Equal("0", TextOf("HIGH_SCORE"));

			// Showing a page refreshes its texts at once, before any frame has run.
			Ui.ShowPage(cPage.ePage.SETTINGS_SCREEN);
			// The expected count is read from the stats themselves, so it matches whatever the
			// save holds.
			Assert.Equal(cSaveDataComponent_Stats.GetInstance().GetNumberOfCompletedRuns().ToString(), TextOf("COMPLETED_RUNS"));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job4_TheTitleOffersTapToPlayAndTheButtonsOfCompletedTutorials()
		{
			Title();
			// Tap to play must appear within a budget of 2.
			Assert.True(Start.WaitFor(() => Find("TapToPlay") != null, 2));
			Assert.Null(Find("DebugButtons"));
			// On a first start, with no tutorials completed, these four title buttons are absent.
			foreach (string locked in new[] { "FREE_GIFT_ENTER", "CHARACTER_SELECT_ENTER", "FB_LIKE_BUTTON", "REMOVE_ADS_ENTER" })
			{
				Assert.Null(Find(locked));
			}
			// A stray gameplay page over the title is taken away again.
			Ui.ShowPage(cPage.ePage.GAMEPLAY_SCREEN);
			Assert.True(Start.WaitFor(() => Settled() && !Shown(cPage.ePage.GAMEPLAY_SCREEN), 120));

			Veteran();
			Assert.True(Start.WaitFor(() => Find("TapToPlay") != null, 2));
			foreach (string unlocked in new[] { "FREE_GIFT_ENTER", "CHARACTER_SELECT_ENTER", "FB_LIKE_BUTTON", "REMOVE_ADS_ENTER" })
			{
				// After Veteran, the same four buttons exist.
				Assert.NotNull(Find(unlocked));
			}
			// With another page up there is no tap to play.
			Press("REMOVE_ADS_ENTER");
			Settle();
			Assert.Null(Find("TapToPlay"));
			Press("REMOVE_ADS_BACK");
			Settle();
			// One further wait after the page has left is needed before tap to play comes back.
			GameHost.Wait(1);
			Assert.NotNull(Find("TapToPlay"));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job11_PauseFreezesTheRunATapMovesToTheResumePageAndQuitLeaves()
		{
			Title();
			GameHost.Tap(540f, 960f);
			Settle();
			Assert.NotNull(Find("PAUSE_GAME"));

			Press("PAUSE_GAME");
			// Pausing stops time at once and hides the pause button before the page has settled.
			Assert.Equal(0f, Time.timeScale);
			Assert.Null(Find("PAUSE_GAME"));
			Settle();
			Assert.True(Shown(cPage.ePage.PAUSE_SCREEN));

			// A tap on the pause page moves to the resume page. Time stays at 0 until that page
			// has run and left.
			GameHost.Tap(540f, 960f);
			Settle();
			Assert.False(Shown(cPage.ePage.PAUSE_SCREEN));
			Assert.True(Shown(cPage.ePage.RESUME_PLAY_SCREEN));
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Start.WaitFor(() => Time.timeScale == 1f && Settled() && !Shown(cPage.ePage.RESUME_PLAY_SCREEN), 300));
			Assert.NotNull(Find("PAUSE_GAME"));

			Press("PAUSE_GAME");
			Settle();
			// Quitting restores timeScale to 1 at once, before the game state returns to
			// TITLE_SCREEN.
			Press("PAUSE_QUIT");
			Assert.Equal(1f, Time.timeScale);
			Assert.True(Start.WaitFor(() => Settled() && Master.m_GameManager.m_State == cGameManager.eState.TITLE_SCREEN, 600));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job12_TheResultsCountUpTheRunAndTheMainMenuReturnsToTheTitle()
		{
			Veteran();
			DieInTheDungeon();
			// The continue price comes from the store item bp_continue_for_coins and appears as a
			// whole number on CONTINUE_COST.
			int cost = (int)cFatStoreManager.GetInstance().GetItemCostAsDouble("bp_continue_for_coins");
			Assert.Equal(cost.ToString(), TextOf("CONTINUE_COST"));
			int score = cDungeon_Manager.GetInstance().GetScore();
			GiveUpToResults();

			// Wait(120) lets the count-up finish before the labels are read.
			GameHost.Wait(120);
			// The first run beats the old best of 0, so the high-score display took over.
			Assert.Null(Find("StandardScore"));
			Assert.Equal(score.ToString(), TextOf("HighScore"));
			Assert.Equal("0", TextOf("DUNGEONS"));
			Assert.Equal(score.ToString(), TextOf("PREVIOUS_SCORE"));

			Press("RESULTS_MAINMENU");
			Assert.True(Start.WaitFor(OnTitle, 900));
			Assert.False(Shown(cPage.ePage.RESULTS_SCREEN));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job12_AScoreJustPastTheOldBestShowsAsANewHighScoreOnceCounted()
		{
			Veteran();
			DieInTheDungeon();
			int score = cDungeon_Manager.GetInstance().GetScore();
			// With the best at score - 1, for example 57 against a run of 58, only the last
			// counted value beats it. The high-score display must still take over on that last
			// step.
			Master.m_SaveDataPlayer.GetSaveData().SetHighScore(score - 1);
			// A count-up whose curve reaches the full score only at its end.
			Ui.TryGetPage(cPage.ePage.RESULTS_SCREEN).GetComponentInChildren<cResultsScoreCountUp>(true).m_AnimCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
			GiveUpToResults();

			GameHost.Wait(120);
			Assert.Null(Find("StandardScore"));
			Assert.Equal(score.ToString(), TextOf("HighScore"));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Issue10_ADoubleCoinsVideoOnTheResultsGivesTheRunsCoinsAgain()
		{
			Veteran();
			// The run picks up 12 coins.
			DieInTheDungeon(() => cSaveDataComponent_Stats.GetInstance().IncreaseTempStat(cSaveDataComponent_Stats.eStats.COINS_COLLECTED, 12));
			GiveUpToResults();
			// The balance on the results page is the base for the doubling check.
			int coins = Balance("currency_coins");
			// A second button that wakes beside the first destroys itself and leaves the first in place.
			UnityEngine.Object.Instantiate(Find("DoubleCoins"));

			Press("RESULTS_DOUBLE_COINS");
			// The balance rises by the run's 12 coins only once, and the doubled stat reads 1,
			// even though two buttons woke.
			Assert.Equal(coins + 12, Balance("currency_coins"));
			Assert.Equal(1, TempStat(cSaveDataComponent_Stats.eStats.DOUBLED_RESULTS_COINS));
			Assert.Null(Find("RESULTS_DOUBLE_COINS"));
			Assert.NotNull(Find("Doubled"));
			// The coin line counts on from 12 to 24.
			Assert.True(Start.WaitFor(() => TextOf("COINS") == "24", 300));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job20_Issue10_AShareGoesThroughFatAppToTheAndroidShareSheet()
		{
			Veteran();
			DieInTheDungeon();
			GiveUpToResults();
			// The share text must quote this score, the run's PREVIOUS_TEMP_STAT.
			int score = cSaveDataComponent_Stats.GetInstance().GetStatAsInt(cSaveDataComponent_Stats.eStats.PLAYER_SCORE, cSaveDataComponent_Stats.eStatType.PREVIOUS_TEMP_STAT);

			string log = Output(() =>
			{
				Press("GAME_RESULT_SHARE");
				GameHost.Wait(2);
			});
			// The Android calls show in the log: an ACTION_SEND intent whose text has the score,
			// started through a chooser.
			Assert.Contains("Intent.ACTION_SEND", log);
			Assert.Contains("scored " + score + " points", log);
			Assert.Contains("startActivity(android.content.Intent.createChooser())", log);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Issue10_AStudioMessageFromTheRemoteDataFileShowsOnTheTitle()
		{
			string path = Start.NewDataFolder();
			File.WriteAllText(Path.Combine(path, "remotedata.xml"),
				"<remotedata><message id=\"news-1\"><title>Ahoy</title><body>New crew aboard</body><url>http://example.com/news</url></message></remotedata>");
			Title(path);
			// The message has a url, so the two-button layout is used. OK opens the url, and the
			// message id is kept under FFMessageShownID.
			Assert.True(Shows(cPage.ePage.ELNEREX_MESSAGE_SCREEN, 120));
			cFFMessageScreen message = Ui.TryGetPage(cPage.ePage.ELNEREX_MESSAGE_SCREEN).GetComponentInChildren<cFFMessageScreen>();
			Assert.Equal("Ahoy", message.m_Title.text);
			Assert.Equal("New crew aboard", message.m_Body.text);
			Assert.NotNull(Find("TwoButtonLayout"));
			Assert.Null(Find("OneButtonLayout"));

			string log = Output(() => Press("FF_MESSAGE_OK"));
			Assert.Contains("OpenURL: http://example.com/news", log);
			Settle();
			Assert.False(Shown(cPage.ePage.ELNEREX_MESSAGE_SCREEN));
			Assert.Equal("news-1", PlayerPrefs.GetString("FFMessageShownID"));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job13_StoreButtonsOpenTheShopsSpadesForCoinsTakeTheirPriceAndAnUnaffordableCaptainOpensTheCoinShop()
		{
			Veteran();
			Press("SPADE_STORE_OPEN");
			Settle();
			Assert.True(Shown(cPage.ePage.SPADES_SHOP_SCREEN) && Shown(cPage.ePage.SPADES_SCREEN) && Shown(cPage.ePage.CURRENCY_SCREEN));
			Assert.False(Shown(cPage.ePage.TITLE_SCREEN));
			cFatStoreManager.GetInstance().GiveItemForFree(FatStore.COINS_CURRENCY_ITEM_ID, 30, "Test");
			// Pressing the item's button buys a spade pack for coins. From no coins plus the 30
			// granted, 5 remain, so the pack cost 25, and one spade is added.
			Press(FatStore.SPADE_PACK_FOR_COINS_ITEM_ID);
			Assert.Equal(5, Balance(FatStore.COINS_CURRENCY_ITEM_ID));
			Assert.Equal(1, Balance(FatStore.SPADES_CURRENCY_ITEM_ID));
			Press("COIN_STORE_OPEN");
			Settle();
			Assert.True(Shown(cPage.ePage.COIN_SHOP_SCREEN));
			// The coin shop's display shows the same coin balance the store holds.
			Assert.Equal(Balance("currency_coins").ToString(), Ui.TryGetPage(cPage.ePage.COIN_SHOP_SCREEN).GetComponentInChildren<cGemsDisplay>().m_ValueText.text);
			Press("COIN_STORE_EXIT");
			Settle();
			Press("SPADE_LIFETIME_OFFER_OPEN");
			Settle();
			Assert.True(Shown(cPage.ePage.LIFETIME_SPADES_POPUP_SCREEN));
			Press("LEAVE_LIFETIME_SPADES");
			Settle();
			Assert.False(Shown(cPage.ePage.LIFETIME_SPADES_POPUP_SCREEN));
			Press("SPADE_STORE_EXIT");
			Settle();
			Assert.True(Shown(cPage.ePage.TITLE_SCREEN));

			// Blackbeard, fourth of the pirates, costs 150 coins the player hasn't got.
			cFatStoreManager.GetInstance().GiveItemForFree(FatStore.COINS_CURRENCY_ITEM_ID, 100, "Test");
			Press("CHARACTER_SELECT_ENTER");
			Settle();
			// Each left swipe moves one captain on, so three swipes from the first reach the
			// fourth.
			for (int i = 0; i < 3; i++)
			{
				GameHost.Swipe("left");
			}
			Press("CHARACTER_SELECT_ACCEPT");
			// 105 coins is short of 150. Accepting pulses the coin counter and opens the coin shop
			// instead of buying, and the balance stays at 105.
			Assert.True(Master.m_CoinDisplay.m_PulseAnim.IsPlaying(cCurrencyDisplay.eCurrencyType.COINS + "_pulse"));
			Settle();
			Assert.True(Shown(cPage.ePage.COIN_SHOP_SCREEN));
			Assert.Equal(0, Balance(FatStore.CHARACTER_CAPTAIN_BLACKBEARD_ITEM_ID));
			Assert.Equal(105, Balance(FatStore.COINS_CURRENCY_ITEM_ID));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job13_CoinsStillFlyingWhenTheCounterHidesAreGoneWhenItShowsAgain()
		{
			Veteran();
			Press("SETTINGS_SCREEN_ENTER");
			Settle();
			// Giving 30 coins sends collectible particles toward the counter; 10 are in flight two
			// waits later.
			Master.m_CoinDisplay.GiveCurrency(cCurrencyDisplay.eReason.FREE_GIFT_REWARD, 30);
			GameHost.Wait(2);
			Assert.Equal(10, Master.m_CoinDisplay.m_CollectableAnim.GetActiveParticleCount());

			Press("SETTINGS_SCREEN_LEAVE");
			// The currency page is hidden while particles are still flying. When it is shown
			// again, none may be active.
			Assert.True(Start.WaitFor(() => Settled() && !Shown(cPage.ePage.CURRENCY_SCREEN), 120));
			Press("SETTINGS_SCREEN_ENTER");
			Assert.Equal(0, Master.m_CoinDisplay.m_CollectableAnim.GetActiveParticleCount());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job15_Job18_TheFreeGiftTutorialLeadsToTheChestWhosePrizeAVideoDoubles()
		{
			// Returning with TUTORIAL_DUNGEON done brings up the next tutorial popup. It has text
			// but no continue button, so the free gift button is the way on.
			Returning(0, cTutorialManager.eTutorialIndex.TUTORIAL_DUNGEON);
			Assert.True(Shows(cPage.ePage.TUTORIAL_POPUP_SCREEN, 120));
			Assert.NotEqual("", Find("UpperPanel").GetComponentInChildren<TextMeshProUGUI>().text);
			Assert.Null(Find("TUTORIAL_POPUP_CONTINUE"));

			Press("FREE_GIFT_ENTER");
			Settle();
			Assert.True(Shown(cPage.ePage.FREE_GIFT_SCREEN));
			Assert.False(Shown(cPage.ePage.TUTORIAL_POPUP_SCREEN));
			Assert.True(Start.WaitFor(() => Find("FREE_GIFT_CHEST") != null, 60));
			int coins = Balance("currency_coins");

			Press("FREE_GIFT_CHEST");
			Assert.True(Start.WaitFor(() => Balance("currency_coins") > coins, 120));
			// The prize is whatever the chest added; for example, going from 50 to 80 gives 30.
			int prize = Balance("currency_coins") - coins;
			Assert.NotEqual("", Find("Reward").GetComponent<TextMeshProUGUI>().text);
			Assert.True(Start.WaitFor(() => Master.m_SaveDataPlayer.GetSaveData().GetFreeGiftRecievedCount() == 1, 5));
			Assert.True(Master.m_TutorialManager.IsTutorialComplete(cTutorialManager.eTutorialIndex.TUTORIAL_FREE_GIFT));
			// The coins fly into the counter.
			Assert.True(Start.WaitFor(() => Master.m_CoinDisplay.GetActualValue() == coins + prize, 300));

			// The video pays the prize again, so the balance ends at base plus twice the prize: 50
			// + 2 × 30 = 110 in that example.
			Press("FREE_GIFT_WATCH_VIDEO");
			Assert.Equal(coins + 2 * prize, Balance("currency_coins"));
			Press("FREE_GIFT_LEAVE");
			Assert.True(Start.WaitFor(OnTitle, 300));
			Assert.False(Shown(cPage.ePage.FREE_GIFT_SCREEN));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job15_TheGiftOpensAgainOnlyOnceItsTimerHasRunOut()
		{
			Veteran();
			// Opens the gift, waits for the received count to reach the given number, and returns
			// to the title.
			Action<int> collect = count =>
			{
				Press("FREE_GIFT_ENTER");
				Assert.True(Start.WaitFor(() => Find("FREE_GIFT_CHEST") != null, 120));
				Press("FREE_GIFT_CHEST");
				Assert.True(Start.WaitFor(() => Master.m_SaveDataPlayer.GetSaveData().GetFreeGiftRecievedCount() == count, 120));
				Press("FREE_GIFT_LEAVE");
				Assert.True(Start.WaitFor(OnTitle, 300));
			};
			collect(1);

			// Straight back: the next gift is 300 seconds away, so the title stays and nothing is paid.
			Press("FREE_GIFT_ENTER");
			Settle();
			Assert.True(OnTitle());
			Assert.False(Shown(cPage.ePage.FREE_GIFT_SCREEN));
			// The count stays at 1, so no second gift was paid.
			Assert.Equal(1, Master.m_SaveDataPlayer.GetSaveData().GetFreeGiftRecievedCount());

			// Once the timer runs out the gift is due again; the new gift ship replaces the old before physics runs.
			Master.m_FreeGiftManager.SetTimeRemainingToZero();
			collect(2);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job18_TheFirstRunPointsTheFingerAtTheScreen()
		{
			Title();
			GameHost.Tap(540f, 960f);
			Assert.True(Start.WaitFor(() => Shown(cPage.ePage.TUTORIAL_FINGER_SCREEN), 60));
			GameObject holder = Find("FingerHolder");
			Assert.NotNull(holder);
			// The finger's animator sits on FingerHolder's parent and must be in its Tap state on
			// layer 0.
			Assert.True(holder.transform.parent.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Tap"));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job19_CharacterSelectScrollsTheCrewAndAcceptEquips()
		{
			Veteran();
			Press("CHARACTER_SELECT_ENTER");
			Settle();
			Assert.True(Shown(cPage.ePage.CHARACTER_SELECT_SCREEN));
			Assert.Equal(cGameManager.eState.CHARACTER_SELECT_DISPLAY, Master.m_GameManager.m_State);
			cCharacterSelectScreen screen = Master.m_CharacterManager.m_CharacterScreen;
			// Six captain panels are laid out.
			Assert.Equal(6, screen.m_SetPanels.Count);

			// Morgan is next to Drake; he is sold for real money, which stays unpaid.
			GameHost.Swipe("left");
			// Build.Get reads the screen's m_nCurrentIndex field. One left swipe from Drake at 0
			// moves to 1.
			Assert.Equal(1, (int)Build.Get(screen, "m_nCurrentIndex"));
			Press("CHARACTER_SELECT_ACCEPT");
			Settle();
			// Accepting a captain sold for real money, while it is unpaid, neither grants him nor
			// leaves the page.
			Assert.Equal(0, Balance(FatStore.CHARACTER_MORGAN_ITEM_ID));
			Assert.True(Shown(cPage.ePage.CHARACTER_SELECT_SCREEN));

			GameHost.Swipe("right");
			Press("CHARACTER_SELECT_ACCEPT");
			// Swiping back right to Drake and accepting equips him, saves him as the equipped
			// character and returns to the title.
			Assert.True(Shows(cPage.ePage.TITLE_SCREEN, 300));
			Assert.False(Shown(cPage.ePage.CHARACTER_SELECT_SCREEN));
			Assert.Equal(FatStore.CHARACTER_DRAKE_ITEM_ID, Master.m_CharacterManager.m_EquippedCharacter.m_SoomlaID);
			Assert.Equal(FatStore.CHARACTER_DRAKE_ITEM_ID, Master.m_SaveDataPlayer.GetSaveData().GetEquippedCharacter());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job13_Job19_ACaptainBoughtWithCoinsIsPaidThroughTheStore()
		{
			Veteran();
			cFatStoreManager.GetInstance().GiveItemForFree(FatStore.COINS_CURRENCY_ITEM_ID, 200, "Test");
			Press("CHARACTER_SELECT_ENTER");
			Settle();
			for (int i = 0; i < 3; i++)
			{
				GameHost.Swipe("left");
			}
			// The purchase must go through the store as a virtual purchase in coins, not as a free
			// grant. 200 − 150 leaves 50 coins and one Blackbeard.
			string log = Output(() => Press("CHARACTER_SELECT_ACCEPT"));
			Assert.Contains("Virtual Purchase - currency_coins", log);
			Assert.DoesNotContain("Free IG Item", log);
			Assert.Equal(50, Balance(FatStore.COINS_CURRENCY_ITEM_ID));
			Assert.Equal(1, Balance(FatStore.CHARACTER_CAPTAIN_BLACKBEARD_ITEM_ID));
			Settle();
			// A bought captain brings up the character-won page, which names him as the last
			// awarded.
			Assert.True(Shown(cPage.ePage.CHARACTER_WON_SCREEN));
			Assert.Equal(FatStore.CHARACTER_CAPTAIN_BLACKBEARD_ITEM_ID, Master.m_CharacterManager.GetLastAwardedCharacter().m_SoomlaID);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job21_SettingsToggleTheSoundsAndTheCreditsOpenTheFontLinks()
		{
			Title();
			Press("SETTINGS_SCREEN_ENTER");
			Settle();
			cSaveDataComponent_Player.cPlayerSaveData save = Master.m_SaveDataPlayer.GetSaveData();
			// Each toggle flips its player setting at once: music off, then sounds off, then music
			// back on.
			Press("TOGGLE_MUSIC");
			Assert.True(save.GetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_DISBLED_AUDIO));
			Press("TOGGLE_SFX");
			Assert.True(save.GetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_DISBLED_SFX));
			Press("TOGGLE_MUSIC");
			Assert.False(save.GetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_DISBLED_AUDIO));
			// No ReplayKit on Android: the press changes nothing and the icon stays off.
			Press("TOGGLE_REPLAY_KIT");
			Assert.False(save.GetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_ENABLED_REPLAYKIT));
			Assert.NotNull(Find("IconOff"));
			Assert.Null(Find("IconOn"));

			Press("CREDITS_SCREEN_ENTER");
			Settle();
			// Both credit links are opened through OpenURL and show in the captured log.
			string log = Output(() =>
			{
				Press("OPEN_MATIZ_FONT_LINK");
				Press("OPEN_LAMINA_FONT_LINK");
			});
			Assert.Contains("OpenURL: http://www.dafont.com/matiz.font", log);
			Assert.Contains("OpenURL: http://www.dafont.com/prolamina-2.font", log);
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}
