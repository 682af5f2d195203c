/*
 * Game state that shows the splash screen when it becomes active and leaves it up; its other hooks
 * do nothing.
 */
using UnityEngine;

public class GameLoadState : BaseState
{
    public override void OnActive()
    {
        Manager.UI.ShowScreen(Common.SCREEN_TYPE.SPLASH);
    }

    public override void OnDeactive()
    {
    }

    public override void OnPause()
    {
    }

    public override void OnUpdate()
    {
    }
}
