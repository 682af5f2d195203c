/*
 * Runs the slice gallery. Init builds the list and selects the slice in use, SelectItem records a
 * chosen id and drives the animator parameters, and UseBtClick makes the chosen slice the one in
 * use. Show updates the unlocked count and redraws the list. OnShowAniComplete then sets the full
 * screen state, re-enables the raycaster and clears the main menu's gallery alert. A hidden button
 * counts taps, and Hide unlocks every slice when the count is exactly five.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class SliceScreen : BaseScreen
{
    public SliceList sliceList;
    public Button backBt;
    public Button useBt;
    public Button secretUnlockAllBt;
    public Image usedBtBaseImg;
    public Image usedBtImg;
    public TMPro.TextMeshProUGUI unlockInformTx;
    public TMPro.TextMeshProUGUI indexText;
    [Header("Select Slice")] public Image thumb;
    public Image usedMark;
    public Image usedMarkTick;

    /// <summary>
    /// SliceButton compares against this id to show its select mark.
    /// </summary>
    private int curSelectID;

    private bool isClick;

    private int secretClickCount;
    [HideInInspector] public Animator animator;

    public int CurSelectID
    {
        get { return curSelectID; }
    }


    public override void Init()
    {
        animator = gameObject.GetComponent<Animator>();
        this.sliceList.gameObject.SetActive(true);
        this.sliceList.Init();

        this.useBt.onClick.AddListener(this.UseBtClick);
        this.backBt.onClick.AddListener(this.BackBtClick);
        this.secretUnlockAllBt.onClick.AddListener(this.SecretBtClick);

        this.SelectItem(Manager.Shop.CurSliceID);
    }

    public override void Hide()
    {
        // Exactly five taps in one visit are needed; six or more unlock nothing. The count is
        // reset on each Show and Hide. LastSliceID becomes the last index and is saved to
        // PlayerPrefs.
        if (this.secretClickCount == 5)
        {
            Manager.Shop.LastSliceID = Common.SLICE_IMAGE_NUMBER - 1;
            PlayerPrefs.SetInt(Common.PREF_LAST_SLICE_ID, Manager.Shop.LastSliceID);
        }

        this.secretClickCount = 0;
        PlayHideAnimation();
    }

    public override void OnBackPress()
    {
    }

    public override void Show()
    {
        StringBuilder sb = new StringBuilder(string.Empty);
        // LastSliceID is zero-based, so with LastSliceID 4 and 20 images the text reads "5/20".
        sb.Append((Manager.Shop.LastSliceID + 1).ToString()).Append("/").Append(Common.SLICE_IMAGE_NUMBER.ToString());
        this.indexText.text = sb.ToString();
        this.sliceList.UpdateChange();
        this.secretClickCount = 0;
        SetState(true, false);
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
        SetState(true,true);
        gameObject.GetComponent<GraphicRaycaster>().enabled = true;
        Manager.UI.mainMenuScreen.IsGalleryAlert = false;
    }

    public void OnHideAniComplete()
    {
        SetState(false,true);
    }

    public void SelectItem(int _id, bool _isClick = false)
    {
        this.curSelectID = _id;
        this.isClick = _isClick;

        if (this.isClick)
        {
            // The list is redrawn only for user clicks; the call from Init passes false, right
            // after the list is built.
            this.sliceList.UpdateChange();
        }

        if (this.curSelectID <= Manager.Shop.LastSliceID)
        {
            // The Use button shows only for unlocked ids; ChangeSlice then triggers the animator's
            // slice change.
            Manager.UI.sliceScreen.animator.SetBool("IsShowButton", true);
        }
        else
        {
            Manager.UI.sliceScreen.animator.SetBool("IsShowButton", false);
        }

        Manager.UI.sliceScreen.animator.SetTrigger("ChangeSlice");
    }

    /// <summary>
    /// Updates the large preview from curSelectID: the thumbnail or lock image, the unlock hint,
    /// the used marks and the matching select sound.
    /// </summary>
    private void ApplySelectItem()
    {
        if (this.curSelectID <= Manager.Shop.LastSliceID)
        {
            Manager.Sound.PlaySound(Common.SOUND_ITEM.SLICE_SELECT);
            this.thumb.sprite = Manager.Resource.sliceThumbList[this.curSelectID];
            this.unlockInformTx.enabled = false;
        }
        else
        {
            Manager.Sound.PlaySound(Common.SOUND_ITEM.SLICE_SELECT_LOCK);
            this.thumb.sprite = Manager.Resource.lockSliceThumb;
            this.unlockInformTx.enabled = true;
        }

        if (this.curSelectID == Manager.Shop.CurSliceID)
        {
            this.usedMark.enabled = true;
            this.usedMarkTick.enabled = true;
        }
        else
        {
            this.usedMark.enabled = false;
            this.usedMarkTick.enabled = false;
        }
    }

    public void UseBtClick()
    {
        Manager.Firebase.LogEvent(Common.FIREBASE_LOG_USE_SLICE + this.curSelectID);
        Manager.Sound.PlaySound(Common.SOUND_ITEM.SLICE_USE);
        Manager.Shop.SelectSlice(this.curSelectID);
        // Marks are shown directly because the selected slice has just become the one in use; the
        // list redraw below then moves the cells' used mark.
        this.usedMark.enabled = true;
        this.usedMarkTick.enabled = true;
        Manager.UI.sliceScreen.animator.SetTrigger("ShowUsedMark");
        this.sliceList.UpdateChange();
    }

    private void SecretBtClick()
    {
        this.secretClickCount++;
    }

    public void BackBtClick()
    {
        // Leaving goes through the state change, which is expected to hide this screen.
        Manager.Game.CallState(typeof(MainMenuState));
    }
}
