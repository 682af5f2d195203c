/*
 * Positions a TextMeshPro label and triggers its Animator "Show" state to display warnings.
 * ShowAlertMessage skips a repeat of the same text while isShowWarning is set, and ShowAniComplete
 * clears that flag. ShowNoMoreMove shows fixed text and calls back after 1.5 seconds.
 */
using DG.Tweening;
using UnityEngine;
using TMPro;

public class WarningMessage : MonoBehaviour
{
    #region Extendable Fields

    public TextMeshProUGUI warningMsg;

    bool isShowWarning;
    string preString;

    public void Init()
    {
        Vector3 vector = Camera.main.WorldToScreenPoint(new Vector3(0, 0, -1));
        // Screen y counts up from the bottom, so it is flipped before being used as the anchored
        // position.
        Vector2 pos = new Vector2(vector.x, Screen.height - vector.y);
        gameObject.GetComponent<RectTransform>().anchoredPosition = pos;
    }

    ShowNoMoreMoveCompleteCallBack warningMsgShowCompleteCallBack = null;
    public void ShowNoMoreMove(ShowNoMoreMoveCompleteCallBack callBack = null)
    {
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2 (0, -66);
        warningMsg.text = "NO MORE MOVE";
        warningMsg.gameObject.GetComponent<Animator>().SetTrigger("Show");

        // The callback is delayed by time alone and does not wait for the animation to end.
        Manager.Game.ExecuteDelay(1.5f, () =>
        {
            if (callBack != null)
            {
                callBack();
            }
        });
    }

    public void ShowAniComplete()
    {
        isShowWarning = false;
    }

    /// <summary>
    /// The label is repositioned even when a duplicate message is dropped below.
    /// </summary>
    public void ShowAlertMessage(string content, bool isInMain = false)
    {
        if (isInMain)
        {
            gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 100);
        }
        else
        {
            gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -66);
        }

        // preString is only compared while a warning is showing, and by then it has been set.
        if (isShowWarning && content.CompareTo(preString) == 0)
        {
            return;
        }

        isShowWarning = true;
        preString = content;

        warningMsg.text = content;
        warningMsg.gameObject.GetComponent<Animator>().SetTrigger("Show");
    }

    #endregion
}
