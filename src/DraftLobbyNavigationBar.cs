/*
 * Drives the draft lobby's navigation bar: both handlers play a button sound and open the drafting
 * page, but a new team first resets the draft state while keeping the old team only sets the state
 * to player drafting.
 */
using UnityEngine;
using UI;

public class DraftLobbyNavigationBar : UINavigationBar
{
	
	
	
	public static DraftLobbyNavigationBar instance;
	
	public DraftLobbyNavigationBar ()
	{
	}
	
	public override void Awake ()
	{
		base.Awake ();
		Init (UIConstants.ePageIDs.PID_DRAFTLOBBYNAVIGATIONBAR, "DraftLobbyNavigationBar");
	}

	public override void Start ()
	{
		// Assigned in Start rather than Awake, so instance stays null until this bar has started.
		instance = this;
		base.Start ();

	}


    public void OnDraftNewTeamBtnClick (GameObject go)
	{
		AutoSingletonManager<AppManager>.Instance.ResetDraftState ();


		UIPageHandler.GetInstance ().GotoPageWithPageID (UIConstants.ePageIDs.PID_DRAFTLOBBYNAVIGATIONBAR, UIConstants.ePageIDs.PID_DRAFTINGPAGE);		
		AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
    }

	public void OnKeepOldTeamBtnClick(GameObject go)
	{
		AutoSingletonManager<AppManager>.Instance.appState = eAppState.eAppState_draftPlayers;
		
		UIPageHandler.GetInstance ().GotoPageWithPageID (UIConstants.ePageIDs.PID_DRAFTLOBBYNAVIGATIONBAR, UIConstants.ePageIDs.PID_DRAFTINGPAGE);
		AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
	}
}
