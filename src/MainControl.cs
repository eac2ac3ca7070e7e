/*
 * Boots the game. Start copies the inspector debug flag into the static DebugModel and sets up the
 * data, view, sound, effect and resource systems. It then either runs file configuration first or
 * goes straight to the home screen. EnterHome logs in, and the login callback loads player info
 * and plot progress. Each frame plays a click effect at the pointer and regenerates Chicken.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainControl : MonoBehaviour
{
    public bool debugModel;//开关

    public static bool DebugModel;


    void Start()
    {
        DebugModel = debugModel;
        DataBase.Init();
        ViewGlobal.Init();
        SoundManage.Init();
        Effect.Init();
        ResManage.Instance.ResInit();
        if (DataBase.IsExistsFile())
        {
            EnterHome();
        }
        else
        {
            StartCoroutine(FileConfig());
        }
    

    }


    /// <summary>
    /// Keeps the configuration view open until DataBase.FileConfig finishes, and only then enters
    /// the home screen.
    /// </summary>
    IEnumerator FileConfig()
    {
        ViewFileConfig.Open();
        yield return StartCoroutine(DataBase.FileConfig());
        ViewFileConfig.Close();
        EnterHome();
    }


    void EnterHome()
    {
        ViewNav.Open();
        HTTPSend.FastLogin(Result);
    }

    void Result(Hashtable table)
    {
        PlayerInfo.Init(table);
        PlotManage.Instance.Init();
        ViewHome.PlotSync();
    }





    float time = 0;
    float tmpTime = 0;
    void Update()
    {
        //返回按键按下
        if (Input.GetKeyDown(KeyCode.Escape))
        {
        }

        if (Input.GetMouseButtonDown(0))
        {
            
            Effect.Play("Effect_Click", ViewGlobal.UICamera.ScreenToWorldPoint(Input.mousePosition));
        }

        PhysicalRecovery();



    }

    void PhysicalRecovery()
    {

        // While Chicken is below 7, adds one every 60 seconds and refreshes the countdown view
        // about once a second. For example, after 12.5 seconds it shows (int)(60 - 12.5) = 47.
        if (PlayerInfo.Chicken < 7)
        {
            time += Time.deltaTime;

            tmpTime += Time.deltaTime;

            if (tmpTime > 1)
            {
                tmpTime = 0;
                ViewHome.CountDown((int)(60 - time));
            }


            if (time > 60)
            {
                time = 0;
                PlayerInfo.ChickenAdd();
            }
        }
    }




    void OnApplicationFocus()
    {
        PlotManage.Instance.DataSave();
    }


    void OnApplicationQuit()
    {
        // Stores the leave time as a local date string, then saves plot data as on focus changes.
        PlayerPrefs.SetString("LeaveTime", System.DateTime.Now.ToString());

        PlotManage.Instance.DataSave();
    }
}
