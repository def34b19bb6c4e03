/*
 * Holds a snapshot of the last session: its round, time, drafted players, app state and counters.
 */
using UnityEngine;
using System;

public class LastPlayedGameInfo 
{
	public int 		m_lastRound;
	public DateTime	m_lastPlayedTime;
	public Player[] m_lastPlayers;
	public eAppState	m_lastAppState;
	public int m_redraftCounts;
	public int m_avaialbeStars;

	public LastPlayedGameInfo ()
	{
		// The same -111 value is written again by Reset.
		m_lastRound = -111;
		m_lastPlayers = new Player[Constants.kMaxDraftedPlayers];
		m_lastAppState = eAppState.eAppState_unknown;
	}

	public void Reset()
	{
		m_lastRound = -111;
		// Reset keeps the Player objects and only clears their ID to 0 and stars to -1; null slots
		// are skipped. The time and counters are left unchanged.
		for (int i = 0; i < m_lastPlayers.Length; i++) 
		{
			if (m_lastPlayers[i] == null)
				continue;
			m_lastPlayers[i].playerID = 0;
			m_lastPlayers[i].assignedStars = -1;
		}
		m_lastAppState = eAppState.eAppState_unknown;
	}
}
