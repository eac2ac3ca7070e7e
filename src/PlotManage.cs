using UnityEngine;
using System.Collections;

/// <summary>
/// 剧情管理: the twelve stories, entering one, its ends, restart, quit and saving.
/// </summary>
public class PlotManage
{
    private static PlotManage instance;

    private PlotManage()
    {

    }

    public static PlotManage Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PlotManage();
            }
            return instance;
        }
    }

    /// <summary>
    /// True while a story is being played.
    /// </summary>
    public static bool InGame;

    static Story[] stories;

    /// <summary>
    /// 当前章节ID
    /// </summary>
    private byte curPlotID = 1;

    /// <summary>
    /// True while the current story's data and progress are loaded.
    /// </summary>
    private bool isLoaded;

    /// <summary>
    /// Reads the stories saved by DataBase. Stories 4 to 12 are bought where the server's
    /// PlotUnlockState has '1' at index id-1.
    /// </summary>
    public void Init()
    {
        string json = ES2.Load<string>(DataBase.dynamicPath + "GameFiles/StoryData.txt");
        ArrayList arr = (ArrayList)NGUIJson.jsonDecode(json);
        stories = new Story[arr.Count];
        for (int i = 0; i < arr.Count; i++)
        {
            Hashtable t = (Hashtable)arr[i];
            Story story = new Story(byte.Parse(t["id"].ToString()), t["name"].ToString(), t["tip"].ToString(), t["roles"].ToString(),
                int.Parse(t["startId"].ToString()), int.Parse(t["charmLimit"].ToString()), int.Parse(t["mobilitySpend"].ToString()),
                int.Parse(t["moneySpend"].ToString()), int.Parse(t["firstCharm"].ToString()), int.Parse(t["charmReward"].ToString()),
                int.Parse(t["intimacyReward"].ToString()), (bool)t["isLoad"], (bool)t["isDownLoad"], (bool)t["isPay"],
                float.Parse(t["complete"].ToString()), int.Parse(t["failCount"].ToString()), (bool)t["isPass"]);
            if (story.id > 3)
            {
                story.isPay = PlayerInfo.PlotUnlockState[story.id - 1] == '1';
            }
            stories[i] = story;
        }
    }

    public static Story GetStory(int id)
    {
        return stories[id - 1];
    }

    public void SetCurPlotID(byte id)
    {
        curPlotID = id;
    }

    public bool isFirstPlot()
    {
        return curPlotID == 1;
    }

    public static int PlotFailCount()
    {
        return GetStory(Instance.curPlotID).failCount;
    }

    /// <summary>
    /// 进入剧情: costs a chicken unless the chickens are unlimited.
    /// </summary>
    public void ClickEnterStory()
    {
        if (!PlayerInfo.MaxChicken)
        {
            if (PlayerInfo.Chicken <= 0)
            {
                ViewMsg.SimpleOpen("鸡腿不足，请稍后再来");
                return;
            }
            PlayerInfo.ChickenSub();
        }
        CoroutineRunner.StartCoroutineRunner(EnterStory());
    }

    /// <summary>
    /// The dialog screen opens under the loading screen first: the roles are loaded into it. A
    /// story whose progress failed to load is not counted as loaded, so its progress is not saved.
    /// </summary>
    IEnumerator EnterStory()
    {
        ViewNav.Close();
        ViewLoad.Open();
        ViewDialog.Open();
        PlotData.progressData = null;
        yield return CoroutineRunner.StartCoroutineRunner(PlotData.Init(curPlotID));
        isLoaded = PlotData.progressData != null;
        ViewLoad.Close();
        DialogControl.Instance.DialogStart(GetStory(curPlotID).startId);
        InGame = true;
    }

    /// <summary>
    /// 通关: passing story 1 or 2 opens the next one.
    /// </summary>
    public void PlotPass()
    {
        Story story = GetStory(curPlotID);
        story.isPass = true;
        if (curPlotID < 3)
        {
            GetStory(curPlotID + 1).isLoad = true;
            ViewHome.UnlockItem(curPlotID + 1);
        }
        story.complete = PlotData.GetProgress();
        DataSave();
        InGame = false;
        ViewResult.ShowSuccess();
    }

    /// <summary>
    /// 失败
    /// </summary>
    public void GameFail()
    {
        Story story = GetStory(curPlotID);
        story.failCount++;
        story.complete = PlotData.GetProgress();
        DataSave();
        InGame = false;
        ViewResult.ShowFail();
    }

    public void Restart()
    {
        DialogControl.Instance.DialogStart(GetStory(curPlotID).startId);
        InGame = true;
    }

    /// <summary>
    /// 退出剧情: the story's data is cleared so that another can load.
    /// </summary>
    public void QuitGame()
    {
        DataSave();
        PlotData.DataClear();
        isLoaded = false;
        InGame = false;
    }

    /// <summary>
    /// 数据保存: the stories, and the current story's progress while it is loaded. Nothing is
    /// saved before the stories are read at login.
    /// </summary>
    public void DataSave()
    {
        if (stories == null)
            return;
        ArrayList arr = new ArrayList();
        foreach (Story s in stories)
        {
            Hashtable t = new Hashtable();
            t["id"] = s.id;
            t["name"] = s.name;
            t["tip"] = s.tip;
            t["roles"] = s.roles;
            t["startId"] = s.startId;
            t["charmLimit"] = s.charmLimit;
            t["mobilitySpend"] = s.mobilitySpend;
            t["moneySpend"] = s.moneySpend;
            t["firstCharm"] = s.firstCharm;
            t["charmReward"] = s.charmReward;
            t["intimacyReward"] = s.intimacyReward;
            t["isLoad"] = s.isLoad;
            t["isDownLoad"] = s.isDownLoad;
            t["isPay"] = s.isPay;
            t["complete"] = s.complete;
            t["failCount"] = s.failCount;
            t["isPass"] = s.isPass;
            arr.Add(t);
        }
        ES2.Save<string>(NGUIJson.jsonEncode(arr), DataBase.dynamicPath + "GameFiles/StoryData.txt");
        if (isLoaded)
            PlotData.ProgressSave();
    }
}
