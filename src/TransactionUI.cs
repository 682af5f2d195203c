using DG.Tweening;
using UnityEngine;

/// <summary>
/// Screen transition: fades a canvas group between two alphas, then calls back.
/// </summary>
public class TransactionUI : MonoBehaviour
{
    public void DOFade(CanvasGroup group, float from, float to, float duration, ExecuteCallBack callBack)
    {
        group.alpha = from;
        group.DOFade(to, duration).OnComplete(() =>
        {
            if (callBack != null)
            {
                callBack();
            }
        });
    }
}
