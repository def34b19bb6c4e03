/*
 * Drives AppManager directly inside a small scene that the test builds itself. Launch resets the
 * engine host, points the feeds at the example data, fixes the device clock and location, creates
 * a home page and a launch page, initialises the singletons and runs one simulated second until
 * the launch page is current. Each test then calls AppManager's draft, captain-star, state, save
 * and summary methods and checks the fields they change. NewHome gives each test its own data
 * directory, and a restart is modelled by calling Launch again on the same directory. The back-key
 * test builds its own dialog and credits overlay instead of using Launch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UI;
using UnityEngine;
using Xunit;

// A page of the test's own minimal scene: counts what the game asks of it.
public class CountingPage : UIPageBase
{
	public int entered;
	/// <summary>
	/// Counts back-key presses that reach this page; the back-key test expects it to stay 0 while a
	/// dialog or overlay is open.
	/// </summary>
	public int backs;
	public override void OnEnter() { entered++; }
	public override void BackButtonHandler() { backs++; }
}

public class AppManagerTests
{
	/// <summary>
	/// Base date for every clock in these tests; hours are added to it to land inside or outside
	/// the drafting and live windows of the example feeds.
	/// </summary>
	static readonly DateTime Sunday = new DateTime(2015, 10, 18);

	/// <summary>
	/// Walks up from the test binaries' directory until it finds a folder holding example/data; if
	/// there is none, dir.Parent becomes null at the root and reading FullName throws
	/// NullReferenceException.
	/// </summary>
	public static string ExampleData()
	{
		DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
		while (!Directory.Exists(Path.Combine(dir.FullName, "example", "data")))
		{
			dir = dir.Parent;
		}
		return Path.Combine(dir.FullName, "example", "data");
	}

	public static string NewHome()
	{
		// A new GUID as the folder name gives every call an empty, unshared save location.
		string home = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		Directory.CreateDirectory(home);
		return home;
	}

	/// <summary>
	/// Creates a GameObject named after the page id with a CountingPage, marks whether it is the
	/// start page, and registers it through Init under the id's name.
	/// </summary>
	public static CountingPage Page(UIConstants.ePageIDs id, bool isStartPage)
	{
		CountingPage page = new GameObject(id.ToString()).AddComponent<CountingPage>();
		page.isStartPage = isStartPage;
		page.Init(id, id.ToString());
		return page;
	}

	// Starts the game as after Play on the home page: feeds of the example, at the Manhattan venue.
	public static AppManager Launch(DateTime now, string home)
	{
		// Singletons and the engine host are static, so each test starts here or with its own
		// Reset to drop state left by earlier tests.
		EngineHost.Reset();
		WebServices.Install();
		Environment.SetEnvironmentVariable("FEED_DATA", ExampleData());
		EngineHost.SetDataPath(home);
		// AppManager's clock returns this one fixed instant, so which round is current depends
		// only on the time passed in and on simulated time from EngineHost.Run.
		AppManager.deviceClock = () => now;
		EngineHost.SetLocation(true, 40.7505f, -73.9934f);
		// Drops pages registered by an earlier test, leaving the handler only the two pages
		// created next.
		UIPageHandler.GetInstance().Destroy();
		Page(UIConstants.ePageIDs.PID_HOMEPAGE, true);
		Page(UIConstants.ePageIDs.PID_LAUNCHPAGE, false);
		AutoSingletonManager<AppManager>.InitInstance(true);
		AutoSingletonManager<TimeManager>.InitInstance(true);
		AutoSingletonManager<GeoGraphicalCoordinateManager>.InitInstance(true);
		AutoSingletonManager<SharedDataManager>.InitInstance(true);
		AppManager app = AppManager.Instance;
		// Listeners are cleared before the reachability check starts the launch flow.
		app.UnsubscribeAllEventListeners();
		app.CheckReachablity();
		// One simulated second lets the launch finish; any exception raised meanwhile, or any page
		// other than the launch page, fails every test that uses Launch.
		EngineHost.Run(1f);
		Assert.Empty(EngineHost.Exceptions);
		Assert.Equal(UIConstants.ePageIDs.PID_LAUNCHPAGE, UIPageHandler.GetInstance().GetCurrentPage().PageID);
		return app;
	}

	[Fact]
	public void DealingAndRedraftingKeepPositionsAndNeverDealADiscardAgain()
	{
		// 10:00 on the sample Sunday falls inside round 0's drafting window, so a team is already
		// dealt at launch.
		AppManager app = Launch(Sunday.AddHours(10), NewHome());
		// The same list object is kept across deals and redrafts, so this one reference sees every
		// change.
		List<Player> team = app.draftedPlayerList;
		for (int draft = 0; draft < 20; draft++) // the deal is random: repeat it
		{
			// Snapshot of the previous deal; a fresh deal must share no player with it.
			List<Player> previous = team.ToList();
			app.ResetDraftState();
			Assert.Equal(6, team.Count);
			// Slot i holds position i, each card is the master list's own instance, and each
			// starts undecided.
			for (int i = 0; i < 6; i++)
			{
				Assert.Equal((ePosition)i, team[i].position);
				Assert.Same(app.GetPlayerFromMasterByID(team[i].playerID), team[i]);
				Assert.Equal(eRetainState.eRetainState_unKnown, team[i].retainState);
				Assert.DoesNotContain(team[i], previous);
			}
			Assert.Equal(2, app.currentRedraftCount);
			Assert.Equal(eAppState.eAppState_draftPlayers, app.appState);

			// With cards 1 and 3 discarded, one redraft replaces only those slots with new players
			// of the same position (RB and TE) and leaves the kept ones in place; a replacement
			// starts as unknown again.
			List<Player> first = team.ToList();
			team.ForEach(p => p.retainState = eRetainState.eRetainState_keep);
			team[1].retainState = eRetainState.eRetainState_discard;
			team[3].retainState = eRetainState.eRetainState_discard;
			app.RedraftPlayers();
			Assert.Equal(1, app.currentRedraftCount);
			Assert.Equal(new[] { first[0], first[2], first[4], first[5] }, new[] { team[0], team[2], team[4], team[5] });
			Assert.Equal(ePosition.ePosition_RB, team[1].position);
			Assert.NotSame(first[1], team[1]);
			Assert.Equal(eRetainState.eRetainState_unKnown, team[3].retainState);

			// Discarding the replacement tight end uses the last redraft; the third tight end
			// differs from both earlier ones, so a discarded player is not dealt again within the
			// deal.
			Player secondTightEnd = team[3];
			team[3].retainState = eRetainState.eRetainState_discard;
			app.RedraftPlayers();
			Assert.Equal(0, app.currentRedraftCount);
			Assert.Equal(ePosition.ePosition_TE, team[3].position);
			Assert.Equal(3, new[] { first[3], secondTightEnd, team[3] }.Distinct().Count());
		}
	}

	[Fact]
	public void ADayWithoutGamesDealsNothingAndHasNoRound()
	{
		// Two days later at noon there is no game, so the round is -1 and the team list stays
		// empty.
		AppManager app = Launch(Sunday.AddDays(2).AddHours(12), NewHome());
		Assert.Equal(-1, app.currentRound);
		Assert.Empty(app.draftedPlayerList);
	}

	[Fact]
	public void AutoAssignHandsTheFreeStarsToTheBestRankedPlayersWithoutOne()
	{
		AppManager app = Launch(Sunday.AddHours(10), NewHome());
		app.ResetDraftState();
		List<Player> team = app.draftedPlayerList;
		app.AutoAssignCaptainStars();
		Assert.Equal(3, app.totalAssignedStars);
		// The best ranks are the lowest rank values: the three players with the smallest ranks get
		// one star each.
		Assert.Equal(team.OrderBy(p => p.rank).Take(3), team.Where(p => p.assignedStars == 1).OrderBy(p => p.rank));

		// Second case: the best-ranked player already holds two stars and the total says two are
		// used, so one star is left and it goes to the best-ranked of the other five.
		app.ResetDraftState();
		Player captain = team.OrderBy(p => p.rank).First();
		captain.assignedStars = 2;
		app.totalAssignedStars = 2;
		app.AutoAssignCaptainStars();
		Assert.Equal(3, app.totalAssignedStars);
		Assert.Equal(2, captain.assignedStars);
		Assert.Equal(team.Where(p => p != captain).OrderBy(p => p.rank).First(), team.Single(p => p.assignedStars == 1));
	}

	[Fact]
	public void DraftDeadlineAndRoundEndChangeTheStateAndRaiseTheEvent()
	{
		AppManager app = Launch(Sunday.Add(new TimeSpan(12, 49, 0)), NewHome());
		Assert.Equal(0, app.currentRound);
		Assert.Equal("Starlight Arcade Manhattan", app.currentCity);
		List<string> raised = new List<string>();
		// Each raise records the state passed, the state AppManager reports at that moment and the
		// round, so the test can check they agree.
		AppManager.OnAppStateChange += state => raised.Add(state + " " + app.appState + " " + app.currentRound);

		app.appState = eAppState.eAppState_AssignCaptainStars;
		// Setting appState directly raises nothing; fifty one-second steps reach 12:49:50, before
		// the deadline, with about ten seconds left.
		EngineHost.Run(50f, 1f);
		Assert.Empty(raised);
		Assert.InRange(app.remainingTimeInSecs, 8, 12);

		// Twenty more seconds cross the 12:50 deadline: one event, into round in play, still round
		// 0.
		EngineHost.Run(20f, 1f);
		Assert.Equal(new[] { "eAppState_roundInPlay eAppState_roundInPlay 0" }, raised);
		Assert.True(app.hasEnteredRoundInPlay);

		// Fifty more minutes reach about 13:40, past round 0's live window; round 1 opens for
		// drafting with 500 to 600 seconds left.
		EngineHost.Run(50 * 60f, 1f);
		Assert.Equal("eAppState_draftPlayers eAppState_draftPlayers 1", raised.Last());
		Assert.Equal(2, raised.Count);
		Assert.InRange(app.remainingTimeInSecs, 500, 600);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void SavedGameIsRestoredAfterARestartAndAnEndedRoundIsReportedLost()
	{
		string home = NewHome();
		// The first launch only reaches the lobby; a frame runs, then the same home is launched
		// again.
		AppManager app = Launch(Sunday.AddHours(10), home);
		EngineHost.Frame();
		app = Launch(Sunday.AddHours(10), home);
		Assert.False(app.loadedFromSavedData); // only the lobby was seen: no game in progress
		// A deal with one redraft and drafting marked started; the frame runs before the next
		// launch reads the home directory.
		app.ResetDraftState();
		app.draftedPlayerList.ForEach(p => p.retainState = eRetainState.eRetainState_keep);
		app.draftedPlayerList[0].retainState = eRetainState.eRetainState_discard;
		app.RedraftPlayers();
		app.hasStartedDrafting = true;
		EngineHost.Frame();
		int[] ids = app.draftedPlayerList.Select(p => p.playerID).ToArray();

		// Restarting five minutes later restores the same ids, the drafting flag, one redraft left
		// and the drafting state.
		app = Launch(Sunday.AddHours(10).AddMinutes(5), home);
		Assert.True(app.loadedFromSavedData);
		Assert.True(app.hasStartedDrafting);
		Assert.Equal(ids, app.draftedPlayerList.Select(p => p.playerID));
		Assert.Equal(eRetainState.eRetainState_unKnown, app.draftedPlayerList[0].retainState);
		Assert.Equal(1, app.currentRedraftCount);
		Assert.Equal(eAppState.eAppState_draftPlayers, app.appState);
		Assert.False(app.haslostLastMatch);

		// With round 0 marked in play, a restart at 13:45, after its live window, reports the
		// round lost, moves to round 1 drafting and keeps the same player ids, but does not count
		// as loaded from saved data.
		app.appState = eAppState.eAppState_roundInPlay;
		EngineHost.Frame();
		app = Launch(Sunday.Add(new TimeSpan(13, 45, 0)), home);
		Assert.True(app.haslostLastMatch);
		Assert.False(app.loadedFromSavedData);
		Assert.Equal(1, app.currentRound);
		Assert.Equal(eAppState.eAppState_draftPlayers, app.appState);
		Assert.Equal(ids, app.draftedPlayerList.Select(p => p.playerID));
	}

	[Fact]
	public void LastGameSummaryNamesThePlaceTheTopAndTheWorstPlayer()
	{
		AppManager app = Launch(Sunday.AddHours(10), NewHome());
		List<Player> team = app.draftedPlayerList;
		for (int i = 0; i < 6; i++)
		{
			// Every player gets 5 points except card 1 with 23.1 points and two stars and card 4
			// with 0, so card 1 is the top player and card 4 the worst.
			team[i].points = 5f;
		}
		team[1].points = 23.1f;
		team[1].assignedStars = 2;
		team[4].points = 0f;
		// The place shown is the stored index plus one with an English ordinal suffix: 1 gives
		// 2ND, 10 gives 11TH, 22 gives 23RD; "@" separates the summary's lines and [b] marks bold
		// text.
		app.myPositionInLeaderboard = 1;
		app.ConstructLastGameSummary();
		Assert.Equal("IN THE LAST ROUND YOU FINISHED 2ND OVERALL AMONG ALL PLAYERS IN [b]STARLIGHT ARCADE MANHATTAN[/b]."
			+ "@YOUR TOP PLAYER WAS TWO-STAR CAPTAIN RUNNING BACK [b]" + team[1].name.ToUpper() + "[/b] WHO, FINISHED THE GAME WITH [b]23.1 POINTS![/b]"
			+ "@YOUR WORST PLAYER WAS KICKER [b]" + team[4].name.ToUpper() + "[/b] WHO, FINISHED THE GAME WITH [b]0 POINTS[/b].", app.lastGameSummery);

		app.myPositionInLeaderboard = 10;
		app.ConstructLastGameSummary();
		Assert.Contains("FINISHED 11TH OVERALL", app.lastGameSummery);
		app.myPositionInLeaderboard = 22;
		app.ConstructLastGameSummary();
		Assert.Contains("FINISHED 23RD OVERALL", app.lastGameSummery);
	}

	[Fact]
	public void BackKeyGoesToTheOpenDialogThenTheOverlayShownThenTheCurrentPage()
	{
		// Built without Launch: only the page handler, AppManager, a muted AudioManager, one start
		// page and a popup dialog whose buttons, holder and labels are set by hand.
		EngineHost.Reset();
		UIPageHandler.GetInstance().Destroy();
		AutoSingletonManager<AppManager>.InitInstance(true);
		AutoSingletonManager<AudioManager>.InitInstance(true);
		AudioManager.Instance.muteAudio = true;
		CountingPage page = Page(UIConstants.ePageIDs.PID_HOMEPAGE, true);
		PopupDialoguePage dialog = new GameObject("Dialog").AddComponent<PopupDialoguePage>();
		dialog.m_okBtn = new GameObject("ok");
		dialog.m_yesBtn = new GameObject("yes");
		dialog.m_noBtn = new GameObject("no");
		dialog.m_ignoreBtn = new GameObject("ignore");
		dialog.m_holderGO = new GameObject("holder");
		dialog.m_title = dialog.m_holderGO.AddComponent<UILabel>();
		dialog.m_text = dialog.m_holderGO.AddComponent<UILabel>();
		dialog.m_okBtnText = dialog.m_holderGO.AddComponent<UILabel>();
		EngineHost.Frame();

		int oks = 0;
		PopupDialoguePage.instance.ShowOkDialogue("Round completed", "No prize", () => oks++);
		// Escape with the OK dialog open runs its callback once and does not reach the page.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.Equal(1, oks);
		Assert.Equal(0, page.backs);

		// The credits object is inactive while its close button is set, so the button is in place
		// when the component becomes active.
		GameObject credits = new GameObject("Credits");
		credits.SetActive(false);
		credits.AddComponent<CreditsPage>().m_closeBtn = new GameObject("close");
		credits.SetActive(true);
		CreditsPage.instance.ShowCredits();
		EngineHost.Frame();
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.False(CreditsPage.instance.IsShowing());
		Assert.Equal(0, page.backs);

		// With the dialog and the overlay gone, the third Escape reaches the page's
		// BackButtonHandler, and the OK callback does not run again.
		EngineHost.Frame();
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.Equal(1, oks);
		Assert.Equal(1, page.backs);
		Assert.Empty(EngineHost.Exceptions);
	}
}
