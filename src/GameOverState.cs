/*
 * Game state whose activation shows the game-over screen and whose deactivation hides it; pause
 * and update do nothing.
 */
using UnityEngine;

public class GameOverState : BaseState
{
    public override void OnActive()
    {
        Manager.UI.ShowScreen(Common.SCREEN_TYPE.GAME_OVER);
    }

    public override void OnDeactive()
    {
        Manager.UI.HideScreen(Common.SCREEN_TYPE.GAME_OVER);
    }

    public override void OnPause()
    {
    }

    public override void OnUpdate()
    {
    }
}
