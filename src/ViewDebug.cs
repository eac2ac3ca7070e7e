/*
 * Runs an on-screen debug panel. Open binds its labels and jump button once, then shows the panel
 * and enables dialog back flow only while MainControl.DebugModel is set. The Show methods write
 * step, score, choose id and error text into those labels, so Open must run before them. The jump
 * button parses the input field as a step id for DialogControl.
 */
using UnityEngine;

public class ViewDebug : MonoBehaviour
{

    static bool isInit;
    static GameObject Panel;
    static UILabel StepStr;//步骤
    static UILabel Score;//分数
    static UILabel ChooseID;//选择ID
    static UILabel WarnStr;//警告

    /// <summary>
    /// 打开窗口
    /// </summary>
    public static void Open()
    {
        Init();
        // With debug mode off, Open still binds the labels but hides the panel.
        Panel.SetActive(MainControl.DebugModel);
        ViewDialog.EnableBackFlow(MainControl.DebugModel);
    }
    public static void Close()
    {
        Panel.SetActive(false);
    }
    /// <summary>
    /// 初始化界面框架
    /// </summary>
    static void Init()
    {
        if (isInit) { return; }
        isInit = true;
        Panel = ViewGlobal.UIRoot.transform.Find("GamePanel/DebugPanel").gameObject;
        StepStr = Panel.transform.Find("StepStr").GetComponent<UILabel>();
        Score = Panel.transform.Find("Score").GetComponent<UILabel>();
        ChooseID = Panel.transform.Find("ChooseID").GetComponent<UILabel>();
        WarnStr = Panel.transform.Find("WarnStr").GetComponent<UILabel>();
        UIButton btn = Panel.transform.Find("JumpTool/Jump").GetComponent<UIButton>();
        EventDelegate.Set(btn.onClick, DirectJump);
    }

    public static void ShowStep(string str)
    {
        StepStr.text = str;
    }
    public static void ShowScore(int value)
    {
        Score.text = "Score:" + value;
    }
    public static void ShowChooseID(int id)
    {
        ChooseID.text = "ChooseID:" + id;
    }
    public static void ShowWarn(string str)
    {
        WarnStr.text = "Err:" + str;
    }
    static void DirectJump()
    {
        UIInput input = Panel.transform.Find("JumpTool/Input").GetComponent<UIInput>();
        // Empty or non-numeric input makes int.Parse throw before any jump happens.
        DialogControl.Instance.DirectJump(int.Parse(input.value));
    }
}
