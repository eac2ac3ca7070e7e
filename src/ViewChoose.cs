/*
 * Shows a choice panel of up to four buttons for a choice id and passes the picked button's id to
 * DialogControl. Open binds the panel and buttons once, then ShowBtns fills text from PlotData and
 * reveals the buttons in random order with staggered scale-in tweens. The chosen id travels
 * through each button's GameObject name, which the shared click handler parses back.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class ViewChoose
{

    static bool isInit;
    static GameObject Panel;
    static Transform[] btns = new Transform[4];

    /// <summary>
    /// Vertical slots 70 units apart; slot i goes to the i-th randomly drawn button.
    /// </summary>
    static int[] posY = new int[] { 0, -70, -140, -210 };

    /// <summary>
    /// 打开窗口
    /// </summary>
    public static void Open(int id)
    {
        Init();
        Panel.SetActive(true);
        ShowBtns(id);
    }

    /// <summary>
    /// 初始化界面框架
    /// </summary>
    static void Init()
    {
        if (isInit) { return; }
        isInit = true;
        Panel = ViewGlobal.UIRoot.transform.Find("GamePanel/ChoosePanel").gameObject;
        Transform btnParent = Panel.transform.Find("Btns");
        for (int i = 0; i < 4; i++)
        {
            btns[i] = btnParent.Find("Btn_" + i);
            EventDelegate.Set(btns[i].GetComponent<UIButton>().onClick, JumpToStep);
        }
    }

    /// <summary>
    /// 加载按钮数据
    /// </summary>
    static void ShowBtns(int id)
    {
        SelectObject select = PlotData.GetChoose(id);
        SoundManage.MusicPlay(select.musicId);    //加载BGM
        int loops = select.btns.Length;
        List<Transform> hidden = new List<Transform>();      
        // Hiding all four first keeps buttons left over by a shorter choice switched off; a choice
        // must list at most four buttons.
        for (int i = 0; i < 4; i++) { btns[i].gameObject.SetActive(false); }
        for (int i = 0; i < loops; i++)  //将文本和事件ID导入按钮中
        {
            btns[i].name = select.btns[i].ToString();
            BtnObject btn = PlotData.GetBtn(select.btns[i]);
            btns[i].Find("Label").GetComponent<UILabel>().text = PlotData.GetText(btn.textId);
            hidden.Add(btns[i]);
        }
        for (int i = 0; i < loops; i++)  //打乱顺序
        {
            // Drawing and removing from the list shuffles slots while text stays tied to data
            // order: with three buttons, slot 0 at y = 0 takes any of three, slot 1 at y = -70 one
            // of the remaining two, each scaling up from zero after i * 0.2 s.
            Transform btn = hidden[Random.Range(0, hidden.Count)];
            btn.gameObject.SetActive(true);
            btn.localPosition = new Vector3(0, posY[i]);
            btn.DOScale(Vector3.zero, 0.3f).From().SetDelay(i * 0.2f);
            hidden.Remove(btn);
        }
    }

    static void JumpToStep()
    {
        Panel.SetActive(false);
        // ShowBtns stored the button id as the name, so parsing it recovers the choice.
        int id = int.Parse(UIButton.current.name);
        DialogControl.Instance.JumpToStep(id);
        BtnObject btn = PlotData.GetBtn(id);
        // eventId 1 plays the great effect and sound, 2 the bad ones, any other value neither.
        if (btn.eventId == 1) { Effect.Play("Effect_Great", new Vector3(0, 0.3f)); SoundManage.SoundPlay("sound_great"); }
        if (btn.eventId == 2) {Effect.Play("Effect_Bad",new Vector3(0,0.3f));SoundManage.SoundPlay("sound_bad"); }
    }
}
