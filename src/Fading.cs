/*
 * Draws a full-screen texture over the scene each GUI pass and moves its alpha toward opaque or
 * clear at fadeSpeed per second. Callers pick a coroutine that sets the direction, waits
 * 1/fadeSpeed seconds for a full sweep, and then runs a callback. Time.timeScale is forced to 1
 * during the wait and restored afterwards.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

//场景淡入效果处理类
public class Fading : MonoBehaviour
{
    public float fadeSpeed = 0.8f;
    /// <summary>
    /// Negative depth draws this texture above GUI elements with higher depth values.
    /// </summary>
    int drawDepth = -1000;
    /// <summary>
    /// Starts at 1 with fadeDir -1, so the scene opens fully covered and clears over the first
    /// 1/fadeSpeed seconds.
    /// </summary>
    float alpha = 1;
    //用来区分是淡入还是淡出，1表示淡出，-1表示淡入
    int fadeDir = -1;
    public Texture2D fadeOutTexture;

    private float previousTimeScale;

    //每一帧都需要调用这个方法进行淡入淡出
    void OnGUI()
    {
        //根据直接经过的时间更新淡入淡出过程中的透明度
        alpha += fadeDir * fadeSpeed * Time.deltaTime;
        alpha = Mathf.Clamp01(alpha);
        //重新绘制黑色纹理
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
        GUI.depth = drawDepth;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
    }

    /// <summary>
    /// 设置淡入淡出过程中的颜色透明度参数
    /// </summary>
    public float BeginFade(int direction)
    {
        fadeDir = direction;
        // This is the time for alpha to cross the whole 0–1 range: speed 0.8 gives 1.25 seconds.
        return 1 / fadeSpeed;
    }
    public void PlayFadeEffect(FadeCallBackFucntion callback, float speed = 0.8f)
    {
        fadeSpeed = speed;

        previousTimeScale = Time.timeScale;
        // WaitForSeconds and Time.deltaTime both follow timeScale, so a paused game (scale 0)
        // would freeze the fade and the wait.
        Time.timeScale = 1;

        StartCoroutine(FadeCoroutine (callback));
    }

    public void PlayFadeInEffect(FadeCallBackFucntion callback)
    {
        previousTimeScale = Time.timeScale;
        Time.timeScale = 1;

        StartCoroutine(FadeInCoroutine(callback));
    }

    public void PlayFadeOutEffect(FadeCallBackFucntion callback)
    {
        previousTimeScale = Time.timeScale;
        Time.timeScale = 1;

        StartCoroutine(FadeOutCoroutine(callback));
    }

    IEnumerator FadeCoroutine(FadeCallBackFucntion callback)
    {
        float time = BeginFade(1);
        yield return new WaitForSeconds(time);
        // After the screen is covered, the clearing starts and the callback runs straight away
        // while alpha is still falling.
        BeginFade(-1);

        Time.timeScale = previousTimeScale;
        if (callback != null)
        {
            callback();
        }
    }

    IEnumerator FadeInCoroutine(FadeCallBackFucntion callback)
    {
        float time = BeginFade(1);
        yield return new WaitForSeconds(time);

        Time.timeScale = previousTimeScale;
        if (callback != null)
        {
            callback();
        }
    }

    IEnumerator FadeOutCoroutine(FadeCallBackFucntion callback)
    {
        float time = BeginFade(-1);
        yield return new WaitForSeconds(time);

        Time.timeScale = previousTimeScale;
        if (callback != null)
        {
            callback();
        }
    }
}
