/*
 * Each test starts the app's manager singleton on a fixed clock, a fresh data folder and the
 * sample feed data, then drives one library class through its public calls and checks the result.
 * Start must run first in every test; where a test needs another singleton, it makes it afterwards
 * with InitInstance. Fetches, lookups and web calls only complete inside EngineHost.Run, so tests
 * run the host for a span before asserting. Reachability or location set on the host decides which
 * path a call takes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using MiniJSON;
using UnityEngine;
using Xunit;

// One test per library job of JOBS.md (L3-L10), each through its public call.
public class LibraryTests
{
	/// <summary>
	/// Midnight of the sample day; tests set the clock to it plus an offset, for example plus ten
	/// hours for 10:00.
	/// </summary>
	static readonly DateTime Sunday = new DateTime(2015, 10, 18);
	const string OnePixelPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==";

	/// <summary>
	/// Clears the host's earlier state, points FEED_DATA at the sample data and the data path at a
	/// new empty folder, and fixes the device clock before AppManager is made, so every time read
	/// from then on gives the same moment.
	/// </summary>
	static void Start(DateTime now)
	{
		EngineHost.Reset();
		WebServices.Install();
		Environment.SetEnvironmentVariable("FEED_DATA", AppManagerTests.ExampleData());
		EngineHost.SetDataPath(AppManagerTests.NewHome());
		AppManager.deviceClock = () => now;
		AutoSingletonManager<AppManager>.InitInstance(true);
	}

	[Fact]
	public void L3_TimeManagerPlacesTheRoundWindowsFromTheKickOff()
	{
		Start(Sunday.AddHours(10));
		AutoSingletonManager<TimeManager>.InitInstance(true);
		TimeManager time = TimeManager.Instance;
		// With a 13:00 kick-off, round 0 starts at 12:50 and its draft deadline ends there too:
		// from 10:00 the drafting window has 2 h 50 min (10200 s) left, and from 12:45 the
		// deadline window has 300 s left.
		time.ConstructTimeSlotsPerStartTime("13:00", Sunday);
		int remaining;
		Assert.True(time.IsWithinRange(Sunday.AddHours(10), eTimeRangeType.eTRT_drafting, 0, out remaining));
		Assert.Equal((int)new TimeSpan(2, 50, 0).TotalSeconds, remaining);
		Assert.True(time.IsWithinRange(Sunday.Add(new TimeSpan(12, 45, 0)), eTimeRangeType.eTRT_draftDeadLine, 0, out remaining));
		Assert.Equal(300, remaining);
		// At 13:45 round 0 can no longer be joined, so round 1 is returned with 300 s to wait,
		// which puts its joinable moment at 13:50.
		Assert.Equal(1, time.GetNextJoinableRound(Sunday.Add(new TimeSpan(13, 45, 0)), out remaining));
		Assert.Equal(300, remaining);
		Assert.Equal(Sunday.Add(new TimeSpan(12, 50, 0)), time.GetRoundStartingTime(0));
		// A round index of -1 lies outside every window: the call returns false and sets remaining
		// to -1.
		Assert.False(time.IsWithinRange(Sunday.AddHours(10), eTimeRangeType.eTRT_drafting, -1, out remaining));
		Assert.Equal(-1, remaining);
	}

	[Fact]
	public void L4_TeamColorsForAKeyInAnyCaseAndWhiteWithoutASecondary()
	{
		Start(Sunday);
		AutoSingletonManager<TeamColorCoder>.InitInstance(true);
		// The team key is matched in any case ("ne", "Ne"), and a team with no secondary colour,
		// here NYJ, gives opaque white.
		Assert.Equal(UtilityMethods.HexToColor("002244"), TeamColorCoder.Instance.GetTeamColor("ne", eColorCode.eColorCode_primary));
		Assert.Equal(UtilityMethods.HexToColor("C60C30"), TeamColorCoder.Instance.GetTeamColor("Ne", eColorCode.eColorCode_secondary));
		Assert.Equal(new Color(1f, 1f, 1f, 1f), TeamColorCoder.Instance.GetTeamColor("NYJ", eColorCode.eColorCode_secondary));
		Assert.Equal(UtilityMethods.HexToColor("fad330"), TeamColorCoder.Instance.GetTierColor(eTier.eTier_OneGold));
	}

	[Fact]
	public void L5_CountryCodeVenueAndDistanceFromTheDeviceLocation()
	{
		Start(Sunday);
		AutoSingletonManager<GeoGraphicalCoordinateManager>.InitInstance(true);
		GeoGraphicalCoordinateManager geo = GeoGraphicalCoordinateManager.Instance;
		List<string> results = new List<string>();
		// Location services are on with these coordinates; the country lookup and the
		// nearest-center search each add one entry, and both finish only during the Run below.
		EngineHost.SetLocation(true, 41.8830f, -87.6230f);
		geo.GetGeographicalCoordinates(code => results.Add(code), status => results.Add(status.ToString()));
		geo.onZenmeTroCenterSearchComplete = status => results.Add(status + " " + geo.m_zenmetroLocaitonIndex);
		geo.GetNearestZenmeTroCenter();
		EngineHost.Run(1f);
		Assert.Equal(2, results.Count);
		Assert.Contains("US", results);
		// The center search reports its status together with the index of the nearest center
		// found, 1 for this location.
		Assert.Contains("eFetchStatus_success 1", results);
		// A 0.001 degree step of latitude is about 111 m, so the distance comes back in metres
		// near that value.
		Assert.InRange(geo.GetDistance(40.7f, -73.9f, 40.701f, -73.9f), 100f, 122f);

		results.Clear();
		// The same lookups run under a culture that writes decimals with a comma, and they must
		// give the same two results; finally puts the original culture back for later tests.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // a device whose numbers take a decimal comma
		try
		{
			geo.GetGeographicalCoordinates(code => results.Add(code), status => results.Add(status.ToString()));
			geo.GetNearestZenmeTroCenter();
			EngineHost.Run(1f);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
		// Sorted by length because the two callbacks may finish in either order; "US" is the
		// shorter entry.
		Assert.Equal(new[] { "US", "eFetchStatus_success 1" }, results.OrderBy(r => r.Length));

		results.Clear();
		// With no network, the country lookup ends in countryNotFound; the center search is not
		// started this time, so only one entry arrives.
		EngineHost.SetReachability(NetworkReachability.NotReachable);
		geo.GetGeographicalCoordinates(code => results.Add(code), status => results.Add(status.ToString()));
		EngineHost.Run(1f);
		Assert.Equal(new[] { "eFetchStatus_countryNotFound" }, results); // the lookup failed

		results.Clear();
		// With location services off, the failure status is reported at once, with no Run needed.
		EngineHost.SetLocation(false, 0f, 0f);
		geo.GetGeographicalCoordinates(code => results.Add(code), status => results.Add(status.ToString()));
		Assert.Equal(new[] { "eFetchStatus_locationServiceDisabled" }, results);
	}

	[Fact]
	public void L6_PointsAndFeedSentenceOfARushingTouchdownWithTwoStars()
	{
		Start(Sunday);
		AutoSingletonManager<SharedDataManager>.InitInstance(true);
		Player player = new Player();
		player.assignedStars = 2;
		PlayerStats stats = new PlayerStats();
		stats.m_rushingYards = 12;
		stats.m_rushingTouchdowns = 1;
		// Before the last-play data has been fetched, UpdateScore leaves points at 0.
		player.UpdateScore(stats, Sunday);
		Assert.Equal(0f, player.points);

		// Once fetched, 12 rushing yards score 1.20 and a rushing touchdown 6, so 7.20. Two
		// captain stars double that to 14.40, and the feed sentence lists the base points and then
		// the same amount again as the bonus.
		SharedDataManager.Instance.m_hasFetchedLastPlayData = true;
		player.UpdateScore(stats, Sunday);
		Assert.Equal(14.4f, player.points, 3);
		Assert.Equal("RUSHED FOR 12 YARDS AND A TOUCHDOWN! (+7.20 POINTS). TWO-STAR CAPTAIN BONUS POINTS (+7.20 POINTS).", UtilityMethods.GetFeedStringForStats(player, stats));
		// The same stats asked for a second time give null, so a feed line is written once per
		// change.
		Assert.Null(UtilityMethods.GetFeedStringForStats(player, stats));

		PlayerStats thrown = new PlayerStats();
		thrown.m_passingInterceptions = 1;
		Player quarterback = new Player();
		// A player with no stars takes the interception's -2 unchanged; GetPointsForStats with 0
		// gives the same.
		quarterback.UpdateScore(thrown, Sunday);
		Assert.Equal(-2f, quarterback.points, 3); // a thrown interception costs points
		Assert.Equal(-2f, UtilityMethods.GetPointsForStats(thrown, 0), 3);
	}

	[Fact]
	public void L7_MyTeamWrittenToTheSharedGroupReadsBack()
	{
		Environment.SetEnvironmentVariable("PLAYFAB_SEED", null);
		Start(Sunday.AddHours(13));
		AutoSingletonManager<SharedDataManager>.InitInstance(true);
		SharedDataManager shared = SharedDataManager.Instance;
		// Asked before any PlayFab login, the request is not queued.
		shared.GetPlayerSharedData("nobody");
		Assert.Empty(shared.m_requestList);

		// The controller logs in during the one-second run, after which it has a PlayFab ID.
		PlayFabController playFab = new GameObject("PlayFab").AddComponent<PlayFabController>();
		EngineHost.Run(1f);
		string me = playFab.GetPlayFabID();
		Assert.NotNull(me);
		// Six drafted players with IDs 16701 to 16706; only the third gets stars, three of them.
		for (int i = 0; i < 6; i++)
		{
			Player player = new Player();
			player.playerID = 16701 + i;
			player.assignedStars = i == 2 ? 3 : 0;
			AppManager.Instance.draftedPlayerList.Add(player);
		}
		// Writes the drafted team to the shared group; the 0.2 s run lets that call finish before
		// the reads.
		shared.UpdateUserinfoToSharedGroup();
		EngineHost.Run(0.2f);
		EngineHost.SetReachability(NetworkReachability.NotReachable);
		shared.GetPlayerSharedData(me); // fails, so asked for again below
		EngineHost.Run(0.2f);
		EngineHost.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
		// With the network back, the read succeeds and fills m_sharedUsers under this user's ID.
		shared.GetPlayerSharedData(me);
		EngineHost.Run(0.2f);
		List<SharedPlayer> team = shared.m_sharedUsers[me];
		// The team reads back in drafted order with its stars. These players were given no
		// position, yet the fourth comes back as TE, so the position is filled in during the round
		// trip.
		Assert.Equal(new[] { 16701, 16702, 16703, 16704, 16705, 16706 }, team.Select(p => p.m_playerID));
		Assert.Equal(3, team[2].m_assignedStars);
		Assert.Equal(ePosition.ePosition_TE, team[3].m_position);
	}

	[Fact]
	public void L8_FeedDateAndPhotoFetchersDeliverTheirDownloads()
	{
		Start(Sunday);
		// The PNG bytes go to a fresh folder; the same path ending in .txt, .missing and .png
		// serves the date, failing and photo fetchers.
		string png = Path.Combine(AppManagerTests.NewHome(), "photo.png");
		File.WriteAllBytes(png, Convert.FromBase64String(OnePixelPng));
		GameObject go = new GameObject("Fetchers");
		List<string> texts = new List<string>();
		FeedFetcher feed = go.AddComponent<FeedFetcher>();
		// The feed handler gets the id and position back as passed to Fetch, and the text must
		// mention NYJ.
		feed.feedFetchCompletionHandler = (text, id, position) => texts.Add(id + " " + position + " " + text.Contains("\"NYJ\""));
		feed.Fetch(string.Format(Constants.cScheduleFeedURL, "2015REG", Constants.kDataSubscriptionKey), 7, ePosition.ePosition_K);
		File.WriteAllText(png.Replace(".png", ".txt"), "2015-10-18");
		DateFetcher date = go.AddComponent<DateFetcher>();
		date.feedFetchCompletionHandler = text => texts.Add(text);
		date.Fetch("file://" + png.Replace(".png", ".txt"));
		DateFetcher missing = new GameObject("Missing").AddComponent<DateFetcher>();
		// A file that does not exist reaches the handler as null, which is recorded as failed.
		missing.feedFetchCompletionHandler = text => texts.Add(text ?? "failed");
		missing.Fetch("file://" + png.Replace(".png", ".missing"));
		DateFetcher noURL = new GameObject("NoURL").AddComponent<DateFetcher>();
		// An empty URL never calls the handler: its line is missing from the expected list.
		noURL.feedFetchCompletionHandler = text => texts.Add("from an empty URL");
		noURL.Fetch(string.Empty);
		// PhotoFetcher gets no Fetch call here, yet after the run its texture holds the image
		// loaded from the file URL.
		PhotoFetcher photo = go.AddComponent<PhotoFetcher>();
		photo.m_photoURL = "file://" + png;
		photo.m_photoTexture = go.AddComponent<UITexture>();
		// All downloads complete inside one half-second run, and the handlers fire in the order
		// the fetchers were started.
		EngineHost.Run(0.5f);
		Assert.Equal(new[] { "7 ePosition_K True", "2015-10-18", "failed" }, texts);
		Assert.Equal(1, photo.m_photoTexture.mainTexture.width);
	}

	[Fact]
	public void L9_QRCodeOfAStringAndThePrizeDataBothWays()
	{
		Start(Sunday);
		QRCodeManager qr = new GameObject("QR").AddComponent<QRCodeManager>();
		qr.m_QRCodeTexture = qr.gameObject.AddComponent<UITexture>();
		// The QR image arrives during the run as a texture of 178 by 178.
		qr.RequestQRImageForString("hello");
		EngineHost.Run(0.2f);
		Assert.Equal(178, qr.m_QRCodeTexture.mainTexture.width);
		Assert.Equal(178, qr.m_QRCodeTexture.mainTexture.height);

		// PlayerData writes its four fields under keys "0" to "3" in constructor order, and the
		// JSON constructor reads location back from key "2".
		string json = new PlayerData("id1", "2", "Starlight Arcade Manhattan", "2015-10-18").ToJsonString();
		Assert.Equal("{\"0\":\"id1\",\"1\":\"2\",\"2\":\"Starlight Arcade Manhattan\",\"3\":\"2015-10-18\"}", json);
		Assert.Equal("Starlight Arcade Manhattan", new PlayerData(json).location);

		// The texture is cleared first so the unreachable request can be seen to leave it empty,
		// and that failure raises no exception.
		qr.m_QRCodeTexture.mainTexture = null;
		EngineHost.SetReachability(NetworkReachability.NotReachable);
		qr.RequestQRImageForString("hello");
		EngineHost.Run(0.2f);
		Assert.Null(qr.m_QRCodeTexture.mainTexture);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void L10_AppFileSavesLoadsAndDeletesAndTheFormattingHelpers()
	{
		Start(Sunday);
		// Saved as JSON in the app's data folder and read back as raw UTF-8 bytes; the number
		// returns as a JSON number, so it is converted rather than cast.
		UtilityMethods.SaveToAppFile(Constants.kLastGameInfoFile, new Dictionary<string, object> { { Constants.kLastRoundPlayed, 2 } });
		byte[] bytes = UtilityMethods.LoadNonResourceAppFile(Constants.kLastGameInfoFile);
		Dictionary<string, object> data = Json.Deserialize(Encoding.UTF8.GetString(bytes)) as Dictionary<string, object>;
		Assert.Equal(2, Convert.ToInt32(data[Constants.kLastRoundPlayed]));
		// Saving null removes the file, after which loading gives null.
		UtilityMethods.SaveToAppFile(Constants.kLastGameInfoFile, null);
		Assert.Null(UtilityMethods.LoadNonResourceAppFile(Constants.kLastGameInfoFile));

		// 3725 s is 1 h, 2 min and 5 s, shown as two-digit fields.
		Assert.Equal("01:02:05", UtilityMethods.GetRemainingTimeAsString(3725));
		// DEF maps to the shared defence and special-teams position; three captain stars give a
		// multiplier of 2.5.
		Assert.Equal(ePosition.ePosition_DEForST, UtilityMethods.StringToPosition("DEF"));
		Assert.Equal(2.5f, UtilityMethods.GetmultiplerForStar(3));
	}
}
