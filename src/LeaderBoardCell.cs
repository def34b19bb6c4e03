/*
 * One leaderboard row. UpdateCell fills rank, name and total points, schedules FetchUserData a
 * tenth of a second later, and at once applies any cached shared data for m_playFabID.
 * FetchUserData asks SharedDataManager for the user's shared data and leaderboard state. When
 * SharedDataManager raises its events, the handlers subscribed in Start map the user's shared
 * players onto the cards with their stars and, once myPlayers is set, show per-player leaderboard
 * points. OnDestroy cancels a pending fetch and unsubscribes from the static events.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeaderBoardCell : MonoBehaviour
{
	public UILabel m_userPosLabel;
	public UILabel m_userNameLabel;
	public PlayerCard[] m_playerCards;
	public UILabel m_pointsLabel;

	public string m_playFabID;
    public  int m_position;

    private bool m_isGlobal;

	/// <summary>
	/// Set by OnSharedDataAccesComplete; the leaderboard handler does nothing while it is null.
	/// </summary>
	private List<SharedPlayer> myPlayers;

    void Start()
    {
        // These events are static, so the unsubscription in OnDestroy is what stops destroyed
        // cells from being called.
        SharedDataManager.OnSharedDataAccesComplete+=OnSharedDataAccesComplete;
        SharedDataManager.OnLBSharedDataAccessComplete+=OnLBSharedDataAccessComplete;

        // Placeholder totals read 0.00 POINTS until UpdateCell runs.
        float  points=0;

        m_pointsLabel.text=points.ToString("F2")+" POINTS";
        for(int i=0;i<m_playerCards.Length;i++)
        {
            m_playerCards[i].SetPoints(points.ToString("F2"));
            m_playerCards[i].isLeaderBoardCard=true;
        }
    }

    void OnDestroy()
    {
        
        // Stops a FetchUserData call still pending from UpdateCell's Invoke.
        CancelInvoke("FetchUserData");
        SharedDataManager.OnSharedDataAccesComplete-=OnSharedDataAccesComplete;
        SharedDataManager.OnLBSharedDataAccessComplete-=OnLBSharedDataAccessComplete;
    }

    public void UpdateCell(string playerName, int position, Player[] players, int points,
	string playFabID, bool isMe,bool isGlobal=false)
	{

        for(int i=0;i<m_playerCards.Length;i++)
        {
             m_playerCards[i].isLeaderBoardCard=true;
        }

        m_isGlobal=isGlobal;

        // points arrives as a scaled integer and is divided by Constants.kFLoatToIntMultiplier for
        // display with two decimals.
        float pointsPlayer=points/Constants.kFLoatToIntMultiplier;

		// position is zero-based, so position 0 shows rank 1.
		m_userPosLabel.text=(position+1).ToString();
		m_userNameLabel.text=playerName;
        m_pointsLabel.text=pointsPlayer.ToString("F2")+" POINTS";

		m_playFabID=playFabID;
        m_position=position;
        // Invoked by name 0.1 seconds later. Meanwhile, the call below applies data
        // SharedDataManager already holds.
        Invoke("FetchUserData",0.1f);

        OnSharedDataAccesComplete();

	}

    void OnSharedDataAccesComplete()
	{
        SharedDataManager sharedDataManager=AutoSingletonManager<SharedDataManager>.Instance;
        // Without a cached entry for this ID, the cards and myPlayers stay as they were.
        if(sharedDataManager.m_sharedUsers.ContainsKey(m_playFabID))
        {

		     myPlayers = sharedDataManager.m_sharedUsers[m_playFabID];
            // Card i shows shared player i, so the cached list must not be longer than
            // m_playerCards.
            for(int i=0;i<myPlayers.Count;i++)
			{
                 SharedPlayer sPlayer=myPlayers[i];
                 Player _player = AutoSingletonManager<AppManager>.Instance.GetPlayerFromMasterByID(sPlayer.m_playerID);
                 // The player is reassigned only when it differs, so an unchanged card keeps its
                 // current player object.
                 if(m_playerCards[i].player!=_player)
                 {
                       m_playerCards[i].player=_player;
                 }

                 if(sPlayer!=null)
				 {
					  // Stars are applied on every call, even when the player was unchanged.
					  m_playerCards[i].UpdateScoreCardStars(sPlayer.m_assignedStars);
				 }				
			}
		}
	}

	void OnNFLSharedDataAccessComplete()
	{

      SharedDataManager sharedDataManager=AutoSingletonManager<SharedDataManager>.Instance;
  
      if(myPlayers!=null)
      {
	     for(int i=0;i<m_playerCards.Length;i++)
	     {
                 Player _player = m_playerCards[i].player;

                 if(_player!=null)
                 {
                        SharedPlayer myPlayer =myPlayers[i];
                         if(sharedDataManager.m_sharedPlayerStats.ContainsKey(_player.m_playerID.ToString()))
                         {
                                float points = UtilityMethods.GetPointsForStats(sharedDataManager.m_sharedPlayerStats[_player.m_playerID.ToString()],myPlayer.m_assignedStars);

                                float multiplier=UtilityMethods.GetmultiplerForStar( myPlayer.m_assignedStars );
    		        
                                float oldPoints=AutoSingletonManager<SharedDataManager>.Instance.GetPointsForPlayer(_player.m_playerID);

                              if(AutoSingletonManager<SharedDataManager>.Instance.m_hasFetchedLastPlayData)
                              {
                                points -=oldPoints;
                                DebugUtility.Log(_player.name +" Points1 : "+ points);
                                points *=multiplier;
                                m_playerCards[i].SetPoints(points.ToString("F2"));   
                              }  
                              else
                              {
                                   points=0;
                                   DebugUtility.Log(_player.name +" Points2 : "+ points);
                                   m_playerCards[i].SetPoints(points.ToString("F2"));   
                              }
                                    
                             
                         }
          
                 }



              
            
           
	   }
       }


	}

    void OnLBSharedDataAccessComplete()
    {
         SharedDataManager sharedDataManager=AutoSingletonManager<SharedDataManager>.Instance;
  
      if(myPlayers!=null)
      {
	     for(int i=0;i<m_playerCards.Length;i++)
	     {     

               // Points are shown only where leaderboard entry i has the same player ID as shared
               // player i; other cards keep their previous points. Both lists need an entry at
               // each index where a card has a player.
               if(sharedDataManager.m_lbPlayers.ContainsKey(m_playFabID))
              {
                 
                   List<LeaderBoardPlayer> leaderBoardPlayers=sharedDataManager.m_lbPlayers[m_playFabID];

                     Player _player = m_playerCards[i].player;

                 if(_player!=null)
                 {
                        SharedPlayer myPlayer =myPlayers[i];
                        if(myPlayer.m_playerID==leaderBoardPlayers[i].m_playerID)
                         {
					
						    float points= leaderBoardPlayers[i].m_points;
                          
                             // Until SharedDataManager reports the last play data as fetched,
                             // matching cards show 0.00.
                             if(AutoSingletonManager<SharedDataManager>.Instance.m_hasFetchedLastPlayData)
                              {

                                DebugUtility.Log(_player.name +" Points1 : "+ points);
                                m_playerCards[i].SetPoints(points.ToString("F2"));   

                              }  
                              else
                              {
                                   points=0;
                                   DebugUtility.Log(_player.name +" Points2 : "+ points);
                                   m_playerCards[i].SetPoints(points.ToString("F2")); 
                              }

                         }
          
                    }



              
            
           
	    }
       }
        }
    }

	/// <summary>
	/// UpdateCell calls this by name through Invoke, so renaming it breaks that call and the
	/// CancelInvoke in OnDestroy.
	/// </summary>
	public void FetchUserData()
	{
        AutoSingletonManager<SharedDataManager>.Instance.GetPlayerSharedData(m_playFabID);

      

       List<string> allPlayerIds=new List<string>(); 

       for(int i=0;i<m_playerCards.Length;i++)
	   {
                 Player _player = m_playerCards[i].player;
                 if(_player!=null)
                 {
                      allPlayerIds.Add(_player.m_playerID.ToString());
                 }
	   }


       // Leaderboard state is requested only when at least one card has a player; the ID list
       // serves only as that count.
       if(allPlayerIds.Count>0)
	   {
          AutoSingletonManager<SharedDataManager>.Instance.GetLeaderBoardStateSharedData();
	   }
	}


}
