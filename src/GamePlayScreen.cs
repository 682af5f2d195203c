/*
 * In-game HUD with the current and best scores, a pause button, the rotate button and the gift
 * progress bar. UpdateScore is the path after each score change: it slides the number, saves the
 * score, pulses the animator and refreshes the gift bar. Reset starts these parts fresh, while
 * Restore brings back the saved gift state and then rechecks the map.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GamePlayScreen : BaseScreen
{
    public Button pauseBt;
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI bestScoreText;
    public RotateButton rotateBt;
    [HideInInspector]
    public Animator animator;
    public GiftBar giftBar;
    /// <summary>
    /// Last score shown, so the next slide starts from it; with 10 shown and CurScore 25, the text
    /// slides from 10 to 25 and 25 is stored.
    /// </summary>
    private int preScore;

    public override void Init()
    {
        this.preScore = 0;
        this.scoreText.text = this.preScore.ToString();
        this.giftBar.Init();
        this.rotateBt.Init();
        this.animator = this.gameObject.GetComponent<Animator>();
        pauseBt.onClick.AddListener(OnPauseBtClick);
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
        this.isShow = true;
        SetState(true, true);
        this.bestScoreText.text = Manager.Map.CurBestScore.ToString();
        this.giftBar.Show();
        // A score above the stored best keeps the new-best animation on when the screen comes
        // back.
        this.animator.SetBool("IsNewBest", Manager.Map.CurScore > Manager.Map.CurBestScore ? true : false);
        PlayShowAnimation();
    }

    protected override void PlayHideAnimation()
    {
        this.animator.SetBool("IsShow", false);
    }

    protected override void PlayShowAnimation()
    {
        this.animator.SetBool("IsShow", true);
    }

    public void OnShowAniComplete()
    {

    }

    public void OnHideAniComplete()
    {
        if (!this.isShow)
        {
            SetState(false, true);
        }
    }

    private void OnPauseBtClick()
    {
        Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_PAUSE);
        Manager.Sound.PlaySound(Common.SOUND_ITEM.PAUSE);
        Manager.Game.CallState(typeof(GamePauseState));
    }

    public void UpdateScore()
    {
        this.scoreText.gameObject.GetComponent<ScoreTextChangeEffect>().DoSlidingText(this.preScore, Manager.Map.CurScore, Common.TEXT_CHANGE_TIME, null);
        this.preScore = Manager.Map.CurScore;
        // CurScore is written to PlayerPrefs on every score update.
        Save();
        this.animator.SetTrigger("GetScore");
        if (Manager.Map.CurScore > Manager.Map.CurBestScore)
        {
            Manager.Sound.PlaySound(Common.SOUND_ITEM.NEW_BEST_GAME_PLAY);
            this.animator.SetBool("IsNewBest", true);
        }
        else
        {
            this.animator.SetBool("IsNewBest", false);
        }
        this.giftBar.UpdateProgress();
    }

    public void SetRotateGuideState(ROTATE_GUIDE type)
    {
        // Maps the guide enum to the animator's Guide integer: NONE 0, ROTATE 1, WATCH_VIDEO 2;
        // any other value leaves it unchanged.
        switch(type)
        {
            case ROTATE_GUIDE.NONE:
                this.animator.SetInteger("Guide", 0);
                break;
            case ROTATE_GUIDE.ROTATE:
                this.animator.SetInteger("Guide", 1);
                break;
            case ROTATE_GUIDE.WATCH_VIDEO:
                this.animator.SetInteger("Guide", 2);
                break;
        }
    }

    public void Save()
    {
        PlayerPrefs.SetInt(Common.PREF_CUR_SCORE_KEY, Manager.Map.CurScore);
    }

    public void Reset()
    {
        this.giftBar.Reset();
        this.UpdateScore();
        this.rotateBt.Reset();
    }

    /// <summary>
    /// Unlike Reset, the gift bar reads its saved state here, and the map status is checked last,
    /// with false.
    /// </summary>
    public void Restore()
    {
        this.giftBar.Restore();
        this.UpdateScore();
        this.rotateBt.Restore();
        Manager.Map.CheckStatus(false);
    }
}
