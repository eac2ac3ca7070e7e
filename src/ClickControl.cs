/*
 * Throttles UI clicks: Click clears the static canClick flag, and Update, only while
 * PlotManage.InGame is true, sets it back once more than 0.35 seconds of frame time have passed.
 */
using UnityEngine;

public class ClickControl : MonoBehaviour
{
    //UI点击的时间间隔
    private const float interval = 0.35f;
    //点击无响应的时间 用于自动点击
    private const float autoDelay = 2.0f;
    //UI按钮的当前无响应时间
    private static float curTime = 0;
    //自动点击
    private static bool isAuto = false;

    public static bool canClick = false;

    void Update()
    {
        if(!PlotManage.InGame)
        {
            return;
        }

        if (!canClick)
        {
            // Time only builds up while clicks are blocked and pauses outside the game, so each
            // block lasts about one interval.
            curTime += Time.deltaTime;
            if (curTime > interval)
            {
                curTime = 0;
                canClick = true;
            }
        }
       
    }

    public static void Click()
    {
        canClick = false;
    }

    public static void SetAuto(bool value)
    {
        isAuto = value;
    }
}
