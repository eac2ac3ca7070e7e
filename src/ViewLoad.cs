using UnityEngine;

/// <summary>
/// 加载界面
/// </summary>
public  class ViewLoad
{
    static bool isInit;

    /// <summary>
    /// 界面
    /// </summary>
    static GameObject Panel;

    /// <summary>
    /// 打开
    /// </summary>
    public static void Open()
    {
        Init();
        Panel.SetActive(true);
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public static void Close()
    {
        Panel.SetActive(false);
    }

    /// <summary>
    /// Init runs only once. Open must come before Close.
    /// </summary>
    static void Init()
    {
        if (isInit)
            return;
        isInit = true;
        Panel = ViewGlobal.UIRoot.transform.Find("GamePanel/LoadPanel").gameObject;
    }
}
