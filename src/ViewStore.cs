/*
 * Opens the store panel and marks which of its nine plot items are already unlocked. Init runs
 * once, caching the panel and routing every plot button and both buy buttons to AndroidLogic
 * calls. InfoSync reads the cached Panel, so it relies on Init having run first.
 */
using UnityEngine;

public class ViewStore {

    private static bool isInit = false;

    static GameObject Panel;


    public static void Open()
    {
        Init();
        Panel.SetActive(true);
        InfoSync();
    }

    static void Init()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;

        Panel = ViewGlobal.UIRoot.transform.Find("HomePanel/Store").gameObject;

        for (int i = 0; i < 9; ++i )
        {
            UIButton plotBtn = Panel.transform.Find("Grid/Item_" + i).GetComponent<UIButton>();
            EventDelegate.Set(plotBtn.onClick, ClickPlot);
        }


        UIButton btn_plotAll =  Panel.transform.Find("Other/Btn_All/Btn_Buy").GetComponent<UIButton>();
        EventDelegate.Set(btn_plotAll.onClick, ClickAllPlot);

        UIButton btn_chicken = Panel.transform.Find("Other/Btn_Chicken/Btn_Buy").GetComponent<UIButton>();
        EventDelegate.Set(btn_chicken.onClick, ClickMaxChicken);
    }

    public static void InfoSync()
    {
        char[] plotArr =  PlayerInfo.PlotUnlockState.ToCharArray();
        for (int i = 0; i < 9;++i )
        {
            // Item i reads character i+3 of the unlock string, so item 0 reads index 3 and item 8
            // reads index 11, and the string needs at least twelve characters.
            bool isUnlock = plotArr[i+3].ToString().Equals("1");
            UIButton plotBtn = Panel.transform.Find("Grid/Item_" + i).GetComponent<UIButton>();
            // Only unlocked items change here, and nothing turns a disabled button back on.
            if (isUnlock)
            {
                plotBtn.transform.Find("Get").gameObject.SetActive(true);
                plotBtn.transform.Find("Label").gameObject.SetActive(false);
                plotBtn.isEnabled = false;
            }

        }
    }

    static void ClickPlot()
    {
        // The index comes from the button name after its first five characters, so "Item_4" yields
        // 4.
        int index = int.Parse(UIButton.current.name.Substring(5));
        AndroidLogic.Instance.UnLockPlot(index);
    }

    static void ClickAllPlot()
    {
        AndroidLogic.Instance.PlotAllUnlock();
    }

    static void ClickMaxChicken()
    {
        AndroidLogic.Instance.BuyChickenMax();
    }
}
