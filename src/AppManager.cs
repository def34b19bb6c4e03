/*
 * The game's state and round keeper. It is created lazily by the first AppManager.Instance call (the
 * splash screen) and survives scene loads. It keeps the game clock, loads today's schedule and
 * players from the feeds, finds the venue, deals the six players, runs the round state machine on
 * the TimeSlots windows, polls live statistics during a round, saves the game to lastgameinfo.txt
 * and restores it after a restart, and hands the back key to the open dialog, the overlay shown or
 * the current page.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using MiniJSON;
using UI;

/// <summary>
/// Update does nothing to rounds or the save file until LoadGameData finishes and sets
/// m_isInitialised. From then on, each frame steps the round state and then writes the save. Every
/// drafted Player is the same object as its entry in m_masterPlayers, so score updates made through
/// the master list show up in draftedPlayerList.
/// </summary>
public class AppManager : AutoSingletonManager<AppManager>
{
	/// <summary>
	/// Raised only by UpdateRoundState when the timed windows move the game between drafting and
	/// play.
	/// </summary>
	public static event Action<eAppState> OnAppStateChange;
	public static event Action<float> OnUpdateScore;
	public static event Action OnDraftSelectionComplete;
	/// <summary>
	/// Raised when a venue check during a round in play finds no venue.
	/// </summary>
	public static event Action OnOutOfZenmeTroLocation;

	// The device clock that currentTime starts from; a host without a settable clock points it elsewhere.
	public static Func<DateTime> deviceClock = () => DateTime.Now;

	/// <summary>
	/// Set to draftPlayers at launch, and it may then be overwritten by the restored game.
	/// </summary>
	public eAppState appState;
	public DateTime currentTime { get; private set; }
	/// <summary>
	/// -1 means no round can be joined, for example when there are no games today.
	/// </summary>
	public int currentRound;
	/// <summary>
	/// Refreshed each frame from TimeManager for the state's window. It stays -1 when there are no
	/// games.
	/// </summary>
	public int remainingTimeInSecs;
	public List<Player> draftedPlayerList;
	/// <summary>
	/// Counts down from kMaxRedraftChances, one per RedraftPlayers call.
	/// </summary>
	public int currentRedraftCount;
	/// <summary>
	/// The stars placed on drafted players. The save file stores the stars still free instead of
	/// this value.
	/// </summary>
	public int totalAssignedStars;
	public string currentCity;
	public bool hasBeenToHomeOnce;
	public bool hasStartedDrafting;
	public bool hasConfirmedDraft;
	public bool hasEnteredRoundInPlay;
	public bool hasFetchedUserData;
	public bool hasWonPrize;
	public bool hasRedeemedPrize;
	public bool haslostLastMatch;
	public bool isFirstDraft;
	public bool loadedFromSavedData;
	public bool pauseGame;
	public int lastWonRound;
	public int lastWonPosition;
	public int myPositionInLeaderboard;
	public string gameLoopEntryTime;
	public string lastGameSummery;
	public float latestAndriodVersion;
	public float latestiOSVersion;

	private const float kStatsPollSeconds = 15f;
	private const float kVenueCheckSeconds = 60f;

	/// <summary>
	/// Today's players from the team feeds; players with an unknown position are left out.
	/// </summary>
	private List<Player> m_masterPlayers;
	private List<MatchSchedule> m_todaysGames;
	/// <summary>
	/// IDs handed out since the last full deal. DealPlayer uses them to avoid repeats.
	/// </summary>
	private HashSet<int> m_dealtPlayers;
	private LastPlayedGameInfo m_lastPlayedGameInfo;
	/// <summary>
	/// Index-aligned with draftedPlayerList: fetcher i polls player i.
	/// </summary>
	private List<FeedFetcher> m_statFetchers;
	/// <summary>
	/// The highest log sequence already walked per player ID, so each log becomes a feed line only
	/// once.
	/// </summary>
	private Dictionary<int, int> m_lastStatSequence;
	private System.Random m_random;
	private bool m_isInitialised;
	/// <summary>
	/// Set by the venue callback. LoadGameData waits on it.
	/// </summary>
	private bool m_hasSearchedVenue;
	/// <summary>
	/// Compared with Time.time. At 0 the first venue check fires on the first in-play frame.
	/// </summary>
	private float m_nextVenueCheckTime;
	/// <summary>
	/// The last JSON written, so an unchanged game is not rewritten every frame.
	/// </summary>
	private string m_savedGameInfo;

	public override void InitManager()
	{
		// Read from the device once. Afterwards only Update moves it, so every round decision uses
		// this game clock.
		currentTime = deviceClock();
		appState = eAppState.eAppState_unknown;
		currentRound = -1;
		remainingTimeInSecs = -1;
		currentRedraftCount = Constants.kMaxRedraftChances;
		isFirstDraft = true;
		latestAndriodVersion = Constants.kAndriodBundleVersion;
		latestiOSVersion = Constants.kiOSBundleVersion;
		draftedPlayerList = new List<Player>();
		m_masterPlayers = new List<Player>();
		m_todaysGames = new List<MatchSchedule>();
		m_dealtPlayers = new HashSet<int>();
		m_lastPlayedGameInfo = new LastPlayedGameInfo();
		m_statFetchers = new List<FeedFetcher>();
		m_lastStatSequence = new Dictionary<int, int>();
		m_random = new System.Random();
	}

	void Update()
	{
		currentTime = currentTime.AddSeconds(Time.deltaTime); // then advanced by the engine's frame time

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// The back key goes to the first of: an open dialog, then an overlay, then the current
			// page.
			UIPageBase overlay = GetShowingOverlay();
			if (PopupDialoguePage.instance != null && PopupDialoguePage.instance.isShowing)
			{
				PopupDialoguePage.instance.BackButtonHandler();
			}
			else if (overlay != null)
			{
				overlay.BackButtonHandler();
			}
			else if (UIPageHandler.GetInstance().GetCurrentPage() != null)
			{
				UIPageHandler.GetInstance().GetCurrentPage().BackButtonHandler();
			}
		}

		// Before the feeds load, or while DisableGamePlay has paused the game, rounds do not
		// advance and nothing is saved.
		if (!m_isInitialised || pauseGame)
		{
			return;
		}
		UpdateRoundState();
		// Called every frame, but it writes only when the serialized game has changed.
		SaveGameInfo();
	}

	// The overlay shown over the current page, which takes the back key before the page.
	private UIPageBase GetShowingOverlay()
	{
		// Checked in a fixed order; the first overlay found showing wins.
		if (PopupTutorialPage.instance != null && PopupTutorialPage.instance.IsShowing())
		{
			return PopupTutorialPage.instance;
		}
		if (TutorialPage.instance != null && TutorialPage.instance.IsShowing())
		{
			return TutorialPage.instance;
		}
		if (HowToPlayPage.instance != null && HowToPlayPage.instance.IsShowing())
		{
			return HowToPlayPage.instance;
		}
		if (CreditsPage.instance != null && CreditsPage.instance.IsShowing())
		{
			return CreditsPage.instance;
		}
		if (TodaysPrizePage.instance != null && TodaysPrizePage.instance.IsShowing())
		{
			return TodaysPrizePage.instance;
		}
		return null;
	}

	// The two timed changes: the draft deadline locks the team, the end of the round opens the next draft.
	private void UpdateRoundState()
	{
		int remaining;
		if (appState == eAppState.eAppState_draftPlayers || appState == eAppState.eAppState_AssignCaptainStars)
		{
			bool inDraft = AutoSingletonManager<TimeManager>.Instance.IsWithinRange(currentTime, eTimeRangeType.eTRT_drafting, currentRound, out remaining);
			remainingTimeInSecs = remaining;
			// Leaving the draft needs a known round and a negative remaining value, so being
			// outside the window alone does not lock the team.
			if (!inDraft && currentRound != -1 && remaining < 0)
			{
				appState = eAppState.eAppState_roundInPlay;
				if (OnAppStateChange != null)
				{
					OnAppStateChange(eAppState.eAppState_roundInPlay);
				}
			}
		}
		else if (appState == eAppState.eAppState_roundInPlay)
		{
			bool inPlay = AutoSingletonManager<TimeManager>.Instance.IsWithinRange(currentTime, eTimeRangeType.eTRT_roundInPlay, currentRound, out remaining);
			remainingTimeInSecs = remaining;
			// While the round is in play, the venue is searched again every kVenueCheckSeconds.
			// The result arrives in OnZenmeTroCenterSearchComplete.
			if (inPlay && Time.time >= m_nextVenueCheckTime)
			{
				hasEnteredRoundInPlay = true;
				m_nextVenueCheckTime = Time.time + kVenueCheckSeconds;
				AutoSingletonManager<GeoGraphicalCoordinateManager>.Instance.GetNearestZenmeTroCenter();
			}
			else if (!inPlay && remaining < 0 && currentRound != -1)
			{
				appState = eAppState.eAppState_draftPlayers;
				// The next joinable round becomes the one being drafted for, and its remaining
				// time replaces the old one.
				currentRound = AutoSingletonManager<TimeManager>.Instance.GetNextJoinableRound(currentTime, out remaining);
				remainingTimeInSecs = remaining;
				if (OnAppStateChange != null)
				{
					OnAppStateChange(eAppState.eAppState_draftPlayers);
				}
			}
		}
	}

	public string GetRemainingTimeAsString()
	{
		return UtilityMethods.GetRemainingTimeAsString(remainingTimeInSecs);
	}

	public string GetRemainingTimeMinSecsAsString()
	{
		int minutes, seconds;
		UtilityMethods.GetMinutesFromSeconds(remainingTimeInSecs, out minutes, out seconds);
		// Pads both parts to two digits, for example 5 minutes and 7 seconds give "05:07".
		return string.Format("{0:D2}:{1:D2}", minutes, seconds);
	}

	public Player GetPlayerFromMasterByID(int playerID)
	{
		// Returns null when the ID is not among today's players.
		return m_masterPlayers.Find(player => player.playerID == playerID);
	}

	public string GetVSTeamCity(string teamName)
	{
		// Uses the first game today in which the team is home or away. For home "A" and away "B",
		// asking for "B" gives opponent "A".
		for (int i = 0; i < m_todaysGames.Count; i++)
		{
			string opponent = m_todaysGames[i].homeTeam == teamName ? m_todaysGames[i].awayTeam : m_todaysGames[i].awayTeam == teamName ? m_todaysGames[i].homeTeam : null;
			if (opponent != null)
			{
				Player opponentPlayer = m_masterPlayers.Find(player => player.m_teamName == opponent);
				// The city of the first listed player of the opponent. Falls back to the
				// opponent's team name when no such player is loaded.
				return opponentPlayer != null ? opponentPlayer.city : opponent;
			}
		}
		// Empty when the team has no game today.
		return string.Empty;
	}

	////////////////// Launch: feeds, venue, saved game, round

	public void CheckReachablity()
	{
		if (DataFetchingIndicator.GetInstance() != null)
		{
			DataFetchingIndicator.GetInstance().StartActivityIndicator();
		}
		// Everything at launch runs in LoadGameData, one step after another.
		StartCoroutine(LoadGameData());
	}

	private IEnumerator LoadGameData()
	{
		m_todaysGames.Clear();
		m_masterPlayers.Clear();
		// The season string is the game clock's year followed by "REG".
		WWW scheduleWWW = new WWW(string.Format(Constants.cScheduleFeedURL, currentTime.Year + "REG", Constants.kDataSubscriptionKey));
		yield return scheduleWWW;
		List<object> games = scheduleWWW.error == null ? Json.Deserialize(scheduleWWW.text) as List<object> : null;
		if (games == null)
		{
			// Any feed failure ends loading here. m_isInitialised stays false, so Update never
			// starts the rounds.
			OnFeedFailed(scheduleWWW.error);
			yield break;
		}
		List<string> teams = new List<string>();
		foreach (object item in games)
		{
			Dictionary<string, object> game = item as Dictionary<string, object>;
			MatchSchedule match = new MatchSchedule();
			match.date = DateTime.Parse(game["Date"] as string, CultureInfo.InvariantCulture);
			match.awayTeam = game["AwayTeam"] as string;
			match.homeTeam = game["HomeTeam"] as string;
			// Only games on the game clock's date are kept. Both of their teams are queued for the
			// player feed.
			if (match.date.Date == currentTime.Date)
			{
				m_todaysGames.Add(match);
				teams.Add(match.homeTeam);
				teams.Add(match.awayTeam);
			}
		}
		// Earliest first, so m_todaysGames[0] sets the time slots below.
		m_todaysGames.Sort((a, b) => a.date.CompareTo(b.date));

		for (int i = 0; i < teams.Count; i++)
		{
			// Team feeds are fetched one at a time; the first failure stops the rest.
			WWW playersWWW = new WWW(string.Format(Constants.cPlayersFeedURL, teams[i], Constants.kDataSubscriptionKey));
			yield return playersWWW;
			List<object> players = playersWWW.error == null ? Json.Deserialize(playersWWW.text) as List<object> : null;
			if (players == null)
			{
				OnFeedFailed(playersWWW.error);
				yield break;
			}
			foreach (object item in players)
			{
				AddMasterPlayer(item as Dictionary<string, object>);
			}
		}

		m_hasSearchedVenue = false;
		// The callback fires on any result and sets m_hasSearchedVenue, which ends the wait below.
		AutoSingletonManager<GeoGraphicalCoordinateManager>.Instance.onZenmeTroCenterSearchComplete = OnZenmeTroCenterSearchComplete;
		AutoSingletonManager<GeoGraphicalCoordinateManager>.Instance.GetNearestZenmeTroCenter();
		while (!m_hasSearchedVenue)
		{
			yield return null;
		}

		int remaining = -1;
		currentRound = -1;
		if (m_todaysGames.Count > 0)
		{
			// The round windows are built from the earliest game's start time. They must exist
			// before LoadGameInfo, which checks the saved round against them.
			AutoSingletonManager<TimeManager>.Instance.ConstructTimeSlotsPerStartTime(m_todaysGames[0].date.ToString("HH:mm", CultureInfo.InvariantCulture), currentTime);
			currentRound = AutoSingletonManager<TimeManager>.Instance.GetNextJoinableRound(currentTime, out remaining);
		}
		appState = eAppState.eAppState_draftPlayers;
		remainingTimeInSecs = remaining;
		// LoadGameInfo may override currentRound and appState just set above. Its result decides
		// whether saved stars and retain states come back.
		ConstructPlayerFromLastPlay(LoadGameInfo(), true);
		if (OnDraftSelectionComplete != null)
		{
			OnDraftSelectionComplete();
		}

		m_isInitialised = true;
		if (DataFetchingIndicator.GetInstance() != null)
		{
			DataFetchingIndicator.GetInstance().StopActivityIndicator();
		}
		// Only a successful load reaches the home page.
		UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_HOMEPAGE, UIConstants.ePageIDs.PID_LAUNCHPAGE);
	}

	private void OnFeedFailed(string error)
	{
		Debug.Log("AppManager feed failed: " + error);
		if (DataFetchingIndicator.GetInstance() != null)
		{
			DataFetchingIndicator.GetInstance().StopActivityIndicator();
		}
		// The dialog tells the user to relaunch; nothing here retries.
		PopupDialoguePage.instance.ShowOkDialogue("UNABLE TO CONNECT", "Please check your internet connection AND RELAUNCH THE APP", null);
	}

	private void AddMasterPlayer(Dictionary<string, object> data)
	{
		Player player = new Player();
		// Convert is used because the JSON parser returns numbers as numeric objects rather than
		// int.
		player.playerID = Convert.ToInt32(data["PlayerID"]);
		player.name = data["Name"] as string;
		player.position = UtilityMethods.StringToPosition(data["Position"] as string);
		player.m_teamName = data["Team"] as string;
		player.city = data["City"] as string;
		player.matchUp = data["MatchUp"] as string;
		player.rank = Convert.ToInt32(data["Rank"]);
		player.tier = (eTier)Convert.ToInt32(data["Tier"]);
		player.m_projectedFantasyPoints = Convert.ToSingle(data["ProjectedFantasyPoints"]);
		player.m_lastGameFantasyPoints = Convert.ToSingle(data["LastGameFantasyPoints"]);
		player.isCityDordaRia = player.m_teamName == "NYJ";
		// Players whose position cannot be mapped are dropped, so DealPlayer never sees them.
		if (player.position != ePosition.ePosition_unKnown)
		{
			m_masterPlayers.Add(player);
		}
	}

	// Sets currentCity at launch; during a round a search that finds no venue means the user left it.
	private void OnZenmeTroCenterSearchComplete(eFetchStatus status)
	{
		GeoGraphicalCoordinateManager geo = AutoSingletonManager<GeoGraphicalCoordinateManager>.Instance;
		// Before initialisation, a successful search names currentCity after the found location
		// entry.
		if (!m_isInitialised && status == eFetchStatus.eFetchStatus_success)
		{
			currentCity = (geo.m_locations[geo.m_zenmetroLocaitonIndex] as Dictionary<string, object>)[Constants.cLocations_Name].ToString();
		}
		else if (m_isInitialised && status == eFetchStatus.eFetchStatus_countryNotFound && appState == eAppState.eAppState_roundInPlay && OnOutOfZenmeTroLocation != null)
		{
			OnOutOfZenmeTroLocation();
		}
		// Set on every result, so launch never waits forever on a failed search.
		m_hasSearchedVenue = true;
	}

	////////////////// Saving and restoring

	private void SaveGameInfo()
	{
		List<object> players = new List<object>();
		for (int i = 0; i < draftedPlayerList.Count; i++)
		{
			Dictionary<string, object> player = new Dictionary<string, object>();
			// Each drafted player is saved in team order as ID, stars and retain state.
			// ConstructPlayerFromLastPlay relies on that order.
			player[Constants.kLastGamePlayerID] = draftedPlayerList[i].playerID;
			player[Constants.kLastGamePlayerStars] = draftedPlayerList[i].assignedStars;
			player[Constants.kRetainState] = (int)draftedPlayerList[i].retainState;
			players.Add(player);
		}
		Dictionary<string, object> data = new Dictionary<string, object>();
		data[Constants.kLastRoundPlayed] = currentRound;
		// Only the day is saved; LoadGameInfo compares it with today's date.
		data[Constants.kLastGameDate] = currentTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
		data[Constants.kLastGamePlayers] = players;
		data[Constants.kLastGameState] = (int)appState;
		data[Constants.kRedraftCounts] = currentRedraftCount;
		// Stars are saved as the number still free. If the maximum were 3 with 1 assigned, 2 is
		// saved and restored as 3 − 2 = 1.
		data[Constants.kStarsAvailable] = Constants.kMaxAssignableCaptainStars - totalAssignedStars;
		data[Constants.kHasStartedDarfting] = hasStartedDrafting;
		data[Constants.kGameLoopEntryTime] = gameLoopEntryTime;
		data[Constants.kLastGameSummary] = lastGameSummery;
		data[Constants.kHasWonPrize] = hasWonPrize;
		data[Constants.kHasRedeemedPrize] = hasRedeemedPrize;
		data[Constants.kLastWonRound] = lastWonRound;
		data[Constants.kLastWonPosition] = lastWonPosition;

		string json = Json.Serialize(data);
		// m_savedGameInfo starts null, so the first call always writes.
		if (json != m_savedGameInfo)
		{
			m_savedGameInfo = json;
			UtilityMethods.SaveToAppFile(Constants.kLastGameInfoFile, data);
		}
	}

	// Reads the last team; on the same day also the prize and summary, and the game itself while its round is not over.
	private bool LoadGameInfo()
	{
		byte[] bytes = UtilityMethods.LoadNonResourceAppFile(Constants.kLastGameInfoFile);
		// A missing or unreadable file leaves the launch with a fresh team.
		Dictionary<string, object> data = bytes == null ? null : Json.Deserialize(Encoding.UTF8.GetString(bytes)) as Dictionary<string, object>;
		if (data == null)
		{
			return false;
		}
		LastPlayedGameInfo info = m_lastPlayedGameInfo;
		info.m_lastRound = Convert.ToInt32(data[Constants.kLastRoundPlayed]);
		info.m_lastPlayedTime = DateTime.ParseExact(data[Constants.kLastGameDate] as string, "yyyyMMdd", CultureInfo.InvariantCulture);
		info.m_lastAppState = (eAppState)Convert.ToInt32(data[Constants.kLastGameState]);
		info.m_redraftCounts = Convert.ToInt32(data[Constants.kRedraftCounts]);
		info.m_avaialbeStars = Convert.ToInt32(data[Constants.kStarsAvailable]);
		List<object> players = data[Constants.kLastGamePlayers] as List<object>;
		// At most as many players as m_lastPlayers holds are read.
		for (int i = 0; i < players.Count && i < info.m_lastPlayers.Length; i++)
		{
			Dictionary<string, object> saved = players[i] as Dictionary<string, object>;
			info.m_lastPlayers[i] = new Player();
			info.m_lastPlayers[i].playerID = Convert.ToInt32(saved[Constants.kLastGamePlayerID]);
			info.m_lastPlayers[i].assignedStars = Convert.ToInt32(saved[Constants.kLastGamePlayerStars]);
			info.m_lastPlayers[i].retainState = (eRetainState)Convert.ToInt32(saved[Constants.kRetainState]);
		}
		// The saved team is kept in m_lastPlayedGameInfo even on another day. Only the prize,
		// summary and game state depend on the date.
		if (info.m_lastPlayedTime.Date != currentTime.Date)
		{
			return false;
		}

		hasWonPrize = Convert.ToBoolean(data[Constants.kHasWonPrize]);
		hasRedeemedPrize = Convert.ToBoolean(data[Constants.kHasRedeemedPrize]);
		lastWonRound = Convert.ToInt32(data[Constants.kLastWonRound]);
		lastWonPosition = Convert.ToInt32(data[Constants.kLastWonPosition]);
		lastGameSummery = data[Constants.kLastGameSummary] as string;
		int remaining;
		// A game counts as started if drafting had begun or the save was made in any state other
		// than draftPlayers.
		bool started = Convert.ToBoolean(data[Constants.kHasStartedDarfting]) || info.m_lastAppState != eAppState.eAppState_draftPlayers;
		// The saved round is resumed while it is in play or its remaining value is still positive.
		bool roundNotOver = AutoSingletonManager<TimeManager>.Instance.IsWithinRange(currentTime, eTimeRangeType.eTRT_roundInPlay, info.m_lastRound, out remaining) || remaining > 0;
		if (started && roundNotOver)
		{
			currentRound = info.m_lastRound;
			appState = info.m_lastAppState;
			currentRedraftCount = info.m_redraftCounts;
			hasStartedDrafting = Convert.ToBoolean(data[Constants.kHasStartedDarfting]);
			gameLoopEntryTime = data[Constants.kGameLoopEntryTime] as string;
			return true;
		}
		// A save made during play of a round that has now ended, with no prize won, marks the last
		// match as lost.
		haslostLastMatch = info.m_lastAppState == eAppState.eAppState_roundInPlay && !hasWonPrize;
		return false;
	}

	////////////////// Dealing

	private Player DealPlayer(ePosition position)
	{
		List<Player> pool = m_masterPlayers.FindAll(player => player.position == position);
		// Lower rank values first, so the cut below keeps the best-ranked players.
		pool.Sort((a, b) => a.rank.CompareTo(b.rank));
		int limit = UtilityMethods.MaxLimitForPosition(position);
		if (limit > 0 && pool.Count > limit)
		{
			// A position limit of 0 or less keeps the whole pool. For example, a limit of 10 with
			// 25 players keeps ranks 1 to 10.
			pool.RemoveRange(limit, pool.Count - limit);
		}
		// Players already dealt since the last full deal, or already on the team, are skipped
		// while any others remain. Once none are left, the whole cut pool is used and repeats can
		// happen.
		List<Player> fresh = pool.FindAll(player => !m_dealtPlayers.Contains(player.playerID) && !draftedPlayerList.Contains(player));
		if (fresh.Count > 0)
		{
			pool = fresh;
		}
		Player dealt = pool[m_random.Next(pool.Count)];
		m_dealtPlayers.Add(dealt.playerID);
		// The dealt player starts from a reset state.
		dealt.Reset();
		return dealt;
	}

	private void DealNewTeam()
	{
		if (m_masterPlayers.Count == 0) // no games today: nothing to deal
		{
			return;
		}
		m_dealtPlayers.Clear();
		List<Player> team = new List<Player>();
		// Positions are dealt by enum value 0 up to kMaxDraftedPlayers − 1, one player each.
		for (int i = 0; i < Constants.kMaxDraftedPlayers; i++)
		{
			team.Add(DealPlayer((ePosition)i));
		}
		// The team is built in full before draftedPlayerList is replaced.
		draftedPlayerList.Clear();
		draftedPlayerList.AddRange(team);
		totalAssignedStars = 0;
		currentRedraftCount = Constants.kMaxRedraftChances;
		loadedFromSavedData = false;
	}

	public void ResetDraftState()
	{
		DealNewTeam();
		hasConfirmedDraft = false;
		appState = eAppState.eAppState_draftPlayers;
	}

	public void RedraftPlayers()
	{
		for (int i = 0; i < draftedPlayerList.Count; i++)
		{
			if (draftedPlayerList[i].retainState == eRetainState.eRetainState_discard)
			{
				// Each discarded player is replaced in the same position. The count below drops by
				// one per call, however many are replaced.
				draftedPlayerList[i] = DealPlayer(draftedPlayerList[i].position);
			}
		}
		currentRedraftCount--;
	}

	public void ProceedWithOldTeam()
	{
		for (int i = 0; i < draftedPlayerList.Count; i++)
		{
			// Every player is kept and cleared, and all stars and redraft chances are given back.
			draftedPlayerList[i].Reset();
			draftedPlayerList[i].retainState = eRetainState.eRetainState_keep;
		}
		totalAssignedStars = 0;
		currentRedraftCount = Constants.kMaxRedraftChances;
		hasConfirmedDraft = false;
		loadedFromSavedData = false;
	}

	// The saved team from m_lastPlayedGameInfo, with its stars and retain states when restoreSavedState;
	// a freshly dealt team when the saved one is not among today's players.
	public void ConstructPlayerFromLastPlay(bool restoreSavedState, bool markAsLoaded)
	{
		Player[] saved = m_lastPlayedGameInfo.m_lastPlayers;
		List<Player> team = new List<Player>();
		// The walk stops at the first empty slot or the first saved ID not among today's players.
		// This keeps team[i] aligned with saved[i].
		for (int i = 0; i < saved.Length && saved[i] != null && GetPlayerFromMasterByID(saved[i].playerID) != null; i++)
		{
			team.Add(GetPlayerFromMasterByID(saved[i].playerID));
		}
		// A partial match throws the saved team away and deals a new one.
		if (team.Count < Constants.kMaxDraftedPlayers)
		{
			DealNewTeam();
			return;
		}
		draftedPlayerList.Clear();
		draftedPlayerList.AddRange(team);
		// Without restoring, the team keeps its players but starts with no stars and every player
		// kept.
		totalAssignedStars = restoreSavedState ? Constants.kMaxAssignableCaptainStars - m_lastPlayedGameInfo.m_avaialbeStars : 0;
		for (int i = 0; i < team.Count; i++)
		{
			team[i].Reset();
			team[i].retainState = restoreSavedState ? saved[i].retainState : eRetainState.eRetainState_keep;
			team[i].assignedStars = restoreSavedState ? saved[i].assignedStars : 0;
		}
		// At launch this is true only when LoadGameInfo resumed a game.
		loadedFromSavedData = restoreSavedState && markAsLoaded;
	}

	// Hands the stars still free to the best-ranked players without one.
	public void AutoAssignCaptainStars()
	{
		if (draftedPlayerList.Count < Constants.kMaxDraftedPlayers)
		{
			DealNewTeam();
		}
		// Each pass gives one star to the lowest rank value among players without stars. For
		// example, ranks 4, 9 and 2 with two stars free give stars to rank 2, then rank 4.
		while (totalAssignedStars < Constants.kMaxAssignableCaptainStars)
		{
			Player best = null;
			for (int i = 0; i < draftedPlayerList.Count; i++)
			{
				if (draftedPlayerList[i].assignedStars == 0 && (best == null || draftedPlayerList[i].rank < best.rank))
				{
					best = draftedPlayerList[i];
				}
			}
			// Stops early once every player already holds a star.
			if (best == null)
			{
				break;
			}
			best.assignedStars = 1;
			best.needsAutoAssignStars = false;
			totalAssignedStars++;
		}
	}

	////////////////// Live statistics

	public void FetchPlayerStats()
	{
		// Any earlier polling is stopped first, and sequences are forgotten, so every current log
		// becomes eligible again.
		CancelPlayerStatsFetch();
		m_lastStatSequence.Clear();
		for (int i = 0; i < draftedPlayerList.Count; i++)
		{
			FeedFetcher fetcher = gameObject.AddComponent<FeedFetcher>();
			fetcher.feedFetchCompletionHandler = OnPlayerStatsFetched;
			m_statFetchers.Add(fetcher);
		}
		// The first poll runs at once, then every kStatsPollSeconds.
		InvokeRepeating("PollPlayerStats", 0f, kStatsPollSeconds);
	}

	private void PollPlayerStats()
	{
		for (int i = 0; i < m_statFetchers.Count; i++)
		{
			Player player = draftedPlayerList[i];
			// Player i is polled through fetcher i. The URL takes the game clock's date and the
			// player's ID.
			m_statFetchers[i].Fetch(string.Format(Constants.cPlayersLogsURL, currentTime.ToString("yyyyMMdd"), player.playerID, Constants.kDataSubscriptionKey), player.playerID, player.position);
		}
	}

	public void CancelPlayerStatsFetch()
	{
		CancelInvoke("PollPlayerStats");
		for (int i = 0; i < m_statFetchers.Count; i++)
		{
			// The fetchers were added as components, so they are destroyed as components.
			Destroy(m_statFetchers[i]);
		}
		m_statFetchers.Clear();
	}

	// Each log holds the game's totals so far: this round's new logs become feed lines, the latest one the score.
	private void OnPlayerStatsFetched(string feedText, int playerID, ePosition position)
	{
		Player player = GetPlayerFromMasterByID(playerID);
		List<PlayerStats> logs = ConstructPlayerStatLogs(feedText);
		// Logs are ignored until SharedDataManager reports its last-play data fetched.
		if (player == null || logs == null || !AutoSingletonManager<SharedDataManager>.Instance.m_hasFetchedLastPlayData)
		{
			return;
		}
		logs.Sort((a, b) => a.m_sequenceNo.CompareTo(b.m_sequenceNo));
		DateTime roundStart = AutoSingletonManager<TimeManager>.Instance.GetRoundStartingTime(currentRound);
		int lastSequence = m_lastStatSequence.ContainsKey(playerID) ? m_lastStatSequence[playerID] : int.MinValue;
		PlayerStats previous = null;
		// Walks logs in sequence order and stops at the first one stamped after the game clock.
		// Later logs wait for a later poll.
		for (int i = 0; i < logs.Count && logs[i].m_logTime <= currentTime; i++)
		{
			logs[i].m_isThisRoundStat = logs[i].m_logTime >= roundStart;
			if (logs[i].m_isThisRoundStat && logs[i].m_sequenceNo > lastSequence)
			{
				// A feed line is the difference from the previous log, or from an empty
				// PlayerStats for the first one. For example, with sequences 1, 2 and 3 and 1
				// already seen, feeds are log 2 − log 1 and log 3 − log 2. The label is
				// "HH:mm:sequence".
				player.UpdateGameFeeds(UtilityMethods.GetStatDifference(logs[i], previous ?? new PlayerStats()), logs[i].m_logTime.ToString("HH:mm", CultureInfo.InvariantCulture) + ":" + logs[i].m_sequenceNo);
			}
			previous = logs[i];
			// Recorded for every walked log, including ones from before the round, so none is
			// shown twice.
			m_lastStatSequence[playerID] = logs[i].m_sequenceNo;
		}
		if (previous != null)
		{
			// The score comes from the latest log not after the game clock.
			player.UpdateScore(previous, currentTime);
		}

		float totalScore = 0f;
		for (int i = 0; i < draftedPlayerList.Count; i++)
		{
			// The team total is summed over all drafted players after each single player's update.
			totalScore += draftedPlayerList[i].points;
		}
		if (OnUpdateScore != null)
		{
			OnUpdateScore(totalScore);
		}
		if (PlayFabController.GetInstance() != null)
		{
			// The total is sent to the leaderboard under the current city and round.
			PlayFabController.GetInstance().UpdateLeaderBoard(currentCity, currentRound, currentTime, totalScore);
		}
	}

	// The PlayerStatLogs feed: {"Time":..., "PlayerStats":[{"PassingYards":..., ..., "Sequence":..., "Timestamp":...}]},
	// each stat key naming the PlayerStats field m_<key>.
	private List<PlayerStats> ConstructPlayerStatLogs(string feedText)
	{
		Dictionary<string, object> dict = Json.Deserialize(feedText) as Dictionary<string, object>;
		// Returns null when the text is not a JSON object, has no Time, or its PlayerStats is not
		// an array.
		if (dict == null || !dict.ContainsKey("Time") || !(dict["PlayerStats"] is List<object>))
		{
			return null;
		}
		DateTime time = DateTime.Parse(dict["Time"] as string, CultureInfo.InvariantCulture);
		List<PlayerStats> logs = new List<PlayerStats>();
		foreach (object item in dict["PlayerStats"] as List<object>)
		{
			Dictionary<string, object> stat = item as Dictionary<string, object>;
			PlayerStats log = new PlayerStats();
			// Reads every public int field except m_sequenceNo. The key drops the field's first
			// two characters and capitalises the third, so m_passingYards reads "PassingYards".
			foreach (FieldInfo field in typeof(PlayerStats).GetFields())
			{
				if (field.FieldType == typeof(int) && field.Name != "m_sequenceNo")
				{
					field.SetValue(log, Convert.ToInt32(stat[char.ToUpper(field.Name[2]) + field.Name.Substring(3)]));
				}
			}
			log.m_sequenceNo = Convert.ToInt32(stat["Sequence"]);
			string timeStamp = stat["Timestamp"] as string;
			// A log without its own Timestamp takes the feed's Time.
			log.m_logTime = string.IsNullOrEmpty(timeStamp) ? time : DateTime.Parse(timeStamp, CultureInfo.InvariantCulture);
			logs.Add(log);
		}
		return logs;
	}

	////////////////// Round end

	public void UnsubscribeAllEventListeners()
	{
		// Setting the events to null drops every subscriber at once.
		OnAppStateChange = null;
		OnUpdateScore = null;
		OnDraftSelectionComplete = null;
		OnOutOfZenmeTroLocation = null;
	}

	public void ConstructLastGameSummary()
	{
		Player top = null;
		Player worst = null;
		for (int i = 0; i < draftedPlayerList.Count; i++)
		{
			top = top == null || draftedPlayerList[i].points > top.points ? draftedPlayerList[i] : top;
			worst = worst == null || draftedPlayerList[i].points < worst.points ? draftedPlayerList[i] : worst;
		}
		// myPositionInLeaderboard is zero-based, so 0 is reported as 1ST.
		int place = myPositionInLeaderboard + 1;
		// Places ending in 11 to 13 take TH. For example, 1 gives 1ST, 12 gives 12TH, 22 gives
		// 22ND and 113 gives 113TH.
		string suffix = (place % 100) / 10 == 1 ? "TH" : place % 10 == 1 ? "ST" : place % 10 == 2 ? "ND" : place % 10 == 3 ? "RD" : "TH";
		// "@" separates the three sentences, and [b] marks bold text. On ties, top and worst keep
		// the earlier player, because the comparisons are strict.
		lastGameSummery = "IN THE LAST ROUND YOU FINISHED " + place + suffix + " OVERALL AMONG ALL PLAYERS IN [b]" + (currentCity ?? string.Empty).ToUpper() + "[/b]."
			+ "@YOUR TOP PLAYER WAS " + PlayerSummary(top) + " WHO, FINISHED THE GAME WITH [b]" + top.points.ToString("0.##") + " POINTS![/b]"
			+ "@YOUR WORST PLAYER WAS " + PlayerSummary(worst) + " WHO, FINISHED THE GAME WITH [b]" + worst.points.ToString("0.##") + " POINTS[/b].";
	}

	private string PlayerSummary(Player player)
	{
		// The star text loses trailing commas and is uppercased, and it is left out for players
		// without stars.
		string stars = player.assignedStars > 0 ? UtilityMethods.StarAsString(player.assignedStars).TrimEnd(',').ToUpper() + " " : string.Empty;
		return stars + UtilityMethods.PositionName(player.position) + " [b]" + player.name.ToUpper() + "[/b]";
	}

	// Ends the round and reloads the UI scene, whose launch page routes to the prize or the lobby.
	public void ResetAppForNextRound()
	{
		int remaining;
		currentRound = AutoSingletonManager<TimeManager>.Instance.GetNextJoinableRound(currentTime, out remaining); // the round end and the venue notice may each have moved it on
		// Polling and listeners are cleared before the scene reload, so nothing reaches pages that
		// are about to be destroyed.
		CancelPlayerStatsFetch();
		UnsubscribeAllEventListeners();
		appState = eAppState.eAppState_draftPlayers;
		hasEnteredRoundInPlay = false;
		hasFetchedUserData = false;
		gameLoopEntryTime = null;
		hasConfirmedDraft = false;
		hasStartedDrafting = false;
		loadedFromSavedData = false;
		currentRedraftCount = Constants.kMaxRedraftChances;
		totalAssignedStars = 0;
		m_nextVenueCheckTime = 0f;
		m_dealtPlayers.Clear();
		for (int i = 0; i < m_masterPlayers.Count; i++)
		{
			// Master players are reset, because the next team is drawn from these same objects.
			m_masterPlayers[i].Reset();
		}
		AutoSingletonManager<SharedDataManager>.Instance.Reset();
		if (hasWonPrize && !hasRedeemedPrize)
		{
			AutoSingletonManager<OneSignalController>.Instance.UpdatePushServiceUserID();
		}
		// Saved after the reset, so the file records a fresh draft for the next round along with
		// the prize state.
		SaveGameInfo();
		UIPageHandler.GetInstance().Destroy();
		Application.LoadLevel("UI");
	}

	public void ResetFromDraftScreen()
	{
		int remaining;
		currentRound = AutoSingletonManager<TimeManager>.Instance.GetNextJoinableRound(currentTime, out remaining);
		remainingTimeInSecs = remaining;
		appState = eAppState.eAppState_draftPlayers;
		hasStartedDrafting = false;
		hasConfirmedDraft = false;
		// Deals a fresh team for the round just looked up.
		DealNewTeam();
	}

	public void DisableGamePlay(string message)
	{
		// Stops round updates and saving in Update; nothing here clears the pause.
		pauseGame = true;
		UIPageBase lobby = UIPageHandler.GetInstance().GetPageWithPageID(UIConstants.ePageIDs.PID_DRAFTLOBBYPAGE);
		if (UIPageHandler.GetInstance().GetCurrentPage() != lobby)
		{
			// Moves to the draft lobby only when another page is showing. The lobby then disables
			// its buttons with the message.
			UIPageHandler.GetInstance().GotoPageWithPageID(UIPageHandler.GetInstance().GetCurrentPage(), UIConstants.ePageIDs.PID_DRAFTLOBBYPAGE);
		}
		(lobby as DraftLobbyPage).DisableButtons(message);
	}
}
