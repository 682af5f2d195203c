/*
 * Game state that shows the continue screen when it becomes active and hides it when it is left;
 * pause and update do nothing.
 */
using UnityEngine;

public class ContinueState : BaseState
{
    public override void OnActive()
    {
        Manager.UI.ShowScreen(Common.SCREEN_TYPE.CONTINUE);
    }

    public override void OnDeactive()
    {
        Manager.UI.HideScreen(Common.SCREEN_TYPE.CONTINUE);
    }

    public override void OnPause()
    {
    }

    public override void OnUpdate()
    {
    }
}
