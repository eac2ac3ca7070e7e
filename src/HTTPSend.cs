using UnityEngine;
using System.Collections;

/// <summary>
/// 网络请求: posts to the game's server and hands its JSON answer on as a Hashtable.
/// </summary>
public class HTTPSend
{
    /// <summary>
    /// 快速登录: the device's user table (ID, PlotUnlockState, MaxChicken, Version).
    /// </summary>
    public static void FastLogin(System.Action<Hashtable> callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("DeviceID", PlayerInfo.DeviceID);
        CoroutineRunner.StartCoroutineRunner(Send(NetConfig.FASTLOGIN, form, callback));
    }

    /// <summary>
    /// 购买同步: sends the bought stories and the max-chicken flag; the answer goes to PlayerInfo,
    /// then to callback.
    /// </summary>
    public static void BuyPlot(string plotUnlockState, string maxChicken, EventDelegate.Callback callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("ID", PlayerInfo.ID);
        form.AddField("PlotUnlockState", plotUnlockState);
        form.AddField("MaxChicken", maxChicken);
        CoroutineRunner.StartCoroutineRunner(Send(NetConfig.BUYPLOT, form, (table) =>
        {
            PlayerInfo.InfoSync(table);
            callback();
        }));
    }

    static IEnumerator Send(string url, WWWForm form, System.Action<Hashtable> callback)
    {
        WWW www = new WWW(url, form);
        yield return www;
        if (www.error != null)
        {
            NGUIDebug.Log("网络错误：" + www.error);
            ViewMsg.SimpleOpen("网络连接失败，请检查网络");
            yield break;
        }
        callback((Hashtable)NGUIJson.jsonDecode(www.text));
    }
}
