/*
 * Routing hub reached from home. On entry it marks home as visited and sends the user to the
 * winning page, draft lobby, drafting page or in-round navigation bar, based on AppManager flags
 * and state. It then shows the no-prize notice if one is pending. While active it listens to
 * AppManager.OnAppStateChange, subscribing in OnEnter and unsubscribing in OnExit, so later state
 * changes still move the user on.
 */
using UnityEngine;
using UI;


public class LaunchPage : UIPageBase
{

public static LaunchPage instance;
	void Awake()
	{
		instance=this;
		Init(UIConstants.ePageIDs.PID_LAUNCHPAGE, "LAUNCH PAGE");
	}

	public override void Init(UIConstants.ePageIDs pageID, string pageTitle)
	{
		base.Init(pageID, pageTitle);

	}

	
	public override void OnEnter()
	{
		Enable();
		AppManager.OnAppStateChange+=OnAppStateChange;

		// Setting this makes HomePage.Start and the play button skip straight back here on later
		// visits.
		AutoSingletonManager<AppManager>.Instance.hasBeenToHomeOnce=true;
		DebugUtility.Log("LaunchPage "+AutoSingletonManager<AppManager>.Instance.hasWonPrize+" "+
		AutoSingletonManager<AppManager>.Instance.hasRedeemedPrize);



		
		// The checks form one chain where the first match wins, so an unredeemed prize outranks
		// every drafting or round state.
		if(AutoSingletonManager<AppManager>.Instance.hasWonPrize && 
		!AutoSingletonManager<AppManager>.Instance.hasRedeemedPrize)
		{
			UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_LAUNCHPAGE,UIConstants.ePageIDs.PID_WINNINGPAGE);
		}
		else if(!AutoSingletonManager<AppManager>.Instance.hasStartedDrafting 
		&& AutoSingletonManager<AppManager>.Instance.appState==eAppState.eAppState_draftPlayers)
		{
			UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_LAUNCHPAGE,UIConstants.ePageIDs.PID_DRAFTLOBBYPAGE);
		}
		else if((AutoSingletonManager<AppManager>.Instance.appState==eAppState.eAppState_draftPlayers
		|| AutoSingletonManager<AppManager>.Instance.appState==eAppState.eAppState_AssignCaptainStars)
		&& AutoSingletonManager<AppManager>.Instance.loadedFromSavedData)
		{
			// Drafting needs a city. Without one, the page stops here with the location dialogue
			// and also skips the lost-match notice below.
			if(AutoSingletonManager<AppManager>.Instance.currentCity==null)
			{
				PopupDialoguePage.instance.ShowOkDialogue("LOCATION NOT FOUND",
				"ENABLE YOUR LOCATION SERVICE AND RELAUNCH THE APP",null);
			    return;
			}
			UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_DRAFTLOBBYPAGE,UIConstants.ePageIDs.PID_DRAFTINGPAGE);
		}
		else if(AutoSingletonManager<AppManager>.Instance.appState==eAppState.eAppState_roundInPlay)
		{
			DebugUtility.Log("OnAppStateeAppState_roundInPlay ");
			UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_LAUNCHPAGE,UIConstants.ePageIDs.PID_COREGAMELOOPNAVIGATIONBAR);
		}
		else if(AutoSingletonManager<AppManager>.Instance.appState==eAppState.eAppState_draftPlayers)
		{
			// Reached only in the draft state when drafting has started but the data was not
			// loaded from a save, because the earlier branches take the other draft cases.
			DebugUtility.Log("OnAppStatedraftPlayers ");
			UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_LAUNCHPAGE,UIConstants.ePageIDs.PID_DRAFTLOBBYPAGE);
		}


		// The flag is cleared before the dialogue opens, so the notice appears once; its callback
		// does nothing.
		if(AutoSingletonManager<AppManager>.Instance.haslostLastMatch)
		{
			AutoSingletonManager<AppManager>.Instance.haslostLastMatch=false;
			PopupDialoguePage.instance.ShowOkDialogue(string.Empty,"You did not win any prizes in this round. Keep playing to win prizes",()=>
			{
				return;
			});
		}

		
	}

	public override void OnExit()
	{
		AppManager.OnAppStateChange-=OnAppStateChange;
		Disable();
	}

	public void OnAppStateChange(eAppState appState)
	{

		// An unredeemed prize keeps the user on this page, and state changes are ignored.
		if(AutoSingletonManager<AppManager>.Instance.hasWonPrize && 
		!AutoSingletonManager<AppManager>.Instance.hasRedeemedPrize)
		{
			return;
		}

		if(AutoSingletonManager<AppManager>.Instance.currentCity==null)
		{
			PopupDialoguePage.instance.ShowOkDialogue("LOCATION NOT FOUND",
			"ENABLE YOUR LOCATION SERVICE AND RELAUNCH THE APP",null);
			return;
		}

		DebugUtility.Log("LaunchPage "+appState);

		if(appState==eAppState.eAppState_roundInPlay)
		{
            DebugUtility.Log("OnAppStateeAppState_roundInPlay "+appState);
			UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_LAUNCHPAGE,UIConstants.ePageIDs.PID_COREGAMELOOPNAVIGATIONBAR);
		}
		else if(appState==eAppState.eAppState_draftPlayers || appState==eAppState.eAppState_AssignCaptainStars)
		{
			// Draft and captain-star states move to drafting only when the data came from a save
			// and drafting had begun. Otherwise the change is ignored, as it is for any other
			// state.
			if(AutoSingletonManager<AppManager>.Instance.loadedFromSavedData 
			   && AutoSingletonManager<AppManager>.Instance.hasStartedDrafting)
			{
	        	Debug.Log("OnAppStatedraftPlayers "+appState);
				UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_LAUNCHPAGE,UIConstants.ePageIDs.PID_DRAFTINGPAGE);
			}	
		}
		

		    

	}
}
