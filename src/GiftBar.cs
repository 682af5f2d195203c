/*
 * Progress bar toward an in-game gift: it fills as CurScore approaches a target that grows with
 * each unlocked slice, and a full bar moves it from PROGRESS to WAIT_CLAIM. A click then marks it
 * CLAIMED and opens the gift state. The state is kept in PlayerPrefs so Restore can resume it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GiftBar : MonoBehaviour
{
    public Image progressBar;
    public Button giftBt;
    public ParticleSystem effect;
    private float targetScore;
    private GIFT_STATE giftState;

    public enum GIFT_STATE
    {
        PROGRESS = 0,
        WAIT_CLAIM = 1,
        CLAIMED = 2
    }

    public void Init()
    {
        giftBt.onClick.AddListener(OnGiftBtClick);
        // Each unlocked slice raises the target by SCORE_STEP_FOR_GIFT; with LastSliceID 2 it is
        // SCORE_BASE_TO_GIFT plus twice the step.
        targetScore = Common.SCORE_BASE_TO_GIFT + Manager.Shop.LastSliceID * Common.SCORE_STEP_FOR_GIFT;
        this.progressBar.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 24);
    }

    public void Reset()
    {
        this.giftState = GIFT_STATE.PROGRESS;
        targetScore = Common.SCORE_BASE_TO_GIFT + Manager.Shop.LastSliceID * Common.SCORE_STEP_FOR_GIFT;
        this.progressBar.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 24);
        this.effect.Stop();
        this.gameObject.SetActive(true);
        Save();
    }

    public void Restore()
    {
        this.targetScore = Common.SCORE_BASE_TO_GIFT + Manager.Shop.LastSliceID * Common.SCORE_STEP_FOR_GIFT;
        // A missing key reads as 0, which is PROGRESS.
        this.giftState = (GIFT_STATE)PlayerPrefs.GetInt(Common.PREF_GIFT_PLAY_STATE);
        if (this.giftState != GIFT_STATE.CLAIMED)
        {
            this.gameObject.SetActive(true);
            UpdateProgress();
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    public void Save()
    {
        PlayerPrefs.SetInt(Common.PREF_GIFT_PLAY_STATE, (int)giftState);
    }

    public void Show()
    {
        // At the last slice index GiftScreen would have no next thumbnail to show, so the bar is
        // marked claimed and hidden.
        if (Manager.Shop.LastSliceID == Common.SLICE_IMAGE_NUMBER - 1)
        {
            giftState = GIFT_STATE.CLAIMED;
            Hide();
        }
    }

    public void Hide()
    {
        this.effect.Stop();
        this.gameObject.SetActive(false);
    }

    public void UpdateProgress()
    {
        if (giftState == GIFT_STATE.CLAIMED) return;
        // targetScore is a float, so this is float division; a score of 50 against a target of 200
        // gives 0.25, a width of 139.5.
        float percent = Manager.Map.CurScore / targetScore;
        if (percent > 1f) percent = 1f;
        StartCoroutine(SetGiftBarTask(percent));
    }

    private void GiftReady(bool isReady = true)
    {
        this.giftState = GIFT_STATE.WAIT_CLAIM;
        effect.time = 0;
        effect.Play();
    }

    private IEnumerator SetGiftBarTask(float to)
    {
        // The width holds the fraction times 558, so dividing recovers where the previous fill
        // stopped.
        float from = this.progressBar.GetComponent<RectTransform>().sizeDelta.x / 558f;
        WaitForEndOfFrame frameWait = new WaitForEndOfFrame();
        float startTime = Time.time;
        float curPer = 0;
        while(curPer < 1)
        {
            // curPer can pass 1 on the last frame, but Mathf.Lerp clamps it, and the width is
            // snapped to the exact target afterwards.
            curPer = (Time.time - startTime) / Common.TEXT_CHANGE_TIME;
            this.progressBar.GetComponent<RectTransform>().sizeDelta = new Vector2(Mathf.Lerp(from, to, curPer) * 558f, 24);
            yield return frameWait;
        }
        // Only a clamped or exactly full bar readies the gift.
        if(to == 1)
        {
            GiftReady(true);
        }
        this.progressBar.GetComponent<RectTransform>().sizeDelta = new Vector2(to * 558f, 24);
    }

    private void OnGiftBtClick()
    {
        Manager.Sound.PlaySound(Common.SOUND_ITEM.TOUCH);
        if (giftState == GIFT_STATE.WAIT_CLAIM)
        {
            Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_CLAIM_PLAY_GIFT);
            giftState = GIFT_STATE.CLAIMED;
            // Clearing this flag makes GiftScreen hide this bar and return to play after the box
            // opens.
            Manager.UI.giftScreen.isMainMenuGift = false;
            Manager.Game.CallState(typeof(GiftState));
            Save();
        }
        else
        {
            Manager.UI.warningMessage.ShowAlertMessage("Not enought score", false);
        }
    }
}
