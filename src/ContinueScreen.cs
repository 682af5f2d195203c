/*
 * Shows a screen holding a watch-video panel: Show enables the canvas, resets the panel and sets
 * the animator's IsShow, and the panel becomes active only in OnShowAniComplete.
 */
using UnityEngine;

public class ContinueScreen : BaseScreen
{
    [HideInInspector]
    public Animator animator;
    public WatchVideoPanel videoPanel;

    public override void Init()
    {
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
        SetState(true, true);
        this.videoPanel.Reset();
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
        this.videoPanel.Active();
    }

    /// <summary>
    /// Hide only clears the animator flag, so the canvas stays visible until this runs.
    /// </summary>
    public void OnHideAniComplete()
    {
        SetState(false, true);
    }
}
