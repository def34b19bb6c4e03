/*
 * Holds one player's roster data and raw game statistics, turns stat updates into star-weighted
 * fantasy points for the current round, and sends score refreshes and feed lines to the cards
 * linked to the player. UpdateScore copies a stats snapshot and, once the last round's data has
 * been fetched, recalculates points; CalculatePoints then asks each linked card to refresh. Cards
 * are linked only during a round in play, through AddCard. Reset clears per-round stats, star
 * state and links but keeps identity fields such as name, position and ID.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Player
{
	public string m_name;
	public ePosition m_position;
	public ePosition m_fantacyPosition;
	public int m_defaultStars;
	public int m_assignedStars;
	public int m_starAssignmentOrder;
	public bool m_needsAutoAssignStars;
	public eRetainState m_retainState;
	public string m_profileImageURL;
	public int m_rank;
	public eTier m_tier;
	public float m_points;
	public string m_city;
	public string m_teamName;
	public string m_vsCity;
	public string m_matchUp;
	public int m_playerID;
	public float m_projectedFantasyPoints;
	public float m_lastGameFantasyPoints;
	public bool m_isCityDordaRia;
	public bool	m_ignoreFeedOnce;
	public float m_defaultPoints;
	public bool m_hasAssignedDefaultPoints;
	public string m_status;
	public string m_statusCode;
	public string m_statusColor;
	public int m_passingYards;
	public int m_passingTouchdowns;
	public int m_passingInterceptions;
	public int m_rushingYards;
	public int m_rushingTouchdowns;
	public int m_receivingYards;
	public int m_receivingTouchdowns;
	public int m_fumblesLost;
	public int m_kickReturnTouchdowns;
	public int m_twoPointConversions;
	public int m_fieldGoalsMadeUnder19;
	public int m_fieldGoalsMade20to29;
	public int m_fieldGoalsMade30to39;
	public int m_fieldGoalsMade40to49;
	public int m_fieldGoalsMade50Plus;
	public int m_extraPointsMade;
	public int m_puntForced;
	public int m_kickoffAndPuntReturnTouchdowns;
	public int m_sacks;
	public int m_interceptions;
	public int m_fumblesRecovered;
	public int m_defensiveTouchdowns;
	public int m_safety;
	public int m_blockedKicks;
	public float m_fantasyPointsQuarter1;
	public float m_fantasyPointsQuarter2;
	public float m_fantasyPointsQuarter3;
	public float m_fantasyPointsQuarter4;
	public float m_fantasyPointsOvertime;

	/// <summary>
	/// AddCard creates this list on first use, so every other use checks for null; Reset and
	/// ClearAssociatedCards empty it but keep the list object.
	/// </summary>
	private List<CardBase>		m_associaltedCards;
	/// <summary>
	/// Created in the constructor, so HasGameFeedForTimeSlot can iterate it without a null check;
	/// Reset empties it.
	/// </summary>
	private List<GameFeed>  	m_gameFeeds;

	/// <summary>
	/// m_needsAutoAssignStars starts true, which matches the assignedStars rule that zero stars
	/// means auto-assignment is needed; fields not set here, such as rank, tier, city and fantasy
	/// position, keep their type defaults.
	/// </summary>
	public Player()
	{
		m_name = string.Empty;
		m_position = ePosition.ePosition_unKnown;
		m_defaultStars = 0;
		m_assignedStars = 0;
		m_starAssignmentOrder = 0;
		m_needsAutoAssignStars = true;
		m_retainState = eRetainState.eRetainState_unKnown;
		m_profileImageURL = string.Empty;
		m_points = 0.0f;
		m_isCityDordaRia = false;
		m_passingYards = 0;
		m_passingTouchdowns = 0;
		m_passingInterceptions = 0;
		m_rushingYards = 0;
		m_rushingTouchdowns = 0;
		m_receivingYards = 0;
		m_receivingTouchdowns = 0;
		m_fumblesLost = 0;
		m_kickReturnTouchdowns = 0;
		m_twoPointConversions = 0;
		m_fieldGoalsMadeUnder19 = 0;
		m_fieldGoalsMade20to29 = 0;
		m_fieldGoalsMade30to39 = 0;
		m_fieldGoalsMade40to49 = 0;
		m_fieldGoalsMade50Plus = 0;
		m_extraPointsMade = 0;
		m_puntForced = 0;
		m_kickoffAndPuntReturnTouchdowns = 0;
		m_sacks = 0;
		m_interceptions = 0;
		m_fumblesRecovered = 0;
		m_defensiveTouchdowns = 0;
		m_safety = 0;
		m_blockedKicks = 0;
		m_fantasyPointsQuarter1 = 0.0f;
		m_fantasyPointsQuarter2 = 0.0f;
		m_fantasyPointsQuarter3 = 0.0f;
		m_fantasyPointsQuarter4 = 0.0f;
		m_fantasyPointsOvertime = 0.0f;
		m_hasAssignedDefaultPoints = false;

		m_gameFeeds = new List<GameFeed>();
	}

	public string name
	{
		get { return m_name;}
		set { m_name = value;}
	}

	public ePosition position
	{
		get { return m_position;}
		set { m_position = value;}
	}

	public ePosition fantacyPosition
	{
		get { return m_fantacyPosition;}
		set { m_fantacyPosition = value;}
	}

	// The base number of stars a player gets.
	public int defaultStars
	{
		get { return m_defaultStars;}
		set { m_defaultStars = value;}
	}

	// How many stars this player has been assinged this round.
	public int assignedStars
	{
		get { return m_assignedStars;}
		set 
		{
			m_assignedStars = value;

			// Going back to zero stars turns auto-assignment back on, while a nonzero value leaves
			// the flag as it was; turning it off needs the needsAutoAssignStars property or the
			// public field.
			if (m_assignedStars == 0)
			{
				m_needsAutoAssignStars = true;
			}
		}
	}

	// this tracks the order in which the player was assigned stars.
	// 0 is uninitilized and 1-that number is the order.
	public int starAssignmentOrder
	{
		get { return m_starAssignmentOrder;}
		set { m_starAssignmentOrder = value;}
	}

	public eRetainState retainState
	{
		get { return m_retainState;}
		set { m_retainState = value;}
	}

	public string profileImageURL
	{
		get { return m_profileImageURL;}
		set { m_profileImageURL = value;}
	}
	
	public bool needsAutoAssignStars
	{
		get { return m_needsAutoAssignStars;}
		set { m_needsAutoAssignStars = value;}
	}

	public int rank
	{
		get { return m_rank;}
		set { m_rank= value;}
	}
	
	public eTier tier
	{
		get { return m_tier;}
		set { m_tier= value;}
	}
	
	public float points
	{
		get { return m_points;}
		set { m_points = value;}
	}

	public string city
	{
		get { return m_city;}
		set { m_city = value;}
	}

	public string vsCity
	{
		get { return m_vsCity;}
		set { m_vsCity = value;}
	}
	
	public string matchUp
	{
		get { return m_matchUp;}
		set { m_matchUp = value;}
	}

	public int playerID
	{
		get { return m_playerID; }
		set { m_playerID = value; }
	}
	public bool isCityDordaRia
	{
		get { return m_isCityDordaRia;}
		set { m_isCityDordaRia= value;}
	}

	/// <summary>
	/// Runs on garbage collection; m_hasAssignedDefaultPoints is reset only if the card list had
	/// been created.
	/// </summary>
	~Player()
	{
		if( null != m_associaltedCards )
		{
			m_associaltedCards.Clear();
			m_associaltedCards = null;
			m_hasAssignedDefaultPoints = false;
		}
		
		if( null != m_gameFeeds )
		{
			m_gameFeeds.Clear ();
			m_gameFeeds = null;
		}
	}
	
	/// <summary>
	/// Clears everything tied to a round: stats, star assignment, retain state, points, quarter
	/// points and flags. The card and feed lists are emptied rather than set to null. Name,
	/// position, playerID, rank, tier and city are left as they are.
	/// </summary>
	public void Reset()
	{
		m_defaultStars = 0;
		m_assignedStars = 0;
		m_starAssignmentOrder = 0;
		m_needsAutoAssignStars = true;
		m_retainState = eRetainState.eRetainState_unKnown;
		m_points = 0.0f;
		m_passingYards = 0;
		m_passingTouchdowns = 0;
		m_passingInterceptions = 0;
		m_rushingYards = 0;
		m_rushingTouchdowns = 0;
		m_receivingYards = 0;
		m_receivingTouchdowns = 0;
		m_fumblesLost = 0;
		m_kickReturnTouchdowns = 0;
		m_twoPointConversions = 0;
		m_fieldGoalsMadeUnder19 = 0;
		m_fieldGoalsMade20to29 = 0;
		m_fieldGoalsMade30to39 = 0;
		m_fieldGoalsMade40to49 = 0;
		m_fieldGoalsMade50Plus = 0;
		m_extraPointsMade = 0;
		m_puntForced = 0;
		m_kickoffAndPuntReturnTouchdowns = 0;
		m_sacks = 0;
		m_interceptions = 0;
		m_fumblesRecovered = 0;
		m_defensiveTouchdowns = 0;
		m_safety = 0;
		m_blockedKicks = 0;

		if( null != m_associaltedCards )
		{
			m_associaltedCards.Clear();
		}

		if( null != m_gameFeeds)
		{
			m_gameFeeds.Clear ();
		}

		m_fantasyPointsQuarter1 = 0.0f;
		m_fantasyPointsQuarter2 = 0.0f;
		m_fantasyPointsQuarter3 = 0.0f;
		m_fantasyPointsQuarter4 = 0.0f;
		m_fantasyPointsOvertime = 0.0f;
		m_ignoreFeedOnce = false;
		m_hasAssignedDefaultPoints = false;
	}
	
	/// <summary>
	/// Does the same as Reset and adds nothing of its own.
	/// </summary>
	public void ResetAll()
	{
		Reset();
	}

	/// <summary>
	/// The stored stats are overwritten, not added to, so passing the same snapshot twice gives the
	/// same points.
	/// </summary>
	public void UpdateScore( PlayerStats playerStats, DateTime currentTime )
	{
		PlayerStats diffStats = GetStatDifference( playerStats );

		if(m_ignoreFeedOnce)
		{
			m_ignoreFeedOnce = false;
		}
		// CopyStats runs before the recalculation, so CalculatePoints works on the new values;
		// quarter fantasy points are copied as well but take no part in the total.
		CopyStats(playerStats);

		// Points are recalculated only after the last round's data is fetched; until then m_points
		// keeps its previous value.
		if(AutoSingletonManager<SharedDataManager>.Instance.m_hasFetchedLastPlayData)
			CalculatePoints();
	}
	
	/// <summary>
	/// Rebuilds m_points from the stored stats using the weights below, subtracts this player's
	/// points from the last round, then applies the star multiplier. Example: 250 passing yards
	/// give 10.0, 2 passing touchdowns give 8 and 1 interception gives -2, so these terms total
	/// 16.0.
	/// </summary>
	private void CalculatePoints()
	{
		//Offensive Players
		m_points = m_passingYards/25.0f*1.0f;
		// Yardage uses float division, so 47 rushing yards give 4.7 points rather than 4; the
		// first line assigns instead of adding, which discards the previous total.
		m_points += m_passingTouchdowns*4;
		m_points += m_passingInterceptions*-2;
		m_points += m_rushingYards/10.0f*1;
		m_points += m_rushingTouchdowns*6;
		m_points += m_receivingYards/10.0f*1;
		m_points += m_receivingTouchdowns*6;
		m_points += m_kickReturnTouchdowns*6;
		m_points += m_twoPointConversions*2;
		m_points += m_fumblesLost*-2;
		
		//Kickers
		m_points += m_fieldGoalsMadeUnder19*3;
		// Field goals score by distance band: 3 points in the three shortest bands, 4 for 40 to 49
		// and 5 for 50 and more; each extra point adds 1.
		m_points += m_fieldGoalsMade20to29*3;
		m_points += m_fieldGoalsMade30to39*3;
		m_points += m_fieldGoalsMade40to49*4;
		m_points += m_fieldGoalsMade50Plus*5;
		m_points += m_extraPointsMade*1;
		
		//Defense Players
		m_points += m_sacks*1;
		// Sacks and forced punts add 1 each; interceptions, fumble recoveries and blocked kicks
		// add 2; defensive touchdowns, safeties and kick-off or punt return touchdowns add 6.
		m_points += m_puntForced*1;
		m_points += m_interceptions*2;
		m_points += m_fumblesRecovered*2;
		m_points += m_defensiveTouchdowns*6;
		m_points += m_safety*6;
		m_points += m_blockedKicks*2;
		
		//Defense Players - return TDs - Kick-off and Punt Return (KR and PR)
		m_points += m_kickoffAndPuntReturnTouchdowns * 6;

		//Multiply by Star
		float starMultiplier = UtilityMethods.GetmultiplerForStar(m_assignedStars);

		// only use the difference once the last round data has been fetched, otherwise no points
		if(AutoSingletonManager<SharedDataManager>.Instance.m_hasFetchedLastPlayData)
		{
			// Example: a raw total of 20.7 with 6.0 earned last round leaves 14.7, which is then
			// multiplied by whatever GetmultiplerForStar returns for m_assignedStars. The
			// subtraction comes before the multiplier, so last round's points are removed
			// unweighted.
			float pointsFromLastRound = AutoSingletonManager<SharedDataManager>.Instance.GetPointsForPlayer(m_playerID);
			// Now Remove/Subtract the points received in last round
			m_points -= pointsFromLastRound;
			// now apply star multiplier on the points received in current round.
			m_points *= starMultiplier;
		}
		else
		{
			// Without the last round's data the player scores zero rather than a raw total.
			m_points = 0.0f;
		}

		// Runs only after m_points holds its final value for this update.
		if(null != m_associaltedCards)
		{
			for ( int i = 0; i < m_associaltedCards.Count; i++ )
			{
				m_associaltedCards[i].UpdateScoreStats();		
			}
		}
	}
	
	/// <summary>
	/// The list is created on the first call even outside a round, but a card is added only while
	/// the app state is round-in-play and only once; Contains uses the card's equality, so the same
	/// card passed twice is stored once.
	/// </summary>
	public void AddCard( CardBase card )
	{
		if(null == m_associaltedCards)
		{
			m_associaltedCards = new List<CardBase>();
		}
		if (( AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_roundInPlay) &&
		    !m_associaltedCards.Contains( card ))
		{
			m_associaltedCards.Add( card );
		}
	}

	private void CopyStats( PlayerStats playerStats )
	{
		m_passingYards = playerStats.m_passingYards;
		m_passingTouchdowns = playerStats.m_passingTouchdowns;
		m_passingInterceptions = playerStats.m_passingInterceptions;
		m_rushingYards = playerStats.m_rushingYards;
		m_rushingTouchdowns = playerStats.m_rushingTouchdowns;
		m_receivingYards = playerStats.m_receivingYards;
		m_receivingTouchdowns = playerStats.m_receivingTouchdowns;
		m_fumblesLost = playerStats.m_fumblesLost;
		m_kickReturnTouchdowns = playerStats.m_kickReturnTouchdowns;
		m_twoPointConversions = playerStats.m_twoPointConversions;
		m_fieldGoalsMadeUnder19 = playerStats.m_fieldGoalsMadeUnder19;
		m_fieldGoalsMade20to29 = playerStats.m_fieldGoalsMade20to29;
		m_fieldGoalsMade30to39 = playerStats.m_fieldGoalsMade30to39;
		m_fieldGoalsMade40to49 = playerStats.m_fieldGoalsMade40to49;
		m_fieldGoalsMade50Plus = playerStats.m_fieldGoalsMade50Plus;
		m_extraPointsMade = playerStats.m_extraPointsMade;
		m_puntForced = playerStats.m_puntForced;
		m_kickoffAndPuntReturnTouchdowns = playerStats.m_kickoffAndPuntReturnTouchdowns;
		m_sacks = playerStats.m_sacks;
		m_interceptions = playerStats.m_interceptions;
		m_fumblesRecovered = playerStats.m_fumblesRecovered;
		m_defensiveTouchdowns = playerStats.m_defensiveTouchdowns;
		m_safety = playerStats.m_safety;
		m_blockedKicks = playerStats.m_blockedKicks;
		
		m_fantasyPointsQuarter1 = playerStats.m_fantasyPointsQuarter1;
		m_fantasyPointsQuarter2 = playerStats.m_fantasyPointsQuarter2;
		m_fantasyPointsQuarter3 = playerStats.m_fantasyPointsQuarter3;
		m_fantasyPointsQuarter4 = playerStats.m_fantasyPointsQuarter4;
		m_fantasyPointsOvertime = playerStats.m_fantasyPointsOvertime;
	}

	/// <summary>
	/// Each field is the incoming value minus the stored one, so a lower incoming value gives a
	/// negative delta. It must run before CopyStats, because after the copy every delta would be
	/// zero. Quarter fantasy points are not part of the difference.
	/// </summary>
	private PlayerStats GetStatDifference( PlayerStats playerStats )
	{
		PlayerStats diffStats = new PlayerStats();
		diffStats.m_passingYards =  playerStats.m_passingYards - m_passingYards;
		diffStats.m_passingTouchdowns = playerStats.m_passingTouchdowns - m_passingTouchdowns;
		diffStats.m_passingInterceptions = playerStats.m_passingInterceptions - m_passingInterceptions;
		diffStats.m_rushingYards = playerStats.m_rushingYards - m_rushingYards;
		diffStats.m_rushingTouchdowns = playerStats.m_rushingTouchdowns - m_rushingTouchdowns;
		diffStats.m_receivingYards = playerStats.m_receivingYards - m_receivingYards;
		diffStats.m_receivingTouchdowns = playerStats.m_receivingTouchdowns - m_receivingTouchdowns;		
		diffStats.m_fumblesLost = playerStats.m_fumblesLost - m_fumblesLost;
		diffStats.m_kickReturnTouchdowns = playerStats.m_kickReturnTouchdowns - m_kickReturnTouchdowns;
		diffStats.m_twoPointConversions = playerStats.m_twoPointConversions - m_twoPointConversions;
		diffStats.m_fieldGoalsMadeUnder19 = playerStats.m_fieldGoalsMadeUnder19 - m_fieldGoalsMadeUnder19;
		diffStats.m_fieldGoalsMade20to29 = playerStats.m_fieldGoalsMade20to29 - m_fieldGoalsMade20to29;
		diffStats.m_fieldGoalsMade30to39 = playerStats.m_fieldGoalsMade30to39 - m_fieldGoalsMade30to39;
		diffStats.m_fieldGoalsMade40to49 = playerStats.m_fieldGoalsMade40to49 - m_fieldGoalsMade40to49;
		diffStats.m_fieldGoalsMade50Plus = playerStats.m_fieldGoalsMade50Plus - m_fieldGoalsMade50Plus;
		diffStats.m_extraPointsMade = playerStats.m_extraPointsMade - m_extraPointsMade;
		diffStats.m_puntForced = playerStats.m_puntForced - m_puntForced;
		diffStats.m_kickoffAndPuntReturnTouchdowns = playerStats.m_kickoffAndPuntReturnTouchdowns - m_kickoffAndPuntReturnTouchdowns;
		diffStats.m_sacks = playerStats.m_sacks - m_sacks;
		diffStats.m_interceptions = playerStats.m_interceptions - m_interceptions;
		diffStats.m_fumblesRecovered = playerStats.m_fumblesRecovered - m_fumblesRecovered;
		diffStats.m_defensiveTouchdowns = playerStats.m_defensiveTouchdowns - m_defensiveTouchdowns;
		diffStats.m_safety = playerStats.m_safety - m_safety;
		diffStats.m_blockedKicks = playerStats.m_blockedKicks - m_blockedKicks;
		return diffStats;
	}

	/// <summary>
	/// Sends every feed line that UtilityMethods produces for this player and snapshot to each
	/// linked card, and to the game feed handler when one exists. The loop ends only when
	/// GetFeedStringForStats returns null for the same arguments.
	/// </summary>
	private void GeneratePlayerFeed( PlayerStats playerStats, DateTime dt )
	{
		string feedString = UtilityMethods.GetFeedStringForStats( this, playerStats );
		while( null != feedString )
		{
			if(null != m_associaltedCards)
			{
				for( int i = 0; i < m_associaltedCards.Count; i++ )
				{
					m_associaltedCards[i].UpdatePlayerStats( m_name, feedString, dt );
				}
			}

			// The static handler is checked on every pass, so lines still reach the cards when no
			// handler exists.
			if( null != GameFeedInfoHandler.m_instance  )
			{
				GameFeedInfoHandler.m_instance.AddGameFeed( m_name, feedString );
			}
			feedString = null;
			feedString = UtilityMethods.GetFeedStringForStats( this, playerStats );
		}
	}

	//Clear associated cards
	public void ClearAssociatedCards()
	{
		if(null != m_associaltedCards)
		{
			m_associaltedCards.Clear();
		}
	}

	/// <summary>
	/// Works like GeneratePlayerFeed but passes the position as an int, tags each line with a
	/// numbered sub-slot, and does nothing until the last round's data is fetched.
	/// </summary>
	public void UpdateGameFeeds(PlayerStats playerStats, string timeSlot)
	{
		// dont update game feeds if we dont have the lastly played data
		if(!AutoSingletonManager<SharedDataManager>.Instance.m_hasFetchedLastPlayData)
			return;
		
		string feedString = UtilityMethods.GetFeedStringForStats( this, playerStats );

		string timeSlot_ = timeSlot;
		int incrementSlot = 0;
		while( null != feedString )
		{
			// Sub-slots count from zero on each call: for timeSlot "Q2" the lines are tagged
			// "Q2:0", "Q2:1" and so on, so each line from one update gets its own key.
			timeSlot_ = timeSlot + ":" + incrementSlot;
			if(null != m_associaltedCards)
			{
				for(int i = 0; i < m_associaltedCards.Count; i++)
				{
					// adding game feeds for each associated cards for the player
					m_associaltedCards[i].UpdatePlayerStats((int)m_position, m_name, feedString, timeSlot_);
				}
			}

			if ( null != GameFeedInfoHandler.m_instance  )
			{
				GameFeedInfoHandler.m_instance.AddGameFeed((int)m_position, m_name, feedString, timeSlot_);
			}

			feedString = null;// reset feed string
			feedString = UtilityMethods.GetFeedStringForStats( this, playerStats );
			incrementSlot++; // increment the slot
		}
	}

	// find if the game feeds contains the time slot
	public bool HasGameFeedForTimeSlot(string timeSlot)
	{
		// A linear scan with an exact, case-sensitive comparison against m_statTime. An empty list
		// returns false, and a null timeSlot throws as soon as there is a feed to compare.
		for(int index = 0; index < m_gameFeeds.Count; index++)
		{
			if(timeSlot.Equals(m_gameFeeds[index].m_statTime))
			{
				return true;
			}
		}
		return false;
	}
}
