/*
 * Modal message box with a label and two buttons, used in three modes. SimpleOpen shows both
 * buttons, and both just close the box. OpenWarn shows only confirm, which quits the app. Open
 * makes confirm close the box and then run a caller's callback. Each mode pops Content in from
 * zero scale with an OutBack ease. Init must run before any mode; ViewGlobal.Init calls it.
 */
using UnityEngine;
using DG.Tweening;

public class ViewMsg
{
    static GameObject Panel;

    static Transform Content;

    static UILabel label;

    static UIButton btn_Confirm;

    static UIButton btn_Close;

   

    /// <summary>
    /// 打开有关闭按钮
    /// </summary>
    /// <param name="str"></param>
    public static void SimpleOpen(string str)
    {
        Panel.SetActive(true);
        btn_Confirm.gameObject.SetActive(true);
        btn_Close.gameObject.SetActive(true);
        Content.localScale = Vector3.zero;
        Content.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
        label.text = str;

        // Set clears whatever an earlier mode left on confirm, such as Quit or a callback, so only
        // Close stays.
        EventDelegate.Set(btn_Confirm.onClick, Close);    //响应点击事件  
    }

    /// <summary>
    /// 打开给出警告
    /// </summary>
    /// <param name="str"></param>
    public static void OpenWarn(string str)
    {
        Panel.SetActive(true);
        btn_Confirm.gameObject.SetActive(true);
        btn_Close.gameObject.SetActive(false);
        // The close button is hidden, so quitting is the only way out of this box.
        EventDelegate.Set(btn_Confirm.onClick, Quit);    //响应点击事件
        Content.localScale = Vector3.zero;
        Content.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
        label.text = str;
    }

    /// <summary>
    /// 打开错误消息
    /// </summary>
    public static void Open(string str, EventDelegate.Callback func)
    {
        Panel.SetActive(true);
        btn_Confirm.gameObject.SetActive(true);
        btn_Close.gameObject.SetActive(true);
        Content.localScale = Vector3.zero;
        Content.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
        label.text = str;
        EventDelegate.Set(btn_Confirm.onClick, Close);    //响应点击事件
        // Add puts func after Close, so confirm hides the box first and then runs the callback.
        EventDelegate.Add(btn_Confirm.onClick, func);
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public static void Init()
    {
        Panel = ViewGlobal.UIRoot.transform.Find("MsgPanel").gameObject;
        Content = Panel.transform.Find("Content");
        label = Content.Find("Label").GetComponent<UILabel>();
        btn_Confirm = Content.Find("btn_Confirm").GetComponent<UIButton>();
        btn_Close = Content.Find("btn_Close").GetComponent<UIButton>();
        // Both buttons start by just closing; each open mode then rewires confirm for itself.
        EventDelegate.Set(btn_Confirm.onClick, Close);    //响应点击事件
        EventDelegate.Set(btn_Close.onClick, Close);    //响应点击事件
    }

    static void Close()
    {
        Panel.SetActive(false);
    }

    static void Quit()
    {
        Application.Quit();
    }

}
