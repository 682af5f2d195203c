/*
 * Gift box screen showing the next slice's thumbnail: OK sets the animator's Open trigger,
 * StartEffect and StopEffect run the particles, and OpenBoxEvent unlocks the slice.
 * isMainMenuGift, set by GiftButton or GiftBar before the gift state opens, decides which of them
 * is updated and which state follows.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GiftScreen : BaseScreen
{
    public Button okBt;
    public ParticleSystem effect;
    public Image slice;
    [HideInInspector]
    public Animator animator;
    [HideInInspector]
    public bool isMainMenuGift;

    public override void Init()
    {
        okBt.onClick.AddListener(OnOkBtClick);
        animator = this.gameObject.GetComponent<Animator>();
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
        this.gameObject.SetActive(true);
        // Index LastSliceID + 1 is the slice about to be unlocked, which OpenBoxEvent then makes
        // the last one.
        this.slice.sprite = Manager.Resource.sliceThumbList[Manager.Shop.LastSliceID + 1];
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
        // Hide only clears IsShow; the canvas and the object are turned off here.
        SetState(false, true);
        this.gameObject.SetActive(false);
    }

    private void OnOkBtClick()
    {
        animator.SetTrigger("Open");
    }

    public void StartEffect()
    {
        Manager.Sound.PlaySound(Common.SOUND_ITEM.GIFT_OPEN);
        effect.time = 0f;
        effect.Play();
    }

    public void StopEffect()
    {
        effect.Stop();
    }

    public void OpenBoxEvent()
    {
        // The increment is saved to PlayerPrefs right away, and the gallery alert is set whichever
        // source the gift came from.
        Manager.Shop.LastSliceID++;
        PlayerPrefs.SetInt(Common.PREF_LAST_SLICE_ID, Manager.Shop.LastSliceID);
        if(isMainMenuGift)
        {
            Manager.UI.mainMenuScreen.giftBt.UpdateNextClaimTime();
        }
        else
        {
            Manager.UI.gamePlayScreen.giftBar.Hide();
        }
        Manager.UI.mainMenuScreen.IsGalleryAlert = true;
        if(isMainMenuGift)
        {
            Manager.Game.CallState(typeof(MainMenuState));
        }
        else
        {
            Manager.Game.CallState(typeof(GamePlayState));
        }
    }
}
