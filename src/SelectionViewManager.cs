/*
 * Declares view and card states, Inspector-serializable bundles of UI references for selection,
 * captain stars and scores, swipe direction flags, a swipe result, an integer time range and a
 * login callback delegate.
 */
using UnityEngine;
using System;
using MiniJSON;

public enum ViewMode
{
	kCardView,
	kCoverflowView,
}

public enum CardState
{
	kStationary,
	kSelected,
	kZoomed,
	kCoverflow
}


[Serializable]
public struct SelectionInfoUI
{
	public GameObject m_selectionUIGO;
	public UILabel m_draftRemainingLabel;
}


[Serializable]
public struct CaptainsInfoUI
{
	public GameObject m_captainStarsUIGO;
	public UILabel	m_starsRemainingLabel;
	public GameObject[] m_captainStarsKeep;	
	public GameObject[] m_captainStarsDiscard;	
}

[Serializable]
public struct CardSelectionInfoUI
{
	public GameObject m_selectionUIGO;
	public UISprite	m_selectionMark;
	public UILabel	m_selectionMarkStatus;
}

[Serializable]
public struct CardCaptainsInfoUI
{
	public GameObject m_captainStarsUIGO;
	public UILabel	m_starsMultiplierLabel;
	public GameObject[] m_captainStarsKeep;	
	public GameObject[] m_captainStarsDiscard;	
	public UILabel	m_starsMultiplierTextLabel;
}

[Serializable]
public struct CardScoreInfoUI
{
	public GameObject m_scoresUIGO;
	public UILabel	m_scoresLabel;
	public UISprite[]	m_captainStars;
	public UILabel	m_pointsTextLabel;
}

/// <summary>
/// The bits are Left 0x01, Right 0x02, Up 0x04 and Down 0x10, so Horizontal is 0x03, Vertical is
/// 0x14 and All is 0x17. OR-ing Down into All a second time leaves the value unchanged.
/// </summary>
[Flags]
public enum SwipeDirection
{
	Left = 0x01, Right = 0x02, Up = 0x04, Down = 0x10
	, Horizontal = Left|Right
	, Vertical = Up|Down
	, All = Horizontal|Vertical|Down
};

public enum SwipeDetectionStatus
{
	Waiting, // Waiting for a swipe.
	Failed,
	Done, // A successful swipe was performed.
};

internal struct TimeRange
{
	public int startTime;
	public int endTime;
}

internal enum AnimationCurveType
{
	kACDown = 0,
}

/// <summary>
/// Values are set explicitly from 0 to 3, so casts to and from int stay fixed even if the members
/// are reordered.
/// </summary>
public enum PlayerDataType
{
	PlayfabID = 0,
	Round = 1,
	Location = 2,
	Date = 3,
}

public delegate void LoggedInEventHandler(string value);
