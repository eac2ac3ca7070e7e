/*
 * Shows the game-result panel in its success or failure state with a matching sound, and wires its
 * restart and quit buttons. The panel, its children and the button handlers are looked up and set
 * once, on the first show, and then kept in static fields that every later call reuses.
 */
using UnityEngine;

public class ViewResult
{
    private static bool isInit = false;

    private static GameObject Panel;
    private static GameObject Success;
    private static GameObject Fail;
    

    public static void ShowFail()
    {
        Init();
        // Both children are set explicitly because the same panel is reused, so the previous
        // result's child would otherwise stay visible.
        Panel.SetActive(true);
        Success.SetActive(false);
        Fail.SetActive(true);

        SoundManage.SoundPlay("sound_faild");
    }

    public static void ShowSuccess()
    {
        Init();
        Panel.SetActive(true);
        Success.SetActive(true);
        Fail.SetActive(false);

        SoundManage.SoundPlay("sound_win");
    }

    static void Init()
    {
        if (isInit)
        {
            return;
        }

        // The flag is set before the lookups, so a later call skips them even if this one stops
        // partway.
        isInit = true;

        Panel = ViewGlobal.UIRoot.transform.Find("GamePanel/GameResultPanel").gameObject;
        Success = Panel.transform.Find("Success").gameObject;
        Fail = Panel.transform.Find("Fail").gameObject;

        
        UIButton btn_ReStart = Panel.transform.Find("Menu/btn_ReStart").GetComponent<UIButton>();
        UIButton btn_Quit = Panel.transform.Find("Menu/btn_Quit").GetComponent<UIButton>();

        EventDelegate.Set(btn_ReStart.onClick, ClickReStart);
        EventDelegate.Set(btn_Quit.onClick, ClickQuitGame);
    }

    static void ClickReStart()
    {
        Panel.SetActive(false);
        PlotManage.Instance.Restart();
    }

    static void ClickQuitGame()
    {
        // The panel is hidden before the dialog closes and navigation reopens.
        Panel.SetActive(false);
        ViewDialog.Close();
        DialogControl.Instance.QuitGame();

        ViewNav.Open();
    }
}
