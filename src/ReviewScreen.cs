/*
 * A rating prompt. Show plays the review sound and sets the animator's IsShow flag, Hide clears
 * it, and OnHideAniComplete clears the screen state once the hide animation ends. OK logs an
 * analytics event, stores PREF_IS_REVIEWED as 1 and opens the store page; Close logs and switches
 * the game to GameOverState.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReviewScreen : BaseScreen
{
    public Button okBt;
    public Button closeBt;
    [HideInInspector] public Animator animator;

    public override void Init()
    {
        okBt.onClick.AddListener(OnOkBtClick);
        closeBt.onClick.AddListener(OnCloseBtClick);
        animator = gameObject.GetComponent<Animator>();
    }

    public override void Hide()
    {
        PlayHideAnimation();
    }

    public override void OnBackPress()
    {
    }

    public override void Show()
    {
        Manager.Sound.PlaySound(Common.SOUND_ITEM.REVIEW);
        SetState(true, true);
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
        SetState(false, true);
    }

    private void OnOkBtClick()
    {
        Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_REVIEW);
        Manager.Sound.PlaySound(Common.SOUND_ITEM.TOUCH);
        // The flag is written before OpenURL, so it is stored whatever happens after the page is
        // requested. OK neither hides this screen nor changes state.
        PlayerPrefs.SetInt(Common.PREF_IS_REVIEWED, 1);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.merge.slices");
    }

    public void OnCloseBtClick()
    {
        Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_CLOSE_REVIEW);
        Manager.Sound.PlaySound(Common.SOUND_ITEM.TOUCH);
        // Close leaves through the game state change; this screen does not call Hide itself.
        Manager.Game.CallState(typeof(GameOverState));
    }
}
