/*
 * Holds the player's login state and a stamina counter named chicken, which is stored in
 * PlayerPrefs and shown through ViewHome.ChickenBarUpdate after each change. Init refills the
 * counter from the time away, then calls InfoSync, which copies the server fields and checks the
 * version.
 */
using UnityEngine;
using System.Collections;

public class PlayerInfo : MonoBehaviour {
	private static string version="1.0";
	public static string DeviceID{
		get{return SystemInfo.deviceUniqueIdentifier;}
	}
	public static string Version{
		get{return version;}
	}
	private static string id;
	public static string ID
	{
		get{return id;}
	}
	private static int chicken;
	public static int Chicken
	{
		get{return chicken;}
	}
	private static string plotUnlockState;
	public static string PlotUnlockState
	{
		get{return plotUnlockState;}
	}
	private static bool maxChicken;
	public static bool MaxChicken
	{
		get{return maxChicken;}
	}

	//登陆初始化
	public static void Init(Hashtable table){
		// One point is restored per whole minute since the stored leave time, up to seven; e.g. 3
		// stored and 2 minutes away gives 5, while 20 minutes away gives 7.
		System.DateTime leaveTime=System.DateTime.Parse(PlayerPrefs.GetString("LeaveTime","2015-05-07"));
		System.TimeSpan timeSpan=System.DateTime.Now-leaveTime;
		int total=(int)timeSpan.TotalMinutes;
		chicken=PlayerPrefs.GetInt("Chicken",7);	
		if(chicken<7){
			int addChicken=7-chicken;
			addChicken=Mathf.Min(addChicken,total);
			chicken+=addChicken;
			PlayerPrefs.SetInt("Chicken",chicken);
		}
		ViewHome.ChickenBarUpdate();

		InfoSync(table);
	}
	//信息接受
	public static void InfoSync(Hashtable table){	
		id=table["ID"].ToString();
		plotUnlockState=table["PlotUnlockState"].ToString();
		// MaxChicken is true only when the server value is exactly 1.
		maxChicken=table["MaxChicken"].ToString().Equals("1");
		VersionCheck(table["Version"].ToString());

	}
	//体力处理
	public static void ChickenAdd(){
		chicken++;	
		PlayerPrefs.SetInt("Chicken",chicken);
		ViewHome.ChickenBarUpdate();
	}
	
	public static void ChickenSub(){
		chicken--;
		PlayerPrefs.SetInt("Chicken",chicken);
		ViewHome.ChickenBarUpdate();	
	}
	
	public static void ChickenFull(){
		chicken=7;
		PlayerPrefs.SetInt("Chicken",chicken);
		ViewHome.ChickenBarUpdate();		
	}
	//版本验证
	static void VersionCheck(string ver){
		// Only the part before the first dot is compared, using this class's own version; e.g.
		// local 1.0 against server 2.1 compares 1 with 2 and shows the warning.
		string serverV=ver.Split('.')[0];
		string curV=version.Split('.')[0];
		if(int.Parse(curV)<int.Parse(serverV)){
			ViewMsg.OpenWarn("当前版本过低，请更新");
		}
	}
	
	
}
