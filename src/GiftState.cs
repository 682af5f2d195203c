/*
 * Game state that shows the gift screen when activated and hides it when deactivated; pausing and
 * updating do nothing.
 */
using UnityEngine;

public class GiftState : BaseState
{
    public override void OnActive()
    {
        Manager.UI.ShowScreen(Common.SCREEN_TYPE.GIFT);
    }

    public override void OnDeactive()
    {
        Manager.UI.HideScreen(Common.SCREEN_TYPE.GIFT);
    }

    public override void OnPause()
    {
    }

    public override void OnUpdate()
    {
    }
}
