using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Counts the text on this object from one number to another, ending exactly on the second.
/// </summary>
public class ScoreTextChangeEffect : MonoBehaviour
{
    private IEnumerator slidingTask;

    /// <summary>
    /// A new count replaces one still running.
    /// </summary>
    public void DoSlidingText(int from, int to, float duration, ScoreTextChangeDoneCallBack callBack)
    {
        if (slidingTask != null)
        {
            StopCoroutine(slidingTask);
        }
        slidingTask = SlidingTextTask(from, to, duration, callBack);
        StartCoroutine(slidingTask);
    }

    private IEnumerator SlidingTextTask(int from, int to, float duration, ScoreTextChangeDoneCallBack callBack)
    {
        TextMeshProUGUI text = GetComponent<TextMeshProUGUI>();
        float startTime = Time.time;
        float curPer = 0;
        while (curPer < 1)
        {
            curPer = (Time.time - startTime) / duration;
            text.text = ((int)Mathf.Lerp(from, to, curPer)).ToString();
            yield return new WaitForEndOfFrame();
        }

        text.text = to.ToString();

        if (callBack != null)
        {
            callBack();
        }
    }
}
