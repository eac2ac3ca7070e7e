/*
 * Drives the story dialog screen. Open runs Init once, which looks up the panel, background, role
 * container, widget image, dialog area and menu and pause buttons and binds their clicks, then
 * shows the panel. ShowBegin resets the dialog list and builds a whole scene from one step.
 * ShowStep then applies only what differs from the previous step: background fade, music, role
 * swaps, face cross-fades and moves. Both end in ShowChat, which clones a template bubble into the
 * dialog area and stacks it using the running offsets that Clear resets. Init must have run before
 * any other public method, since they all use fields it sets.
 */
using DG.Tweening;
using UnityEngine;
/// <summary>
/// 剧情显示
/// </summary>
 public  class ViewDialog
{
    /// <summary>
    /// Root of the dialog screen, found once in Init and toggled by Open and Close.
    /// </summary>
    static GameObject Panel;

    /// <summary>
    /// 暂停面板
    /// </summary>
    static GameObject PausePanel;

    /// <summary>
    /// 人物容器
    /// </summary>
    public static Transform RoleContainer;

    /// <summary>
    /// Background texture, replaced on every ShowBegin and in ShowStep whenever the background id
    /// differs from the previous step.
    /// </summary>
    static UITexture curBg;
    /// <summary>
    /// Optional overlay image, shown only when a step's widget field is not the literal text
    /// "null".
    /// </summary>
    static UITexture widget;

    /// <summary>
    /// Guards Init so the Find lookups and click bindings run only on the first Open.
    /// </summary>
    static bool isInit = false;


    /// <summary>
    /// Init has to come first because Panel stays null until it has run.
    /// </summary>
    public static void Open()
    {
        Init();
        Panel.SetActive(true);
        ViewDebug.Open();
    }
    /// <summary>
    /// When true, the next ShowStep re-applies and fades in the face of a role that keeps its slot,
    /// even if the face id is unchanged; ShowStep clears the flag at its end, so it affects at most
    /// one step.
    /// </summary>
    static bool faceReset;

    static void Init()
    {
        if (isInit)
            return;
        isInit = true;
        // All paths are relative to ViewGlobal.UIRoot, so ViewGlobal.Init must have run before
        // this.
        Panel = ViewGlobal.UIRoot.transform.Find("GamePanel/DialogPanel").gameObject;
        RoleContainer = Panel.transform.Find("View/RoleContainer");
        curBg = Panel.transform.Find("View/BG").GetComponent<UITexture>();
        widget = Panel.transform.Find("View/Widget/Widget").GetComponent<UITexture>();
        DialogArea = Panel.transform.Find("DialogArea").GetComponent<UIPanel>();
        SourceItem = Panel.transform.Find("SourceItem").gameObject;
        UIButton btn_ClickArea = Panel.transform.Find("ClickArea").GetComponent<UIButton>();
        // EventDelegate.Set replaces any delegates already on the list rather than adding to them.
        EventDelegate.Set(btn_ClickArea.onClick, ClickDialogArea);   //响应点击事件

        UIButton btn_Pause = Panel.transform.Find("Menu/btn_Pause").GetComponent<UIButton>();
        btn_BackFlow = Panel.transform.Find("Menu/btn_BackFlow").GetComponent<UIButton>();
        btn_FastForward = Panel.transform.Find("Menu/btn_FastForward").GetComponent<UIButton>();


        EventDelegate.Set(btn_Pause.onClick, ClickPause);
        EventDelegate.Set(btn_BackFlow.onClick, ClickBackFlow);
        EventDelegate.Set(btn_FastForward.onClick, ClickFastForward);

        // The pause panel is a sibling under GamePanel, not a child of the dialog panel, so hiding
        // the dialog panel does not hide it; QuitGame therefore hides it explicitly.
        PausePanel = ViewGlobal.UIRoot.transform.Find("GamePanel/PausePanel").gameObject;
        UIButton btn_ReStart = PausePanel.transform.Find("btn_ReStart").GetComponent<UIButton>();
        UIButton btn_Home = PausePanel.transform.Find("btn_Home").GetComponent<UIButton>();
        UIButton btn_Close = PausePanel.transform.Find("btn_Close").GetComponent<UIButton>();
        EventDelegate.Set(btn_ReStart.onClick, ReStart);
        EventDelegate.Set(btn_Home.onClick, QuitGame);
        EventDelegate.Set(btn_Close.onClick, PausePanelClose);
    }

    /// <summary>
    /// Relies on Init having assigned btn_BackFlow.
    /// </summary>
    public static void EnableBackFlow(bool value)
    {
        btn_BackFlow.gameObject.SetActive(value);
    }
    static void ClickDialogArea()
    {
        // Advances the story only while ClickControl.canClick is true, then reports the click to
        // ClickControl.
        if (ClickControl.canClick == true)
        {
            DialogControl.Instance.ClickNext();
            ClickControl.Click();
        }
    }
    /// <summary>
    /// 显示剧本开端
    /// </summary>
    public static void ShowBegin(BaseObject step)
    {
        // Empties the dialog list and zeroes both offsets, so the first bubble of a new script
        // starts from the bottom again.
        Clear();

        //背景
        curBg.mainTexture = PlotData.GetImage(step.bgId);
        //音乐
        SoundManage.MusicPlay(step.musicId);
        //音效
        if (step.soundId != 0)
            SoundManage.SoundPlay(step.soundId);

        //所有人退场
        foreach (Transform child in RoleContainer)
            child.position = Vector3.one * 100;

        //人物
        for (int i = 0; i < step.roles.Length; i++)
        {
            // Role slots may be null; those slots stay empty.
            RoleObject obj = step.roles[i];
            if (obj == null) continue;
            // posX records the destination x (movePos), not the start, because ShowChat later uses
            // it to place the speech arrow under the speaker.
            PlotData.GetRole(obj.roleId).posX = (obj.movePos.x);
            Transform role = PlotData.GetRole(obj.roleId).transform;
            //方向
            role.localScale = new Vector3(obj.ratio, Mathf.Abs(obj.ratio));
            //表情
            role.Find("curFace").GetComponent<UISprite>().spriteName = obj.phizId.ToString();
            //人物位置
            role.localPosition = obj.rolePos;
            // The role is first snapped to rolePos and then tweened over 0.3 s to movePos; for
            // example, rolePos (-300,0) and movePos (-150,0) slide the role 150 units right.
            role.DOLocalMove(obj.movePos, 0.3f);
        }

        // The widget field is a string: "null" hides the overlay, and any other value must parse
        // as an int id or int.Parse throws.
        if (!step.widget.Equals("null"))
        {
            widget.mainTexture = PlotData.GetWidget(int.Parse(step.widget));
            widget.gameObject.SetActive(true);
            // MakePixelPerfect resizes the texture widget to the texture's native size.
            widget.MakePixelPerfect();
        }
        else
        {
            widget.gameObject.SetActive(false);
        }

        // The text is looked up by id and passed to ShowChat, which adds it as the newest bubble.
        string str = PlotData.GetText(step.textId);
        ShowChat(step, str);
    }

    /// <summary>
    /// 执行引导
    /// </summary>
    public static void ShowStep(BaseObject curStep, BaseObject prevStep)
    {
        // Writes the current, next, choice and background ids to the debug view.
        ViewDebug.ShowStep("当前ID: " + curStep.id + " 下一步ID：" + curStep.nextId + " 选择ID:"+ curStep.chooseID + " 背景:" + curStep.bgId);
        //背景切换
        if (curStep.bgId!= prevStep.bgId)
        {
            // The new background starts fully transparent and fades to opaque white over 0.5 s, so
            // the change is not an instant cut.
            curBg.mainTexture = PlotData.GetImage(curStep.bgId);
            curBg.color = new Color(1, 1, 1, 0);
            DOTween.To(() => curBg.color, (x) => curBg.color = x, Color.white, 0.5f);
        }

        //音乐
        if (curStep.musicId != prevStep.musicId)
            SoundManage.MusicPlay(curStep.musicId);

        //音效
        if (curStep.soundId != 0)
            SoundManage.SoundPlay(curStep.soundId);

        //人物
        for (int i = 0; i < 3; i++)
        {
            // Exactly three slots are walked, so both curStep.roles and prevStep.roles need at
            // least three entries.
            RoleObject obj = curStep.roles[i];
            if (obj != null)
            {
                //设置位置
                PlotData.GetRole(obj.roleId).posX = (obj.movePos.x);
                Transform role = PlotData.GetRole(obj.roleId).transform;

                //方向
                role.localScale = new Vector3(obj.ratio, Mathf.Abs(obj.ratio));
                // The slot is newly filled or holds a different role: the previous occupant is
                // sent off-screen to (100,100,100) in world space, and the new face is set at once
                // without a fade.
                if (prevStep.roles[i] == null || obj.roleId != prevStep.roles[i].roleId)  //上场人物不一样
                {
                    if (prevStep.roles[i] != null)  //删除上场人物 千万不要调用DestoryRole  保存人物填充了数据
                        PlotData.GetRole(prevStep.roles[i].roleId).transform.position = Vector3.one * 100;   
                    role.Find("curFace").GetComponent<UISprite>().spriteName = obj.phizId.ToString();
                }
                else
                {
                    // Same role as before: a pending faceReset forces a fade-in of the current
                    // face even if the expression id did not change.
                    if (faceReset)
                    {
                        UISprite face = role.Find("curFace").GetComponent<UISprite>();
                        face.spriteName = obj.phizId.ToString();
                        face.color = new Color(1, 1, 1, 0);
                        DOTween.To(() => face.color, (x) => face.color = x, Color.white, 0.3f);
                    }
                    else if (obj.phizId != prevStep.roles[i].phizId)  //表情不一样
                    {
                        //上一个表情
                        role.Find("preFace").GetComponent<UISprite>().spriteName = prevStep.roles[i].phizId.ToString();
                        // Cross-fade: preFace now shows the old expression while curFace gets the
                        // new one and fades from alpha 0 to opaque over 0.3 s on top of it.
                        UISprite face = role.Find("curFace").GetComponent<UISprite>();
                        face.spriteName = obj.phizId.ToString();
                        face.color = new Color(1, 1, 1, 0);
                        DOTween.To(() => face.color, (x) => face.color = x, Color.white, 0.3f);
                    }
                }

                //人物坐标
                role.localPosition = obj.rolePos;

                //移动
                if (obj.rolePos != obj.movePos)
                    role.DOLocalMove(obj.movePos, 0.3f);
            }
            else if(prevStep.roles[i] != null)
            {
                // The slot is empty now but was filled in the previous step: that role goes
                // off-screen and its posX becomes -100, so no later arrow lines up with it.
                Role curRole = PlotData.GetRole(prevStep.roles[i].roleId);
                curRole.transform.position = Vector3.one * 100;
                curRole.posX = -100;
            }
        }

        // Same widget rule as in ShowBegin: "null" hides the overlay, otherwise the text is parsed
        // as an id.
        if (!curStep.widget.Equals("null"))
        {
            widget.mainTexture = PlotData.GetWidget(int.Parse(curStep.widget));
            widget.gameObject.SetActive(true);
            widget.MakePixelPerfect();
        }
        else
        {
            widget.gameObject.SetActive(false);
        }

        string str = PlotData.GetText(curStep.textId);    //需要处理的值
        ShowChat(curStep, str);
        // Cleared after every step, so a forced face reset lasts one step only.
        faceReset = false;
    }

    /// <summary>
    /// 显示添加对话
    /// </summary>
    static void ShowChat(BaseObject step, string str)
    {
        // NGUITools.AddChild clones the SourceItem template under DialogArea, so every line of
        // text gets its own bubble.
        GameObject item = NGUITools.AddChild(DialogArea.gameObject, SourceItem);
        UILabel stepLabel = item.transform.Find("Label").GetComponent<UILabel>();
        stepLabel.text = str;
        Transform arrow = item.transform.Find("Arrow");
        // A curRole of 0 means no speaker: the arrow is hidden and the bubble keeps the template's
        // colour.
        if (step.curRole != 0)
        {
            arrow.gameObject.SetActive(true);
            Role curRole = PlotData.GetRole(step.curRole);
            item.GetComponent<UISprite>().color = curRole.color;
            arrow.GetComponent<UISprite>().color = curRole.color;
            // The arrow follows the speaker's stored x scaled by 0.8; for example, posX 150 puts
            // the arrow at x 120.
            arrow.localPosition = new Vector3(curRole.posX * 0.8f, -2);
        }
        else
        {
            arrow.gameObject.SetActive(false);
        }

        

        // A one-line bubble advances the stack by 80. A label taller than 22 px (wrapped text)
        // makes the sprite 80 high, advances by 90, and moves the label to (25,-52).
        int offest = 40 * 2;
        if (stepLabel.height > 22)
        {
            item.GetComponent<UISprite>().height = 80;
            offest = 90;
            stepLabel.transform.localPosition = new Vector3(25, -52);
        }
        // Both offsets grow by the same amount, and the new bubble sits at y = itemOffest above
        // the earlier ones; two one-line bubbles land at y 80 and 160.
        itemOffest += offest;
        panelOffest += offest;
        item.transform.localPosition = new Vector3(-200, itemOffest);
        item.SetActive(true);
        // From() makes the bubble grow from zero to its current scale, starting after a 0.2 s
        // delay.
        item.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.Linear).From().SetDelay(0.2f);
        // The whole area slides down by the running total while the clip offset moves up by the
        // same amount, keeping the newest bubble in view; with panelOffest 160 the area goes to y
        // -225 and the clip offset y becomes -10.
        DialogArea.transform.DOLocalMoveY(-65-panelOffest, 0.2f);

        DialogArea.clipOffset = new Vector2(0, -170 + panelOffest);
    }

    /// <summary>
    /// Hides the dialog screen and closes the debug view that Open showed.
    /// </summary>
    public static void Close()
    {
        Panel.SetActive(false);
        ViewDebug.Close();
    }

    static void ClickPause()
    {
        PausePanel.SetActive(true);
    }
    static void PausePanelClose()
    {
        PausePanel.SetActive(false);
    }
    /// <summary>
    /// The pause panel is hidden before PlotManage restarts the story.
    /// </summary>
    static void ReStart()
    {
        PausePanel.SetActive(false);
        PlotManage.Instance.Restart();
    }
    /// <summary>
    /// Closes the dialog and pause panels, lets DialogControl end the game, and then returns to the
    /// navigation screen.
    /// </summary>
    static void QuitGame()
    {
        Close();
        PausePanel.SetActive(false);
        DialogControl.Instance.QuitGame();
        ViewNav.Open();
    }

    /// <summary>
    /// Back and fast-forward only forward the click to DialogControl, which decides what happens.
    /// </summary>
    static void ClickBackFlow()
    {
        DialogControl.Instance.BackFlow();
    }
    static void ClickFastForward()
    {
        DialogControl.Instance.FastForward();
    }
    /// <summary>
    /// 显示快进按钮
    /// </summary>
    public static void ShowFastForward(bool value)
    {
        // Relies on Init having assigned btn_FastForward.
        btn_FastForward.gameObject.SetActive(value);
    }

    /// <summary>
    /// 清除
    /// </summary>
    static void Clear()
    {
        // Object.Destroy takes effect at the end of the frame, so old bubbles are still children
        // while ShowBegin adds the first new one.
        foreach (Transform child in DialogArea.transform)
            GameObject.Destroy(child.gameObject);
        itemOffest = 0;
        panelOffest = 0;
    }

    /// <summary>
    /// Hidden template bubble that ShowChat clones for each line of text.
    /// </summary>
    static GameObject SourceItem;

    /// <summary>
    /// Running y position of the newest bubble inside DialogArea.
    /// </summary>
    static int itemOffest;

    /// <summary>
    /// 显示面板偏移
    /// </summary>
    static int panelOffest;

    /// <summary>
    /// Clipped panel that holds the bubbles; both its position and its clip offset follow
    /// panelOffest.
    /// </summary>
    static UIPanel DialogArea;

    static UIButton  btn_FastForward;
    static UIButton  btn_BackFlow;
}
