/*
 * Tracks rotation charges during play. rotateCount holds the charges that can be spent, and
 * countForRotation counts points toward the next one; on reaching BASE_DONE_FOR_ROTATE, an
 * animated award adds a charge. Save writes both counts to PlayerPrefs and Restore reads them
 * back, while Reset starts a run with one charge. After each change to the count,
 * CheckRotateActive keeps isActive and the looping glow in step. CheckVideoBt offers a reward
 * video each time the map score passes a moving threshold, and Init must run once first to wire
 * the two buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RotateButton : MonoBehaviour
{
    public TMPro.TextMeshProUGUI numberRotateTx;
    public Button useRotateBt;
    public GameObject watchVideoBt;
    public Image getOneMoreProgressImg;
    public ParticleSystem activeEffect;
    public ParticleSystem useRotationEffect;
    public ParticleSystem getMoreEffect;
    public ParticleSystem getMoreFlyEffect;
    public ParticleSystem getMoreDoneEffect;

    private bool isActive;

    /// <summary>
    /// True from ActiveGuide until a charge is spent or Reset runs.
    /// </summary>
    private bool isActiveGuide;

    public int rotateCount;
    private int countForRotation;

    /// <summary>
    /// Map score at which the video offer next appears; each time it is reached, it moves to the
    /// current score plus SCORE_FOR_VIDEO_ROTATE.
    /// </summary>
    private int countForVideo;

    public int RotateCount
    {
        get { return rotateCount; }
    }

    public bool IsGuideActive
    {
        get { return isActiveGuide; }
    }

    public void Init()
    {
        useRotateBt.onClick.AddListener(UseRotateOnClick);
        watchVideoBt.GetComponentInChildren<Button>().onClick.AddListener(WatchVideoOnClick);
        watchVideoBt.SetActive(false);
    }

    public void Reset()
    {
        rotateCount = 1;
        countForRotation = 0;
        // The threshold starts one interval ahead, so the CheckVideoBt call below offers the video
        // only if the score has already reached it.
        countForVideo = Common.SCORE_FOR_VIDEO_ROTATE;
        getOneMoreProgressImg.fillAmount = 0;
        numberRotateTx.text = rotateCount.ToString();
        watchVideoBt.SetActive(false);
        Manager.UI.gamePlayScreen.SetRotateGuideState(ROTATE_GUIDE.NONE);
        isActiveGuide = false;
        CheckRotateActive();
        CheckVideoBt();
        Save();
    }

    public void Save()
    {
        PlayerPrefs.SetInt(Common.PREF_CUR_ROTATION_KEY, rotateCount);
        PlayerPrefs.SetInt(Common.PREF_CUR_NEW_ROTATION_KEY, countForRotation);
    }

    /// <summary>
    /// Missing keys read as 0, so a restore without a save gives zero charges. The fill is progress
    /// / BASE_DONE_FOR_ROTATE; for example, 3 of 10 gives 0.3. A full counter was saved during the
    /// award tween, before its charge, so it is restored as that charge.
    /// </summary>
    public void Restore()
    {
        rotateCount = PlayerPrefs.GetInt(Common.PREF_CUR_ROTATION_KEY);
        countForRotation = PlayerPrefs.GetInt(Common.PREF_CUR_NEW_ROTATION_KEY);
        if (countForRotation >= Common.BASE_DONE_FOR_ROTATE)
        {
            countForRotation = 0;
            rotateCount++;
        }
        getOneMoreProgressImg.fillAmount = (float) countForRotation / Common.BASE_DONE_FOR_ROTATE;
        numberRotateTx.text = rotateCount.ToString();
        CheckRotateActive();
    }

    /// <summary>
    /// The award fires only when the counter equals the threshold exactly. The charge is added and
    /// the counter reset only when the fly tween ends, about 0.7 s later. The Save below runs first
    /// and stores the full counter, which Restore turns into the charge.
    /// </summary>
    public void GetPoint()
    {
        countForRotation++;
        if (countForRotation == Common.BASE_DONE_FOR_ROTATE)
        {
            getOneMoreProgressImg
                .gameObject
                .GetComponent<RectTransform>()
                .DOScale(Vector3.zero, 0.2f)
                .OnComplete(() =>
                {
                    // Moved back to the local origin each time, because the previous award's tween
                    // left the effect at (68, 80).
                    getMoreFlyEffect.gameObject.transform.localPosition = Vector3.zero;
                    getMoreFlyEffect.time = 0;
                    getMoreFlyEffect.Play();
                    getMoreFlyEffect
                        .gameObject
                        .transform
                        .DOLocalMove(new Vector3(68, 80f, 0f), 0.5f)
                        .OnComplete(() =>
                        {
                            Manager.Sound.PlaySound(Common.SOUND_ITEM.MORE_ROTATE);
                            countForRotation = 0;
                            rotateCount++;
                            numberRotateTx.text = rotateCount.ToString();
                            CheckRotateActive();
                            getMoreDoneEffect.time = 0;
                            getMoreDoneEffect.Play();
                            getMoreEffect.time = 0;
                            getMoreEffect.Play();
                            getOneMoreProgressImg.fillAmount = 0;
                            // Undoes the zero scale from the first tween, so the bar shows again
                            // for the next round.
                            getOneMoreProgressImg.gameObject.GetComponent<RectTransform>().localScale = Vector3.one;
                            Save();
                        });
                });
        }

        Save();

        CheckVideoBt();
    }

    /// <summary>
    /// Animates the bar up by one step over 0.2 s and only then calls GetPoint, so the counter
    /// changes after the visual. For example, with a threshold of 10 the fill goes from 0.3 to 0.4.
    /// </summary>
    public void GetMoreEffect()
    {
        float from = getOneMoreProgressImg.fillAmount;
        float to = getOneMoreProgressImg.fillAmount + 1f / Common.BASE_DONE_FOR_ROTATE;
        StartCoroutine(DoFillTask(getOneMoreProgressImg, from, to, 0.2f, () =>
        {
            GetPoint();
        }));
    }

    public void ActiveGuide()
    {
        Manager.Sound.PlaySound(Common.SOUND_ITEM.ROTATE_GUIDE);
        isActiveGuide = true;
        Manager.UI.gamePlayScreen.SetRotateGuideState(ROTATE_GUIDE.ROTATE);
        ParticleSystem.MainModule main = useRotationEffect.main;
        main.loop = true;
        useRotationEffect.time = 0;
        useRotationEffect.Play();
    }

    private void CheckVideoBt()
    {
        // Example: with an interval of 50, score 120 against a threshold of 100 moves the
        // threshold to 170. The threshold moves whether or not a video is ready, so an offer
        // skipped for lack of a video waits a full interval.
        if (Manager.Map.CurScore >= countForVideo)
        {
            countForVideo = Manager.Map.CurScore + Common.SCORE_FOR_VIDEO_ROTATE;
            watchVideoBt.SetActive(Manager.ADS.IsRewardVideoReady());
        }
    }

    private void UseRotateOnClick()
    {
        // Ignored while rotation mode is already on for the map, so repeated taps cannot spend
        // several charges at once.
        if (Manager.Map.IsActiveRotate)
        {
            return;
        }

        // isActive mirrors rotateCount > 0, as CheckRotateActive last set it.
        if (isActive)
        {
            Manager.Firebase.LogEvent(Common.FIREBASE_LOG_USE_ROTATE);
            Manager.Sound.PlaySound(Common.SOUND_ITEM.ROTATE_ACTIVE);
            rotateCount--;
            numberRotateTx.text = rotateCount.ToString();
            CheckRotateActive();
            ParticleSystem.MainModule main = useRotationEffect.main;
            useRotationEffect.time = 0;
            // Loop is turned off, so the effect plays once and the looping set by ActiveGuide
            // ends.
            main.loop = false;
            useRotationEffect.Play();
            Manager.UI.gamePlayScreen.SetRotateGuideState(ROTATE_GUIDE.NONE);
            isActiveGuide = false;
            Manager.Map.SetActiveRotate(true);
            Save();
        }
        else
        {
            Manager.Sound.PlaySound(Common.SOUND_ITEM.NO_MORE_ROTATE);
            Manager.UI.warningMessage.ShowAlertMessage("No more rotation", false);
        }
    }

    private void CheckRotateActive()
    {
        // The glow restarts from time 0 on each call while charges remain, including after a
        // charge is added.
        if (rotateCount > 0)
        {
            isActive = true;
            ParticleSystem.MainModule main = activeEffect.main;
            main.loop = true;
            activeEffect.time = 0;
            activeEffect.Play();
        }
        else
        {
            isActive = false;
            ParticleSystem.MainModule main = activeEffect.main;
            main.loop = false;
            // StopEmitting lets particles already alive fade out. The guide effect is stopped as
            // well, since nothing is left to use.
            activeEffect.Stop(true, ParticleSystemStopBehavior.StopEmitting);
            ParticleSystem.MainModule m = useRotationEffect.main;
            m.loop = false;
            useRotationEffect.time = 0;
            useRotationEffect.Stop();
        }
    }

    private void WatchVideoOnClick()
    {
        Manager.Firebase.LogEvent(Common.FIREBASE_LOG_WATCH_ROTATE_VIDEO);
        // Hidden before the readiness check, so a tap with no ready video just removes the offer
        // until the next threshold.
        watchVideoBt.SetActive(false);
        if (Manager.ADS.IsRewardVideoReady())
        {
            Manager.ADS.ShowRewardVideo(() =>
            {
                // The charge is added on the next frame through CallOnNextFrame. The second
                // callback passed to ShowRewardVideo does nothing.
                Manager.Game.CallOnNextFrame(() =>
                {
                    Manager.Firebase.LogEvent(Common.FIREBASE_LOG_GET_ROTATE_VIDEO);
                    rotateCount++;
                    numberRotateTx.text = rotateCount.ToString();
                    CheckRotateActive();
                });
            }, () =>
            {
            });
        }
    }

    /// <summary>
    /// The loop runs while curPer &lt;= 1, so it makes a pass at or beyond 1 before ending, and the
    /// fill is then forced to 'to'. With a duration of 0.2, the fill is halfway after 0.1 s. The
    /// callback runs only after that last write.
    /// </summary>
    private System.Collections.IEnumerator DoFillTask(Image target, float from, float to, float duration,
        FillCompleteCallBack callBack)
    {
        float startTime = Time.time;
        float curPer = 0;
        while (curPer <= 1)
        {
            curPer = (Time.time - startTime) / duration;
            target.fillAmount = Mathf.Lerp(from, to, curPer);
            yield return new WaitForEndOfFrame();
        }

        target.fillAmount = to;

        if (callBack != null)
        {
            callBack();
        }
    }
}
