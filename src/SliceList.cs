/*
 * Grid adapter for the gallery's SLICE_IMAGE_NUMBER cells. The adapter's Awake and Start overrides
 * are empty, and Init runs the base versions instead, so the grid is built only when SliceScreen
 * calls Init. UpdateChange resets the items to redraw the cells, and UpdateCellViewsHolder hands
 * each cell its index through SliceButton.SetView. Refresh is overridden to do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using frame8.ScrollRectItemsAdapter.Util.GridView;

public class SliceList : GridAdapter<GridParams, MyViewsHolder>
{
    private bool needUpdateInit;

    protected override void Awake()
    {
    }

    public void Init()
    {
        base.Awake();
        base.Start();
        this.ResetItems(Common.SLICE_IMAGE_NUMBER);
    }

    public void ScrollToSelect()
    {
        // Scrolls to the slice in use, not the screen's current selection.
        this.SmoothScrollTo(Manager.Shop.CurSliceID, 1);
    }


    protected override void Start()
    {
    }

    public void UpdateChange()
    {
        this.ResetItems(Common.SLICE_IMAGE_NUMBER);
    }

    public override void Refresh(bool contentPanelEndEdgeStationary, bool keepVelocity = false)
    {
    }

    protected override void UpdateCellViewsHolder(MyViewsHolder viewsHolder)
    {
        // The cell's item index is used directly as the slice id.
        viewsHolder.buttonControl.SetView(viewsHolder.ItemIndex);
    }

    public void SetEnableScrollRectUpdate(bool isEnable)
    {
        // Turns the whole ScrollRect component on or off, which stops or resumes scroll handling.
        gameObject.GetComponent<ScrollRect>().enabled = isEnable;
    }
}
