/*
 * Runs the home screen: a grid of twelve story items, an info pane for the selected story, a
 * picture pane for its CG, and a top bar with a meter and a countdown. Open runs Init once to bind
 * the buttons. PlotSync refreshes the lock icons, animates the grid in and selects story 1.
 * ClickItem changes curSelectID only when PlotCheck allows it, and SelectPlot then fills the info
 * pane and tells PlotManage the current id. Stories 1 to 3 unlock through isLoad and stories 4 to
 * 12 through isPay.
 */
using UnityEngine;
using TouchScript.Gestures;
using DG.Tweening;
using System;

/// <summary>
/// 主页
/// </summary>
public class ViewHome
{
    static bool isInit;

    /// <summary>
    /// 界面
    /// </summary>
    static GameObject Panel;

    /// <summary>
    /// 简介
    /// </summary>
    static Transform Info;

    /// <summary>
    /// 主题
    /// </summary>
    static Transform Picture;

    static UISprite Fade;

    static UISprite Des1;

    /// <summary>
    /// 头像
    /// </summary>
    static UISprite Head;

    /// <summary>
    /// 进度
    /// </summary>
    static UILabel Progress;

    /// <summary>
    /// 描述
    /// </summary>
    static UILabel Des;

    /// <summary>
    /// 星座
    /// </summary>
    static UILabel Constellation;

    /// <summary>
    /// 解锁前显示
    /// </summary>
    static GameObject Lock;

    static Transform Grid;

    static GameObject selectBG;

    static UIProgressBar chickenBar;

    /// <summary>
    /// 显示倒计时
    /// </summary>
    static UILabel timeLabel;

    /// <summary>
    /// Id of the selected story, in the range 1 to 12; it starts at 1, the same item PlotSync
    /// selects.
    /// </summary>
    static byte curSelectID = 1;

    public static void Open()
    {
        Init();
        Panel.SetActive(true);
    }

    static void Init()
    {
        if (isInit)
            return;
        isInit = true;
        // All lookups below depend on ViewGlobal.UIRoot having been set.
        Panel = ViewGlobal.UIRoot.transform.Find("HomePanel/Home").gameObject;
        Info = Panel.transform.Find("Des/Info");
        Picture = Panel.transform.Find("Des/Picture");
        Fade = Panel.transform.Find("Des/Fade").GetComponent<UISprite>();

        Head = Info.Find("Head").GetComponent<UISprite>();
        Progress = Info.Find("Progress/Value").GetComponent<UILabel>();
        Constellation = Info.Find("Constellation").GetComponent<UILabel>();
        Des = Info.Find("Des/Value").GetComponent<UILabel>();
        Lock = Info.Find("Btn_Favorite/Lock").gameObject;
        UIButton  btn_Enter = Info.Find("Btn_Enter").GetComponent<UIButton>();
        EventDelegate.Set(btn_Enter.onClick,EnterGame); 
        UIButton btn_Picture = Info.Find("Btn_Favorite").GetComponent<UIButton>();
        EventDelegate.Set(btn_Picture.onClick,ClickPicture);

        UIButton btn_BackInfo = Picture.Find("Btn_Back").GetComponent<UIButton>();
        EventDelegate.Set(btn_BackInfo.onClick, BackInfo);  

        GridInit();

        chickenBar = Panel.transform.Find("Top/PhyPower").GetComponent<UIProgressBar>();
        timeLabel = Panel.transform.Find("Top/Time/Time").GetComponent<UILabel>();
        UIButton btn_Add = Panel.transform.Find("Top/Btn_Add").GetComponent<UIButton>();
        EventDelegate.Set(btn_Add.onClick, ClickAddChicken);
    }
    /// <summary>
    /// 网格初始化
    /// </summary>
    static void GridInit()
    {
        Grid = Panel.transform.Find("Grid");

        // Binds Item_1 through Item_12 to the same handler, which tells the items apart by name.
        for (int i = 1; i <13; i++)
        {
            Transform item = Grid.Find("Item_"+ i);
            UIButton btn_Item = item.GetComponent<UIButton>();
            EventDelegate.Set(btn_Item.onClick, ClickItem);
        }

        selectBG = Grid.Find("selectBG").gameObject;
    }
    /// <summary>
    /// 点击情节
    /// </summary>
    static void ClickItem()
    {
        // The id comes from the button name after "Item_", so "Item_7" gives 7; names must keep
        // that prefix and a number that fits a byte.
        byte id = byte.Parse(UIButton.current.name.Substring(5));
        // Clicking the item that is already selected does nothing.
        if (curSelectID != id)
        {
            // A locked story gives its message and the shown story stays selected.
            byte preID = curSelectID;
            curSelectID = id;           
           if( PlotCheck())
            SelectPlot(curSelectID);
           else
            curSelectID = preID;
        }

       
    }

    static bool PlotCheck()
    {
       
        bool canRun = true;
        Story curPlot = PlotManage.GetStory(curSelectID);     
        // Stories 1 to 3 need only isLoad.
        if (curSelectID <= 3)    //加载
        {
            if (!curPlot.isLoad)
            {
                canRun = false;
                ViewMsg.SimpleOpen("过关前一个剧情解锁");
            }
        }
        else
        {
            // For every story from 4 up, story 3 decides the message: once story 3 is passed the
            // player is sent to the store, otherwise told to clear the previous story.
            Story prePlot = PlotManage.GetStory(3);        
            if (!curPlot.isPay)   //加载
            {
                canRun = false;
                if(prePlot.isPass)
                    ViewMsg.SimpleOpen("到商店购买解锁");
                else
                    ViewMsg.SimpleOpen("过关前一个剧情解锁");
            }
        }
        return canRun;
    }

    /// <summary>
    /// 加载剧情
    /// </summary>
    public static void PlotSync()
    {
        // Refreshes items 1 to 12; each item shows either its Icon or its Lock, using the same
        // isLoad/isPay split as PlotCheck.
        for (int i = 1; i < 13; i++)
        {
            Transform item = Grid.Find("Item_" + i);
            Story curPlot = PlotManage.GetStory(i);            

            if (i <= 3)
            {
                item.Find("Icon").gameObject.SetActive(curPlot.isLoad);
                item.Find("Lock").gameObject.SetActive(!curPlot.isLoad);
            }
            else
            {
                item.Find("Icon").gameObject.SetActive(curPlot.isPay);
                item.Find("Lock").gameObject.SetActive(!curPlot.isPay);
            }
               


            // Staggered pop-in from zero scale. Items 1 to 6 wait (2i-1)*0.05 s, giving 0.05 to
            // 0.55 s. Items 7 to 12 wait (i%7*2+2)*0.05 s, giving 0.1 to 0.6 s, so the two rows
            // interleave.
            if (i <= 6)
                item.DOScale(Vector3.zero, 0.4f).From().SetDelay((i * 2 - 1) * 0.05f);
            else
                item.DOScale(Vector3.zero, 0.4f).From().SetDelay((i % 7 * 2 + 2) * 0.05f);
        }

        // Story 1 is selected after every sync.
        SelectPlot(1);
    }

    /// <summary>
    /// 选择情节
    /// </summary>
    static void SelectPlot(byte id)
    {
        //选择               
        Fade.color = new Color(Fade.color.r, Fade.color.g, Fade.color.b, 1);
        // Fade is set opaque and tweened to transparent over 1 s; Restart replays the tween on
        // each selection.
        DOTween.To(() => Fade.color, (x) => Fade.color = x, new Color(Fade.color.r, Fade.color.g, Fade.color.b, 0), 1f).Restart();



        // Selecting a story always returns from the picture pane to the info pane.
        if (Picture.gameObject.activeSelf)
        {
            Picture.gameObject.SetActive(false);
            Info.gameObject.SetActive(true);
        }
        Head.spriteName = id.ToString();
        Head.MakePixelPerfect();

        Story curPlot = PlotManage.GetStory(id);

        // complete is treated as a 0 to 1 fraction and floored, so 0.456 shows "45%".
        Progress.text = Mathf.FloorToInt(curPlot.complete * 100) + "%";
        Des.text = curPlot.tip;
        // Restarts the typewriter effect so the new description types out from the beginning.
        Des.GetComponent<TypewriterEffect>().ResetToBeginning(Des.text);
        Constellation.text = curPlot.name;
        // The lock stays visible until the story is passed, which is the same condition
        // ClickPicture checks.
        Lock.SetActive(!curPlot.isPass);

        // The highlight slides over 0.15 s to the selected item's world position.
        selectBG.transform.DOMove(Grid.Find("Item_" + id).position, 0.15f).Restart();


        //保存当前的章节ID
        PlotManage.Instance.SetCurPlotID(id);
    }

    static void EnterGame()
    {    
        PlotManage.Instance.ClickEnterStory();
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public static void Close()
    {
        Panel.SetActive(false);
    }

    /// <summary>
    /// 解锁剧情
    /// </summary>
    /// <param name="id"></param>
    public static void UnlockItem(int id)
    {
        Transform item = Grid.Find("Item_" + id);
        item.Find("Icon").gameObject.SetActive(true);
        item.Find("Lock").gameObject.SetActive(false);
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    public static void CountDown(int value)
    {
        // value is a number of seconds; TimeSpan prints it as hh:mm:ss, so 3725 shows 01:02:05.
        // The label is null until Init has run, so the call does nothing before Open.
        TimeSpan spTime = new TimeSpan(0, 0, value);
        if (timeLabel == null)
            return;
        timeLabel.text = spTime.ToString();
    }

    /// <summary>
    /// 更新腿的值
    /// </summary>
    public static void ChickenBarUpdate()
    {
        // The meter is Chicken divided by 7; 3 gives about 0.43, and a full meter replaces the
        // countdown text with "Max".
        chickenBar.value = (float)PlayerInfo.Chicken / 7;
        if (chickenBar.value >= 1)
        {

            timeLabel.text = "Max";
        }
    }

    static void ClickAddChicken()
    {
        // Confirming closes the message box first and then calls BuyChicken.
        ViewMsg.Open("2元补满鸡腿", AndroidLogic.Instance.BuyChicken);
    }

    /// <summary>
    /// 图片切换
    /// </summary>
    static void ClickPicture()
    {
        // The CG picture can be opened only for a story that has been passed.
        Story curPlot = PlotManage.GetStory(curSelectID);

        if (curPlot.isPass)
        {
            Picture.gameObject.SetActive(true);
            Picture.GetComponent<UITexture>().mainTexture = ResManage.Instance.GetCG(curSelectID);
            Info.gameObject.SetActive(false);
        }
        else
        {
            ViewMsg.SimpleOpen("过关后解锁");
        }
     
    }

    /// <summary>
    /// Returns from the picture pane to the info pane without changing the selection.
    /// </summary>
    static void BackInfo()
    {
        Picture.gameObject.SetActive(false);
        Info.gameObject.SetActive(true);
    }
}
