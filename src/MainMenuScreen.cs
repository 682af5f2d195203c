/*
 * Runs the main menu panel. Init wires the buttons once and zeroes the logo slice fill and star
 * scale. Show refreshes the music icon, the gallery alert flag, the gift button and the best
 * score, then sets the animator's IsShow flag; Hide clears that flag. OnShowAniComplete and
 * OnHideAniComplete are public callbacks for the end of those animations. The first show-complete
 * after Init plays the intro: a half-second slice fill, then a two-step star scale tween, then
 * music and either the cross-ads panel or the banner ad.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuScreen : BaseScreen
{
    public Button musicBt;
    public Button leaderBoardBt;
    public Button gameNameBt;
    public Button facebookBt;
    public Button refundBt;
    public Button galleryBt;
    public Image slice;
    public Image star;
    public Button playBt;
    public Button removeAdsBt;

    public GiftButton giftBt;

    public TMPro.TextMeshProUGUI bestScore;

    private Animator animator;

    /// <summary>
    /// Set in Init and cleared by the first OnShowAniComplete, so the intro chain plays once per
    /// Init and not on later shows.
    /// </summary>
    private bool isFirstShow;

    /// <summary>
    /// Read only in Show, where it becomes the animator's IsGalleryAlert parameter; SliceScreen
    /// sets it false through the property once its show animation ends.
    /// </summary>
    private bool isGalleryAlert;

    public bool IsGalleryAlert
    {
        get { return isGalleryAlert; }
        set { isGalleryAlert = value; }
    }

    public override void Init()
    {
        animator = gameObject.GetComponent<Animator>();
        giftBt.Init();
        refundBt.gameObject.SetActive(false);
        // Checked only here in Init, not on each Show.
        if (Manager.Game.IsRemoveAds)
        {
            removeAdsBt.gameObject.SetActive(false);
        }

        musicBt.onClick.AddListener(OnMusicBtClick);
        leaderBoardBt.onClick.AddListener(OnLeaderBoardClick);
        facebookBt.onClick.AddListener(OnFacebookClick);
        refundBt.onClick.AddListener(OnRefundBtClick);
        gameNameBt.onClick.AddListener(OnGameNameButtonClick);
        playBt.onClick.AddListener(OnPlayBtClick);
        removeAdsBt.onClick.AddListener(OnRemoveAdsBtClick);
        galleryBt.onClick.AddListener(OnGalleryBtClick);
        
        // Starting values for the intro: an empty fill and zero scale keep the slice and star
        // invisible until OnShowAniComplete animates them.
        slice.GetComponent<Image>().fillAmount = 0;
        star.GetComponent<RectTransform>().localScale = Vector3.zero;

        isFirstShow = true;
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
        // A muted state shows the musicOn sprite and an unmuted one shows musicOff, the same
        // mapping OnMusicBtClick uses.
        if (Manager.Sound.IsMuteMusic)
        {
            musicBt.gameObject.GetComponent<Image>().sprite = Manager.Resource.musicOn;
        }
        else
        {
            musicBt.gameObject.GetComponent<Image>().sprite = Manager.Resource.musicOff;
        }

        // Pushed on every Show, so a change made while the menu is hidden takes effect on the next
        // Show.
        animator.SetBool("IsGalleryAlert",isGalleryAlert);

        giftBt.Show();

        bestScore.text = Manager.Map.CurBestScore.ToString();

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
        // The chain runs in order: the slice fills 0 to 1 in about 0.5 s, the star grows to 1.2 in
        // 0.3 s, then it settles to 1 in 0.05 s with the star sound. Music starts only after that.
        // If the loader is the cross-ads one and ads are not removed, the cross-ads panel is
        // initialised; otherwise the banner ad call is made.
        if (isFirstShow)
        {
            isFirstShow = false;
            Manager.Sound.PlaySound(Common.SOUND_ITEM.SLICE_ANI_APEAR);
            StartCoroutine(SliceAppearEffect(0, 1, () =>
            {
                star.GetComponent<RectTransform>()
                    .DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.3f)
                    .OnComplete(() =>
                    {
                        Manager.Sound.PlaySound(Common.SOUND_ITEM.STAR_ANI_APEAR);
                        star.GetComponent<RectTransform>()
                            .DOScale(Vector3.one, 0.05f)
                            .OnComplete(() =>
                            {
                                Manager.Sound.PlayMusic();
                                if (Manager.Loader.IsCrossAdsLoader() && !Manager.Game.IsRemoveAds)
                                {
                                    Manager.UI.crossAdsPanel.Init();
                                }
                                else
                                {
                                    Manager.ADS.showBannerAd();
                                }
                            });
                    });
            }));
        }
    }

    public void OnHideAniComplete()
    {
        giftBt.Hide();
        // Runs after the hide animation, so the gift button stays visible while the menu animates
        // out.
        SetState(false, true);
    }

    private void OnGameNameButtonClick()
    {
        Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_PLAY_STORE);
        Manager.Sound.PlaySound(Common.SOUND_ITEM.TOUCH);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.merge.slices");
    }

    private void OnLeaderBoardClick()
    {
        Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_LEADER_BOARD);
        Manager.Sound.PlaySound(Common.SOUND_ITEM.TOUCH);
        
        // When the games service is not ready, the localized connection warning is shown instead
        // of the leaderboard.
        if (Manager.PlayGame.IsReady)
        {
            Manager.Sound.PlaySound(Common.SOUND_ITEM.TOUCH);
            Manager.PlayGame.OpenLeaderBoard();
        }
        else
        {
            Manager.UI.warningMessage.ShowAlertMessage(Manager.Local.GetString(STRING_ID.WARNING_CONNECT), true);
        }
    }

    private void OnPlayBtClick()
    {
        Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_PLAY);
        Manager.Sound.PlaySound(Common.SOUND_ITEM.TOUCH);
        
        // Turning off this canvas's raycaster blocks further taps, such as a second Play, while
        // the state changes. Nothing in this class turns it back on.
        gameObject.GetComponent<GraphicRaycaster>().enabled = false;
        Manager.Game.CallState(typeof(GamePlayState));
    }

    private void OnFacebookClick()
    {
        Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_FAN_PAGE);
        Manager.Sound.PlaySound(Common.SOUND_ITEM.TOUCH);
        Application.OpenURL("fb://page/000000000000000/");
    }

    private void OnGalleryBtClick()
    {
        Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_GALLERY_GIFT);
        Manager.Sound.PlaySound(Common.SOUND_ITEM.TOUCH);
        Manager.Game.CallState(typeof(SliceState));
    }

    private void OnRemoveAdsBtClick()
    {
        Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_REMOVE_ADS);
        Manager.Sound.PlaySound(Common.SOUND_ITEM.TOUCH);
        Manager.IAP.BuyAsset(Common.ITEM_TYPE.REMOVE_ADS);
    }

    private void OnRefundBtClick()
    {
        Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_REFUND);
        Manager.Sound.PlaySound(Common.SOUND_ITEM.TOUCH);
        Manager.IAP.RestorePurchases();
    }

    private void OnMusicBtClick()
    {
        Manager.Sound.SetMuteMusic(!Manager.Sound.IsMuteMusic);
        // Sound effects follow the music toggle. This runs before the branch, so the unmute click
        // already sounds.
        Manager.Sound.MuteSound = Manager.Sound.IsMuteMusic;
        if (Manager.Sound.IsMuteMusic)
        {
            Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_MUSIC_OFF);
            musicBt.gameObject.GetComponent<Image>().sprite = Manager.Resource.musicOn;
        }
        else
        {
            Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_MUSIC_ON);
            Manager.Sound.PlaySound(Common.SOUND_ITEM.TOUCH);
            musicBt.gameObject.GetComponent<Image>().sprite = Manager.Resource.musicOff;
        }
    }

    /// <summary>
    /// Fills the slice from 'from' to 'to' over 0.5 s of Time.time, one step at each end of frame,
    /// reusing one wait object. For example, with 0 to 1 the fill is 0.5 after 0.25 s. Lerp clamps,
    /// so the pass where curPer reaches 1 writes exactly 'to'. The callback runs next, then the
    /// material's _Cutoff is set to 'to' in the same frame.
    /// </summary>
    private System.Collections.IEnumerator SliceAppearEffect(float from, float to,
        SliceAppearDoneEffect callBack = null)
    {
        WaitForEndOfFrame frameWait = new WaitForEndOfFrame();
        float startTime = Time.time;
        float curPer = 0;

        while (curPer < 1)
        {
            curPer = (Time.time - startTime) / 0.5f;
            slice.GetComponent<Image>().fillAmount = Mathf.Lerp(from, to, curPer);
            yield return frameWait;
        }

        if (callBack != null)
        {
            callBack();
        }

        slice.GetComponent<Image>().material.SetFloat("_Cutoff", to);
    }
}
