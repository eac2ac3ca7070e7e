/*
 * Sets up a platform name and two root paths, then on first run copies the shipped story data into
 * a writable folder. Init must run before the other members, because every copy builds its paths
 * from defaultPath and dynamicPath. FileConfig first writes StoryData.txt, the file IsExistsFile
 * checks for. It then copies each story's data bundle one at a time, waiting on CopyPlotData for
 * each.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;


public class DataBase
{
    public static string version = "1.2.02";
    public static string curPlatform;
    public static float curVersion;
    public static bool verUpdate;
    private string curVerInfo;
    public static string servPath;
    public static string defaultPath;
    public static string dynamicPath;


    /// <summary>
    /// 平台与路径初始化
    /// </summary>
    public static void Init()
    {
        Application.targetFrameRate = 0;
		NGUIDebug.Log ("width:" + Screen.width + " hight:" + Screen.height);
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            curPlatform = "IOS";
            defaultPath = "File:///" + Application.streamingAssetsPath;
            // dynamicPath ends in a slash, so callers append relative names directly.
            dynamicPath = Application.persistentDataPath + "/";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            curPlatform = "Android";
            defaultPath = Application.streamingAssetsPath;
            dynamicPath = Application.persistentDataPath + "/../../../../Constellation/";
        }
        else
        {
            curPlatform = "Windows";
            defaultPath = "File:///" + Application.streamingAssetsPath;
            dynamicPath = Application.persistentDataPath + "/../../../../Constellation/";
        }
        NGUIDebug.Log("defaultPath:" + defaultPath + "\ndynamicPath:" + dynamicPath + "\ncurPlatform:" + curPlatform+"\nDeviceID:"+PlayerInfo.DeviceID);
    }
    /// <summary>
    /// 首次开启游戏 原始文件状态
    /// </summary>
    /// <returns><c>true</c>, 如果存在文件 <c>false</c> 如果不存在</returns>
    public static bool IsExistsFile()
    {
		return ES2.Exists(dynamicPath + "GameFiles/StoryData.txt");
	}

	public static IEnumerator FileConfig()
	{

		Directory.CreateDirectory(dynamicPath + "/GameAsset/public");
        CopyFile("GameFiles/StoryData");
        NGUIDebug.Log("StoryData OK");
        ViewFileConfig.ShowFileLabel("StoryData");

        // i runs 1 through 12, so story_1 to story_12 are copied in order, each finishing before
        // the next starts.
        for (int i = 1; i < 13; i++)
        {
            yield return CoroutineRunner.StartCoroutineRunner(CopyPlotData("/GameAsset/story_" + i + "/"));
            NGUIDebug.Log("story_" + i + "  OK");
            ViewFileConfig.ShowFileLabel("story_" + i + "  OK");
        }

    }

    //拷贝Resources里的文件到持久化路径
    public static void CopyFile(string file)
    {
		TextAsset sd= Resources.Load<TextAsset> (file);
		// The text is saved under dynamicPath with .txt added, e.g. GameFiles/StoryData becomes
		// dynamicPath + GameFiles/StoryData.txt.
		ES2.Save<string> (sd.text,  dynamicPath+ file + ".txt");
    }
	//拷贝剧本资源
	private static IEnumerator CopyPlotAsset(string file){
		WWW www=new WWW(defaultPath+file);
		yield return www;
		if(www.error!=null){
			NGUIDebug.Log("err:"+www.error);		
			yield break;
		}
		
		File.WriteAllBytes(dynamicPath+file,www.bytes);
		www.assetBundle.Unload(true);	
	}

    //拷贝剧本数据
    public static IEnumerator CopyPlotData(string file)
    {
        WWW www = new WWW(defaultPath + file+"data");
        yield return www;
        // On a load error the copy is skipped and neither file is written.
        if (www.error != null)
        {
            NGUIDebug.Log("err:" + www.error);
            yield break;
        }
        AssetBundle bundle = www.assetBundle;
        // Pulls the Progress text out of the bundle and saves it as Progress.txt in the story
        // folder, the file PlotData.ProgressDataLoad later reads; the raw bundle bytes are then
        // written there as data.
        TextAsset progress = bundle.LoadAsset<TextAsset>("Progress");
        ES2.Save<string>(progress.text,dynamicPath + file + "Progress.txt");

        File.WriteAllBytes(dynamicPath + file+"data", www.bytes);
        // Unload(true) frees the bundle and the Progress asset taken from it, after both writes
        // are done.
        www.assetBundle.Unload(true);
    }




   
}
