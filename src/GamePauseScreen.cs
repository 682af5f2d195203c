/*
 * Pause screen: Show pauses the music, enables the canvas and sets the animator's IsShow, while
 * Hide only clears that flag and leaves turning the canvas off and resuming music to
 * OnHideAniComplete. Its buttons log an event and play a touch sound, then resume play, restart
 * the map or go to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePauseScreen : BaseScreen
{
    public Button resumeBt;
    public Button goHomeBt;
    public Button restartBt;
    private Animator animator;

    public override void Init()
    {
        animator = this.gameObject.GetComponent<Animator>();

        resumeBt.onClick.AddListener(OnResumeBtClick);
        goHomeBt.onClick.AddListener(OnGoHomeBtClick);
        restartBt.onClick.AddListener(OnRestartBtClick);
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
        // Setting isShow first means a hide animation that finishes later sees the screen as shown
        // and leaves it on.
        this.isShow = true;
        this.SetState(true, true);
        Manager.Sound.PauseMusic();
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

    }

    public void OnHideAniComplete()
    {
        if (!this.isShow)
        {
            SetState(false, true);
            // Music resumes only when the screen stays hidden, not when Show came again during
            // hiding.
            Manager.Sound.ResumeMusic();
        }
    }

    private void OnResumeBtClick()
    {
        Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_RESUME);
        Manager.Sound.PlaySound(Common.SOUND_ITEM.TOUCH);
        // Resuming is only a state change; GamePauseState hides this screen when it deactivates.
        Manager.Game.CallState(typeof(GamePlayState));
    }

    private void OnRestartBtClick()
    {
        Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_RESTART);
        Manager.Sound.PlaySound(Common.SOUND_ITEM.TOUCH);
        // Same flow as the game-over restart: with an interstitial ready, the restart runs in its
        // closed callback on the next frame.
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
        // Unlike the game-over home button, the map is not restarted here.
        Manager.Game.CallState(typeof(MainMenuState));
    }
}
