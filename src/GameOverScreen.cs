/*
 * Game-over screen: Show plays a sound, enables the canvas, sets the texts to a zero score and the
 * previous best, and starts the show animation. Once OnShowAniComplete runs, the score slides up
 * from 0 and a new best is flagged on the animator. The buttons restart play, go home or share a
 * store link, each logging an event first.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameOverScreen : BaseScreen
{
    public Button playBt;
    public Button goHomeBt;
    public Button shareBt;
    public TextMeshProUGUI scoreTx;
    public TextMeshProUGUI bestScoreTx;
    private Animator animator;
    private int preBestScore;
    private bool isNewBest;

    /// <summary>
    /// UpdateUI displays PreBestScore as the best, and IsNewBest decides whether the new-best sound
    /// and animator flag follow the score slide, so both are read after they are set here.
    /// </summary>
    public int PreBestScore { get => preBestScore; set => preBestScore = value; }
    public bool IsNewBest { get => isNewBest; set => isNewBest = value; }

    public override void Init()
    {
        animator = this.gameObject.GetComponent<Animator>();

        playBt.onClick.AddListener(OnPlayBtClick);
        goHomeBt.onClick.AddListener(OnGoHomeBtClick);
        shareBt.onClick.AddListener(ShareBtClick);
    }

    public override void Hide()
    {
        this.isShow = false;
        PlayHideAnimation();
    }

    public override void OnBackPress()
    {
    }

    public override void Show()
    {
        Manager.Sound.PlaySound(Common.SOUND_ITEM.GAME_OVER);
        this.isShow = true;
        SetState(true, true);
        UpdateUI();
        PlayShowAnimation();
    }

    protected override void PlayHideAnimation()
    {
        animator.SetBool("IsShow", false);
    }

    protected override void PlayShowAnimation()
    {
        animator.SetBool("IsShow", true);
    }

    public void OnShowAniComplete()
    {
        PlayScoreAni();
    }

    public void OnHideAniComplete()
    {
        // If Show ran again before the hide animation finished, isShow is true and the canvas is
        // left on.
        if (!this.isShow)
        {
            SetState(false, true);
        }
    }

    private void OnPlayBtClick()
    {
        Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_RESTART);
        Manager.Sound.PlaySound(Common.SOUND_ITEM.TOUCH);
        // With an interstitial ready, the restart waits until the ad closes and then one more
        // frame; without one, the map restarts and play resumes at once.
        if (Manager.ADS.IsInterstitialReady())
        {
            Manager.ADS.SetInterstitialClosedCallBack(() =>
            {
                Manager.Game.CallOnNextFrame(() =>
                {
                    Manager.Map.Restart();
                    Manager.Game.CallState(typeof(GamePlayState));
                });
            });
            Manager.ADS.ShowInterstitial();
        }
        else
        {
            Manager.Map.Restart();
            Manager.Game.CallState(typeof(GamePlayState));
        }
    }

    private void OnGoHomeBtClick()
    {
        Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_HOME);
        Manager.Sound.PlaySound(Common.SOUND_ITEM.TOUCH);
        Manager.Map.Restart();
        Manager.Game.CallState(typeof(MainMenuState));
    }

    private void ShareBtClick()
    {
        Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_SHARE);
        Manager.Sound.PlaySound(Common.SOUND_ITEM.TOUCH);
        new NativeShare().SetSubject("Merge slices").SetText(Common.GAME_PLAY_STORE_URL).Share();
    }

    private void UpdateUI()
    {
        scoreTx.text = "0";
        bestScoreTx.text = this.preBestScore.ToString();
        animator.SetBool("IsNewBest", false);
    }

    private void PlayScoreAni()
    {
        // The sliding sound is skipped for a zero score, though the text slide from 0 still runs;
        // its callback adds the new-best sound and flag only when IsNewBest is set.
        if (Manager.Map.CurScore != 0)
            Manager.Sound.PlaySound(Common.SOUND_ITEM.SCORE_SLIDING);
        this.scoreTx.gameObject.GetComponent<ScoreTextChangeEffect>().DoSlidingText(0, Manager.Map.CurScore, 1, () =>
        {
            if (this.isNewBest)
            {
                Manager.Sound.PlaySound(Common.SOUND_ITEM.NEW_BEST_GAME_OVER);
                this.animator.SetBool("IsNewBest", true);
            }
        });
    }

    /// <summary>
    /// Waiting for the end of the frame lets ReadPixels copy the fully rendered screen; the RGB24
    /// capture is written as a PNG into the temporary cache, the texture is destroyed once encoded,
    /// and the file is shared with the same subject and store-link text.
    /// </summary>
    private IEnumerator TakeSSAndShare()
    {
        yield return new WaitForEndOfFrame();

        Texture2D ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        ss.Apply();

        string filePath = Path.Combine(Application.temporaryCachePath, "shared img.png");

        File.WriteAllBytes(filePath, ss.EncodeToPNG());

        Destroy(ss);

        new NativeShare()
            .AddFile(filePath)
            .SetSubject("Merge slices")
            .SetText(Common.GAME_PLAY_STORE_URL)
            .Share();
    }
}
