/*
 * Plain record of one story's settings and player state. Its fields are public, and the
 * constructor assigns each of its seventeen parameters to the field of the same name, in
 * declaration order.
 */
using UnityEngine;

public class Story {
	public byte id;
	public string name;
	public string tip;
	public string roles;
	public int startId;
	public int charmLimit;
	public int mobilitySpend;
	public int moneySpend;
	public int firstCharm;
	public int charmReward;
	public int intimacyReward;
	public bool isLoad;
	public bool isDownLoad;
	public bool isPay;
	public float complete;
	public int failCount;
	public bool isPass;//1表示通过，0表示没通过
	public Story(byte id,string name,string tip,string roles,int startId,int charmLimit,int mobilitySpend,int moneySpend,int firstCharm,int charmReward,int intimacyReward,
	             bool isLoad,bool isDownLoad,bool isPay,float complete,int failCount,bool isPass)
	{
		this.id=id;
		this.name=name;
		this.tip=tip;
		this.roles=roles;
		this.startId=startId;
		this.charmLimit=charmLimit;
		this.mobilitySpend=mobilitySpend;
		this.moneySpend=moneySpend;
		this.firstCharm=firstCharm;
		this.charmReward=charmReward;
		this.intimacyReward=intimacyReward;
		this.isLoad=isLoad;
		this.isDownLoad=isDownLoad;
		this.isPay=isPay;
		this.complete=complete;
		this.failCount=failCount;
		this.isPass=isPass;
	}


}
