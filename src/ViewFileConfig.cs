/*
 * Shows the config-loading panel. Open finds ConfigPanel and its Label once, ShowFileLabel writes
 * progress text into that label, and Close hides the panel.
 */
using UnityEngine;

public  class ViewFileConfig 
{
    static bool isInit;
    /// <summary>
    /// 界面
    /// </summary>
    static GameObject Panel;

    static UILabel Label;

    public static void Open()
    {
        Init();
        Panel.SetActive(true);
    }
    /// <summary>
    /// 初始化UI
    /// </summary>
    static void Init()
    {
        if (isInit)
            return;
        isInit = true;
        Panel = ViewGlobal.UIRoot.transform.Find("ConfigPanel").gameObject;
        Label = Panel.transform.Find("Label").GetComponent<UILabel>();
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public static void Close()
    {
        Panel.SetActive(false);
    }
    /// <summary>
    /// 显示进度
    /// </summary>
    public static void ShowFileLabel(string str)
    {
        // Label is null until Open has run at least once.
        Label.text = str;
    }
}
