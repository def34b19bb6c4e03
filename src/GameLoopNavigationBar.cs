/*
 * Navigation bar for the in-round pages. Start publishes the static instance before base setup,
 * and back presses go to the page the bar reports as current.
 */
using UnityEngine;
public class GameLoopNavigationBar : UINavigationBar
{
    public static GameLoopNavigationBar instance;
    public override void Start()
    {
        instance = this;
        base.Start();
        Init(UI.UIConstants.ePageIDs.PID_COREGAMELOOPNAVIGATIONBAR, "GameLoopNavigationBar");
    }


    public override void BackButtonHandler()
    {
        GetCurrentPage().BackButtonHandler();
    }
}
