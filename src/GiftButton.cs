/*
 * Main-menu timed gift button: a claim time in ticks is kept in PlayerPrefs, and while shown a
 * once-per-second coroutine turns the remaining time into an hh:mm:ss label or "Claim". At the
 * last slice it shows "Coming" instead and runs no countdown. Claiming opens the gift state, and
 * GiftScreen later calls UpdateNextClaimTime to start a new wait and schedule a notification.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GiftButton : MonoBehaviour
{
    public TextMeshProUGUI timeTx;
    public ParticleSystem effect;
    private long nextTimeToClaim;
    private string timeString;
    private GIFT_STATE state;

    private IEnumerator updateTask;

    private enum GIFT_STATE
    {
        WAIT = 0,
        CLAIM = 1,
        WAIT_NEW_SLICE = 2
    }

    public void Init()
    {
        if(PlayerPrefs.HasKey(Common.PREF_NEXT_TIME_CLAIM))
        {
            // The tick count is stored as a string because PlayerPrefs has no setter for long
            // values.
            nextTimeToClaim = System.Convert.ToInt64(PlayerPrefs.GetString(Common.PREF_NEXT_TIME_CLAIM));
        }
        else
        {
            // With no saved time, the first claim is one FOUR_HOURS_TICKS wait away from now.
            nextTimeToClaim = System.DateTime.Now.Ticks + Common.FOUR_HOURS_TICKS;
            PlayerPrefs.SetString(Common.PREF_NEXT_TIME_CLAIM, nextTimeToClaim.ToString());
        }
        this.gameObject.GetComponent<Button>().onClick.AddListener(ClaimGift);
    }

    public void Show()
    {
        if (Manager.Shop.LastSliceID == Common.SLICE_IMAGE_NUMBER - 1)
        {
            state = GIFT_STATE.WAIT_NEW_SLICE;
            timeTx.text = "Coming";
        }
        else
        {
            updateTask = UpdateUITask();
            StartCoroutine(updateTask);
        }
    }

    public void Hide()
    {
        if (updateTask != null)
        {
            StopCoroutine(updateTask);
        }
    }

    public void UpdateNextClaimTime()
    {
        nextTimeToClaim = System.DateTime.Now.Ticks + Common.FOUR_HOURS_TICKS;
        PlayerPrefs.SetString(Common.PREF_NEXT_TIME_CLAIM, nextTimeToClaim.ToString());
        Manager.Noti.ScheduleNotify("Gift is available for you", Common.FOUR_HOURS_MILISECOND, -1L);
    }

    private IEnumerator UpdateUITask()
    {
        WaitForSeconds waitTime = new WaitForSeconds(1);
        while(true)
        {
            UpdateTime();
            UpdateText();
            yield return waitTime;
        }
    }

    private void UpdateText()
    {
        if(state == GIFT_STATE.CLAIM)
        {
            timeTx.text = "Claim";
        }
        else if(state == GIFT_STATE.WAIT)
        {
            timeTx.text = timeString;
        }
    }

    private void UpdateTime()
    {
        long now = System.DateTime.Now.Ticks;
        if (nextTimeToClaim > now)
        {
            state = GIFT_STATE.WAIT;
        }
        else
        {
            state = GIFT_STATE.CLAIM;
            return;
        }

        long spanTicks = nextTimeToClaim - now;

        // A stored time further ahead than a fresh wait is replaced by a new one counted from now.
        if(spanTicks > Common.FOUR_HOURS_TICKS)
        {
            UpdateNextClaimTime();
            spanTicks = nextTimeToClaim - now;
        }

        System.TimeSpan timeSpan = new System.TimeSpan(spanTicks);
        // Only the hour, minute and second parts are used; a span of 1 hour 5 minutes 9 seconds
        // prints 01:05:09.
        timeString = $"{timeSpan.Hours:D2}:{timeSpan.Minutes:D2}:{timeSpan.Seconds:D2}";
    }

    private void ClaimGift()
    {
        Manager.Sound.PlaySound(Common.SOUND_ITEM.TOUCH);

        // The last-slice and still-waiting states only show a warning; only CLAIM goes on to the
        // gift state.
        if (state == GIFT_STATE.WAIT_NEW_SLICE)
        {
            Manager.UI.warningMessage.ShowAlertMessage("New slices comming soon", true);
            return;
        }

        if(state == GIFT_STATE.WAIT)
        {
            Manager.UI.warningMessage.ShowAlertMessage("Gift not available now", true);
            return;
        }

        Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_CLAIM_HOURS_GIFT);
        // Setting this flag makes GiftScreen restart the claim timer and return to the main menu
        // after the box opens.
        Manager.UI.giftScreen.isMainMenuGift = true;
        Manager.Game.CallState(typeof(GiftState));
        if (updateTask != null)
        {
            StopCoroutine(updateTask);
            StartCoroutine(updateTask);
        }
    }
}
