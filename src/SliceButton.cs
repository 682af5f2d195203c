/*
 * Draws one cell of the slice gallery. SetView stores the item id and picks the real thumbnail
 * with the normal border for unlocked ids, or the lock thumbnail and lock border otherwise. It
 * also shows the used mark for the slice in use and the select mark for the id chosen on the slice
 * screen. A click passes the id to SliceScreen.SelectItem as a user click.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Slice button change image
/// </summary>
public class SliceButton : MonoBehaviour
{
    #region Public field
    public Image thumb;
    public Image border;
    public Image borderLock;
    public Image usedMark;
    public Image usedMarkTick;
    public Image selectMark;
    public Button selectBt;
    public Animator animator;
    #endregion

    #region Private field
    /// <summary>
    /// Item index set by SetView; it is 0 until the first call.
    /// </summary>
    private int id;
    #endregion

    #region Unity function
    public void Start()
    {
        this.selectBt.onClick.AddListener(this.SliceClick);
    }
    #endregion

    #region Public method
    public void SetView(int _id)
    {
        this.id = _id;

        // Ids up to and including LastSliceID count as unlocked; the id indexes sliceThumbList, so
        // the list must reach LastSliceID.
        if (this.id <= Manager.Shop.LastSliceID)
        {
            this.thumb.sprite = Manager.Resource.sliceThumbList[id];
            this.borderLock.enabled = false;
            this.border.enabled = true;
        }
        else
        {
            this.thumb.sprite = Manager.Resource.lockSliceThumb;
            this.borderLock.enabled = true;
            this.border.enabled = false;
        }

        if (this.id == Manager.Shop.CurSliceID)
        {
            this.usedMark.enabled = true;
            this.usedMarkTick.enabled = true;
        }
        else
        {
            this.usedMark.enabled = false;
            this.usedMarkTick.enabled = false;
        }

        if (this.id == Manager.UI.sliceScreen.CurSelectID)
        {
            this.selectMark.enabled = true;
        }
        else
        {
            this.selectMark.enabled = false;
        }
        // Clearing before adding keeps repeated SetView calls on a reused cell from stacking click
        // listeners.
        this.selectBt.onClick.RemoveAllListeners();
        this.selectBt.onClick.AddListener(this.SliceClick);
    }
    #endregion

    #region Private method
    private void SliceClick()
    {
        // Passing true makes SliceScreen redraw the list, so every cell's select mark moves to
        // this id.
        Manager.UI.sliceScreen.SelectItem(this.id, true);
        Debug.Log("Select item: " + this.id);
    }
    #endregion
}
