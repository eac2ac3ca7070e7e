/*
 * Settings page. Init fills the device, version and user ID labels once and binds the sound and
 * music toggles. Each toggle is an On button with an Off child button shown over it: clicking On
 * disables that channel in SoundManage and shows Off, and clicking Off enables it again and hides
 * Off.
 */
using UnityEngine;

/// <summary>
/// 设置界面
/// </summary>
public class ViewOption 
{
    static bool isInit;
    /// <summary>
    /// 界面
    /// </summary>
    static GameObject Panel;

    static UIButton soundOff;

    static UIButton musicOff;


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
        Panel = ViewGlobal.UIRoot.transform.Find("HomePanel/Option").gameObject;
        Transform Info = Panel.transform.Find("Info");
        // The labels are filled only on the first Open, so they show the PlayerInfo values from
        // that moment.
        Info.Find("DeviceID").GetComponent<UILabel>().text = "设备号:" + PlayerInfo.DeviceID;
        Info.Find("Version").GetComponent<UILabel>().text = "游戏版本:" + PlayerInfo.Version;
        Info.Find("ID").GetComponent<UILabel>().text = "用户ID:" + PlayerInfo.ID;

        Transform System = Panel.transform.Find("System");
        UIButton btn_sound = System.Find("Sound/Btn_OnOff").GetComponent<UIButton>();
        UIButton btn_Music = System.Find("Music/Btn_OnOff").GetComponent<UIButton>();
        // The Off buttons are children of the On buttons, so showing one covers the button
        // underneath and takes the next click.
        soundOff = System.Find("Sound/Btn_OnOff/Off").GetComponent<UIButton>();
        musicOff = System.Find("Music/Btn_OnOff/Off").GetComponent<UIButton>();
        EventDelegate.Set(btn_sound.onClick, CloseSound);
        EventDelegate.Set(btn_Music.onClick, CloseMusic);
        EventDelegate.Set(soundOff.onClick, OpenSound);
        EventDelegate.Set(musicOff.onClick, OpenMusic);
    }

    static void CloseMusic()
    {
        SoundManage.EnabelMusic(false);
        musicOff.gameObject.SetActive(true);
    }
    static void CloseSound()
    {
        SoundManage.EnabelSound(false);
        soundOff.gameObject.SetActive(true);
    }
    static void OpenMusic()
    {
        SoundManage.EnabelMusic(true);
        musicOff.gameObject.SetActive(false);
    }
    static void OpenSound()
    {
        SoundManage.EnabelSound(true);
        soundOff.gameObject.SetActive(false);
    }
}
