/*
 * Drives the Main-scene managers end to end through the Play helpers. Each test starts the game,
 * either fresh with Title or Start.Game or with progress with Veteran. It then acts through taps,
 * button presses, touches and restarts, and checks manager state, save files, PlayerPrefs and
 * captured log output. Restart tests keep the data folder path across GameHost.Quit and pass it to
 * a later Title or Start.Game, so only what the game wrote to that folder survives. Every test
 * ends by requiring Engine.ExceptionCount to be zero, so an exception thrown inside game code
 * fails it even when the visible checks pass.
 */
using System;
using System.IO;
using System.Linq;
using ElneRex.Store;
using ElneRex.ZendeNor;
using Host;
using I2.Loc;
using Soomla.Store;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
	/// <summary>
	/// The Main scene's managers: start-up, store, save data, audio, analytics, localization, social,
	/// notifications, rate-me, ads, quality and the studio message.
	/// </summary>
	public class MainTests
	{
		/// <summary>Taps to play, hops forward a few rows, and quits the run from the pause page.</summary>
		static void HopAndQuit()
		{
			// The first tap leaves the title. WaitFor polls until the dungeon reports
			// STATE_PLAYING or its budget of 120 runs out; it then returns false, which the Assert
			// turns into a failure.
			GameHost.Tap(540f, 960f);
			Assert.True(Start.WaitFor(() => cDungeon_Manager.GetInstance().GetState() == cDungeon_Manager.eState.STATE_PLAYING, 120));
			// Three taps, spaced by Wait(20), give the run a score above zero; Job25 relies on
			// that when it asserts the score is positive.
			for (int i = 0; i < 3; i++)
			{
				GameHost.Tap(540f, 960f);
				GameHost.Wait(20);
			}
			// Settle comes before each press because buttons are locked while their page is still
			// coming in (PagesTests Job2), so a press made mid-transition would be refused.
			Settle();
			Press("PAUSE_GAME");
			Settle();
			Press("PAUSE_QUIT");
			// Quitting goes back to the title through transitions, hence the large budget of 600.
			Assert.True(Start.WaitFor(OnTitle, 600));
		}

		/// <summary>Taps to play, stands until caught, gives up and leaves the results for the menu.</summary>
		static void DieAndLeaveResults()
		{
			DieInTheDungeon();
			GiveUpToResults();
			// This only starts the return to the menu. Callers wait for OnTitle themselves, or
			// first look for an ad page that may come in between (Job14).
			Press("RESULTS_MAINMENU");
		}

		[Fact]
		public void Job1_LoadingStreamsMainAndTheDungeonThenUnloadsItself()
		{
			Start.Game();
			Assert.True(Start.WaitFor(() => SceneManager.GetSceneByName("Main").isLoaded, 60));
			Image bar = Find("ProgressBar").GetComponent<Image>();
			// When Main has just loaded, the loading bar must be at least a third full. The span
			// from 25 to 940 is 915 wide; a third of that is 305, so the lower bound is 25 + 305 =
			// 330.
			Assert.InRange(bar.rectTransform.sizeDelta.x, 25f + 915f / 3f, 940f);

			Assert.True(Start.WaitFor(OnTitle, 900));
			// Once the title is up, the Loading scene must have unloaded itself, while Dungeon and
			// Dungeon_Aztec stay loaded beside Main.
			Assert.False(SceneManager.GetSceneByName("Loading").isLoaded);
			Assert.True(SceneManager.GetSceneByName("Dungeon").isLoaded);
			Assert.True(SceneManager.GetSceneByName("Dungeon_Aztec").isLoaded);
			Assert.NotNull(Master.m_CharacterManager.m_EquippedCharacter);
			// A first start defaults to MEDIUM quality and has already written a RateMeStatus key.
			Assert.Equal(cMasterManager.eQuality.MEDIUM, Master.GetQualityLevel());
			Assert.True(PlayerPrefs.HasKey("RateMeStatus"));
			// The audio manager hangs under the listener kept with Main.
			Assert.NotNull(cAudioManager.GetInstance().GetComponentInParent<AudioListener>());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job27_Issue4_TheLanguageDropdownAndButtonsSwitchTheTermsAndTheCurrencyFontsComeFromThem()
		{
			Title();
			// The coins' font material is checked by its asset name before any language change.
			Assert.Equal("Fonts/CoinsFontMaterial", Master.m_CurrencyInfoManager.GetCurrencyInfo(cCurrencyInfoManager.eCurrencyType.COINS).m_FontMaterial.name);
			// The English text is captured first so the last check can compare against it after
			// the finally block restores English.
			string english = ScriptLocalization.Notification.FreeGift;
			try
			{
				GameHost.Press("SETTINGS_SCREEN_ENTER");
				GameHost.Wait(30);
				// Pressing the dropdown with value 1 picks Spanish, and the localized term must
				// follow at once.
				Assert.True(GameHost.Press("LANGUAGE_DROPDOWN", 1f));
				Assert.Equal("Spanish", LocalizationManager.CurrentLanguage);
				Assert.Equal("Regalo gratis", ScriptLocalization.Notification.FreeGift);
				// A SetLanguage set to a language the localization does not know leaves the
				// current language at Spanish.
				SetLanguage unknown = new GameObject("LanguageButton").AddComponent<SetLanguage>();
				unknown._Language = "Klingon";
				unknown.ApplyLanguage();
				Assert.Equal("Spanish", LocalizationManager.CurrentLanguage);
				Assert.True(GameHost.Press("LANGUAGE_ENGLISH"));
				Assert.Equal("English", LocalizationManager.CurrentLanguage);
			}
			finally
			{
				// CurrentLanguage is static and outlives this test, so it is reset even when an
				// assertion above throws.
				LocalizationManager.CurrentLanguage = "English";
			}
			Assert.Equal(english, ScriptLocalization.Notification.FreeGift);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job25_Issue8_ARunsStatsHighScoreAndASettingSurviveARestart()
		{
			// Veteran returns the data folder that the later Title(path) restarts from.
			string path = Veteran(0);
			HopAndQuit();
			// After the quit, the run's score is read from PREVIOUS_TEMP_STAT. It must be positive
			// and must already be the saved high score.
			int score = cSaveDataComponent_Stats.GetInstance().GetStatAsInt(cSaveDataComponent_Stats.eStats.PLAYER_SCORE, cSaveDataComponent_Stats.eStatType.PREVIOUS_TEMP_STAT);
			Assert.True(score > 0);
			Assert.Equal(score, Master.m_SaveDataPlayer.GetSaveData().GetHighScore());
			Press("SETTINGS_SCREEN_ENTER");
			Settle();
			Press("TOGGLE_MUSIC");
			// The file name comes from the save-data manager itself, so this check follows its
			// naming. The file must exist as soon as GameHost.Quit returns.
			string statsFile = Path.Combine(path, ElneRex.SaveData.cSaveDataManager.GetFileName(cSaveDataComponent_Stats.GetInstance()));
			GameHost.Quit();
			Assert.True(File.Exists(statsFile));

			Title(path);
			// After the restart the score is in SAVE_STAT and one completed run is counted. The
			// music toggle survives both as the saved setting and in the audio manager.
			Assert.Equal(score, cSaveDataComponent_Stats.GetInstance().GetStatAsInt(cSaveDataComponent_Stats.eStats.PLAYER_SCORE, cSaveDataComponent_Stats.eStatType.SAVE_STAT));
			Assert.Equal(1, Master.m_SaveDataStats.GetNumberOfCompletedRuns());
			Assert.Equal(score, Master.m_SaveDataPlayer.GetSaveData().GetHighScore());
			Assert.True(Master.m_SaveDataPlayer.GetSaveData().GetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_DISBLED_AUDIO));
			Assert.False(cAudioManager.GetInstance().IsMusicEnabled());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job25_ADamagedSaveFileLoadsAsDefaultsAndIsWrittenOverWithTheOthers()
		{
			string path = Veteran(1);
			string statsFile = Path.Combine(path, ElneRex.SaveData.cSaveDataManager.GetFileName(cSaveDataComponent_Stats.GetInstance()));
			GameHost.Quit();
			// Overwrites the stats file with text that cannot be parsed.
			File.WriteAllText(statsFile, "garbage");

			Title(path);
			// The unreadable stats load as defaults, with no completed runs, and without throwing;
			// the final exception check guards that too.
			Assert.Equal(0, Master.m_SaveDataStats.GetNumberOfCompletedRuns());
			HopAndQuit();
			int score = Master.m_SaveDataPlayer.GetSaveData().GetHighScore();
			Assert.True(score > 0);
			Press("SETTINGS_SCREEN_ENTER");
			Settle();
			Press("TOGGLE_MUSIC");
			GameHost.Quit();

			Title(path);
			// After another run and a quit, one run and the new high score come back, so the
			// damaged file was written over with valid data along with the player file.
			Assert.Equal(1, Master.m_SaveDataStats.GetNumberOfCompletedRuns());
			Assert.Equal(score, Master.m_SaveDataPlayer.GetSaveData().GetHighScore());
			Assert.True(Master.m_SaveDataPlayer.GetSaveData().GetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_DISBLED_AUDIO));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job22_TheQualityLevelSetsResolutionAndFrameRateAndTheNextStartLoadsWithoutTheArtMarkedForLow()
		{
			string path = Start.NewDataFolder();
			Title(path);
			// MEDIUM gives 810 by 1440, three quarters of the 1080 by 1920 that slider value 2
			// gives later. LOW gives half, 540 by 960, and 30 frames a second against 60 on the
			// highest level.
			Assert.Equal(new Vector2(810f, 1440f), new Vector2(Screen.width, Screen.height));
			Assert.NotNull(Find("Torches"));
			Press("SETTINGS_SCREEN_ENTER");
			Settle();
			// Slider value 0 is LOW. The QualitySettings level and the resolution change at once,
			// but the art is dropped only on the next start.
			Assert.True(GameHost.Press("QUALITY_SLIDER", 0f));
			Assert.Equal(0, QualitySettings.GetQualityLevel());
			Assert.Equal(new Vector2(540f, 960f), new Vector2(Screen.width, Screen.height));
			Assert.Equal(30, Application.targetFrameRate);
			GameHost.Quit();

			// Restarting from the same folder keeps LOW, and Torches and Dust are no longer in the
			// scene.
			Title(path);
			Assert.Equal(cMasterManager.eQuality.LOW, Master.GetQualityLevel());
			Assert.Null(Find("Torches"));
			Assert.Null(Find("Dust"));
			Assert.Equal(new Vector2(540f, 960f), new Vector2(Screen.width, Screen.height));
			Press("SETTINGS_SCREEN_ENTER");
			Settle();
			// When settings open, the slider shows the saved level.
			Assert.Equal(0f, Find("QUALITY_SLIDER").GetComponent<Slider>().value);
			Assert.True(GameHost.Press("QUALITY_SLIDER", 2f));
			Assert.Equal(new Vector2(1080f, 1920f), new Vector2(Screen.width, Screen.height));
			Assert.Equal(60, Application.targetFrameRate);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job23_MusicPlaysOnTheTitleAndButtonsClickUntilSoundsAreTurnedOff()
		{
			Title();
			cAudioManager audio = cAudioManager.GetInstance();
			// Music runs on two sources, Music_0 and Music_1, so the test takes whichever one is
			// playing.
			AudioSource music = Find("Music_0").GetComponent<AudioSource>().isPlaying ? Find("Music_0").GetComponent<AudioSource>() : Find("Music_1").GetComponent<AudioSource>();
			Assert.True(music.isPlaying);
			Assert.Equal("MAIN_MENU", music.clip.name);
			// The ambient loop may start after the music, hence the wait of up to 60.
			Assert.True(Start.WaitFor(() => Find("Ambient_01").GetComponent<AudioSource>().isPlaying, 60));

			Press("SETTINGS_SCREEN_ENTER");
			// The button sound plays at the moment of the press, before the page settles.
			Assert.True(audio.IsSoundPlaying(cAudioManager.eSound.BUTTON_PRESS));
			Settle();
			Press("TOGGLE_SFX");
			// The wait gives the earlier click time to end, so the last check concerns the leave
			// press alone.
			GameHost.Wait(60);
			Press("SETTINGS_SCREEN_LEAVE");
			Assert.False(audio.IsSoundPlaying(cAudioManager.eSound.BUTTON_PRESS));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job23_WithoutFadingEachTuneTakesOverFromTheLast()
		{
			Veteran();
			// With fading off, the switch from the results tune to the title tune must leave
			// exactly one of the two sources playing, and it must play MAIN_MENU.
			cAudioManager.GetInstance().m_MusicShouldFadeInOut = false;
			DieAndLeaveResults();
			Assert.True(Start.WaitFor(OnTitle, 600));
			AudioSource[] playing = new[] { Find("Music_0"), Find("Music_1") }.Select(m => m.GetComponent<AudioSource>()).Where(s => s.isPlaying).ToArray();
			Assert.Single(playing);
			Assert.Equal("MAIN_MENU", playing[0].clip.name);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job5_AFingerDraggedPastTheSwipeLengthThenLiftedIsASwipeNotATap()
		{
			Veteran();
			Vector2 start = new Vector2(405f, 720f);
			Vector2 end = start + new Vector2(-270f, 0f);
			// The finger goes from (405, 720) to (270, 720) and ends at (135, 720): 270 units left
			// in two steps of 135. Each touch is fed as its own frame.
			foreach (Touch touch in new[] { new Touch { position = start, phase = TouchPhase.Began }, new Touch { position = start + new Vector2(-135f, 0f), phase = TouchPhase.Moved },
				new Touch { position = end, phase = TouchPhase.Moved }, new Touch { position = end, phase = TouchPhase.Ended } })
			{
				Input.SetFrameInput(new[] { touch }, null);
				Engine.Frame();
			}
			// GetSwipe fills from and to by reference and returns whether a swipe was recorded.
			// The same lift must not also count as a tap.
			Vector2 from = Vector2.zero, to = Vector2.zero;
			Assert.False(Master.m_InputManager.IsTap());
			Assert.True(Master.m_InputManager.GetSwipe(ref from, ref to));
			Assert.Equal(end, to);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job29_AForcedMaterialSetupKeepsTheWaterAnimating()
		{
			Title();
			cMaterialTimeProperty water = Find("Water").GetComponent<cMaterialTimeProperty>();
			// Forcing the material setup again must leave a shared material in place and keep
			// m_CurrentTime advancing between two single waits.
			water.SetupRendererMaterial(true);
			GameHost.Wait(1);
			float time = water.m_CurrentTime;
			GameHost.Wait(1);
			Assert.True(water.m_Renderer.sharedMaterial != null);
			Assert.NotEqual(time, water.m_CurrentTime);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job13_ADoorOpeningIsBoughtWithAMapPiece()
		{
			Title();
			// From a fresh title, one map piece is granted. After the door is bought, the pieces
			// are at 0 and the door at 1, so the door took exactly that piece.
			cFatStoreManager.GetInstance().GiveItemForFree(FatStore.MAPS_CURRENCY_ITEM_ID, 1, "Test");
			Assert.True(cFatStoreManager.GetInstance().BuyItem(FatStore.DOOR_OPEN_01_ITEM_ID));
			Assert.Equal(1, Balance(FatStore.DOOR_OPEN_01_ITEM_ID));
			Assert.Equal(0, Balance(FatStore.MAPS_CURRENCY_ITEM_ID));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job24_Job26_Issue9_TheSocialButtonsSignInAndOutAndTheFirstSignInIsLogged()
		{
			Title();
			Assert.False(cNativeSocial.Agent.IsLoggedIn());
			// Output returns the log written during the action. The first sign-in, made through
			// the leaderboard button, logs both the social analytics event and the leaderboard
			// call.
			string log = Output(() => Press("SHOW_LEADERBOARDS"));
			Assert.True(cNativeSocial.Agent.IsLoggedIn());
			Assert.Contains("Analytics: Social Type=Google Play Games", log);
			Assert.Contains("[Google Play Games] show leaderboard leaderboard_main", log);

			Settle();
			Press("SETTINGS_SCREEN_ENTER");
			Settle();
			// In settings the login button toggles: the first press signs out, and the second
			// signs in again without another analytics event.
			Press("NATIVE_SERVICE_LOGIN");
			Assert.False(cNativeSocial.Agent.IsLoggedIn());
			log = Output(() => Press("NATIVE_SERVICE_LOGIN"));
			Assert.True(cNativeSocial.Agent.IsLoggedIn());
			Assert.DoesNotContain("Analytics: Social", log);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job26_AQueuedSocialCallThatQueuesAnotherRunsBothOnceTheAgentIsSet()
		{
			Start.Game();
			Assert.False(cNativeSocial.AgentSet);
			bool ran = false;
			// This callback queues a second one while the queue is being run. Both must have run
			// by the time the title is up.
			cNativeSocial.DoAfterAgentIsSet(() => cNativeSocial.DoAfterAgentIsSet(() => ran = true));
			Assert.True(Start.WaitFor(OnTitle, 1200));
			Assert.True(ran);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job16_Issue9_RateMeIsOfferedOnlyOnceTheRulesPass()
		{
			string path = Veteran(4);
			GameHost.Wait(60);
			Assert.False(Shown(cPage.ePage.RATE_ME_SCREEN));
			// The completed-run count is set to 5 straight into the saved stats array, before the
			// quit writes it out.
			cSaveDataComponent_Stats.GetInstance().GetSaveData().m_SavedStats[(int)cSaveDataComponent_Stats.eStats.RUNS_COMPLETED] = 5;
			GameHost.Quit();

			Start.Game(path);
			// On the restart the rating rules pass and the prompt comes up. Choosing later stores
			// DENIED as RateMeStatus.
			Assert.True(Shows(cPage.ePage.RATE_ME_SCREEN, 900));
			Press("RATE_ME_SCREEN_LATER");
			Assert.True(Start.WaitFor(OnTitle, 300));
			Assert.Equal((int)ElneRex.cRateMeManager.eRateMeStatus.DENIED, PlayerPrefs.GetInt("RateMeStatus"));
			GameHost.Quit();

			// Asked again only two weeks after "later".
			Title(path);
			GameHost.Wait(60);
			Assert.False(Shown(cPage.ePage.RATE_ME_SCREEN));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job14_AfterEnoughRunsLeavingTheResultsOffersTheNoAdsVideoOrAnInterstitial()
		{
			// Before enough runs, leaving the results shows no ad.
			Veteran(1);
			string log = Output(() =>
			{
				DieAndLeaveResults();
				Assert.True(Start.WaitFor(OnTitle, 600));
			});
			Assert.False(Shown(cPage.ePage.DISABLE_ADS_SCREEN));
			Assert.DoesNotContain("[AdFramework] interstitial", log);

			// With Veteran(3) the same exit shows the offer to remove ads. Declining it logs an
			// interstitial placed at ResultsLeave before the title returns.
			Veteran(3);
			DieAndLeaveResults();
			Assert.True(Shows(cPage.ePage.DISABLE_ADS_SCREEN, 300));
			log = Output(() => Press("ADS_NO_THANKS"));
			Assert.Contains("[AdFramework] interstitial at ResultsLeave", log);
			Assert.True(Start.WaitFor(OnTitle, 600));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job28_AMessageWithoutALinkHasOneButtonAndShowsOnceAndLikeShowsTheStudioInterstitial()
		{
			string path = Veteran(0);
			// This message has no url element, so its page must use the one-button layout.
			File.WriteAllText(Path.Combine(path, "remotedata.xml"), "<remotedata><message id=\"news-2\"><title>Ahoy</title><body>Fair winds</body></message></remotedata>");
			GameHost.Quit();
			Title(path);
			Assert.True(Shows(cPage.ePage.ELNEREX_MESSAGE_SCREEN, 120));
			Assert.NotNull(Find("OneButtonLayout"));
			Assert.Null(Find("TwoButtonLayout"));
			Press("FF_MESSAGE_CLOSE");
			Settle();
			Assert.False(Shown(cPage.ePage.ELNEREX_MESSAGE_SCREEN));

			// The like button logs an interstitial placed at ElneRex.
			string log = Output(() => Press("FB_LIKE_BUTTON"));
			Assert.Contains("[AdFramework] interstitial at ElneRex", log);
			GameHost.Quit();

			Title(path);
			GameHost.Wait(60);
			// The message was remembered across the quit, so it does not show again.
			Assert.False(Shown(cPage.ePage.ELNEREX_MESSAGE_SCREEN));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void Job17_Issue9_AFreeGiftReminderIsScheduledOnPauseOnlyWithPermission()
		{
			Veteran(2);
			Press("FREE_GIFT_ENTER");
			// The chest appears some time after the gift page opens, so the test waits for it
			// before pressing.
			Assert.True(Start.WaitFor(() => Find("FREE_GIFT_CHEST") != null, 120));
			Press("FREE_GIFT_CHEST");
			Assert.True(Start.WaitFor(() => Master.m_SaveDataPlayer.GetSaveData().GetFreeGiftRecievedCount() == 1, 300));
			Settle();
			Press("FREE_GIFT_LEAVE");
			// Leaving the first gift asks for permission to send notifications.
			Assert.True(Shows(cPage.ePage.ALLOW_NOTIFICATIONS_SCREEN, 600));

			// Pausing before permission is given schedules nothing: no .set( call appears in the
			// log.
			string log = Output(() => GameHost.Pause(true));
			Assert.DoesNotContain(".set(", log);
			GameHost.Pause(false);
			Press("ALLOW_NOTIFICATIONS_OK");
			log = Output(() => GameHost.Pause(true));
			// After permission, one pause logs two .set( calls. Splitting on the marker gives one
			// more piece than there are matches; for example "a.set(x).set(y)" splits into 3
			// pieces, hence the minus one.
			Assert.Equal(2, log.Split(".set(").Length - 1);
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}
