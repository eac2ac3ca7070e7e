/*
 * Drives plot playback through a lazily created singleton. DialogStart shows the first step,
 * JumpToStep adds the chosen button's score and moves on, and ClickNext moves on by a pending
 * choice, a pending direct jump, or prevStep.nextId. SetStep sorts step ids: a choice id opens the
 * choice view, nextId 0 fails the plot and 1 passes it, and any other step is shown and may run an
 * event that sets pending ids. CheckNextChoose looks ahead through steps to decide whether the
 * fast-forward button is shown and which choice it opens.
 */
using UnityEngine;
using System;

public class DialogControl
{

    private static DialogControl instance;

    private DialogControl()
    {

    }

    public static DialogControl Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DialogControl();
            }
            return instance;
        }
    }

    /// <summary>
    /// 分数
    /// </summary>
    public int score;


    /// <summary>
    /// Last step shown. ClickNext follows its nextId and JumpToStep plays its music, so DialogStart
    /// must run before either.
    /// </summary>
    private BaseObject prevStep;

    /// <summary>
    /// Score added by the last chosen button, which BackFlow takes away again.
    /// </summary>
    private int preScore;

    //使用选项
    private int chooseID = 0;

    //直接跳转
    private int directID = 0;

    //进入上一步用于回流
    private int preChooseID = 0;

    //限时穿越的选项
    private int FastChooseID = 0;

    /// <summary>
    /// 跳转到一个选项
    /// </summary>
    public void ClickNext()
    {
        // Pending ids set by EventHandle win over the step's nextId, and each is cleared after use
        // so it acts only once.
        if (chooseID > 0)
        {
            ShowChoose(chooseID);
            chooseID = 0;
            return;
        }

        if (directID > 0)
        {
            SetStep(directID);
            directID = 0;
            return;
        }

        SetStep(prevStep.nextId);

    }

    /// <summary>
    /// 设置当前剧情步
    /// </summary>
    /// <param name="id"></param>
    private void SetStep(int id)
    {
        var step = PlotData.GetBaseEvent(id);

        // A step with a choice opens that choice instead of being shown, and prevStep stays
        // unchanged.
        if (step.chooseID > 0)
        {
            ShowChoose(step.chooseID);
            return;
        }

        // nextId 0 and 1 mark the end of the plot as a fail or a pass. They are checked before
        // display, so such steps are never shown.
        if (step.nextId == 0)
        {
            GameFails();
            return;
        }

        if (step.nextId == 1)
        {
            GameSuccess();
            return;
        }

        //剧情展示
        ViewDialog.ShowStep(step, prevStep);

        if (step.eventId != "0")
        {
            EventHandle(step.eventId);
        }

        // Set only after ShowStep, which is given the previous step together with the new one.
        prevStep = step;

    }
    /// <summary>
    /// 剧情选项
    /// </summary>
    private void ShowChoose(int id)
    {
        preChooseID = id;
        PlotData.SetChooseProgress(id);
        ViewChoose.Open(id);

    }
    /// <summary>
    /// 剧情事件处理
    /// </summary>
    private void EventHandle(string id)
    {
        // Event format is type&threshold&idIfScoreAtLeast&idOtherwise. For example, "1&50&120&130"
        // with score 60 sets directID 120, and with score 40 sets it to 130.
        string[] eventInfo = id.Split('&');
        //类型
        int value = int.Parse(eventInfo[1]);
        if (eventInfo[0] == "1") //剧情跳转判断
        {
            if (score >= value) { directID = int.Parse(eventInfo[2]); }
            else { directID = int.Parse(eventInfo[3]); }
        }
        else if (eventInfo[0] == "2") ////剧情选项判断
        {
            if (score >= value) { chooseID = int.Parse(eventInfo[2]); }
            else { chooseID = int.Parse(eventInfo[3]); }
        }
        else if (eventInfo[0] == "3") ////剧情其他判断
        {
            int temp = score;
            //取分数最后2位数
            if (temp >= 100)
            {
                // For scores of 100 or more, type 3 compares only the last two digits, so 235
                // becomes 35 and is then checked against the threshold.
                string ts = temp.ToString();
                string tp = ts.Substring(ts.Length - 2, 2);
                temp = int.Parse(tp);
            }

            if (temp >= value) { directID = int.Parse(eventInfo[2]); }
            else { directID = int.Parse(eventInfo[3]); }
        }
        else if (eventInfo[0] == "4")
        {
            if (eventInfo[1] == "11")
            {
            }
        }
    }

    /// <summary>
    /// 剧情开始
    /// </summary>
    public void DialogStart(int id)
    {
        //重置分数
        score = 0;
        prevStep = PlotData.GetBaseEvent(id);

        ViewDialog.ShowBegin(prevStep);
        CheckNextChoose(id);
    }

    /// <summary>
    /// 回流用
    /// </summary>
    public void BackFlow()
    {
        // Does nothing until a choice has been shown at least once.
        if (preChooseID == 0) { return; }

        // Reopens the last choice and subtracts the score that the last chosen button added.
        ShowChoose(preChooseID);
        score = score - preScore;

    }
    /// <summary>
    /// 限时穿越用
    /// </summary>
    public void FastForward()
    {
        ShowChoose(FastChooseID);
    }
    /// <summary>
    /// 使用特殊道具直接跳转到某步骤
    /// </summary>
    /// <param name="id"></param>
    public void DirectJump(int id)
    {
        SetStep(id);
    }

    /// <summary>
    /// 根据按钮ID 计算得分，并获取下一个步骤展示
    /// </summary>
    /// <param name="btnId"></param>
    public void JumpToStep(int btnId)
    {
        // Clears pending ids so that an event result from the previous step cannot redirect the
        // new one.
        chooseID = directID = 0;

        //得到按钮改点，选择的得分
        var btn = PlotData.GetBtn(btnId);

        score = score + btn.score;

        preScore = btn.score;

        PlotData.SetBtnProgress(btnId);

        //得到下一步的展示剧情，并展示
        SetStep(btn.nextId);
        //判断上一步需要进入什么剧情ID，用于检测微签和限时穿越
        CheckNextChoose(btn.nextId);


        //播放音乐
        SoundManage.MusicPlay(prevStep.musicId);

        //分数展示
        ViewDebug.ShowScore(score);
    }
    /// <summary>
    /// 进入上一步 这一步
    /// 剧情跳转是 直接判断进入
    /// 剧情选项判断 是为设置选项进入或者 判断再次递归
    /// </summary>
    private void CheckNextChoose(int id)
    {
        //判断是不是第一关
        if (PlotManage.Instance.isFirstPlot()) { return; }

        // Walks forward from id. A step with a choice sets FastChooseID. nextId 2 settles an event
        // by score and recurses for type 1. A nextId below 10 ends the walk and hides the button.
        // Any other nextId is followed recursively.
        var step = PlotData.GetBaseEvent(id);

        //判断剧情是否有选项 有就显示限时穿越按钮，其他的隐藏按钮
        if (step.chooseID > 0)
        {
            FastChooseID = step.chooseID;
            if (MainControl.DebugModel)
            {
                ViewDialog.ShowFastForward(true);
            }
            else
            {

                // Outside debug mode the button shows only when PlotData reports the choice as
                // available.
                if (PlotData.ChooseVailable(step.chooseID))
                {
                    ViewDialog.ShowFastForward(true);
                }
                else
                {
                    ViewDialog.ShowFastForward(false);
                }
            }

            return;
        }

        //根据剧情特殊类型判断剧情跳转
        if (step.nextId == 2)
        {
            Debug.Log("curStep.eventId:" + step.eventId);
            string[] eventInfo = step.eventId.Split('&');
            //类型
            int value = int.Parse(eventInfo[1]);
            if (eventInfo[0] == "1") //剧情跳转判断
            {
                if (score >= value) { CheckNextChoose(int.Parse(eventInfo[2])); }
                else { CheckNextChoose(int.Parse(eventInfo[3])); }
            }
            else if (eventInfo[0] == "2") ////剧情选项判断
            {
                if (score >= value) { FastChooseID = int.Parse(eventInfo[2]); }
                else { FastChooseID = int.Parse(eventInfo[3]); }
            }
            return;
        }


        // Ids under 10 are treated as markers, like 0, 1 and 2, and are not followed as steps.
        if (step.nextId < 10)
        {
            ViewDialog.ShowFastForward(false);

        }
        else
        {
            CheckNextChoose(step.nextId);
        }

    }
    private void GameSuccess()
    {
        PlotManage.Instance.PlotPass();
    }
    private void GameFails()
    {
        PlotManage.Instance.GameFail();
    }

    public void QuitGame()
    {
        // Resets the score before PlotManage ends the game, so the next DialogStart begins from
        // zero either way.
        score = 0;
        PlotManage.Instance.QuitGame();
    }

}
