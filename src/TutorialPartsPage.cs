/*
 * Shows the tutorial section for one eTutorialPart at most once per PlayerPrefs store. On the
 * first request ShowTutorial records the flag, opens TutorialPage and activates only the matching
 * entry of m_tutorialParts; later requests return false and change nothing. OnCloseBtnClick, also
 * reached through the back button, hides the holder and clears the showing flag.
 */
using UnityEngine;

public class TutorialPartsPage : UI.UIPageBase 
{
	public GameObject m_ignoreBtn;
	public GameObject m_tutorialHolder;
	public GameObject[] m_tutorialParts;
	
	private bool m_isShowingPartTutorial = false;

	public static TutorialPartsPage instance;
	
	string[] m_tuitorialTitle =
	{
		"OVERVIEW",
		"DRAFTING PLAYERS",
		"NAMING CAPTAINS",
		"COMPETING WITH OTHERS",
		"WINNING PRIZES!",
	};

	public bool isShowingPartTutorial
	{
		get
		{
			return m_isShowingPartTutorial;
		}
	}

	void Awake()
	{
		Init(UI.UIConstants.ePageIDs.PID_TUTORIALPARTSPAGE, "Tutorial Parts");
		instance = this;
	}

	public override void Init (UI.UIConstants.ePageIDs pageID, string pageTitle)
	{
		base.Init(pageID, pageTitle);
	}	
	
	protected override void RegisterButtons ()
	{
		UIEventListener.Get(m_ignoreBtn).onClick += OnIgnoreBtnBtnClick;
	}
	
	public void OnCloseBtnClick()
	{
		AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
		m_isShowingPartTutorial = false;
		m_tutorialHolder.SetActive(false);
	}
 	
	public void OnIgnoreBtnBtnClick(GameObject go)
	{		
	}

	public bool ShowTutorial(eTutorialPart tutorialPart)
	{
		// The key is the enum member name, e.g. eTutorialPart_namingCaptains; a stored 1 means
		// already seen, and a missing key reads as 0.
		bool hasSeenTutorial = PlayerPrefs.GetInt(tutorialPart.ToString(), 0) == 1;

		if (hasSeenTutorial == false)
		{
			TutorialPage.instance.ShowTutorial(true);
			PlayerPrefs.SetInt(tutorialPart.ToString(),1);
		}
		else
		{
			return false;
		}

		m_tutorialHolder.SetActive(true);
		m_isShowingPartTutorial = true;
		int part = (int)tutorialPart;
		// The loop covers indices 0 to 4, one for each enum member, so m_tutorialParts needs at
		// least five entries; for part 2 only element 2 ends up active.
		for(int i = 0; i <= 4; i++)
		{
			if( i == part)
			{
				if(!m_tutorialParts[i].activeSelf)
					m_tutorialParts[i].SetActive(true);
			}
			else
			{
				if(m_tutorialParts[i].activeSelf)
				{
					m_tutorialParts[i].SetActive(false);
				}
			}
		}

		return true;
	}
	
	public bool IsShowing()
	{
		return gameObject.activeSelf;
	}
	

	public override void BackButtonHandler ()
	{
		OnCloseBtnClick();
	}

}

public enum eTutorialPart
{
	eTutorialPart_overview,
	eTutorialPart_draftingPlayers,
	eTutorialPart_namingCaptains,
	eTutorialPart_competingWithOthers,
	eTutorialPart_winningPrizes
}
