/*
 * Holds the parts of one slice gallery cell. CollectViews fetches them from under the cell's
 * "Views" child, and SliceList later passes buttonControl the cell's item index.
 */
using UnityEngine;
using UnityEngine.UI;
using frame8.ScrollRectItemsAdapter.Util.GridView;
using frame8.Logic.Misc.Other.Extensions;

public class MyViewsHolder : CellViewsHolder
{
    #region Public field
    public Image sliceThumb;
    public Image selectedMark;
    public Button itemBt;
    public Animator animator;
    public SliceButton buttonControl;
    #endregion

    #region Public function
    public override void CollectViews()
    {
        base.CollectViews();
        // The image and the button are both taken from the "Thumb" child, so that object must
        // carry both an Image and a Button.
        views.GetComponentAtPath("Thumb", out sliceThumb);
        views.GetComponentAtPath("SelectMark", out selectedMark);
        views.GetComponentAtPath("Thumb", out itemBt);
        buttonControl = views.GetComponent<SliceButton>();
        animator = views.GetComponent<Animator>();
    }

    protected override RectTransform GetViews()
    {
        // Transform.Find returns null when there is no child named "Views", so the cast then
        // yields null.
        return root.Find("Views") as RectTransform;
    }
    #endregion
}
