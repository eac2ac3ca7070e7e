/*
 * Bottom-navigation shell of the home screen. Open shows HomePanel, starts the main music, opens
 * the home page and marks it as current. Each nav button hides curPanel and opens its own page;
 * tracking the page in curPanel makes a repeated click on the current page do nothing.
 */
using UnityEngine;

public class ViewNav
{
    static bool isInit;

    /// <summary>
    /// 界面
    /// </summary>
    static GameObject Panel;

    static GameObject Home;
    static GameObject Store;
    static GameObject Option;

    static GameObject curPanel;

    public static void Open()
    {
        Init();
        Panel.SetActive(true);
        SoundManage.PlayMain();
        ViewHome.Open();
        // Every Open resets the current page to Home.
        curPanel = Home;
    }
    static void Init()
    {
        if (isInit)
            return;
        isInit = true;
        Panel = ViewGlobal.UIRoot.transform.Find("HomePanel").gameObject;
        Home = Panel.transform.Find("Home").gameObject;
        Store = Panel.transform.Find("Store").gameObject;
        Option = Panel.transform.Find("Option").gameObject;
        UIButton btn_Home = Panel.transform.Find("BottomNav/Btn_Home").GetComponent<UIButton>();
        UIButton btn_Store = Panel.transform.Find("BottomNav/Btn_Store").GetComponent<UIButton>();
        UIButton btn_Option = Panel.transform.Find("BottomNav/Btn_Option").GetComponent<UIButton>();
        EventDelegate.Set(btn_Home.onClick, OpenHome);
        EventDelegate.Set(btn_Store.onClick, OpenStore);
        EventDelegate.Set(btn_Option.onClick, OpenOption);
    }

    static void OpenHome()
    {
        if (curPanel == Home)
            return;
        // curPanel must already be set, which Open does before the nav buttons can be used.
        curPanel.SetActive(false);
        Home.SetActive(true);
        curPanel = Home;
    }
    static void OpenStore()
    {
        if (curPanel == Store)
            return;
        curPanel.SetActive(false);
        // Store and Option open through their own views, which run their lazy Init, while Home is
        // only reactivated.
        ViewStore.Open();
        curPanel = Store;
    }
    static void OpenOption()
    {
        if (curPanel == Option)
            return;
        curPanel.SetActive(false);
        ViewOption.Open();
        curPanel = Option;
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public static void Close()
    {
        Panel.SetActive(false);
    }
}
