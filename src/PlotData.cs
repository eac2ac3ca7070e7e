/*
 * Loads one story at a time into static lookup tables served by id, plus a progress record of
 * which buttons and choices were read. Init runs AssetInit, RoleInit and DataInit in turn, then
 * loads progress; AssetInit goes first because it sets plotID and path, which the later steps
 * build their URLs from. Textures, sounds and widgets come from a public bundle and a story
 * bundle, roles from Resources and a role bundle, and the event, choice, button and dialog tables
 * from JSON in a data bundle. Tables fill with Add, so DataClear must run before another story
 * loads.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// One story step as read from a BaseEvent row; roles always has three slots, any of which may be
/// null, and textId is the key GetText resolves.
/// </summary>
public struct BaseObject
{
	public int id;
	public int chooseID;
	public int nextId;
	public byte bgId;//背景id
	public byte musicId;//音乐id
	public RoleObject[] roles;//主角的显示信息
	public string widget;//小物件显示状态
	public string effect;
	public byte soundId;//音效效果
	public int textId;
	public byte curRole;
	public string eventId;
	public BaseObject(int id,int chooseID,int nextId,byte bgId,byte musicId,RoleObject[] roles,string widget,string effect,byte soundId,int textId,byte curRole,string eventId)
	{
		this.id=id;
		this.chooseID=chooseID;
		this.nextId=nextId;
		this.bgId=bgId;
		this.musicId=musicId;
		this.roles=roles;
		this.widget=widget;
		this.effect=effect;
		this.soundId=soundId;
		this.textId=textId;
		this.curRole=curRole;
		this.eventId=eventId;
	
	}
}

public class PlotData : MonoBehaviour {
	/// <summary>
	/// Parsed Progress.txt for the current story; its btn and choose sub-tables map id strings to 1
	/// once read.
	/// </summary>
	public static Hashtable progressData;
	private  static Dictionary<int,BaseObject> baseEventList=new Dictionary<int, BaseObject>();
	private static Dictionary<int,string> dialogList=new Dictionary<int, string>();
	private static Dictionary<int,SelectObject> chooseList=new Dictionary<int, SelectObject>();
	private static Dictionary<int,BtnObject> btnList=new Dictionary<int, BtnObject>();

	private static Dictionary<byte,Texture> bgImageList=new Dictionary<byte, Texture>();
	private static Dictionary<byte,AudioClip> soundList=new Dictionary<byte, AudioClip>();
	private static Dictionary<int,Texture> widgetList=new Dictionary<int, Texture>();
	
	private static Dictionary<byte,Role> roleList=new Dictionary<byte, Role>();
	private static Dictionary<byte,AssetBundle> models=new Dictionary<byte, AssetBundle>();
	
	public static BaseObject GetBaseEvent(int id)
	{
		// An unknown id logs a warning and falls back to event 0, so the table must contain an
		// event with id 0.
		if(!baseEventList.ContainsKey(id))
		{
			ViewDebug.ShowWarn("GetBaseEvent:不存在此ID："+id);	
			return baseEventList[0];
		}
		
		return baseEventList[id];
	}
	
	public static string GetText(int id)
	{
		// A missing id yields a fixed placeholder message rather than null.
		if(!dialogList.ContainsKey(id))
		{
			return "没有找到对应文字";
		}
		
		return dialogList[id];
	}
	
	
	public static SelectObject GetChoose(int id)
	{
		// Shows the requested id on the debug view and warns when it is not in chooseList.
		ViewDebug.ShowChooseID(id);
		if(!chooseList.ContainsKey(id))
		{
			ViewDebug.ShowWarn("ChooseID:不存在此ID："+id);	
		}
		return chooseList[id];
	}
	
	public static BtnObject GetBtn(int id)
	{
		return btnList[id];
	}
	
	
	public static Texture GetImage(byte id)
	{
		return bgImageList[id];
	}

	public static AudioClip GetSound(byte id)
	{
		// A missing id returns null instead of indexing the table.
		if(!soundList.ContainsKey(id))
		{
			return null;
		}
		return soundList[id];
	}


	public static Texture GetWidget(int id)
	{
		return widgetList[id];
	}
	
	public static Role GetRole(byte id)
	{
		if(!roleList.ContainsKey(id))
		{
			Debug.Log("找不到role");
			return null;
		}
		return roleList[id];
	}


	/// <summary>
	/// 数据初始化
	/// </summary>
    public static bool assetFinish;
	public static IEnumerator Init(byte id)
	{
        // Each step is awaited through CoroutineRunner, so the next one starts only after the
        // previous one finishes.
        yield return CoroutineRunner.StartCoroutineRunner(AssetInit(id));
        yield return CoroutineRunner.StartCoroutineRunner(RoleInit());
        yield return CoroutineRunner.StartCoroutineRunner(DataInit());
        ProgressDataLoad();
	}
    static  string path;
    static byte plotID;
    static AssetBundle assetPublic;
    static AssetBundle assetPrivate;
    static WWW assetWww;
    private static IEnumerator AssetInit(byte id)
    {
        plotID = id;
        // Assets are read from the streaming assets path, not from the writable copy that DataBase
        // made.
        path = DataBase.defaultPath + "/";
        yield return 0;
        NGUIDebug.Log(plotID + "-开始资源加载：" + path);
        //公共资源
        assetWww = new WWW(path + "GameAsset/public/asset");
        yield return assetWww;
        if (assetWww.error != null)
        {
            NGUIDebug.Log("公共资源加载失败：" + assetWww.error);
        }
        else
        {
            assetPublic = assetWww.assetBundle;

            // All assets are loaded before Unload(false), which frees the bundle but keeps these
            // loaded objects usable.
            UnityEngine.Object[] assets = assetPublic.LoadAllAssets();
            assetPublic.Unload(false);
            foreach (UnityEngine.Object o in assets)
            {
                // The name prefix picks the table, and the text after the first three characters
                // is the key, e.g. an asset named bg_12 goes into bgImageList under 12; names with
                // other prefixes are ignored, and a key repeated between bundles throws on Add.
                if (o.name.StartsWith("bg"))
                {
                    bgImageList.Add(byte.Parse(o.name.Substring(3)), (Texture)o);
                }
                else if (o.name.StartsWith("mu"))
                {
                    soundList.Add(byte.Parse(o.name.Substring(3)), (AudioClip)o);
                }
                else if (o.name.StartsWith("wi"))
                {
                    widgetList.Add(int.Parse(o.name.Substring(3)), (Texture)o);
                }
            }
            NGUIDebug.Log("公共资源加载成功:");
        }
        assetWww.Dispose();
        //剧本资源
        NGUIDebug.Log("私有资源加载：" +  path + "GameAsset/story_" + plotID + "/asset");
        // The story's own bundle adds to the same tables on top of the public assets.
        assetWww = new WWW( path + "GameAsset/story_" + plotID + "/asset");
        yield return assetWww;
        if (assetWww.error != null)
        {
            NGUIDebug.Log("私有资源加载失败：" + assetWww.error);
        }
        else
        {
            assetPrivate = assetWww.assetBundle;
            UnityEngine.Object[] assets = assetPrivate.LoadAllAssets();
            assetPrivate.Unload(false);
            foreach (UnityEngine.Object o in assets)
            {
                if (o.name.StartsWith("bg"))
                {
                    bgImageList.Add(byte.Parse(o.name.Substring(3)), (Texture)o);
                }
                else if (o.name.StartsWith("mu"))
                {
                    soundList.Add(byte.Parse(o.name.Substring(3)), (AudioClip)o);
                }
                else if (o.name.StartsWith("wi"))
                {
                    widgetList.Add(int.Parse(o.name.Substring(3)), (Texture)o);
                }
            }
			assetWww.Dispose();
            NGUIDebug.Log("私有资源加载成功");
        }
    }
    
    /// <summary>
    /// Reads the four tables from plain text files under streaming assets instead of the data
    /// bundle, using the same parsers as DataInit.
    /// </summary>
    private static void TestDataInit()
    {
        string dataStr = File.ReadAllText(Application.streamingAssetsPath + "/GameAsset/story_" + plotID + "/BaseEvent.txt");
        ReadBaseEvent(dataStr);

        dataStr = File.ReadAllText(Application.streamingAssetsPath + "/GameAsset/story_" + plotID + "/ChooseList.txt");
        ReadChooseList(dataStr);

        dataStr = File.ReadAllText(Application.streamingAssetsPath + "/GameAsset/story_" + plotID + "/ButtonList.txt");
        ReadBtnList(dataStr);

        dataStr = File.ReadAllText(Application.streamingAssetsPath + "/GameAsset/story_" + plotID + "/Dialog.txt");
        ReadDialog(dataStr);
    }

    private static IEnumerator DataInit()
    {

        assetWww = new WWW(path + "GameAsset/story_" + plotID + "/data");
        yield return assetWww;
        if (assetWww.error != null)
        {
            NGUIDebug.Log("基础表加载失败：" + assetWww.error);
        }
        else
        {
            AssetBundle bundle = assetWww.assetBundle;
            // The four tables are parsed in a fixed order, and Unload(false) runs only after all
            // four text assets have been read.
            TextAsset table = bundle.LoadAsset<TextAsset>("BaseEvent");
            ReadBaseEvent(table.text);
            table = bundle.LoadAsset<TextAsset>("ChooseList");
            ReadChooseList(table.text);
            table = bundle.LoadAsset<TextAsset>("ButtonList");
            ReadBtnList(table.text);
            table = bundle.LoadAsset<TextAsset>("Dialog");
            ReadDialog(table.text);
            bundle.Unload(false);
        }


    }

    private static void ReadBaseEvent(string dataStr)
    {
        // Each row is parsed inside its own try, so a bad row is logged with the value i+2 and
        // skipped while later rows still load.
        ArrayList dataArr = (ArrayList)NGUIJson.jsonDecode(dataStr);
        for (int i = 0; i < dataArr.Count; i++)
        {
            try
            {
                //类型解析
                Hashtable table = (Hashtable)dataArr[i];
                // A role slot holds the string null when empty; otherwise its '&'-separated fields
                // are the role id, a byte passed on to RoleObject, a size, and two positions.
                RoleObject[] rSpri = new RoleObject[3];
                ArrayList arr = (ArrayList)table["roles"];
                for (int k = 0; k < 3; k++)
                {
                    if (!arr[k].Equals("null"))
                    {
                        string[] rDataArr = arr[k].ToString().Split('&');
                        byte roleId = byte.Parse(rDataArr[0]);
                        // Each position field is read as two four-character numbers, one starting
                        // at index 1 and one at index 6, then scaled by the view size.
                        float pX=float.Parse(rDataArr[3].Substring(1, 4));
                        float pY=float.Parse(rDataArr[3].Substring(6, 4));
						Vector3 pos1=new Vector3(pX*ViewGlobal.ViewWidth,pY*ViewGlobal.ViewHeight,0);
                        float pX2=float.Parse(rDataArr[4].Substring(1, 4));
                        float pY2=float.Parse(rDataArr[4].Substring(6, 4));
                        // The second x is pushed 300 units further out near either edge; with
                        // ViewWidth 1000, 0.05 gives -250, 0.95 gives 1250 and 0.5 gives 500.
                        if(pX2<0.1f){
							pX2=pX2*ViewGlobal.ViewWidth-300;
                        }
						else if(pX2>0.9f)
						{
							pX2=pX2*ViewGlobal.ViewWidth+300;
						}
						else
						{
							pX2*=ViewGlobal.ViewWidth;
						}
						
						Vector3 pos2=new Vector3(pX2,pY2*ViewGlobal.ViewHeight,0);
                        // Sizes are scaled by 0.7, so 1.0 becomes 0.7.
                        float size = float.Parse(rDataArr[2])*0.7f;
                        rSpri[k] = new RoleObject(roleId, byte.Parse(rDataArr[1]),size, pos1,pos2);     //第二个等于1或2指倒影方向
                    }
                    else
                    {
                        rSpri[k] = null;
                    }
                }


                string widget = table["widget"].ToString();
                string effect = table["effect"].ToString();
                int id = int.Parse(table["eventID"].ToString());
                int chooseID = int.Parse(table["chooseID"].ToString());
                int nextID = int.Parse(table["nextID"].ToString());
                byte imageID = byte.Parse(table["imageID"].ToString());
                byte musicID = byte.Parse(table["musicID"].ToString());
                byte SoundID = byte.Parse(table["soundID"].ToString());
                int content = int.Parse(table["content"].ToString());
                byte curRole=byte.Parse(table["curRole"].ToString());
                // The triggerID column becomes eventId, and content becomes textId.
                string eveID=table["triggerID"].ToString();
                baseEventList.Add(id, new BaseObject(id,chooseID,nextID, imageID, musicID, rSpri,widget,effect, SoundID, content,curRole,eveID));

            }
            catch (System.Exception e)
            {
                Debug.LogError("JsonStr: " + e.Message+"cur id is:"+(i+2));
            }

        }
        NGUIDebug.Log("baseEventList:" + baseEventList.Count);
    }



    private static void ReadChooseList(string dataStr)
    {
        // One try wraps the whole loop, so the first bad row ends parsing; rows already added stay
        // in chooseList.
        try
        {
            ArrayList dataArr = (ArrayList)NGUIJson.jsonDecode(dataStr);
            for (int i = 0; i < dataArr.Count; i++)
            {
                Hashtable table = (Hashtable)dataArr[i];
                int id = int.Parse(table["id"].ToString());
                byte bgID = byte.Parse(table["bgId"].ToString());
                byte mID = byte.Parse(table["musicId"].ToString());
                // btns is an '&'-separated list of button ids, e.g. 12&13 becomes {12, 13}.
                string[] arr = table["btns"].ToString().Split('&');
                int[] btns = new int[arr.Length];
                for (int k = 0; k < btns.Length; k++)
                {
                    btns[k] = int.Parse(arr[k]);
                }
                chooseList.Add(id, new SelectObject(id, bgID, mID, btns));
            }
            NGUIDebug.Log("chooseList:" + chooseList.Count);
        }
        catch (System.Exception e)
        {
            NGUIDebug.Log("ChooseListInit: " + e.Message);
        }
    }

    private static void ReadBtnList(string dataStr)
    {
        // Rows are parsed without a try block, so a malformed row throws out of DataInit.
        ArrayList dataArr = (ArrayList)NGUIJson.jsonDecode(dataStr);
        for (int i = 0; i < dataArr.Count; i++)
        {
            Hashtable table = (Hashtable)dataArr[i];
            int id = int.Parse(table["id"].ToString());
            int nextId = int.Parse(table["nextId"].ToString());
            byte uiBoxId = byte.Parse(table["uiBoxId"].ToString());
            int txtID = int.Parse(table["textId"].ToString());
            byte soundId = byte.Parse(table["soundId"].ToString());
            int eID = int.Parse(table["eventId"].ToString());
            int score = int.Parse(table["score"].ToString());
            btnList.Add(id, new BtnObject(id,nextId, uiBoxId, txtID, soundId, eID, score));
        }
        NGUIDebug.Log("BtnListInit:" + btnList.Count);
    }

    private static void ReadDialog(string dataStr)
    {
        ArrayList dataArr = (ArrayList)NGUIJson.jsonDecode(dataStr);
        for (int i = 0; i < dataArr.Count; i++)
        {
            Hashtable table = (Hashtable)dataArr[i];
            int id = int.Parse(table["id"].ToString());
            string txt = table["text"].ToString();
            dialogList.Add(id, txt);
        }
        NGUIDebug.Log("DialogInit:" + dialogList.Count);
    }

    public static IEnumerator RoleInit()
    {
        // Role_1 always comes from Resources and is stored under key 1 before the bundle roles are
        // added.
        GameObject ro = Resources.Load<GameObject>("Actor/Role_1");
        GameObject role = NGUITools.AddChild(ViewDialog.RoleContainer.gameObject, ro);
		// Roles are created under the dialog's role container and placed at (100,100,100).
		role.transform.position=Vector3.one*100;
        roleList.Add(1, role.GetComponent<Role>());
        assetWww = new WWW(path + "GameAsset/story_" + plotID + "/role");
        yield return assetWww;
        if (assetWww.error != null)
        {
            NGUIDebug.Log("角色加载失败：" + assetWww.error);
        }
        else
        {
        AssetBundle bundle = assetWww.assetBundle;
            UnityEngine.GameObject[] assets = bundle.LoadAllAssets<UnityEngine.GameObject>();
            bundle.Unload(false);

            foreach (UnityEngine.GameObject o in assets)
            {
            GameObject roleOb = NGUITools.AddChild(ViewDialog.RoleContainer.gameObject, o);
                roleOb.transform.position = Vector3.one * 100;
                // The key is the name after its first five characters, e.g. Role_3 gives 3; a
                // bundle role that also parses to 1 would collide with Role_1 on Add.
                roleList.Add(byte.Parse(o.name.Substring(5)), roleOb.GetComponent<Role>());
            }
        }
        assetWww.Dispose();
        NGUIDebug.Log("角色加载加载成功:" + roleList.Count);
    }

    static void ProgressDataLoad()
    {
        try
        {
            // This is the file DataBase.CopyPlotData writes, in the same story folder.
            string json = ES2.Load<string>(DataBase.dynamicPath + "GameAsset/story_" + plotID + "/Progress.txt");
            progressData = (Hashtable)NGUIJson.jsonDecode(json);
        }
        catch (System.Exception)
        {
            // If loading or parsing fails, the copy from the bundle is started again and the
            // player is told to restart.
            CoroutineRunner.StartCoroutineRunner(DataBase.CopyPlotData("/GameAsset/story_" + plotID + "/"));
            ViewMsg.OpenWarn("存档文件异常,重启游戏");
        }
    }

	public static void DataClear()
	{
		// Role objects are destroyed before the tables are cleared, and UnloadUnusedAssets runs
		// last to release textures and clips no longer referenced.
		assetWww.Dispose ();
		foreach(Role r in roleList.Values){
			Destroy(r.gameObject);
		}
		roleList.Clear ();
		bgImageList.Clear();
		soundList.Clear();
		widgetList.Clear();
		baseEventList.Clear ();
		chooseList.Clear ();
		btnList.Clear ();
		dialogList.Clear();
		Resources.UnloadUnusedAssets();
	}
	//标记按钮为已阅读
	public static void SetBtnProgress(int id)
	{
		// Progress changes stay in memory until ProgressSave writes them.
		Hashtable btn=(Hashtable)progressData["btn"];
		btn[id.ToString()]=1;
	}
	//标记选项为已阅读
	public static void SetChooseProgress(int id)
	{
		Hashtable choose=(Hashtable)progressData["choose"];
		choose[id.ToString()]=1;
	}
	//判断某个选项是否为已阅读
	public static bool ChooseVailable(int id)
	{
		Hashtable choose=(Hashtable)progressData["choose"];
		// Returns true only when the stored value parses to 1.
		byte cur=byte.Parse(choose[id.ToString()].ToString());
		if(cur==1)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	//获取当前的完成进度
	public static float GetProgress()
	{
		// The result is the share of btn entries set to 1 plus PlotFailCount()/100, capped at 1;
		// e.g. 30 of 60 read with 5 fails gives 0.5 + 0.05 = 0.55.
		int progress=0;
		Hashtable btn=(Hashtable)progressData["btn"];
		foreach(DictionaryEntry entry in btn)
		{
			byte cur=byte.Parse(entry.Value.ToString());
			if(cur==1)
			{
				progress++;
			}
		}
		float pro=progress/(float)btn.Count;
        pro += PlotManage.PlotFailCount() / 100f;
        pro=Mathf.Min(pro,1);
        return pro;
	}



    #region 数据保存
	//数据保存
	public static void ProgressSave()
	{
	 	// Writes back to the same Progress.txt path that ProgressDataLoad reads.
	 	string json = NGUIJson.jsonEncode(progressData);
		ES2.Save<string>(json,DataBase.dynamicPath+"GameAsset/story_"+plotID+"/Progress.txt");
	}
    #endregion	

}
