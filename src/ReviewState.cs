/*
 * Game state that shows the review screen when activated and hides it when deactivated; pausing
 * and updating do nothing.
 */
using UnityEngine;

public class ReviewState : BaseState
{
    public override void OnActive()
    {
        Manager.UI.ShowScreen(Common.SCREEN_TYPE.REVIEW);
    }

    public override void OnDeactive()
    {
        Manager.UI.HideScreen(Common.SCREEN_TYPE.REVIEW);
    }

    public override void OnPause()
    {
    }

    public override void OnUpdate()
    {
    }
}
