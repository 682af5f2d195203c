/*
 * Base for the game's UI screens, each shown or hidden through a Canvas and GraphicRaycaster on
 * its own object; subclasses supply the init, show, hide, animation and back-press steps, and
 * isShow is their shared flag.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseScreen : MonoBehaviour
{
    protected bool isShow;

    public abstract void Init();
    public abstract void Show();
    public abstract void Hide();
    protected abstract void PlayShowAnimation();
    protected abstract void PlayHideAnimation();
    public abstract void OnBackPress();
    /// <summary>
    /// Hiding always turns the raycaster off, so isEnableRayCaster only matters when showing.
    /// </summary>
    protected void SetState(bool isShow, bool isEnableRayCaster = true)
    {
        if (isShow)
        {
            this.gameObject.GetComponent<Canvas>().enabled = true;
            this.gameObject.GetComponent<GraphicRaycaster>().enabled = isEnableRayCaster;
        }
        else
        {
            this.gameObject.GetComponent<Canvas>().enabled = false;
            this.gameObject.GetComponent<GraphicRaycaster>().enabled = false;
        }
    }
}
