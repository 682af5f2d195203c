/*
 * Game state for active play: it shows the play screen and the map and lets the camera raycast
 * world objects, turning raycasting off again on deactivation.
 */
using UnityEngine;

public class GamePlayState : BaseState
{
    public override void OnActive()
    {
        Manager.UI.ShowScreen(Common.SCREEN_TYPE.GAME_PLAY);
        Manager.Map.SetShow(true);
        Manager.Game.MainCameraCtrl.SetEnableObjectRayCaster(true);
    }

    public override void OnDeactive()
    {
        Manager.UI.HideScreen(Common.SCREEN_TYPE.GAME_PLAY);
        Manager.Game.MainCameraCtrl.SetEnableObjectRayCaster(false);
    }

    public override void OnPause()
    {
    }

    public override void OnUpdate()
    {
    }
}
