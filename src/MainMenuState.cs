/*
 * Main menu state: activating turns the map off and shows the main menu screen, and deactivating
 * hides that screen.
 */
using UnityEngine;

public class MainMenuState : BaseState
{
    public override void OnActive()
    {
        Manager.Map.SetShow(false);
        Manager.UI.ShowScreen(Common.SCREEN_TYPE.MAIN_MENU);
    }

    public override void OnDeactive()
    {
        // Map visibility is not restored here.
        Manager.UI.HideScreen(Common.SCREEN_TYPE.MAIN_MENU);
    }

    public override void OnPause()
    {
    }

    public override void OnUpdate()
    {
    }
}
