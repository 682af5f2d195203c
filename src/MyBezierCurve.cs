/*
 * Moves this object from a start to an end position over a duration, either linearly or eased by
 * the y value of a cubic Bézier curve. The curve parameter is time progress, not the curve's x
 * coordinate. Each Do method stores its arguments in shared fields and starts a coroutine, so a
 * later call changes the target and duration of any move still running. callStackSize counts
 * running moves, and a callback fires only when its move is the sole one left. isStopMove is also
 * shared, so StopMove halts every running move.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 贝塞尔曲线工具类
/// </summary>
public class MyBezierCurve : MonoBehaviour
{
    Vector2 Ps = new Vector2(0, 0);    //起点
    Vector2 Pe = new Vector2(1, 1);    //终点
    Vector2 P1 = new Vector2(0.4f, 1);    //第一个控制点
    Vector2 P2 = new Vector2(0.63f, 1);   //第二个控制点

    float Duration = 1.0f; //画这条曲线总共所需时间
    Vector3 StartPoint;
    Vector3 EndPoint;

    int callStackSize;

    bool isStopMove;

    void Awake()
    {
        callStackSize = 0;
    }

    public IEnumerator DoCubicBezierMove(Vector3 start, Vector3 end, float duration, Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, MoveCallBackFucntion callBack)
    {
        // p1 and p4 are the curve's end points, and p2 and p3 are its control points.
        Ps = p1;
        P1 = p2;
        P2 = p3;
        Pe = p4;

        Duration = duration;
        StartPoint = start;
        EndPoint = end;

        IEnumerator tmp = MoveBezierCoroutine(callBack);
        StartCoroutine(tmp);

        callStackSize ++;

        // The enumerator returned is the one running as the coroutine.
        return tmp;
    }

    public IEnumerator DoLinearMove(Vector3 start, Vector3 end, float duration, MoveCallBackFucntion callBack)
    {
        Duration = duration;
        StartPoint = start;
        EndPoint = end;

        IEnumerator tmp = MoveLinearCoroutine(callBack);
        StartCoroutine(tmp);

        callStackSize++;

        return tmp;
    }

    public void StopMove()
    {
        isStopMove = true;
    }

    /// <summary>
    /// 协程里画曲线
    /// </summary>
    IEnumerator MoveBezierCoroutine(MoveCallBackFucntion callBack)
    {
        float startTime = Time.time;
        float curPer = 0;
        isStopMove = false;

        // On the last pass curPer can be above 1. Mathf.Lerp clamps its factor, so the position
        // still lands on EndPoint.
        while (curPer <= 1 && !isStopMove)
        {
            curPer = (Time.time - startTime) / Duration;

            gameObject.transform.position = Lerp(StartPoint, EndPoint, GetCurrentValue(curPer));
            yield return new WaitForEndOfFrame();
        }

        // A stopped move stays where it was halted and does not jump to the end.
        if (!isStopMove)
        {
            gameObject.transform.position = EndPoint;
        }

        // When moves overlap, only the last one to finish calls back, because the earlier ones see
        // a count above 1.
        if (callBack != null && callStackSize == 1)
        {
            callBack();
        }

        callStackSize--;
    }

    /// <summary>
    /// 协程里画直线
    /// </summary>
    IEnumerator MoveLinearCoroutine(MoveCallBackFucntion callBack)
    {
        float startTime = Time.time;
        float curPer = 0;
        isStopMove = false;

        while (curPer <= 1 && !isStopMove)
        {
            curPer = (Time.time - startTime) / Duration;

            gameObject.transform.position = Lerp(StartPoint, EndPoint, curPer);
            yield return new WaitForEndOfFrame();
        }

        if (!isStopMove)
        {
            gameObject.transform.position = EndPoint;
        }

        if (callBack != null && callStackSize == 1)
        {
            callBack();
        }

        callStackSize--;
    }

    /// <summary>
    /// 获取当前曲线上某个点的Y值
    /// </summary>
    float GetCurrentValue(float curPercent)
    {
        // This is de Casteljau's construction. With the default points and t = 0.5: A=(0.2,0.5),
        // C=(0.515,1), B=(0.815,1), D=(0.3575,0.75), E=(0.665,1), and the y value is 0.875.
        Vector2 A = Lerp(Ps, P1, curPercent);
        Vector2 B = Lerp(P2, Pe, curPercent);
        Vector2 C = Lerp(P1, P2, curPercent);

        Vector2 D = Lerp(A, C, curPercent);
        Vector2 E = Lerp(C, B, curPercent);

        Vector2 P = Lerp(D, E, curPercent);

        return P.y;
    }

    Vector2 Lerp(Vector2 p1, Vector2 p2, float value)
    {
        float x = Mathf.Lerp(p1.x, p2.x, value);
        float y = Mathf.Lerp(p1.y, p2.y, value);
        return new Vector2(x, y);
    }

    Vector3 Lerp(Vector3 p1, Vector3 p2, float value)
    {
        float x = Mathf.Lerp(p1.x, p2.x, value);
        float y = Mathf.Lerp(p1.y, p2.y, value);
        float z = Mathf.Lerp(p1.z, p2.z, value);
        return new Vector3(x, y, z);
    }
}
