/*
 * Each test starts the example game with a fixed clock and a fresh home, drives it with text
 * commands such as click, wait, drag and touch, and checks the screen, the singletons and the
 * PlayFab data the game posts. DataWithRushingYards makes the feed input, and InGameLoop plays the
 * pre-game pages up to the game loop. Next and OnLeaderboard move through the loop's pages and
 * through time, while Shown, Rows and Leaderboard read back the screen, a leaderboard grid and the
 * posted scores. Every wait command advances game time by its seconds, so round starts and ends
 * are reached by waiting. Every test ends by checking that the host caught no exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs G13-G23 of JOBS.md: the round as a player meets it, played through the example on made input.
public class RoundJobTests
{
	/// <summary>
	/// Statistic name of the venue's leaderboard for round 0 of the sample day; the round's global
	/// board is "0_" plus the day, as G13 reads it.
	/// </summary>
	const string Board = "Starlight Arcade Manhattan_0_20151018";

	/// <summary>
	/// Every field written into a made snapshot. All are zero except RushingYards, so a player's
	/// points come only from rushing, at 0.10 per yard.
	/// </summary>
	static readonly string[] Stats =
	{
		"PassingYards", "PassingTouchdowns", "PassingInterceptions", "RushingYards", "RushingTouchdowns", "ReceivingYards",
		"ReceivingTouchdowns", "FumblesLost", "KickReturnTouchdowns", "TwoPointConversions", "FieldGoalsMadeUnder19",
		"FieldGoalsMade20to29", "FieldGoalsMade30to39", "FieldGoalsMade40to49", "FieldGoalsMade50Plus", "ExtraPointsMade",
		"PuntForced", "KickoffAndPuntReturnTouchdowns", "Sacks", "Interceptions", "FumblesRecovered", "DefensiveTouchdowns",
		"Safety", "BlockedKicks",
	};

	// A copy of the sample data where every player's stat log holds the given rushing yards, one snapshot each, all
	// sent as sequence 1 at the given time (a feed that sends a snapshot again with new totals); no logs when none are given.
	static string DataWithRushingYards(string at, params int[] yards)
	{
		string data = JobTestSupport.CopyOfSampleData();
		// The sample day's stat logs; every file there is replaced, so every player in the data
		// gets the same snapshots.
		string logs = Path.Combine(data, "zenmetro", "nfl", "v1", "json", "PlayerStatLogs", "20151018");
		// One JSON object per yard count, for example 12 gives "RushingYards":12 among zeros. All
		// of them carry Sequence 1 and the given time, so each later snapshot resends the same
		// slot with new totals.
		IEnumerable<string> snapshots = yards.Select(y => "{" + string.Join(",", Stats.Select(s => "\"" + s + "\":" + (s == "RushingYards" ? y : 0)))
			+ ",\"Sequence\":1,\"Timestamp\":\"2015-10-18T" + at + ":00\"}");
		foreach (string file in Directory.GetFiles(logs))
		{
			// With no yard counts, the day's logs are removed, leaving players without stats, so
			// nothing is scored or posted.
			if (yards.Length == 0) File.Delete(file);
			else File.WriteAllText(file, "{\"Time\":\"2015-10-18T13:00:00\",\"PlayerStats\":[" + string.Join(",", snapshots) + "]}");
		}
		return data;
	}

	// From the home page at 12:30 to the game loop: a new team kept whole, no captain stars, every tutorial continued.
	static Example.Game InGameLoop(params string[] options)
	{
		Example.Game game = JobTestSupport.Start(options);
		foreach (string command in new[]
		{
			"wait 5", "click HomePage/OnPlayGameBtnClick", "wait 2", "click OnContinueBtnClick", "click DraftLobbyPage/m_draftNewTeam",
			"wait 2", "click OnContinueBtnClick", "click DraftingPage/m_playerCards.0", "click DraftingPage/m_playerCards.1",
			"click DraftingPage/m_playerCards.2", "click DraftingPage/m_playerCards.3", "click DraftingPage/m_playerCards.4",
			"click DraftingPage/m_playerCards.5", "click DraftingPage/m_confirmBtn", "click PopupDialoguePage/m_yesBtn", "wait 2",
			"click OnContinueBtnClick", "click DraftingPage/m_confirmBtn", "click PopupDialoguePage/m_yesBtn", "wait 1",
			"click PopupDialoguePage/m_yesBtn", "wait 2", "click OnContinueBtnClick",
		})
		{
			// Each command must print nothing but the push-notification start line; any other
			// output means a page or a click went wrong.
			Assert.Equal("", game.Run(command).Replace("Init Push Notifications\n", ""));
		}
		// The last continue lands on the game loop's HOME page; later pages are reached with Next.
		Assert.Contains("page: PID_COREGAMELOOPNAVIGATIONBAR GameLoopNavigationBar / HOME", game.Run("show"));
		return game;
	}

	static List<string> Shown(Example.Game game, string part)
	{
		// Keeps the lines of the show output that contain part and returns each line's text after
		// its last ": ", the value shown there.
		return game.Run("show").Split('\n').Where(l => l.Contains(part)).Select(l => l.Substring(l.LastIndexOf(": ") + 2)).ToList();
	}

	static List<PlayFab.ClientModels.PlayerLeaderboardEntry> Leaderboard(string statistic)
	{
		List<PlayFab.ClientModels.PlayerLeaderboardEntry> rows = null;
		// Asks PlayFab for up to 100 rows and runs one engine frame so the callback can fire; rows
		// stays null if the call failed or had not answered by then.
		PlayFab.PlayFabClientAPI.GetLeaderboard(new PlayFab.ClientModels.GetLeaderboardRequest { StatisticName = statistic, MaxResultsCount = 100 },
			result => rows = result.Leaderboard, error => { });
		EngineHost.Frame();
		return rows;
	}

	static List<string> Rows(string grid)
	{
		List<string> rows = new List<string>();
		// One entry per child cell of the grid, in child order, as name and points joined by a
		// space.
		foreach (Transform cell in Example.Game.Find(grid).transform)
		{
			rows.Add(cell.GetComponent<LeaderBoardCell>().m_userNameLabel.text + " " + cell.GetComponent<LeaderBoardCell>().m_pointsLabel.text);
		}
		return rows;
	}

	static void Next(Example.Game game, int pages)
	{
		// Each click moves the game loop one page right, with a second's wait for the page change.
		// From HOME, two pages reach the game feed and three reach the leaderboard.
		for (int i = 0; i < pages; i++)
		{
			game.Run("click GameLoopNavigationBar/m_nextBtnGO");
			game.Run("wait 1");
		}
	}

	// The game loop on its leaderboard page 2200 s after the start (13:06 for round 0, the stats of 13:05 scored).
	static Example.Game OnLeaderboard(params string[] options)
	{
		Example.Game game = InGameLoop(options);
		Next(game, 3);
		game.Run("wait 2200");
		return game;
	}

	[Fact]
	public void G13_GameFeedCountsDownThenListsEachNewStatOnceAndPostsTheScoreToBothBoards()
	{
		// Two snapshots for every player at 13:05: 12 and then 24 yards.
		Example.Game game = InGameLoop("--data", DataWithRushingYards("13:05", 12, 24));
		Next(game, 2);
		// Before the round, the game feed shows a countdown; the seconds are matched loosely
		// because the setup's clicks and waits use some of them.
		Assert.Matches("THIS ROUND WILL START IN\n00:29:[0-9][0-9]", JobTestSupport.Label("GameFeedPage/m_emptyFeedLabel"));

		// Waiting 2200 s passes the round start and the 13:05 stats.
		game.Run("wait 2200");
		List<string> feed = Shown(game, "GameFeedCell(Clone)/m_cellLabel");
		Assert.Equal(6, feed.Count); // the second snapshot of the same time slot is dropped
		// Each of the six drafted players gets one line, for the first snapshot only: 12 yards at
		// 0.10 each is +1.20.
		Assert.All(feed, line => Assert.EndsWith("[/b] RUSHED FOR 12 YARDS (+1.20 POINTS). ", line));
		Assert.Equal("14.40", JobTestSupport.Label("GameFeedPage/m_totalPointsLabel")); // the latest totals score: 6 x 24 yards
		string me = PlayFabController.GetInstance().GetPlayFabID();
		// Posted leaderboard values are points times 1,000,000, so 14,400,000 reads back as 14.40,
		// on the venue board and on the round's global board alike.
		Assert.Equal(14.40, Math.Round(Leaderboard(Board).Single(row => row.PlayFabId == me).StatValue / 1e6, 2));
		Assert.Equal(14.40, Math.Round(Leaderboard("0_20151018").Single(row => row.PlayFabId == me).StatValue / 1e6, 2));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void G14_ALiftedCardDraggedUpOpensTheCoverflowAndASmallDragDoesNotZoom()
	{
		Example.Game game = InGameLoop();
		Next(game, 2);
		CardViewController fan = Example.Game.Find("GameFeedPage/m_cardViewController").GetComponent<CardViewController>();
		CardItem third = fan.GetCardWithIndex(2);
		// The third card's touch point: its horizontal middle, 10 units below its top edge.
		string at = (int)((third.m_minX + third.m_maxX) / 2) + " " + (int)(third.m_maxY - 10);
		// Drags go to the drag handler of the fan's main controller, addressed by its scene path.
		string dragger = "drag " + Example.Game.PathOf(fan.m_mainController.m_dbDragHandler.gameObject);

		// Held for half a second, the card lifts to selected. A 30-unit drag up keeps it there
		// while 60 zooms it, so the zoom threshold lies between the two.
		game.Run("touch " + at + " Began");
		game.Run("wait 0.5");
		Assert.Equal(CardState.kSelected, third.GetState());
		game.Run(dragger + " 0 30");
		Assert.Equal(CardState.kSelected, third.GetState());
		game.Run(dragger + " 0 60");
		Assert.Equal(CardState.kZoomed, third.GetState());
		game.Run("touch " + at + " Ended");
		// Releasing the zoomed card switches to coverflow. The swipe is sent at once, before the
		// detailed cards are placed, and after a second each detailed card must still sit on its
		// marker's x.
		CoverflowViewController cover = fan.m_mainController.m_coverflowViewController;
		game.Run("drag " + Example.Game.PathOf(cover.gameObject) + " -200 0"); // a swipe before the detailed cards are laid out
		game.Run("wait 1");
		Assert.Equal(ViewMode.kCoverflowView, fan.m_mainController.GetViewMode());
		Assert.Equal(CardState.kCoverflow, third.GetState());
		Assert.True(Example.Game.Find("GameFeedPage/m_playerDetailedCards.2").activeInHierarchy);
		Assert.All(cover.m_detailedCards, card => Assert.Equal(cover.m_markers[card.m_index].localPosition.x, card.transform.localPosition.x));
		game.Run("drag " + Example.Game.PathOf(cover.gameObject) + " 200 0"); // back to the third card
		game.Run("wait 1");

		// the coverflow swipes its front card's stat box
		GameObject statBox = Example.Game.Find("GameFeedPage/m_playerDetailedCards.2/StatBox");
		// The stat box is held pressed while a 150-unit touch swipe to the left runs, and the
		// front card's first summary page ends at x = -500.
		NGUIHost.Press(statBox, true);
		game.Run("touch 400 200 Began");
		game.Run("touch 250 200 Ended");
		game.Run("wait 1");
		NGUIHost.Press(statBox, false);
		Assert.Equal(-500f, Example.Game.Find("GameFeedPage/m_playerDetailedCards.2/m_detailSummaryDataPage.0").transform.localPosition.x);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void G15_TheCountdownBlinksRedUnder90SecondsAndAnObjectWithoutALabelIsLeftAlone()
	{
		// Starting at 12:47 and waiting 60 s in the lobby leaves 91 to 120 s of draft time, which
		// is still shown white.
		Example.Game game = JobTestSupport.Start("--now", "2015-10-18T12:47");
		game.Run("wait 5");
		game.Run("click HomePage/OnPlayGameBtnClick");
		game.Run("wait 60");
		UILabel countdown = Example.Game.Find("DraftLobbyPage/m_remaingTime").GetComponent<UILabel>();
		// A LabelBlinker on an object without a UILabel must neither fail nor add a tween.
		GameObject bare = new GameObject("bare");
		bare.AddComponent<LabelBlinker>();
		Assert.Equal(Color.white, countdown.color);
		Assert.InRange(AppManager.Instance.remainingTimeInSecs, 91, 120);

		// After 30 s more, the time is under 90 s and the label turns red. Sampling the enabled
		// flag every 0.05 s for 1.5 s catches at least one blink off.
		game.Run("wait 30");
		Assert.Equal(Color.red, countdown.color);
		bool blinkedOff = false;
		for (int i = 0; i < 30; i++)
		{
			game.Run("wait 0.05");
			blinkedOff |= !countdown.enabled;
		}
		Assert.True(blinkedOff);
		Assert.NotNull(countdown.GetComponent<TweenScale>());
		Assert.Null(bare.GetComponent<TweenScale>());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void G16_LeaderboardShowsLocalAndGlobalRowsSwitchesAndSwipesAndTakesAValidDisplayName()
	{
		Example.Game game = OnLeaderboard("--data", DataWithRushingYards("13:05", 12));
		// The default display name is "Player " plus the first five characters of the PlayFab ID.
		string me = "Player " + PlayFabController.GetInstance().GetPlayFabID().Substring(0, 5);
		// Local rows are ordered by points, highest first; this user's 7.20 comes from six players
		// at 12 yards, 1.20 each.
		Assert.Equal(new[] { "Dana Reyes 24.50 POINTS", "Marco Lind 18.25 POINTS", me + " 7.20 POINTS" }, Rows("m_leaderBoardScrollView/m_localGrid"));
		Transform local = Example.Game.Find("m_leaderBoardScrollView/m_localGrid").transform;
		Assert.Equal(new[] { 2, 0 }, new[] { 0, 1 }.Select(row => local.GetChild(row).GetComponent<LeaderBoardCell>().m_playerCards[0]
			.m_scoreInfoUI.m_captainStars.Count(star => star.spriteName == "star_big"))); // each row's own first card: Dana's two stars, Marco's none

		UIInput input = Example.Game.Find("LeaderBoardPage/m_inputName").GetComponent<UIInput>();
		Assert.Equal(me, input.value);
		// Both entries are refused: the warning shows and the field returns to the current name.
		foreach (string wrong in new[] { "Bob", " Bobby" })
		{
			game.Run("type LeaderBoardPage/m_inputName " + wrong);
			game.Run("click LeaderBoardPage/OnEnterNameBtnClick");
			Assert.True(Example.Game.Find("LeaderBoardPage/m_warningEnterName").activeInHierarchy);
			Assert.Equal(me, input.value);
		}
		// An accepted name closes the entry panel; after 11 s the name is saved in PlayerPrefs and
		// the next refresh shows it in this user's row.
		game.Run("type LeaderBoardPage/m_inputName Bobby");
		game.Run("click LeaderBoardPage/OnEnterNameBtnClick");
		Assert.False(Example.Game.Find("LeaderBoardPage/m_enternameGO").activeInHierarchy);
		game.Run("wait 11");
		Assert.Equal("Bobby", PlayerPrefs.GetString("playername"));
		Assert.Equal("Bobby 7.20 POINTS", Rows("m_leaderBoardScrollView/m_localGrid")[2]);

		// A 200-unit swipe left switches the label to GLOBAL. The button then shows the global
		// grid, which adds a third sample user above the local rows.
		game.Run("drag LeaderBoardPage/LeaderBoardSwipeHandler -200 20");
		game.Run("wait 1");
		Assert.Equal("GLOBAL", JobTestSupport.Label("LeaderBoardSwipeHandler/m_dataLocation"));
		game.Run("click LeaderBoardPage/m_globalButton");
		game.Run("wait 11"); // cells made in the hidden list start at 0.00 when it shows; the next fetch fills them
		Assert.True(Example.Game.Find("m_leaderBoardScrollView/m_globalGrid").activeInHierarchy);
		Assert.Equal(new[] { "Priya Shah 31.00 POINTS", "Dana Reyes 24.50 POINTS", "Marco Lind 18.25 POINTS", "Bobby 7.20 POINTS" },
			Rows("m_leaderBoardScrollView/m_globalGrid"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void G17_RoundEndGivesTheTopThreeAPrizeElseRoundCompletedAndLeavingTheVenueEndsTheRound()
	{
		Example.Game game = OnLeaderboard("--data", DataWithRushingYards("13:05", 35)); // 6 x 3.50 = 21.00: between Dana and Marco
		Assert.Equal("21.00", JobTestSupport.Label("LeaderBoardPage/m_totalPointsLabel"));
		AudioManager.Instance.muteAudio = true;
		// Another 2100 s ends the round, and the mute flag set beforehand must survive the reload.
		game.Run("wait 2100");
		Assert.True(AudioManager.Instance.muteAudio); // still muted after the UI scene reloads
		Assert.Contains("page: PID_WINNINGPAGE CONGRATULATIONS!", game.Run("show"));
		// Second place on the local board, between the 24.50 and 18.25 rows, wins the $10 prize
		// and a won position of 1.
		Assert.Equal("$10 POWER CARD", JobTestSupport.Label("CongratulationsPage/m_prizeLabel"));
		Assert.Equal(1, AppManager.Instance.lastWonPosition);
		Assert.Empty(EngineHost.Exceptions);

		game = OnLeaderboard("--data", DataWithRushingYards("13:05")); // no stats: never posted, so not on the board
		game.Run("wait 2100");
		Assert.Contains("dialog: ROUND COMPLETED | YOU DID NOT WIN ANY PRIZES IN THIS ROUND. KEEP PLAYING TO WIN PRIZES | OK", game.Run("show"));
		Assert.False(AppManager.Instance.hasWonPrize);

		game = OnLeaderboard("--data", DataWithRushingYards("13:05"));
		// A location far from the venue makes the game show the visit notice.
		game.Run("set location 39.0,-100.0");
		game.Run("wait 2100"); // the round ends while the notice is open
		Assert.Contains("dialog: VISIT STARLIGHT ARCADE | PLEASE VISIT YOUR NEAREST STARLIGHT ARCADE TO PLAY THIS GAME! | OK", game.Run("show"));
		game.Run("click PopupDialoguePage/m_okBtn");
		game.Run("wait 2");
		Assert.Equal(1, AppManager.Instance.currentRound); // the next round that can still be joined
		Assert.Contains("page: PID_DRAFTLOBBYPAGE", game.Run("show"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void G18_WinningPageShowsThePrizeAndQrCodeMovesOnWhenRedeemedAndClosesAfterTheLastRound()
	{
		Example.Game game = OnLeaderboard("--data", DataWithRushingYards("13:05", 50)); // 30.00: first
		game.Run("wait 2100");
		Assert.Contains("page: PID_WINNINGPAGE CONGRATULATIONS!", game.Run("show"));
		Assert.Equal("$25 POWER CARD", JobTestSupport.Label("CongratulationsPage/m_prizeLabel"));
		Assert.Equal(178, Example.Game.Find("CongratulationsPage/m_QRCodeTexture").GetComponent<UITexture>().mainTexture.width);
		// The winning page stays up while the prize is unredeemed, checked again as time passes.
		game.Run("wait 10");
		Assert.Contains("page: PID_WINNINGPAGE", game.Run("show")); // still pending
		Dictionary<string, object> redeemed = new Dictionary<string, object> // the venue marks my record redeemed
		{
			["gId"] = "20151018_GlobalUsers", ["udata"] = new Dictionary<string, string> { ["Redeemed"] = "TRUE" },
		};
		// Marking this user's record in the day's global shared group as redeemed moves the game
		// within 4 s to the draft lobby for round 1.
		PlayFab.PlayFabClientAPI.RunCloudScript(new PlayFab.ClientModels.RunCloudScriptRequest { ActionId = "UpdateUserInfoToSharedData", Params = redeemed },
			result => { }, error => { });
		game.Run("wait 4");
		Assert.Contains("page: PID_DRAFTLOBBYPAGE", game.Run("show"));
		Assert.True(AppManager.Instance.hasRedeemedPrize);
		Assert.Equal(1, AppManager.Instance.currentRound);
		Assert.Empty(EngineHost.Exceptions);

		// Starting at 15:30 with stats at 15:55 plays the day's last round. After it ends,
		// currentRound is -1, the prize page shows no time left and redrafting gives the
		// session-closed dialog.
		game = OnLeaderboard("--now", "2015-10-18T15:30", "--data", DataWithRushingYards("15:55", 50)); // the last round
		game.Run("wait 2100");
		Assert.Equal(-1, AppManager.Instance.currentRound);
		Assert.Contains("page: PID_WINNINGPAGE CONGRATULATIONS!", game.Run("show"));
		Assert.Equal("00:00:00", JobTestSupport.Label("CongratulationsPage/m_timeLeftLabel"));
		game.Run("click CongratulationsPage/OnRedraftScreenBtnPress");
		Assert.Contains("dialog: SESSION CLOSED | ALL MATCHES FOR THE DAY ARE OVER.", game.Run("show"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void G19_HowToPlayCreditsAndPrizesOpenAndCloseAndTheTutorialCloseWaitsForItsLastPageOnFirstLaunch()
	{
		// A fresh home counts as a first launch, so the tutorial hides its close button until its
		// fifth page, reached after four swipes.
		Example.Game game = JobTestSupport.Start();
		game.Run("wait 5");
		game.Run("click OnContinueBtnClick");
		game.Run("click HomePage/OnHowtoPlayBtnClick");
		TuitorialPageHandler tutorial = Example.Game.Find("TuitorialPageHandler").GetComponent<TuitorialPageHandler>();
		Assert.True(HowToPlayPage.instance.IsShowing());
		Assert.Equal("OVERVIEW", tutorial.m_title.text);
		Assert.False(tutorial.m_closeButton.activeSelf);
		string swipe = "drag " + Example.Game.PathOf(HowToPlayPage.instance.m_scrollView.gameObject) + " -200 0";
		for (int page = 1; page < 4; page++)
		{
			game.Run(swipe);
			game.Run("wait 1");
		}
		Assert.Equal("COMPETING WITH OTHERS", tutorial.m_title.text);
		Assert.False(tutorial.m_closeButton.activeSelf);
		game.Run(swipe);
		game.Run("wait 1");
		Assert.Equal("WINNING PRIZES!", tutorial.m_title.text);
		Assert.True(tutorial.m_closeButton.activeSelf);
		game.Run("click TuitorialPageHandler/m_closeButton");
		Assert.False(HowToPlayPage.instance.IsShowing());

		// Credits and today's prize each open from the home page and close with their own button.
		game.Run("click HomePage/OnCreditsBtnClick");
		Assert.True(CreditsPage.instance.IsShowing());
		game.Run("click CreditsPage/m_closeBtn");
		Assert.False(CreditsPage.instance.IsShowing());
		game.Run("click HomePage/OnTodaysPrizeBtnClick");
		Assert.True(TodaysPrizePage.instance.gameObject.activeSelf);
		game.Run("click TodaysPrizePage/m_closeBtn");
		Assert.False(TodaysPrizePage.instance.gameObject.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void G20_BusyIndicatorDialogsAndTheBackKeyOnAZoomedCardThenOnThePage()
	{
		Example.Game game = JobTestSupport.Start();
		game.Run("wait 5");
		game.Run("click HomePage/OnPlayGameBtnClick");
		// The busy indicator is up while the feeds load and gone two seconds later.
		Assert.True(DataFetchingIndicator.GetInstance().Isactive()); // while the feeds load
		game.Run("wait 2");
		Assert.False(DataFetchingIndicator.GetInstance().Isactive());
		foreach (string command in new[] { "click OnContinueBtnClick", "click DraftLobbyPage/m_draftNewTeam", "wait 2", "click OnContinueBtnClick" })
		{
			game.Run(command);
		}

		// Holding a card for 0.6 s opens its detailed view, and the first escape closes only that
		// view, opening no dialog.
		game.Run("hold DraftingPage/m_playerCards.2 0.6");
		game.Run("wait 1");
		Assert.Contains("DraftingPage/m_draftDetailedUI/m_detailedPagetimeLabel", game.Run("show"));
		game.Run("key escape");
		game.Run("wait 1");
		string screen = game.Run("show");
		Assert.DoesNotContain("m_draftDetailedUI", screen);
		Assert.Contains("dialog: none", screen);

		// On the page itself, escape opens the exit dialog, and a second escape dismisses it
		// without quitting.
		game.Run("key escape");
		Assert.Contains("dialog: EXIT GAME | ARE YOU SURE YOU WANT TO EXIT GAME? | YES/NO", game.Run("show"));
		game.Run("key escape");
		Assert.Contains("dialog: none", game.Run("show"));
		Assert.False(game.Quit);

		// While a dialog is showing, a second OK dialog is dropped, not queued.
		PopupDialoguePage.instance.ShowOkDialogue("First", "shown", null);
		PopupDialoguePage.instance.ShowOkDialogue("Second", "dropped", null);
		Assert.Contains("dialog: FIRST | SHOWN | OK", game.Run("show"));
		game.Run("click PopupDialoguePage/m_okBtn");
		game.Run("wait 1");
		// The yes callback opens a new dialog as the old one closes, and that new one stays shown.
		PopupDialoguePage.instance.ShowYesNoDialogue("Sure?", "then a notice", "Yes", "No", () => PopupDialoguePage.instance.ShowOkDialogue("Notice", "follows", null));
		game.Run("click PopupDialoguePage/m_yesBtn");
		game.Run("wait 1");
		Assert.Contains("dialog: NOTICE | FOLLOWS | OK", game.Run("show")); // a dialog opened by another's button
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void G21_TheLayoutScalesWithTheScreenHeightAndPageDotsNeedAPageControl()
	{
		Example.Game game = null;
		float[] iconScales = new float[2];
		string[] screens = { "768x1024", "720x1280" }; // 1024 and 1365 units tall at 768 wide
		for (int i = 0; i < 2; i++)
		{
			// Each pass starts a new game at another screen size, and the last game is kept for
			// the rest of the test.
			game = JobTestSupport.Start("--screen", screens[i]);
			game.Run("wait 5");
			iconScales[i] = Example.Game.Find("HomePage/m_gameIcon").transform.localScale.y;
		}
		// Icon scale follows screen height over 1024: 1 for the first screen, and 1280 × 768 / 720
		// ≈ 1365 units for the second, so 1365 / 1024 ≈ 1.333.
		Assert.Equal(1f, iconScales[0], 3);
		Assert.Equal(1365f / 1024f, iconScales[1], 3);

		foreach (string command in new[] { "click HomePage/OnPlayGameBtnClick", "wait 2", "click OnContinueBtnClick", "click DraftLobbyPage/m_draftNewTeam", "wait 2" })
		{
			game.Run(command);
		}
		// The pro tips in the draft lobby have four dots; after 2.5 s the tips have moved on, and
		// the dot value names the centered tip.
		UIPageControl dots = Example.Game.Find("ProTipsController/PageControl").GetComponent<UIPageControl>();
		Assert.Equal(4, dots.steps);
		game.Run("wait 2.5");
		Assert.NotEqual(0, dots.value); // the dots follow the tip shown
		Assert.Equal("tip." + dots.value, Example.Game.Find("ProTipsController/m_scrollContainer").GetComponent<UICenterOnChild>().centeredObject.name);
		Assert.True(Example.Game.Find("ProTipsController/m_scrollContainer").GetComponent<UIPageControlSync>().enabled);

		// A UIPageControlSync under a scroll view with no page control disables itself within a
		// frame.
		GameObject list = new GameObject("list");
		list.AddComponent<UIScrollView>();
		GameObject items = new GameObject("items");
		items.transform.parent = list.transform;
		UIPageControlSync sync = items.AddComponent<UIPageControlSync>();
		game.Run("wait 0.1");
		Assert.False(sync.enabled);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void G22_PushStartsAfterTheIntroductionHandlesNotificationsAndStoresAWinnersDeviceId()
	{
		Example.Game game = JobTestSupport.Start();
		game.Run("wait 5");
		Assert.False(OneSignalHost.Deliver("too early", null, true)); // not while the introduction shows
		game.Run("click OnContinueBtnClick");
		// Console output is captured while a notification is delivered, so the handler's printed
		// line can be checked; the original writer is restored in finally.
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			Assert.True(OneSignalHost.Deliver("Round 1 starts soon", new Dictionary<string, object>(), true));
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("HandleNotification:messageRound 1 starts soon", printed.ToString());

		// A 30.00 first-place finish. At round end, the device's push ID is stored in the day's
		// winner-devices shared group under this user's PlayFab ID.
		game = OnLeaderboard("--data", DataWithRushingYards("13:05", 50));
		game.Run("wait 2100"); // won: the round end stores this device's push id for the venue
		string pushId = null;
		OneSignal.GetIdsAvailable((userId, pushToken) => pushId = userId);
		Dictionary<string, PlayFab.ClientModels.SharedGroupDataRecord> winners = null;
		PlayFab.PlayFabClientAPI.GetSharedGroupData(new PlayFab.ClientModels.GetSharedGroupDataRequest { SharedGroupId = "20151018_WinnerDevices" },
			result => winners = result.Data, error => { });
		game.Run("wait 0.1");
		// Spaces are removed from the stored JSON before the userid field is matched.
		Assert.Contains("\"userid\":\"" + pushId + "\"", winners[PlayFabController.GetInstance().GetPlayFabID()].Value.Replace(" ", ""));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void G23_EachVisitLogsItsAnalyticsEvent()
	{
		// Everything printed while the game plays is captured. The Flurry lines must appear in
		// exactly this order: the session start, each page visited, then the round's game-loop
		// event.
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			Example.Game game = InGameLoop();
			game.Run("click SettingsPage/OnHowtoPlayBtnClick");
			game.Run("click TuitorialPageHandler/m_closeButton");
			Next(game, 3);
			game.Run("wait 1850"); // 13:01, the round's data fetched
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Equal(new[]
		{
			"Flurry session YOUR_FLURRY_API_KEY", "Flurry event Visited:DraftLobby", "Flurry event Visited:Drafting",
			"Flurry event Visited:CaptainStars", "Flurry event VisitedPage PageName=HOME", "Flurry event Visited:HowToPlay",
			"Flurry event VisitedPage PageName=Roster", "Flurry event VisitedPage PageName=Game Feed",
			"Flurry event VisitedPage PageName=LEADERBOARD", "Flurry event CoreGameLoop 20151018=0",
		}, printed.ToString().Split('\n').Where(line => line.StartsWith("Flurry")));
		Assert.Empty(EngineHost.Exceptions);
	}
}
