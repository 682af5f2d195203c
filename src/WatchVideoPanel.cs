/*
 * Runs the continue offer as a coroutine that ticks once a second, and keeps its handle in
 * countDownTask so that Reset, Active and the watch button can all stop it. Reset puts the count
 * back to five and shows it. Active counts down from whatever value is left, so a second Active
 * after a finished run with no Reset in between reaches GameOver at once. The button stops the
 * countdown first, so the time-out cannot end the game while the video is up.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The continue offer: a short countdown to watch a reward video that clears the board. Running out,
/// or closing the video without the reward, ends the game.
/// </summary>
public class WatchVideoPanel : MonoBehaviour
{
    public Button watchBt;
    public TextMeshProUGUI countDownTx;

    private const int COUNT_DOWN_TIME = 5;
    private int countDown;
    private IEnumerator countDownTask;

    void Start()
    {
        watchBt.onClick.AddListener(OnWatchBtClick);
    }

    public void Reset()
    {
        StopCountDown();
        countDown = COUNT_DOWN_TIME;
        countDownTx.text = countDown.ToString();
    }

    public void Active()
    {
        StopCountDown();
        countDownTask = CountDownTask();
        StartCoroutine(countDownTask);
    }

    private void StopCountDown()
    {
        if (countDownTask != null)
        {
            StopCoroutine(countDownTask);
            countDownTask = null;
        }
    }

    /// <summary>
    /// Starting from five, each pass plays a tick, waits a second and then shows 4, 3, 2, 1 and 0,
    /// so GameOver comes about five seconds after Active.
    /// </summary>
    private IEnumerator CountDownTask()
    {
        WaitForSeconds waitTime = new WaitForSeconds(1);
        while (countDown > 0)
        {
            Manager.Sound.PlaySound(Common.SOUND_ITEM.WATCH_VIDEO_TIK_TOK);
            yield return waitTime;
            countDown--;
            countDownTx.text = countDown.ToString();
        }

        countDownTask = null;
        Manager.Sound.PlaySound(Common.SOUND_ITEM.WATCH_VIDEO_TIME_OUT);
        Manager.Map.GameOver();
    }

    private void OnWatchBtClick()
    {
        Manager.Sound.PlaySound(Common.SOUND_ITEM.TOUCH);
        StopCountDown();
        if (!Manager.ADS.IsRewardVideoReady())
        {
            Manager.Map.GameOver();
            return;
        }

        // The work of each callback is put off to the next frame through CallOnNextFrame; the
        // first calls VideoClearHelp and returns to GamePlayState, and the second ends the game.
        Manager.ADS.ShowRewardVideo(() =>
        {
            Manager.Game.CallOnNextFrame(() =>
            {
                Manager.Map.VideoClearHelp();
                Manager.Game.CallState(typeof(GamePlayState));
            });
        }, () =>
        {
            Manager.Game.CallOnNextFrame(() =>
            {
                Manager.Map.GameOver();
            });
        });
    }
}
