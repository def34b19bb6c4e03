/*
 * Plays the example game through text commands (wait, click, hold, drag, touch, set, show) on an
 * Example.Game, moving from the splash to the roster and checking pages, dialogs, labels and saved
 * preferences after each step. The helpers chain the common routes: ToLobby passes the splash and
 * the intro, ToDrafting deals a team, ToCaptains keeps all six cards and ToGameLoop places one
 * star and confirms, so each helper expects the one before it to have run. Restart starts a new
 * game on the old game's home directory to model relaunching at another time. Several tests copy
 * the sample data and edit playfab.json to change what the server answers.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs G1-G12 of JOBS.md, played through the example on the sample Sunday (kick-offs 13:00, round 0 drafting
// until 12:50, live play 13:00-13:40).
public class HomeAndDraftJobTests
{
	static string Run(Example.Game game, params string[] commands)
	{
		// Runs the commands in order and joins their outputs, so the text of a whole chain can be
		// searched at once.
		return string.Concat(commands.Select(game.Run));
	}

	static bool Shown(string path)
	{
		// A missing path counts as hidden; activeInHierarchy also requires every parent to be
		// active.
		GameObject go = Example.Game.Find(path);
		return go != null && go.activeInHierarchy;
	}

	static string[] CardNames(string page)
	{
		// Reads the six card-name labels of a page in slot order, so two snapshots can be compared
		// card by card.
		return Enumerable.Range(0, 6).Select(i => JobTestSupport.Label(page + "/m_playerCards." + i + "/m_playerName")).ToArray();
	}

	// past the splash and the first-time intro, then Play: the launch page routes to the lobby
	static Example.Game ToLobby(params string[] options)
	{
		Example.Game game = JobTestSupport.Start(options);
		// Five seconds cover the splash scene load, continue closes the first-time intro, and the
		// three seconds after Play let the launch page route.
		Run(game, "wait 5", "click OnContinueBtnClick", "click HomePage/OnPlayGameBtnClick", "wait 3");
		return game;
	}

	static void ToDrafting(Example.Game game)
	{
		// Deals a new team from the lobby and closes the drafting tutorial.
		Run(game, "click DraftLobbyPage/m_draftNewTeam", "wait 3", "click OnContinueBtnClick");
	}

	static void Tap(Example.Game game, params int[] cards)
	{
		// Each tap is a separate click, so a card listed twice is tapped twice, which discards it.
		foreach (int card in cards)
		{
			game.Run("click DraftingPage/m_playerCards." + card);
		}
	}

	// keeps all six dealt cards and confirms: the captain screen, its tutorial closed
	static void ToCaptains(Example.Game game)
	{
		ToDrafting(game);
		Tap(game, 0, 1, 2, 3, 4, 5);
		// A full keep asks for confirmation; yes moves on to the captain screen.
		Run(game, "click DraftingPage/m_confirmBtn", "click PopupDialoguePage/m_yesBtn", "wait 1", "click OnContinueBtnClick");
	}

	// one star on the QB, then confirm twice: the game-loop bar on its HOME page
	static void ToGameLoop(Example.Game game)
	{
		ToCaptains(game);
		Tap(game, 0);
		// Two dialogs follow the confirmation, and each is answered yes.
		Run(game, "click DraftingPage/m_confirmBtn", "click PopupDialoguePage/m_yesBtn", "wait 1", "click PopupDialoguePage/m_yesBtn", "wait 2");
	}

	static Example.Game Restart(Example.Game old, string now, params string[] options)
	{
		Example.Game game = new Example.Game();
		// The clock and the old home come first and any extra options follow, so saved state and
		// stored preferences carry over.
		game.Start(new[] { "--now", now, "--home", old.HomeDir }.Concat(options).ToArray());
		return game;
	}

	[Fact]
	public void G1_SplashLoadsTheUISceneAndTheDeviceSignsInWithADefaultName()
	{
		Example.Game game = JobTestSupport.Start();
		// Start begins in the Splash scene; five seconds later the UI scene is loaded and exactly
		// one login has been raised.
		Assert.Equal("Splash", EngineHost.CurrentScene);
		int logins = 0;
		PlayFabController.OnplayFabLogin += () => logins++;
		game.Run("wait 5");

		Assert.Equal("UI", EngineHost.CurrentScene);
		PlayFabController playFab = PlayFabController.GetInstance();
		Assert.Equal(1, logins);
		// The default display name is "Player " plus the first five characters of the PlayFab id.
		Assert.Equal("Player " + playFab.GetPlayFabID().Substring(0, 5), playFab.userDisplayName);
		Assert.Equal(1.4f, AppManager.Instance.latestAndriodVersion);

		// Calling login again while signed in raises no second event.
		playFab.LoginPlayfabWithDeviceID(); // signed in already: no second login
		game.Run("wait 1");
		Assert.Equal(1, logins);
		Assert.Empty(EngineHost.Exceptions);

		// the same device again, its account named on the server and its numbers written with a decimal comma
		string home = Application.persistentDataPath;
		// Text replacement on the copied playfab.json inserts an account for this device's id,
		// named Sam, at the head of the Accounts array.
		string data = JobTestSupport.CopyOfSampleData();
		string seed = Path.Combine(data, "playfab.json");
		File.WriteAllText(seed, File.ReadAllText(seed).Replace("\"Accounts\": [",
			"\"Accounts\": [{\"PlayFabId\": \"0A0A0A0A0A0A0A0A\", \"DeviceId\": \"" + SystemInfo.deviceUniqueIdentifier + "\", \"DisplayName\": \"Sam\"},"));
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The culture changes only for this launch; finally puts the old one back even if the
		// start throws, so later tests keep their culture.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			JobTestSupport.Start("--home", home, "--data", data).Run("wait 5");
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
		// The name stored on the server replaces the default, and the version still reads as 1.4.
		Assert.Equal("Sam", PlayFabController.GetInstance().userDisplayName);
		Assert.Equal(1.4f, AppManager.Instance.latestAndriodVersion);
		Assert.Empty(EngineHost.Exceptions);
	}

	static Example.Game WithTitleVersion(string version)
	{
		// Copies the sample data, rewrites the LatestAndriodVersion entry of playfab.json to the
		// given text and starts on that copy; the replace changes nothing unless the file holds
		// exactly the text searched for.
		string data = JobTestSupport.CopyOfSampleData();
		string seed = Path.Combine(data, "playfab.json");
		File.WriteAllText(seed, File.ReadAllText(seed).Replace("\"LatestAndriodVersion\": \"1.4\"", "\"LatestAndriodVersion\": \"" + version + "\""));
		return JobTestSupport.Start("--data", data);
	}

	[Fact]
	public void G2_PlayChecksTheNetworkTheSeasonAndTheVersionThenLoadsTheLobby()
	{
		Example.Game game = ToLobby();
		Assert.Contains("page: PID_DRAFTLOBBYPAGE", game.Run("show"));

		// A latest version above the app's makes Play show the update dialog; OK opens a Google
		// Play store page and leaves the home page current.
		game = WithTitleVersion("1.5");
		Run(game, "wait 5", "click OnContinueBtnClick", "click HomePage/OnPlayGameBtnClick");
		Assert.Contains("dialog: UPDATE IS AVAILABLE! | GOOD NEWS! A NEW VERSION OF THE GAME IS AVAILABLE. | UPDATE", game.Run("show"));
		game.Run("click PopupDialoguePage/m_okBtn");
		Assert.Contains(EngineHost.OpenedURLs, url => url.StartsWith("https://play.google.com/store/apps/details"));
		Assert.Contains("page: PID_HOMEPAGE", game.Run("show"));

		// A latest version of -1 makes Play report that the season has ended.
		game = WithTitleVersion("-1");
		Run(game, "wait 5", "click OnContinueBtnClick", "click HomePage/OnPlayGameBtnClick");
		Assert.Contains("dialog: SEASON ENDED!", game.Run("show"));

		// With --offline, Play stays on the home page and shows UNABLE TO CONNECT.
		game = JobTestSupport.Start("--offline");
		Run(game, "wait 5", "click OnContinueBtnClick", "click HomePage/OnPlayGameBtnClick", "wait 3");
		string screen = game.Run("show");
		Assert.Contains("page: PID_HOMEPAGE", screen);
		Assert.Contains("dialog: UNABLE TO CONNECT", screen);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void G3_SoundButtonsFlipTheSpriteAndThePreferenceAndMuteTheClicks()
	{
		Example.Game game = JobTestSupport.Start();
		Run(game, "wait 5", "click OnContinueBtnClick");
		AudioSource audio = AudioManager.Instance.m_audioSource;
		// Click sounds played so far; a muted click must not add one.
		int sounds = audio.playCount;

		game.Run("click HomePage/OnSoundBtnClick");
		Assert.Equal("sound_off", Example.Game.Find("HomePage/m_soundBtnSprite").GetComponent<UISprite>().spriteName);
		Assert.Equal(1, PlayerPrefs.GetInt("muteaudio"));
		Assert.Equal(sounds, audio.playCount); // muted: no click sound

		game.Run("click HomePage/OnSoundBtnClick");
		Assert.Equal("sound_on", Example.Game.Find("HomePage/m_soundBtnSprite").GetComponent<UISprite>().spriteName);
		Assert.Equal(0, PlayerPrefs.GetInt("muteaudio"));
		// Unmuting plays the click of that very press.
		Assert.Equal(sounds + 1, audio.playCount);

		// Mutes again on Home and plays into the game loop; the settings page shows the same muted
		// sprite and can unmute.
		Run(game, "click HomePage/OnSoundBtnClick", "click HomePage/OnPlayGameBtnClick", "wait 3");
		ToGameLoop(game);
		game.Run("click OnContinueBtnClick");
		Assert.Equal("sound_off", Example.Game.Find("SettingsPage/m_soundBtnSprite").GetComponent<UISprite>().spriteName); // muted on Home
		game.Run("click SettingsPage/OnSoundBtnClick");
		Assert.Equal("sound_on", Example.Game.Find("SettingsPage/m_soundBtnSprite").GetComponent<UISprite>().spriteName);
		Assert.Equal(0, PlayerPrefs.GetInt("muteaudio"));
		Assert.Empty(EngineHost.Exceptions);

		// Reset and a fresh home isolate the last check: a stored muteaudio of 1 is read when a
		// new AudioManager starts.
		EngineHost.Reset();
		EngineHost.SetDataPath(AppManagerTests.NewHome());
		PlayerPrefs.SetInt("muteaudio", 1);
		new GameObject("AudioManager").AddComponent<AudioManager>(); // placed in a scene: it loads the saved preference
		Assert.True(AudioManager.Instance.muteAudio);
	}

	[Fact]
	public void G4_EachPopupTutorialIsPagedAndShownOnce()
	{
		Example.Game game = JobTestSupport.Start();
		game.Run("wait 5");
		// The first launch shows the introduction on its first page, where the left arrow stays
		// hidden until the right arrow moves on.
		Assert.Contains("tutorial: INTRODUCTION TO GAME", game.Run("show"));
		GameObject left = PopupTutorialPage.instance.m_popupTutotials[0].GetComponent<PopupTutorialNavHandler>().m_leftNavigationBtn;
		Assert.False(left.activeSelf);
		Run(game, "click OnRightNavBtnClick", "wait 1");
		Assert.True(left.activeSelf);

		game.Run("click OnContinueBtnClick");
		Assert.DoesNotContain("tutorial:", game.Run("show"));
		// Closing a tutorial stores 1 under the tutorial type's name, and that flag keeps it from
		// being shown again.
		Assert.Equal(1, PlayerPrefs.GetInt("ePopupTutorialType_gameIntroduction"));

		Run(game, "click HomePage/OnPlayGameBtnClick", "wait 3", "click DraftLobbyPage/m_draftNewTeam", "wait 3");
		Assert.Contains("tutorial: DRAFTING", game.Run("show"));
		game.Run("click OnContinueBtnClick");
		// Card 5 tapped twice is discarded, so the confirmation redrafts.
		Tap(game, 0, 1, 2, 3, 4, 5, 5);
		Run(game, "click DraftingPage/m_confirmBtn", "wait 2"); // a redraft enters the drafting page again
		Assert.DoesNotContain("tutorial:", game.Run("show"));

		// After a restart on the same home the introduction stays hidden.
		game = Restart(game, JobTestSupport.SundayNoon);
		game.Run("wait 5");
		Assert.DoesNotContain("tutorial:", game.Run("show"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void G5_LaunchRoutesBySavedStateAfterARestart()
	{
		Example.Game game = ToLobby();
		ToDrafting(game);
		// The team dealt before the restart.
		string[] team = CardNames("DraftingPage");

		// A restart at 12:35, still inside round 0's drafting, sends Play straight back to
		// drafting with the same cards.
		game = Restart(game, "2015-10-18T12:35");
		Run(game, "wait 5", "click HomePage/OnPlayGameBtnClick", "wait 3");
		Assert.Contains("page: PID_DRAFTINGPAGE", game.Run("show"));
		Assert.Equal(team, CardNames("DraftingPage"));

		// With location off the restart cannot place the venue, so Play shows LOCATION NOT FOUND
		// instead.
		Example.Game lost = Restart(game, "2015-10-18T12:36", "--location", "off");
		Run(lost, "wait 5", "click HomePage/OnPlayGameBtnClick", "wait 3");
		Assert.Contains("dialog: LOCATION NOT FOUND", lost.Run("show"));

		// A team played into round 0 and relaunched after its live window lands in the lobby with
		// the no-prize message.
		game = ToLobby();
		ToGameLoop(game);
		game = Restart(game, "2015-10-18T13:45"); // round 0 is over, no prize
		Run(game, "wait 5", "click HomePage/OnPlayGameBtnClick", "wait 3");
		string screen = game.Run("show");
		Assert.Contains("page: PID_DRAFTLOBBYPAGE", screen);
		Assert.Contains("You did not win any prizes in this round".ToUpper(), screen);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void G6_LobbyWelcomesCountsDownAndDealsOrKeepsATeam()
	{
		Example.Game game = ToLobby();
		// The lobby greets with WELCOME, and its countdown label changes within two seconds.
		Assert.Equal("WELCOME", JobTestSupport.Label("DraftLobbyPage/m_summeryHeader"));
		string countdown = JobTestSupport.Label("DraftLobbyPage/m_remaingTime");
		game.Run("wait 2");
		Assert.NotEqual(countdown, JobTestSupport.Label("DraftLobbyPage/m_remaingTime"));

		// With the network off, dealing a new team shows UNABLE TO CONNECT; after OK and the
		// network back on, keeping the old team opens the captain screen.
		Run(game, "set net off", "click DraftLobbyPage/m_draftNewTeam");
		Assert.Contains("dialog: UNABLE TO CONNECT", game.Run("show"));
		Run(game, "click PopupDialoguePage/m_okBtn", "set net on", "click DraftLobbyPage/m_keepOldTeam", "wait 1");
		Assert.Equal("NAME YOUR CAPTAINS!", JobTestSupport.Label("DraftingPage/m_draftTitle")); // the first draft keeps a team: straight to captains

		game = ToLobby();
		ToDrafting(game);
		Assert.Contains("page: PID_DRAFTINGPAGE", game.Run("show"));
		// A new deal shows six distinct, non-empty names.
		Assert.Equal(6, CardNames("DraftingPage").Distinct().Count(name => name.Length > 0));

		// Without a location, dealing is refused with LOCATION NOT FOUND.
		game = ToLobby("--location", "off");
		game.Run("click DraftLobbyPage/m_draftNewTeam");
		Assert.Contains("dialog: LOCATION NOT FOUND", game.Run("show"));

		game = JobTestSupport.Start("--now", "2015-10-18T23:00"); // all rounds of the day are over
		Run(game, "wait 5", "click OnContinueBtnClick", "click HomePage/OnPlayGameBtnClick", "wait 3", "click DraftLobbyPage/m_draftNewTeam");
		Assert.Contains("dialog: SESSION CLOSED", game.Run("show"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void G7_DraftingKeepsOrDiscardsCardsRedraftsTwiceAndAutoDraftsAtTheDeadline()
	{
		// Starting at 12:48, two minutes before the deadline, lets the auto-draft be reached by
		// waiting.
		Example.Game game = ToLobby("--now", "2015-10-18T12:48");
		ToDrafting(game);
		string[] first = CardNames("DraftingPage");
		// Cards 0 to 2 are tapped once (kept) and cards 3 to 5 twice (discarded): the redraft
		// keeps the first three names, gives three new ones and leaves one redraft.
		Tap(game, 0, 1, 2, 3, 3, 4, 4, 5, 5);
		Run(game, "click DraftingPage/m_confirmBtn", "wait 2");
		string[] second = CardNames("DraftingPage");
		Assert.Equal(first.Take(3), second.Take(3));
		Assert.Empty(first.Skip(3).Intersect(second.Skip(3)));
		Assert.Equal("1", JobTestSupport.Label("DraftingPage/m_draftRemainingLabel"));

		game.Run("click DraftingPage/m_confirmBtn"); // the three new cards are undecided
		Assert.Contains("dialog: CONFIRM CARDS | BEFORE PROCEEDING", game.Run("show"));
		game.Run("click PopupDialoguePage/m_okBtn");
		Tap(game, 3, 4, 5, 0); // keep the new cards, discard the first kept one
		Run(game, "click DraftingPage/m_confirmBtn", "wait 2");
		// The last redraft replaces card 0; none remain, so tapping a card now shows NO DRAFTS
		// LEFT.
		Assert.NotEqual(second[0], CardNames("DraftingPage")[0]);
		Assert.Equal("0", JobTestSupport.Label("DraftingPage/m_draftRemainingLabel"));
		Tap(game, 1);
		Assert.Contains("dialog: NO DRAFTS LEFT", game.Run("show"));

		// Waiting past the deadline moves into the game loop with an AUTO DRAFT dialog and all
		// three captain stars placed.
		Run(game, "click PopupDialoguePage/m_okBtn", "wait 120");
		string screen = game.Run("show");
		Assert.Contains("page: PID_COREGAMELOOPNAVIGATIONBAR", screen);
		Assert.Contains("dialog: AUTO DRAFT", screen);
		Assert.Equal(3, AppManager.Instance.totalAssignedStars);
		Assert.Empty(EngineHost.Exceptions);
	}

	static float DetailedX(int card)
	{
		// Local x of a zoomed card: the centred card sits at 0 and its right neighbour at 600.
		return Example.Game.Find("DraftingPage/m_DetailedCards." + card).transform.localPosition.x;
	}

	[Fact]
	public void G8_HoldingACardZoomsIntoTheCarouselSwipedAndClosed()
	{
		Example.Game game = ToLobby();
		ToDrafting(game);
		game.Run("wait 2");
		Run(game, "hold DraftingPage/m_playerCards.2 0.7 30 0", "wait 1"); // moved: no hold
		Assert.False(Shown("DraftingPage/m_DetailedCards.2"));

		// A still hold of 0.6 seconds opens the carousel centred on card 2.
		Run(game, "hold DraftingPage/m_playerCards.2 0.6", "wait 1");
		Assert.True(Shown("DraftingPage/m_DetailedCards.2"));
		Assert.Equal(0f, DetailedX(2));
		Assert.Equal(600f, DetailedX(3));

		// A 60-unit drag to the left moves the carousel on by one card, centring card 3.
		Run(game, "drag DraftingPage/m_DetailedCards.2 -60 0", "wait 1");
		Assert.Equal(0f, DetailedX(3));

		// swipes across the stat box: left to the game stats, right back to the season summary
		GameObject statBox = Example.Game.Find("DraftingPage/m_DetailedCards.3/StatBox");
		DetailSummaryPageHandler stats = statBox.transform.parent.GetComponent<DetailSummaryPageHandler>();
		// The stat box is pressed first so the touches go to it: swiping left from 400 to 250
		// moves to page 1, swiping back returns to page 0, where the navigation dot sits at -40.
		NGUIHost.Press(statBox, true);
		Run(game, "touch 400 200 Began", "touch 250 200 Ended", "wait 1");
		Assert.Equal(1, stats.m_swipeCounter);
		Run(game, "touch 250 200 Began", "touch 400 200 Ended", "wait 1");
		NGUIHost.Press(statBox, false);
		Assert.Equal(0, stats.m_swipeCounter);
		Assert.Equal(-40f, stats.m_pagenavigationDot.transform.localPosition.x);

		// The back-to-draft button hides the carousel and shows the cards again.
		Run(game, "click DraftingPage/m_toDraftPageBtn", "wait 1");
		Assert.False(Shown("DraftingPage/m_DetailedCards.3"));
		Assert.True(Shown("DraftingPage/m_playerCards.2"));
		Assert.Empty(EngineHost.Exceptions);

		game = ToLobby(); // the roster's zoomed card swipes its own stat box
		ToGameLoop(game);
		// Continue closes the game-loop tutorial and next opens the roster page, whose zoomed card
		// has its own stat box.
		Run(game, "click OnContinueBtnClick", "click GameLoopNavigationBar/m_nextBtnGO", "wait 1", "hold RoosterPage/m_playerCards.2 0.6", "wait 1");
		statBox = Example.Game.Find("RoosterPage/m_DetailedCards.2/StatBox");
		NGUIHost.Press(statBox, true);
		Run(game, "touch 400 200 Began", "touch 250 200 Ended", "wait 1");
		NGUIHost.Press(statBox, false);
		Assert.Equal(1, statBox.transform.parent.GetComponent<DetailSummaryPageHandler>().m_swipeCounter);
	}

	[Fact]
	public void G9_ProTipsFollowTheScreen()
	{
		Example.Game game = ToLobby();
		ToDrafting(game);
		game.Run("wait 2");
		// Drafting shows the keep/discard tip; zooming a card replaces it with the stat-box tip.
		Assert.Equal("TAP EACH CARD ONCE TO KEEP A PLAYER; TAP TWICE TO DISCARD THAT PLAYER.", JobTestSupport.Label("ProTipsController/tip.0"));
		Run(game, "hold DraftingPage/m_playerCards.0 0.6", "wait 1");
		string detailTip = JobTestSupport.Label("ProTipsController/tip.0");
		Assert.StartsWith("SWIPE ACROSS THE STAT BOX", detailTip);

		Run(game, "click DraftingPage/m_toDraftPageBtn", "wait 1");
		Tap(game, 0, 1, 2, 3, 4, 5);
		Run(game, "click DraftingPage/m_confirmBtn", "click PopupDialoguePage/m_yesBtn", "wait 1");
		// The first four tips on the captain screen mention stars and no longer the discard tip.
		string captainTips = string.Join("|", Enumerable.Range(0, 4).Select(i => JobTestSupport.Label("ProTipsController/tip." + i)));
		Assert.DoesNotContain("TAP TWICE TO DISCARD", captainTips);
		Assert.Contains("STAR", captainTips);
		Assert.Empty(EngineHost.Exceptions);

		game = ToLobby(); // the old team kept on a first visit opens the captain screen before the ticker starts
		Run(game, "click DraftLobbyPage/m_keepOldTeam", "wait 3", "click OnContinueBtnClick", "wait 1");
		Assert.StartsWith("TAP A PLAYER CARD TO ASSIGN ONE CAPTAIN STAR", JobTestSupport.Label("ProTipsController/tip.0"));
	}

	[Fact]
	public void G10_CaptainStarsAreAssignedMovedAndConfirmedIntoTheGame()
	{
		Example.Game game = ToLobby();
		ToCaptains(game);
		// Confirming with all three stars unused asks first; No returns to the captain screen.
		Assert.Equal("3 STARS LEFT", JobTestSupport.Label("DraftingPage/m_starsRemainingLabel"));
		game.Run("click DraftingPage/m_confirmBtn");
		Assert.Contains("dialog: ARE YOU SURE? | DO YOU WANT TO PROCEED WITHOUT ASSIGNING ANY CAPTAIN STARS?", game.Run("show"));
		game.Run("click PopupDialoguePage/m_noBtn");

		// Card 0 tapped twice gets two stars and card 2 one, which the labels show as 2x and 1.5x.
		Tap(game, 0, 0, 2);
		game.Run("wait 1");
		Assert.Equal("0 STARS LEFT", JobTestSupport.Label("DraftingPage/m_starsRemainingLabel"));
		Assert.Equal("2x", JobTestSupport.Label("DraftingPage/m_playerCards.0/m_starsMultiplierLabel"));
		Assert.Equal("1.5x", JobTestSupport.Label("DraftingPage/m_playerCards.2/m_starsMultiplierLabel"));
		Tap(game, 1); // all used: one star moves from the earliest card
		game.Run("wait 1");
		Assert.Equal("1.5x", JobTestSupport.Label("DraftingPage/m_playerCards.0/m_starsMultiplierLabel"));
		Assert.Equal("1.5x", JobTestSupport.Label("DraftingPage/m_playerCards.1/m_starsMultiplierLabel"));

		// Confirming with every star placed shows CONGRATULATIONS; yes opens the game loop on HOME
		// with the round in play.
		Run(game, "click DraftingPage/m_confirmBtn", "wait 1");
		Assert.Contains("dialog: CONGRATULATIONS!", game.Run("show"));
		Run(game, "click PopupDialoguePage/m_yesBtn", "wait 2");
		Assert.Contains("page: PID_COREGAMELOOPNAVIGATIONBAR GameLoopNavigationBar / HOME", game.Run("show"));
		Assert.Equal(eAppState.eAppState_roundInPlay, AppManager.Instance.appState);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void G11_GameLoopPagesMoveWithNextAndPrev()
	{
		Example.Game game = ToLobby();
		ToGameLoop(game);
		Run(game, "click GameLoopNavigationBar/m_nextBtnGO", "wait 1"); // under the app overview tutorial
		Assert.Equal("HOME", JobTestSupport.Label("GameLoopNavigationBar/m_pageTitleLabel"));
		// HOME is the first page: prev is hidden, and next did nothing while the tutorial covered
		// the bar.
		Assert.False(Shown("GameLoopNavigationBar/m_prevBtnGO"));

		game.Run("click OnContinueBtnClick");
		// With the tutorial closed, next steps through ROSTER, GAME FEED and LEADERBOARD; on the
		// last page next is hidden, and prev goes back one page.
		foreach (string title in new[] { "ROSTER", "GAME FEED", "LEADERBOARD" })
		{
			Run(game, "click GameLoopNavigationBar/m_nextBtnGO", "wait 1");
			Assert.Equal(title, JobTestSupport.Label("GameLoopNavigationBar/m_pageTitleLabel"));
		}
		Assert.False(Shown("GameLoopNavigationBar/m_nextBtnGO"));
		Run(game, "click GameLoopNavigationBar/m_prevBtnGO", "wait 1");
		Assert.Equal("GAME FEED", JobTestSupport.Label("GameLoopNavigationBar/m_pageTitleLabel"));
		Assert.True(Shown("GameLoopNavigationBar/m_nextBtnGO"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void G12_RosterShowsTheTeamWithLivePointsStarsTotalAndTimeLeft()
	{
		// Starting at 12:49 lets the wait below reach the live window.
		Example.Game game = ToLobby("--now", "2015-10-18T12:49");
		ToGameLoop(game);
		Run(game, "click OnContinueBtnClick", "click GameLoopNavigationBar/m_nextBtnGO", "wait 1");
		Assert.Equal("ROSTER", JobTestSupport.Label("GameLoopNavigationBar/m_pageTitleLabel"));
		// Roster card names are the team's names in upper case, with each space turned into a line
		// break.
		Assert.Equal(AppManager.Instance.draftedPlayerList.Select(p => p.name.ToUpper().Replace(" ", "\n")), CardNames("RoosterPage"));
		// Card 0, which got the one star from ToGameLoop, shows the big star sprite; the total
		// reads 0.00 before play starts.
		Assert.Equal("star_big", Example.Game.Find("RoosterPage/m_playerCards.0/m_captainStars.0").GetComponent<UISprite>().spriteName);
		Assert.Equal("0.00", JobTestSupport.Label("RoosterPage/m_totalPointsLabel"));
		Assert.False(Shown("RoosterPage/m_timeLabel")); // before the live window

		game.Run("wait 1100"); // 13:07, the 13:05 statistics are in
		Assert.True(Shown("RoosterPage/m_timeLabel"));
		// The label shows minutes and seconds in the thirties: at 13:07 about 33 minutes of the
		// live window remain.
		Assert.Matches(@"^3\d:\d\d$", JobTestSupport.Label("RoosterPage/m_timeLabel"));
		var team = AppManager.Instance.draftedPlayerList;
		// Each card shows the player's points with two decimals and the total label shows their
		// sum in the same format, so the total is rounded once rather than summed from rounded
		// cards.
		Assert.Equal(team.Select(p => p.points.ToString("F2")), Enumerable.Range(0, 6).Select(i => JobTestSupport.Label("RoosterPage/m_playerCards." + i + "/m_scoresLabel")));
		Assert.True(team.Sum(p => p.points) > 0f);
		Assert.Equal(team.Sum(p => p.points).ToString("0.00"), JobTestSupport.Label("RoosterPage/m_totalPointsLabel"));
		Assert.Empty(EngineHost.Exceptions);
	}
}
