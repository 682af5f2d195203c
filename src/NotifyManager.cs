/*
 * Builds local notifications that share one look and schedules them. Init replaces any pending
 * ones with a reminder after a day and a repeating one after three days, both addressed to the
 * player's name.
 */
using UnityEngine;

public class NotifyManager : MonoBehaviour
{
    public Texture2D LargeIcon;

    bool _sticky = false;
    int OneDayNotiID = 696969;
    int TwoRepeatNotiID = 686868;
    int ScheduleNotiID = 929292;
    int _number = 1;

    /// <summary>
    /// Runs from the sign-in callback in PlayServiceManager only after a successful sign-in, so
    /// UserName is already set here.
    /// </summary>
    public void Init()
    {
        NotificationManager.CancelAll();
        Notification noti = PrepareNotification(Common.NOTI_CONTENT + ", " + Manager.PlayGame.UserName);
        NotificationManager.ShowNotification(OneDayNotiID, noti, Common.ONE_DAY_MILISECOND, -1);
        Notification noti1 = PrepareNotification(Common.NOTI_CONTENT + ", " + Manager.PlayGame.UserName);
        NotificationManager.ShowNotification(TwoRepeatNotiID, noti1, Common.THREE_DAY_MILISECOND, Common.TWO_DAY_MILISECOND);
    }

    public void ScheduleNotify(string content, long delayTime, long intervalTime = -1)
    {
        Notification noti = PrepareNotification(content);
        NotificationManager.ShowNotification(ScheduleNotiID, noti, delayTime, intervalTime);
    }

    Notification PrepareNotification(string content)
    {
        // Every notification gets the same title, sound, vibration pattern, light colour and large
        // icon; only the content differs.
        Notification noti = new Notification("octopus", Common.NOTI_TITLE, content);
        noti.SetContentInfo(Common.NOTI_PM);
        noti.EnableSound(true);
        noti.SetVibrate(new long[] { 200, 100, 100, 200, 200, 100 });
        noti.SetLights(new Color32(255, 0, 0, 255), 500, 500);
        noti.SetLargeIcon(LargeIcon);

        if (_number > 1)
            noti.SetNumber(_number);
        noti.SetSticky(_sticky);

        return noti;
    }
}
