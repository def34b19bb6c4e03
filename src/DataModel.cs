/*
 * Defines plain data records with no behaviour beyond their starting values: a match schedule
 * entry, a player's position, stars and points, a player's default points per round, a per-player
 * stat line, and a timestamped feed string. Only MatchSchedule wraps its fields in properties; the
 * other types expose public fields directly. None of the types refers to another, so they share no
 * state and need no order of calls.
 */
using UnityEngine;
using System;

public class MatchSchedule
{
    #region Properties
    int m_gameKey;
    int m_seasonType;
    int m_season;
    int m_week;
    DateTime m_date;
    string m_awayTeam;
    string m_homeTeam;
    /// <summary>
    /// Each property reads or writes its backing field with no checks, so any value can be stored,
    /// including a null team name.
    /// </summary>
    public int gameKey { get { return m_gameKey; } set { m_gameKey = value; } }
    public int seasonType { get { return m_seasonType; } set { m_seasonType = value; } }
    public int season { get { return m_season; } set { m_season = value; } }
    public int week { get { return m_week; } set { m_week = value; } }
    public DateTime date { get { return m_date; } set { m_date = value; } }
    public string awayTeam { get { return m_awayTeam; } set { m_awayTeam = value; } }
    public string homeTeam { get { return m_homeTeam; } set { m_homeTeam = value; } }
    #endregion

    #region Methods

    /// <summary>
    /// Team names start as empty strings rather than null. m_date is not assigned here, so date
    /// reads as DateTime.MinValue until a caller sets it.
    /// </summary>
    public MatchSchedule()
    {
        m_gameKey = 0;
        m_seasonType = 0;
        m_season = 0;
        m_week = 0;
        m_awayTeam = string.Empty;
        m_homeTeam = string.Empty;
    } 
    #endregion
}
/// <summary>
/// The empty constructor leaves every field at its C# default: m_position at the enum's zero value
/// and the numbers at 0.
/// </summary>
public class SharedPlayer
{
    public ePosition m_position;
    public int m_playerID;
    public int m_assignedStars;
    public float m_points;
    public SharedPlayer()
    {

    }
}
/// <summary>
/// All three fields start at 0 until a caller assigns them.
/// </summary>
public class DefualtPoints
{
    public int m_playerID;
    public float m_defaultPoints;
    public int m_round;
    public DefualtPoints()
    { }
}
public class PlayerStats 
{  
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
    /// <summary>
    /// Fantasy points are kept per quarter plus overtime as floats, apart from the integer stat
    /// counts above.
    /// </summary>
    public float m_fantasyPointsQuarter1;
    public float m_fantasyPointsQuarter2;
    public float m_fantasyPointsQuarter3;
    public float m_fantasyPointsQuarter4;
    public float m_fantasyPointsOvertime;
    public DateTime m_logTime;
    public int m_sequenceNo;
    public bool m_isThisRoundStat;

    /// <summary>
    /// Sets every count to 0 and m_isThisRoundStat to false, which match the C# defaults. m_logTime
    /// and m_sequenceNo are not assigned, so they stay DateTime.MinValue and 0.
    /// </summary>
    public PlayerStats()
    {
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
        m_isThisRoundStat = false;
        m_fantasyPointsQuarter1 = 0.0f;
        m_fantasyPointsQuarter2 = 0.0f;
        m_fantasyPointsQuarter3 = 0.0f;
        m_fantasyPointsQuarter4 = 0.0f;
        m_fantasyPointsOvertime = 0.0f;
    }
}
/// <summary>
/// The constructor assigns nothing, so m_statTime and m_GameFeed are null until set, unlike the
/// empty-string team names in MatchSchedule.
/// </summary>
public class GameFeed
{
    public string m_statTime;
    public string m_GameFeed;
    public GameFeed()
    {

    }
} 
