/*
 * Shared enumerations for player positions, popups and tutorial pages, keep-or-discard and draft
 * states, medal tiers, stages of the app flow, location fetch results, time-window checks and feed
 * kinds. Each enum here numbers its members from zero, except eTier, which starts at one.
 */
using UnityEngine;
public enum ePosition
{
	ePosition_QB,
    ePosition_RB,
    ePosition_WR,
    ePosition_TE,
	ePosition_K,
	ePosition_DEForST,
	ePosition_unKnown
}

public enum ePopUpType
{
	YESNOTYPE,
	OKTYPE
}
public enum ePopupTutorialType
{
	ePopupTutorialType_gameIntroduction,
	ePopupTutorialType_drafting,
	ePopupTutorialType_scoreNStars,
	ePopupTutorialType_appIntroduction,
	ePopupTutorialType_unknown,
}
public enum eRetainState
{
	eRetainState_unKnown,
	eRetainState_keep,
	eRetainState_discard
}
public enum eDraftState
{
	eDraftState_toBeDrafted,
	eDraftState_drafted,	
}
public enum eTier
{
	/// <summary>
	/// Numbering starts at 1, so TwoSilver is 2, ThreeBronze is 3 and unKnown is 4. A default eTier
	/// value of 0 matches none of the named members.
	/// </summary>
	eTier_OneGold = 1,
	eTier_TwoSilver,
	eTier_ThreeBronze,
	eTier_unKnown,
}
public enum eAppState
{	
	eAppState_login,
	eAppState_loggedIn,
	eAppState_draftPlayers,
	eAppState_AssignCaptainStars,
	eAppState_draftDeadLine,
	eAppState_automateDrafting,
	eAppState_roundInPlay,
	eAppState_redraftOrKeep,
	eAppState_extendedBreakRedraft,
	eAppState_prizeAward,
	eAppState_unknown,
}
public enum eColorCode
{
	eColorCode_primary,
	eColorCode_secondary,
}

public enum eFetchStatus
{
	eFetchStatus_success,
	eFetchStatus_locationServiceDisabled,
	eFetchStatus_countryNotFound,
	eFetchStatus_timedOut,
	eFetchStatus_locationServiceFailed
}

public enum eTimeCompareStatus
{
	eCTS_isWithInRange,
	eCTS_aboveTheRange,
	eCTS_belowTheRange,
	eCTS_unKnown
}
public enum eTimeRangeType
{
	eTRT_drafting,
	eTRT_draftDeadLine,
	eTRT_roundInPlay
}

public enum eFeedType
{
	eFeedType_matchSchedule,
	eFeedType_playerslist,
	eFeedType_playersStats
}
