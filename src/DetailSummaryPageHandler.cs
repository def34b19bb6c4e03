/*
 * Builds and drives a three-page detail panel for a player card: a feed grid of timed score lines,
 * an average performance grid and a current game stats grid. Init instantiates fixed rows from
 * Resources prefabs into the last two grids and fills them with zeros. UpdateGameStats and
 * UpdatePerformenceSummary later rewrite those same rows from a Player. The Move methods slide the
 * three pages together, and when the move ends OnFinshedTween places the page dot and refreshes
 * the grid matching the counter. DestroyAllGridComponent removes every row and clears the
 * initialized flag so Init can rebuild them.
 */
using UnityEngine;
using System.Collections.Generic;

public class DetailSummaryPageHandler : MonoBehaviour
{
    /// <summary>
    /// Both Move methods tween entries 0..2 together, so this array needs at least three pages.
    /// </summary>
    public GameObject[] m_detailSummaryDataPage;
    /// <summary>
    /// ResetGrid calls ResetPosition on the UIScrollView of entries 0..2, so each of the first
    /// three must carry one.
    /// </summary>
    public GameObject[] m_gridScrollView;
    public GameObject m_gridPlayerScore;
    public GameObject m_gridAveragePerformance;
    public GameObject m_gridCurrentGameStats;

    public GameObject m_pagenavigationDot;
    /// <summary>
    /// The Move methods change it by one per move, and the swipe handler allows left moves only
    /// below 2 and right moves only above 0, which keeps it in 0..2.
    /// </summary>
    public int m_swipeCounter;
	
    public GameObject m_topAnchor;
    public GameObject m_lineDiveder;

    /// <summary>
    /// Ten rows created by Init; InitGameStats and UpdateGameStats address indices 0..9 directly
    /// and fail if Init has not run.
    /// </summary>
    private CurrentGameStatsSummaryHandler[] m_currentStates;
    /// <summary>
    /// Init creates, and the update methods use, indices 0..5.
    /// </summary>
    private AveragePerformanceOfYearSummaryHandler[] m_performanceSummaries;
    /// <summary>
    /// Duration passed to every page tween, so one swipe moves all three pages in step.
    /// </summary>
    private float m_time = 0.4f;
    /// <summary>
    /// Slide distance per swipe along each page's local right axis.
    /// </summary>
    private float m_movebyDistance = 500;
    /// <summary>
    /// The swipe handler clears this flag when it starts a move and OnFinshedTween sets it again,
    /// so swipes made while the pages are still moving are ignored.
    /// </summary>
    public bool m_isSwipe = true;

    /// <summary>
    /// Time slots already shown in the feed grid, letting the string overload of
    /// GameOnPlayerScoreSummaryDataCell add at most one row per slot.
    /// </summary>
    private List<string> m_feedTimeSlotList;  
	
    /// <summary>
    /// Set by Init and cleared by DestroyAllGridComponent; guards against building the row sets
    /// twice.
    /// </summary>
    private bool m_isInitialzed;
    /// <summary>
    /// When set, Start keeps the panel's vertical position instead of centring it.
    /// </summary>
    public bool m_isShowingInCoverflow;
	
    //minimum height of grids that works with scrollview
    int m_minimumColliderHeight = 120;
    //height of the card tray title
    float m_heightofTitleBar = 100;

    void Awake ()
    {
    }

    void Start ()
    {
        // Init is guarded, so an earlier call by another script is not repeated here. Afterwards
        // the panel is centred between the top anchor minus the 100 unit title bar and the
        // divider; e.g. anchor y 512 and divider y -400 give (512 - 100 - 400) / 2 = 6.
        Init ();
        //placing the card tray perfectly in vertical mean position.
        if (!m_isShowingInCoverflow)
            transform.localPosition = new Vector3(transform.localPosition.x, (m_topAnchor.transform.localPosition.y - m_heightofTitleBar + m_lineDiveder.transform.localPosition.y) / 2);
				
        // Deactivating and reactivating each grid makes Unity run its components' OnDisable and
        // OnEnable again after the rows were added.
        m_gridAveragePerformance.SetActive (false);
        m_gridAveragePerformance.SetActive (true);
        m_gridCurrentGameStats.SetActive (false);
        m_gridCurrentGameStats.SetActive (true);
        m_gridPlayerScore.SetActive (false);
        m_gridPlayerScore.SetActive (true);
        // Created only here, after Init, so until Start runs the string slot overload adds no feed
        // rows because the list is null.
        m_feedTimeSlotList = new List<string> ();		
    }
		
    /// <summary>
    /// Builds ten stats rows and six performance rows, then fills them with zero placeholders.
    /// Repeated calls do nothing until DestroyAllGridComponent clears the flag.
    /// </summary>
    public void Init ()
    {		
        // if lists are already initialized then don't do anything
        if (!m_isInitialzed) {
            //initializes the arrays
            m_currentStates = new CurrentGameStatsSummaryHandler[10];
            m_performanceSummaries = new AveragePerformanceOfYearSummaryHandler[7];
            //loop to initialize game stats objects
            for (int index = 0; index < 10; ++index) {
                // Each call instantiates a row prefab under the stats grid and regrows the grid;
                // the blank strings are overwritten by InitGameStats just below.
                m_currentStates [index] = CurrentGameStatsSummaryDataCell (string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            }				
            InitGameStats ();
			
            //loop to initialize performance summaries
            for (int index = 0; index < 6; ++index) {
                m_performanceSummaries [index] = AveragePerformanceOfYearSummaryDataCell (string.Empty, string.Empty, string.Empty, string.Empty);
            }															
            InitPerformenceSummary ();		
            m_isInitialzed = true;
        }
    }
		
    /// <summary>
    /// Advances the counter and slides all three pages left with ease-in-out. Bounds are not
    /// checked here; the caller keeps the counter below 2.
    /// </summary>
    public void MoveDetailSummaryDataPageTowardsLeft ()
    {
        m_swipeCounter++;
        TweenPosition[] tweens = new TweenPosition[3];
		
        for (int index = 0; index < 3; ++index) {
            tweens [index] = 
                TweenPosition.Begin (m_detailSummaryDataPage [index], m_time, m_detailSummaryDataPage [index].transform.localPosition - m_detailSummaryDataPage [index].transform.right * m_movebyDistance);
            tweens [index].method = UITweener.Method.EaseInOut;
        }
        // Only the first page's tween is hooked, so OnFinshedTween runs once per move.
        EventDelegate.Add (tweens [0].onFinished, OnFinshedTween);
    }
	
    /// <summary>
    /// Mirror of the left move: the counter goes down and each page's target is its current
    /// position plus right times 500.
    /// </summary>
    public void MoveDetailSummaryDataPageTowardsRight ()
    {
        m_swipeCounter--;
        TweenPosition[] tweens = new TweenPosition[3];
		
        for (int index = 0; index < 3; ++index) {
            tweens [index] = TweenPosition.Begin (m_detailSummaryDataPage [index], m_time,
                                                  m_detailSummaryDataPage [index].transform.localPosition + m_detailSummaryDataPage [index].transform.right * m_movebyDistance);
            tweens [index].method = UITweener.Method.EaseInOut;
        }
        EventDelegate.Add (tweens [0].onFinished, OnFinshedTween);
    }
	
    /// <summary>
    /// Runs when the first page's tween ends and allows the next swipe.
    /// </summary>
    void OnFinshedTween ()
    {
        m_isSwipe = true;
        // Counter 0, 1 and any other value put the dot at x -40, 0 and 40, then refresh the
        // average performance, game stats and feed grid in that order.
        if (m_swipeCounter == 0) {
            m_pagenavigationDot.transform.localPosition = new Vector3 (-40, m_pagenavigationDot.transform.localPosition.y);
            m_gridAveragePerformance.SetActive (false);
            m_gridAveragePerformance.SetActive (true);
        } else if (m_swipeCounter == 1) {
            m_pagenavigationDot.transform.localPosition = new Vector3 (0, m_pagenavigationDot.transform.localPosition.y);
            m_gridCurrentGameStats.SetActive (false);
            m_gridCurrentGameStats.SetActive (true);
        } else {
            m_pagenavigationDot.transform.localPosition = new Vector3 (40, m_pagenavigationDot.transform.localPosition.y);
            m_gridPlayerScore.SetActive (false);
            m_gridPlayerScore.SetActive (true);				
        }
    }
	
    /// <summary>
    /// Adds one feed row on every call, without checking or recording m_feedTimeSlotList. The hour
    /// and minute are zero-padded, so 9:05 gives "(09:05) -", and the description gets the
    /// upper-cased name in front.
    /// </summary>
    public void GameOnPlayerScoreSummaryDataCell (string name, string discription, System.DateTime dt)
    {
        GameObject gameonscore = Instantiate (Resources.Load ("Detailepagedatacell/PlayerScore", typeof(GameObject)))as GameObject;
        gameonscore.transform.parent = m_gridPlayerScore.transform;
        gameonscore.transform.localPosition = new Vector3 (0, 0, 0);
        gameonscore.transform.localScale = new Vector3 (1, 1, 1);
        int _hour = dt.Hour;
        string _displayhour = _hour.ToString ();
        if (dt.Hour < 10)
            _displayhour = "0" + _displayhour;
        int _minute = dt.Minute;        
        string _displayminute =  _minute.ToString ();
        if (dt.Minute < 10)
            _displayminute = "0" + _displayminute;
        string time = "(" + _displayhour + ":" + _displayminute + ")" + " -";        
        gameonscore.GetComponent<GameOnPlayerScoreSummaryHandler> ().m_Score.text = time;
        gameonscore.GetComponent<GameOnPlayerScoreSummaryHandler> ().m_discription.text = name.ToUpper () + " " + discription;
        m_gridPlayerScore.GetComponent<UIGrid> ().enabled = true;         
        // The height covers every child of the grid; e.g. cellHeight 40 with 2 rows gives 80,
        // which is below the floor, so the height is set to 120.
        int _maxheight = (int)(m_gridPlayerScore.GetComponent<UIGrid>().cellHeight * m_gridPlayerScore.transform.childCount);

        m_gridPlayerScore.GetComponent<UIWidget>().height = _maxheight;
        if (_maxheight < m_minimumColliderHeight) {
            m_gridPlayerScore.GetComponent<UIWidget>().height = m_minimumColliderHeight;
        }
    }
	
    /// <summary>
    /// Adds a row only once the list exists and the slot is new. The label is built from the first
    /// two ':' parts, so "14:30:00" shows "(14:30) -"; a slot with no ':' throws.
    /// </summary>
    public void GameOnPlayerScoreSummaryDataCell (int position, string name, string discription, string timeSlot)
    {
        if (m_feedTimeSlotList != null && !HasGameFeedForTimeSlot (timeSlot)) {
            GameObject gameonscore = Instantiate (Resources.Load ("Detailepagedatacell/PlayerScore", typeof(GameObject)))as GameObject;
            gameonscore.transform.parent = m_gridPlayerScore.transform;
            gameonscore.transform.localPosition = new Vector3 (0, 0, 0);
            gameonscore.transform.localScale = new Vector3 (1, 1, 1);
            string[] s = timeSlot.Split (':');

            string time = "(" + s [0] + ":" + s [1] + ")" + " -";            
            gameonscore.GetComponent<GameOnPlayerScoreSummaryHandler> ().m_Score.text = time;
            gameonscore.GetComponent<GameOnPlayerScoreSummaryHandler> ().m_discription.text = name.ToUpper () + " " + discription;
            m_gridPlayerScore.GetComponent<UIGrid> ().enabled = true;         
            int _maxheight = (int)(m_gridPlayerScore.GetComponent<UIGrid>().cellHeight * m_gridPlayerScore.transform.childCount);
			
            m_gridPlayerScore.GetComponent<UIWidget>().height = _maxheight;
            if (_maxheight < m_minimumColliderHeight) {
                m_gridPlayerScore.GetComponent<UIWidget>().height = m_minimumColliderHeight;
            }
            // Recorded only after the row is built, so a later call with the same slot is skipped.
            m_feedTimeSlotList.Add (timeSlot);
        }
    }
	
    // checks whether a feed message already exists for the time slot
    bool HasGameFeedForTimeSlot (string timeSlot)
    {
        // Linear scan with ordinal string equality; timeSlot must not be null, since Equals is
        // called on it.
        for (int index = 0; index < m_feedTimeSlotList.Count; ++index) {
            if (timeSlot.Equals (m_feedTimeSlotList [index])) {				
                return true;
            }
        }
        return false;
    }
	
    /// <summary>
    /// Instantiates one performance row under its grid, fills it, resizes the grid to cellHeight
    /// times child count with the 120 floor, and returns the row's handler so Init can keep it for
    /// later updates.
    /// </summary>
    public AveragePerformanceOfYearSummaryHandler AveragePerformanceOfYearSummaryDataCell (string nthquarter, string ysdValue, string tdsValue, string totalPoint)
    {
        GameObject averageperformanceofpoint = Instantiate (Resources.Load ("Detailepagedatacell/AveragePerformancedataValue", typeof(GameObject)))as GameObject;
        averageperformanceofpoint.transform.parent = m_gridAveragePerformance.transform;
        averageperformanceofpoint.transform.localPosition = new Vector3 (0, 0, 0);
        averageperformanceofpoint.transform.localScale = new Vector3 (1, 1, 1);
        AveragePerformanceOfYearSummaryHandler average = averageperformanceofpoint.GetComponent<AveragePerformanceOfYearSummaryHandler> ();
        average.UpdatePerformenceSummary (nthquarter, ysdValue, tdsValue, totalPoint);
        m_gridAveragePerformance.GetComponent<UIGrid>().enabled = true;		
        int _maxheight = (int)(m_gridAveragePerformance.GetComponent<UIGrid>().cellHeight * m_gridAveragePerformance.transform.childCount);	
        m_gridAveragePerformance.GetComponent<UIWidget>().height = _maxheight;
        if (_maxheight < m_minimumColliderHeight) {
            m_gridAveragePerformance.GetComponent<UIWidget>().height = m_minimumColliderHeight;
        }
        return average;
    }
	
    /// <summary>
    /// Same steps as the performance row, for the stats grid; the returned handler is stored in
    /// m_currentStates by Init.
    /// </summary>
    public CurrentGameStatsSummaryHandler CurrentGameStatsSummaryDataCell (string action, string field1, string field2, string field3, string field1Value, string field2Value, string field3Value)
    {
        GameObject currentgamestats = Instantiate (Resources.Load ("Detailepagedatacell/CurrentGameStatsDataValue", typeof(GameObject)))as GameObject;
        currentgamestats.transform.parent = m_gridCurrentGameStats.transform;
        currentgamestats.transform.localPosition = new Vector3 (0, 0, 0);
        currentgamestats.transform.localScale = new Vector3 (1, 1, 1);			
        CurrentGameStatsSummaryHandler current = currentgamestats.GetComponent<CurrentGameStatsSummaryHandler> ();
        current.UpdateStats (action, field1, field2, field3, field1Value, field2Value, field3Value);
        m_gridCurrentGameStats.GetComponent<UIGrid>().enabled = true;		
        int _maxheight = (int)(m_gridCurrentGameStats.GetComponent<UIGrid>().cellHeight * m_gridCurrentGameStats.transform.childCount);	
        m_gridCurrentGameStats.GetComponent<UIWidget>().height = _maxheight;
        if (_maxheight < m_minimumColliderHeight) {
            m_gridCurrentGameStats.GetComponent<UIWidget>().height = m_minimumColliderHeight;
        }
        return current;
    }
    // this fucntion updates the game stats with the selected player.
    public void UpdateGameStats (Player player)
    {
        // Headings and blank columns match InitGameStats index for index; only the values change.
        // Needs Init to have run first.
        m_currentStates [0].UpdateStats ("PASSING", "YDS", "TDS", "INT", player.m_passingYards.ToString (), player.m_passingTouchdowns.ToString (), player.m_passingInterceptions.ToString ());
	
        m_currentStates [1].UpdateStats ("RUSHING", "YDS", "TDS", string.Empty, player.m_rushingYards.ToString (), player.m_rushingTouchdowns.ToString (), string.Empty);
		
        m_currentStates [2].UpdateStats ("RECEIVING", "YDS", "TDS", string.Empty, player.m_receivingYards.ToString (), player.m_receivingTouchdowns.ToString (), string.Empty);
		
        m_currentStates [3].UpdateStats ("KICK", "BLKD", "RDTS", string.Empty, player.m_blockedKicks.ToString (), player.m_kickReturnTouchdowns.ToString (), string.Empty);
		
        m_currentStates [4].UpdateStats ("FIELDGOAL", "UNDER19", "20TO29", "30TO39", player.m_fieldGoalsMadeUnder19.ToString (), player.m_fieldGoalsMade20to29.ToString (), player.m_fieldGoalsMade30to39.ToString ());
		
        m_currentStates [5].UpdateStats ("FIELDGOAL", "40TO49", "ABOVE50", string.Empty, player.m_fieldGoalsMade40to49.ToString (), player.m_fieldGoalsMade50Plus.ToString (), string.Empty);
		
        m_currentStates [6].UpdateStats ("FUMBLES", "LOST", "RCVRD", string.Empty, player.m_fumblesLost.ToString (), player.m_fumblesRecovered.ToString (), string.Empty);
		
        m_currentStates [7].UpdateStats (string.Empty, "TWOPC", "EXTRA", "SACKS", player.m_twoPointConversions.ToString (), player.m_extraPointsMade.ToString (), player.m_sacks.ToString ());
		
        m_currentStates [8].UpdateStats (string.Empty, "DEFTDS", "SAFETY", "PUNT", player.m_defensiveTouchdowns.ToString (), player.m_safety.ToString (), player.m_puntForced.ToString ());
		
        m_currentStates [9].UpdateStats (string.Empty, "KCKPNTRTDS", "INTRCPNS", string.Empty, player.m_kickoffAndPuntReturnTouchdowns.ToString (), player.m_interceptions.ToString (), string.Empty);        
    }
	
    public void InitGameStats ()
    {
        // Zero placeholders shown before any player is chosen.
        m_currentStates [0].UpdateStats ("PASSING", "YDS", "TDS", "INT", "0", "0", "0");
	
        m_currentStates [1].UpdateStats ("RUSHING", "YDS", "TDS", string.Empty, "0", "0", string.Empty);
		
        m_currentStates [2].UpdateStats ("RECEIVING", "YDS", "TDS", string.Empty, "0", "0", string.Empty);
		
        m_currentStates [3].UpdateStats ("KICK", "BLKD", "RDTS", string.Empty, "0", "0", string.Empty);
		
        m_currentStates [4].UpdateStats ("FIELDGOAL", "UNDER19", "20TO29", "30TO39", "0", "0", "0");
		
        m_currentStates [5].UpdateStats ("FIELDGOAL", "40TO49", "ABOVE50", string.Empty, "0", "0", string.Empty);
		
        m_currentStates [6].UpdateStats ("FUMBLES", "LOST", "RCVRD", string.Empty, "0", "0", string.Empty);
		
        m_currentStates [7].UpdateStats (string.Empty, "TWOPC", "EXTRA", "SACKS", "0", "0", "0");
		
        m_currentStates [8].UpdateStats (string.Empty, "DEFTDS", "SAFETY", "PUNT", "0", "0", "0");
		
        m_currentStates [9].UpdateStats (string.Empty, "KCKPNTRTDS", "INTRCPNS", string.Empty, "0", "0", string.Empty);         
    }
	
    // this function updates the performance summary with the selected player
    public void UpdatePerformenceSummary (Player player)
    {
        // Only the last column gets a value; the two middle columns are blank in all six rows.
        m_performanceSummaries [0].UpdatePerformenceSummary ("PROJECTED FANTASY POINTS", string.Empty, string.Empty, player.m_projectedFantasyPoints.ToString ());
		
        m_performanceSummaries [1].UpdatePerformenceSummary ("LAST GAME FANTASY POINTS", string.Empty, string.Empty, player.m_lastGameFantasyPoints.ToString ());
		
        m_performanceSummaries [2].UpdatePerformenceSummary ("FANTASY POINTS QUARTER1", string.Empty, string.Empty, player.m_fantasyPointsQuarter1.ToString ());
		
        m_performanceSummaries [3].UpdatePerformenceSummary ("FANTASY POINTS QUARTER2", string.Empty, string.Empty, player.m_fantasyPointsQuarter2.ToString ());
		
        m_performanceSummaries [4].UpdatePerformenceSummary ("FANTASY POINTS QUARTER3", string.Empty, string.Empty, player.m_fantasyPointsQuarter3.ToString ());
		
        m_performanceSummaries [5].UpdatePerformenceSummary ("FANTASY POINTS QUARTER4", string.Empty, string.Empty, player.m_fantasyPointsQuarter4.ToString ());
    }
	
    public void InitPerformenceSummary ()
    {
        m_performanceSummaries [0].UpdatePerformenceSummary ("PROJECTED FANTASY POINTS", string.Empty, string.Empty, "0");
		
        m_performanceSummaries [1].UpdatePerformenceSummary ("LAST GAME FANTASY POINTS", string.Empty, string.Empty, "0");
		
        m_performanceSummaries [2].UpdatePerformenceSummary ("FANTASY POINTS QUARTER1", string.Empty, string.Empty, "0");
		
        m_performanceSummaries [3].UpdatePerformenceSummary ("FANTASY POINTS QUARTER2", string.Empty, string.Empty, "0");
		
        m_performanceSummaries [4].UpdatePerformenceSummary ("FANTASY POINTS QUARTER3", string.Empty, string.Empty, "0");
		
        m_performanceSummaries [5].UpdatePerformenceSummary ("FANTASY POINTS QUARTER4", string.Empty, string.Empty, "0");
    }
	
    /// <summary>
    /// Destroys the rows of all three grids, shrinks the grids to the floor, forgets the shown
    /// slots and clears the flag. Until Init runs again, both handler arrays still refer to the
    /// destroyed rows, so the update methods must wait.
    /// </summary>
    public void DestroyAllGridComponent ()
    {        
        foreach (Transform child in m_gridPlayerScore.transform) {
            Destroy (child.gameObject);
        }

        foreach (Transform child in m_gridAveragePerformance.transform) {
            Destroy (child.gameObject);
        }

        foreach (Transform child in m_gridCurrentGameStats.transform) {
            Destroy (child.gameObject);
        }
        //reset the grid heights and positions
        ResetGrid ();		
        // The list exists only after Start, hence the null check.
        if (m_feedTimeSlotList != null)
            m_feedTimeSlotList.Clear ();
        m_isInitialzed = false;
    }
	
    /// <summary>
    /// Sets all three grid heights to the floor, asks each UIGrid to reposition, and resets the
    /// first three scroll views.
    /// </summary>
    public void ResetGrid ()
    {		
        m_gridPlayerScore.GetComponent<UIWidget>().height = m_minimumColliderHeight;
        m_gridAveragePerformance.GetComponent<UIWidget>().height = m_minimumColliderHeight;
        m_gridCurrentGameStats.GetComponent<UIWidget>().height = m_minimumColliderHeight;
        m_gridPlayerScore.GetComponent<UIGrid> ().repositionNow = true;
        m_gridAveragePerformance.GetComponent<UIGrid> ().repositionNow = true;
        m_gridCurrentGameStats.GetComponent<UIGrid> ().repositionNow = true;
        for (int index = 0; index < 3; ++index)
            m_gridScrollView [index].GetComponent<UIScrollView> ().ResetPosition ();
    }
	
    void OnAppStateChange (eAppState appState)
    {
        if (appState == eAppState.eAppState_draftPlayers) {
        }
    }
}
