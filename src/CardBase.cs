/*
 * Drives one player card. It fills labels, sprites and team colours from a Player, then shows the
 * overlay for the current app state: keep/discard marks while drafting, captain stars and a
 * multiplier while assigning stars, and star sprites with points during a round. Init must run
 * first to cache the transform, the panel and two child labels; assigning the player property then
 * refreshes the base UI and the state overlay. Taps become retain-state changes or are forwarded
 * to the owning CardDisplayPage. Score and play-feed updates go to an optional summary handler,
 * and leaderboard cards take their points through SetPoints instead.
 */
using UnityEngine;
using System;

public class CardBase : MonoBehaviour {
	
	#region fields: public
	/// <summary>
	/// Passed back to the CardDisplayPage so it can tell which card was tapped.
	/// </summary>
	public int m_cardIndex;

	/// <summary>
	/// Position of the player
	/// </summary>
	public ePosition m_cardPosition;
	
	public bool m_isDetailedCard;
	
	public bool isLeaderBoardCard
	{
		get
		{
			return m_isLeaderBoardCard;	
		}
		set
		{
			m_isLeaderBoardCard = value;
		}
	}
	
	/// <summary>
	/// When true, UpdateBaseUI and UpdateScoreStats leave the score label alone and only SetPoints
	/// writes it.
	/// </summary>
	private bool m_isLeaderBoardCard;
	
	// display components associated with our player
	
	#region card root ui objects
	public UILabel m_cityName;
	
	public UILabel m_playerName;
	
	public UILabel m_rank;
	
	public UILabel m_vsCityName;
	
	public UILabel m_matchUp;
	
	public UILabel m_tier;
	
	public UILabel m_position;
	
	
	public UISprite m_bgSprite;
	
	public UISprite m_pointDraftSprite;
	
	public UISprite m_pointDraftSpriteBG;
	
	public UISprite m_tierSprite;
	
	public UISprite m_starStripSprite;
	
	public UIPanel m_fadableAnimPanel;
	#endregion
	
	#region keep or discard
	
	public KeepDiscardAnimController m_keepDiscardUI;
	
	#endregion
	
	#region captains UI root ui objects
	public CardCaptainsInfoUI m_captainsInfoUI;
	#endregion
	
	
	#region Score UI root ui objects
	public CardScoreInfoUI m_scoreInfoUI;
	#endregion 
	
	#region 	structure UI root ui objects
	public UISprite m_playerImage;
	#endregion
	
	#endregion	// End of fields public
	protected Player m_player;
	
	#region fields: protected
	
	/// <summary>
	/// cached transform of the player
	/// </summary>
	protected Transform m_cachedTransfrom;
	
	protected GameObject m_cachedGameObject;
	
	/// <summary>
	/// Recorded by CachePosNScale, which both Init and EnableUI call.
	/// </summary>
	protected Vector3 m_transPosition;
	
	protected Vector3 m_transScale;
	
	protected UIPanel m_panel;
	
	
	/// <summary>
	/// Receives tap callbacks. It must be assigned through cardDisplayPage before taps arrive in
	/// the draft or captain-star state, because OnTapOnCard calls it without a null check.
	/// </summary>
	protected CardDisplayPage m_cardDisplayPage;
	
	/// <summary>
	/// This variable is for preview cards only. PLEASE DO NOT USE ANYWHERE ELSE
	/// </summary>
	public CardDisplayPage cardDisplayPage
	{
		set
		{
			m_cardDisplayPage = value;	
		}
	}
	
	public Transform cachedTransfrom
	{
		get
		{
			return m_cachedTransfrom;	
		}
	}
	
	public GameObject cachedGameObject
	{
		get
		{
			return m_cachedGameObject;	
		}
	}
	
	public UIPanel panel
	{
		get
		{
			return m_panel;	
		}
	}
	
	public Player player
	{
		get
		{
			return m_player;	
		}
		
		// Only a different player registers this card with it and rebuilds the base UI; assigning
		// the same player again still refreshes the state overlay. Assigning null skips AddCard,
		// and UpdateBaseUI returns at once, so the previous text stays shown.
		set
		{
			if (m_player != value)
			{
				m_player = value;
				
				if (m_player != null)
				{
					m_player.AddCard(this);
				}
				
				// update our UI information regarding the player
				this.UpdateBaseUI();
			}
			
			// update the draft UI regardless
			this.UpdateDraftStates();
		}
	}

	/// <summary>
	/// pass the summary  panel object to the card. Although this is 
	/// not optimal, there is not other way. Unless inheriting
	/// this class, however, it  is not possible unless player class is
	/// dervied into mulitple types, and something is wrong with that solution
	/// </summary>
	protected DetailSummaryPageHandler m_summaryPageHandler;
	#endregion	// enf of fields protected
	
	#region functions: protected
	
	/// <summary>
	/// Must run before Hide or the panel getter is used, since both read m_panel. The Multiplier
	/// and Points children have to exist under the captain and score roots; otherwise Find returns
	/// null and the GetComponent call throws.
	/// </summary>
	protected void Init()
	{
		m_cachedTransfrom = this.transform;
		m_cachedGameObject = this.gameObject;
		
		this.CachePosNScale();
		
		m_panel = this.m_cachedGameObject.GetComponent<UIPanel>();
		
		// set up script reference for UI
		this.m_captainsInfoUI.m_starsMultiplierTextLabel 
			= this.m_captainsInfoUI.m_captainStarsUIGO.transform.Find("Multiplier").GetComponent<UILabel>();
		
		
		this.m_scoreInfoUI.m_pointsTextLabel 
			= this.m_scoreInfoUI.m_scoresUIGO.transform.Find("Points").GetComponent<UILabel>();
	}	
	
	/// <summary>
	/// update the UI with the base UI (i.e non state-specific)
	/// </summary>
	protected virtual void UpdateBaseUI()
	{
		if (m_player == null)
		{
			return;
		}
		
		// do stuffs about update UI component here

		m_cityName.text = m_player.city.ToUpper();
		
		String playerName = m_player.name;
		// Splits on spaces, dropping empty entries, and stacks the first two words on separate
		// lines: "Ann  Lee Ray" gives ANN over LEE and drops the third word. A name made only of
		// spaces yields no entries, and the original string is kept.
		String[] playerNames = playerName.Split(new Char [] {' '}, StringSplitOptions.RemoveEmptyEntries);
		if(playerNames.Length > 1)
		{
			playerName = playerNames[0] +"\n"+ playerNames[1];
		}
		else if(playerNames.Length == 1)
		{
			playerName = playerNames[0];
		}
		
		m_playerName.text =  playerName.ToUpper();;
		
		m_rank.text = "#" + m_player.rank;
		
		if (m_vsCityName != null)
		{
			m_vsCityName.text = "vs " +  (AutoSingletonManager<AppManager>.Instance.GetVSTeamCity(m_player.m_teamName));
		}
		
		m_matchUp.text = m_player.matchUp.ToUpper() + " MATCHUP";
		
		// The tier enum is shown as its integer value.
		m_tier.text = "TIER " + (int)(m_player.tier);
		
        m_position.text = UtilityMethods.PositionAsString(m_player.position);
		
		// The background takes the team's primary colour, and the point-draft and star strips take
		// the secondary colour. The optional vertical background turns grey only when the
		// isCityDordaRia flag is set; otherwise its colour is left as it was.
		m_bgSprite.color = (AutoSingletonManager<TeamColorCoder>.Instance.GetTeamColor(m_player.m_teamName, eColorCode.eColorCode_primary));
		//Handle the New York , New York case
		if( m_player.isCityDordaRia && m_pointDraftSpriteBG != null )
		{
			//IF it is new  York Jets, Set the Vertical BG to Grey otherwise do nothing
			m_pointDraftSpriteBG.color = new Color( Color.grey.r, Color.grey.g , Color.grey.b );
		}
		m_pointDraftSprite.color = (AutoSingletonManager<TeamColorCoder>.Instance.GetTeamColor(m_player.m_teamName, eColorCode.eColorCode_secondary));
		
		
		m_starStripSprite.color = (AutoSingletonManager<TeamColorCoder>.Instance.GetTeamColor(m_player.m_teamName, eColorCode.eColorCode_secondary));
		
		
		Color tierColor = AutoSingletonManager<TeamColorCoder>.Instance.GetTierColor(player.tier);
		
		m_tierSprite.color = tierColor;
		
		// hide the score stats if needed
		if (m_isLeaderBoardCard == false)
		{
			// F2 keeps two decimals, so 12.5 points shows as 12.50.
			m_scoreInfoUI.m_scoresLabel.text = m_player.points.ToString("F2");
		}
		
		if (m_summaryPageHandler != null)
		{
			m_summaryPageHandler.UpdateGameStats(m_player);
			m_summaryPageHandler.UpdatePerformenceSummary(m_player);		
		}
		
		// UpdatePlayerImage reads m_player without checking it, which the early return above
		// covers.
		this.UpdatePlayerImage();
	}
	#endregion 	// End of functions protected
	
	#region functions: public
	
	/// <summary>
	/// Sets the alpha to 0 or 1
	/// </summary>
	/// <param name="hide">bool to toggle alpha</param>
	public void Hide (bool hide)
	{
		// Only the panel alpha changes, so a hidden card stays active and keeps its layout.
		if (hide)
		{
			this.m_panel.alpha = 0f;
		}
		else
		{
			this.m_panel.alpha = 1f;
		}
	}
	
	public virtual void EnableUI()
	{
		// Any app state other than the three checked below falls back to the draft layout.
		eUIType specifiedUIState = eUIType.eUIType_draftPlayers; 
		
		// set up things that I could do here once
		if (AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_draftPlayers)
		{
			specifiedUIState = eUIType.eUIType_draftPlayers;
		}			
		else if (AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_AssignCaptainStars)
		{
			specifiedUIState = eUIType.eUIType_captainsStars;								
		}
		else if (AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_roundInPlay)
		{
			specifiedUIState = eUIType.eUIType_roundInPlay;												
		}
		
		// set up the states accordingly
		if (specifiedUIState == eUIType.eUIType_draftPlayers)
		{
			// Every branch resets the keep/discard mark to kUnknown before choosing which of the
			// captain and score roots to show.
			m_keepDiscardUI.SetState(KeepDiscardAnimController.KeepDiscarState.kUnknown);
			m_captainsInfoUI.m_captainStarsUIGO.SetActive(false);
			m_scoreInfoUI.m_scoresUIGO.SetActive(false);
		}
		
		// captains state things
		else if (specifiedUIState == eUIType.eUIType_captainsStars)
		{
			m_keepDiscardUI.SetState(KeepDiscardAnimController.KeepDiscarState.kUnknown);
			
			// set up star things
			for (int index = 0; index < 3; ++index)
			{
				// Stars start at zero scale so UpdateCaptainStars can tween the assigned ones up
				// to full size.
				m_captainsInfoUI.m_captainStarsKeep[index].transform.localScale
					= Vector3.zero;
			}
			
			m_captainsInfoUI.m_captainStarsUIGO.SetActive(true);
			m_scoreInfoUI.m_scoresUIGO.SetActive(false);
		}
		else if (specifiedUIState == eUIType.eUIType_roundInPlay)
		{
			m_keepDiscardUI.SetState(KeepDiscardAnimController.KeepDiscarState.kUnknown);
			m_captainsInfoUI.m_captainStarsUIGO.SetActive(false);
			m_scoreInfoUI.m_scoresUIGO.SetActive(true);
		}
		
		this.CachePosNScale();
	}
	
	public void CachePosNScale()
	{
		m_transPosition = transform.localPosition;
		m_transScale = this.transform.localScale;
	}
	
	/// <summary>
	/// convert tap to state-specific events
	/// </summary>
	public void OnTapOnCard()
	{
		if (m_player == null)
		{
			return;
		}
		if (AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_draftPlayers)
		{
			// With no redrafts left, taps do nothing while drafting.
			if(AutoSingletonManager<AppManager>.Instance.currentRedraftCount == 0)
			{
				// Tapping not permitted.
				return;
			}
			// We are back to neutral, so go to keep
			if(m_player.retainState == eRetainState.eRetainState_unKnown)
			{
				// Taps move neutral or discard to keep, and keep to discard, so neutral is never
				// reached again by tapping.
				m_player.retainState = eRetainState.eRetainState_keep;
			}
			// Discard is our current state, so go to keep
			else if(m_player.retainState == eRetainState.eRetainState_discard)
			{
				m_player.retainState = eRetainState.eRetainState_keep;
			}
			// Keep is our current state, so go to discard
			else if(m_player.retainState == eRetainState.eRetainState_keep)
			{
				m_player.retainState = eRetainState.eRetainState_discard;
			}
			// Refreshes the keep/discard mark, then shows the confirm button after each change.
			this.UpdateSelectionStats();
            //Show Confirm button
            m_cardDisplayPage.EnableConfirmBtn(true);
		}
		else if (AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_AssignCaptainStars)
		{
			m_cardDisplayPage.OnTapCaptainStarCard(m_cardIndex);
		}
		else if (AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_roundInPlay)
		{
			// do nothing
		}
	}
	
	/// <summary>
	/// Picks the overlay refresh for the current app state; in any other state nothing is
	/// refreshed.
	/// </summary>
	public void UpdateDraftStates()
	{
		if (AutoSingletonManager<AppManager>.Instance.appState== eAppState.eAppState_draftPlayers)
		{
			UpdateSelectionStats(); 
		}
		else if (AutoSingletonManager<AppManager>.Instance.appState== eAppState.eAppState_AssignCaptainStars)
		{
			UpdateCaptainStars();
		}
		else if (AutoSingletonManager<AppManager>.Instance.appState== eAppState.eAppState_roundInPlay)
		{
			UpdateScoreCardStars();
		}
	}

	/// <summary>
	/// Positions not listed keep whichever sprite was set before, and a card without a player image
	/// skips the step entirely.
	/// </summary>
	private void UpdatePlayerImage()
	{
		if (m_playerImage != null)
		{
			switch (m_player.position)
            {
            case ePosition.ePosition_QB:
				m_playerImage.spriteName = "QB";
                break;
            case ePosition.ePosition_RB:
				m_playerImage.spriteName = "RB";
                break;
            case ePosition.ePosition_TE:
				m_playerImage.spriteName = "TE";
                break;
            case ePosition.ePosition_K:
				m_playerImage.spriteName = "K";
                break;
            case ePosition.ePosition_DEForST:
				m_playerImage.spriteName = "D-ST";
                break;
            case ePosition.ePosition_WR:
				m_playerImage.spriteName = "WR";
                break;
            }
		}
	}
	
	
	
	/// <summary>
	/// Used in draft state
	/// </summary>
	private void UpdateSelectionStats()
	{
		if (m_player == null)
		{
			return;
		}
		
		// A keep coming from kUnknown or kDiscard goes through Toggle instead of SetState, and so
		// does a discard coming from kKeep. All other cases set the state directly.
		if (m_player.retainState == eRetainState.eRetainState_keep)
		{
			// if we were previously a discarded card
			// then we'll need to walk thru this action first
			if (m_keepDiscardUI.KDState == KeepDiscardAnimController.KeepDiscarState.kUnknown
				|| m_keepDiscardUI.KDState == KeepDiscardAnimController.KeepDiscarState.kDiscard)
			{
				m_keepDiscardUI.Toggle();
			}
			else
			{
				m_keepDiscardUI.SetState(KeepDiscardAnimController.KeepDiscarState.kKeep);
			}
		}
		else if (m_player.retainState == eRetainState.eRetainState_discard)
		{
			if (m_keepDiscardUI.KDState == KeepDiscardAnimController.KeepDiscarState.kKeep)
			{
				m_keepDiscardUI.Toggle();
			}
			else
			{
				m_keepDiscardUI.SetState(KeepDiscardAnimController.KeepDiscarState.kDiscard);
			}
		}
		else
		{
			m_keepDiscardUI.SetState(KeepDiscardAnimController.KeepDiscarState.kUnknown);
		}

		// The mark is black for players with the isCityDordaRia flag and white otherwise; the
		// multiplier and score labels below follow the same rule.
		if(m_player.isCityDordaRia)
		{
			//Give some highlight
			m_keepDiscardUI.SetColor(Color.black);
		}
		else
		{
			m_keepDiscardUI.SetColor(Color.white);
		}
	}
	
	
	/// <summary>
	/// Update captain stars during  roster suction
	/// button : actuator
	/// </summary>
	public void UpdateCaptainStars()
	{
		if (m_player == null)
		{
			return;
		}
		
		// Assumes at least three entries in m_captainStarsKeep. Star i grows to full size over 0.1
		// s when i is below assignedStars: with 2 stars, stars 0 and 1 grow and star 2 shrinks to
		// zero.
		for (int index = 0; index < 3; ++index)
		{
			if (index < m_player.assignedStars)
			{
				TweenScale ts 
					= TweenScale.Begin(m_captainsInfoUI.m_captainStarsKeep[index],0.1f, 
							  		   new Vector3(1,1,1));
				
				ts.method = UITweener.Method.EaseInOut;
			}
			else
			{
				TweenScale ts 
					= TweenScale.Begin(m_captainsInfoUI.m_captainStarsKeep[index], 
							  		   0.1f, Vector3.zero);
				ts.method = UITweener.Method.EaseInOut;
			}
		}
		
		// The multiplier is 1 plus 0.5 per star, so 0 stars give 1x and 3 give 2.5x. Counts
		// outside 0 to 3 leave the label text unchanged.
		if (m_player.assignedStars == 0)
		{
			m_captainsInfoUI.m_starsMultiplierLabel.text = ("1x");
		}
		else if (m_player.assignedStars == 1)
		{
			m_captainsInfoUI.m_starsMultiplierLabel.text = ("1.5x");
		}
		else if (m_player.assignedStars == 2)
		{
			m_captainsInfoUI.m_starsMultiplierLabel.text = ("2x");
		}
		else if (m_player.assignedStars == 3)
		{
			m_captainsInfoUI.m_starsMultiplierLabel.text = ("2.5x");
		}
		if(m_player.isCityDordaRia)
		{
			//Give some highlight
			m_captainsInfoUI.m_starsMultiplierLabel.color = Color.black;
			// The Multiplier label found in Init may be missing here, so it is null-checked.
			if (m_captainsInfoUI.m_starsMultiplierTextLabel != null)
			{
				m_captainsInfoUI.m_starsMultiplierTextLabel.color = Color.black;
			}
		}
		else
		{
			m_captainsInfoUI.m_starsMultiplierLabel.color = Color.white;
			if (m_captainsInfoUI.m_starsMultiplierTextLabel != null)
			{
				m_captainsInfoUI.m_starsMultiplierTextLabel.color = Color.white;
			}
		}
	}
	/// <summary>
	/// Update Score card stars.
	/// </summary>
	public void UpdateScoreCardStars()
	{
		// Exactly three star sprites are required; with any other count the update is skipped,
		// colours included.
		if (m_player == null || m_scoreInfoUI.m_captainStars.Length != 3)
		{
			return;
		}
		
		for (int index = 0; index < 3; ++index)
		{
			if (index < m_player.assignedStars)
			{
				m_scoreInfoUI.m_captainStars[index].spriteName = "star_big";
			}
			else
			{
				m_scoreInfoUI.m_captainStars[index].spriteName = "starempty_big2";
			}
		}
		if(m_player.isCityDordaRia)
		{
			//Give some highlight
			m_scoreInfoUI.m_scoresLabel.color = Color.black;
			if (this.m_scoreInfoUI.m_pointsTextLabel != null)
			{
				this.m_scoreInfoUI.m_pointsTextLabel.color = Color.black;
			}
		}
		else
		{
			m_scoreInfoUI.m_scoresLabel.color = Color.white;
			if (this.m_scoreInfoUI.m_pointsTextLabel != null)
			{
				this.m_scoreInfoUI.m_pointsTextLabel.color = Color.white;
			}
		}
	}
	
	/// <summary>
	/// Unlike the parameterless version, this takes the star count from the caller and sets the
	/// sprites even without a player. It recolours the labels only when a player is set and does
	/// not check the star array length.
	/// </summary>
	public void UpdateScoreCardStars(int assignedStars)
	{
		{
			for (int index = 0; index < 3; ++index)
			{
				if (index < assignedStars)
				{
					m_scoreInfoUI.m_captainStars[index].spriteName = "star_big";
				}
				else
				{
					m_scoreInfoUI.m_captainStars[index].spriteName = "starempty_big2";
				}
			}
			if( m_player != null)
			{
				if(m_player.isCityDordaRia)
				{
					//Give some highlight
					this.m_scoreInfoUI.m_scoresLabel.color = Color.black;
					if (this.m_scoreInfoUI.m_pointsTextLabel != null)
					{
						this.m_scoreInfoUI.m_pointsTextLabel.color = Color.black;
					}
				}
				else
				{
					this.m_scoreInfoUI.m_scoresLabel.color = Color.white;
					if (this.m_scoreInfoUI.m_pointsTextLabel != null)
					{
						this.m_scoreInfoUI.m_pointsTextLabel.color = Color.white;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Update score stats
	/// </summary>
	public void UpdateScoreStats()
	{
		// if I am not in score state, just do nothing and return
		if (AutoSingletonManager<AppManager>.Instance.appState != eAppState.eAppState_roundInPlay
			|| m_player == null)
		{
			return;
		}
		
		// update points only if this should not be shown in the leaderboard
		// leaderboard will update its points by itself
		if (m_isLeaderBoardCard == false)
		{
			m_scoreInfoUI.m_scoresLabel.text = m_player.points.ToString("F2");
		}
		
		if (m_summaryPageHandler != null)
		{
			m_summaryPageHandler.UpdateGameStats(m_player);
			m_summaryPageHandler.UpdatePerformenceSummary(m_player);		
		}
	}
	
	#region summary page methods
	
	/// <summary>
	/// points/time/name update for summary
	/// </summary>
	/// <param name="name">
	/// A <see cref="System.String"/>
	/// </param>
	/// <param name="playFeed">
	/// A <see cref="System.String"/>
	/// </param>
	/// <param name="dateTime">
	/// A <see cref="DateTime"/>
	/// </param>
	public void UpdatePlayerStats(String name, string playFeed, DateTime dateTime)
	{
		// if I am not in score state, just do nothing and return
		if (AutoSingletonManager<AppManager>.Instance.appState != eAppState.eAppState_roundInPlay)
		{
			return;
		}
		
		// Play-feed entries reach the summary only during a round and only when a handler is set.
		// This overload passes a DateTime; the one below passes a position and a time-slot string.
		if (m_summaryPageHandler != null)
		{
			m_summaryPageHandler.GameOnPlayerScoreSummaryDataCell(name, playFeed, dateTime);		
		}
	}
	
	public void UpdatePlayerStats(int position, String name, string feedData, string timeSlot)
	{
		// if I am not in score state, just do nothing and return
		if (AutoSingletonManager<AppManager>.Instance.appState != eAppState.eAppState_roundInPlay)
		{
			return;
		}
		
		if (m_summaryPageHandler != null)
		{
			m_summaryPageHandler.GameOnPlayerScoreSummaryDataCell(position, name, feedData, timeSlot);	
		}
	}
	

	#endregion 
	
	/// <summary>
	/// Sets the points.
	/// </summary>
	/// <param name='points'>
	/// Points.
	/// </param>
	public void SetPoints(string points)
	{
		// Leaderboard cards get their points only from here, since UpdateBaseUI and
		// UpdateScoreStats skip them; for other cards this call has no effect.
		if (m_isLeaderBoardCard)
		{
			m_scoreInfoUI.m_scoresLabel.text = points;
		}
	}
	#endregion 	// End of functions public
	
}

public enum eUIType
{
	eUIType_draftPlayers,
	eUIType_captainsStars,
	eUIType_roundInPlay
}
