/*
 * Loads every prefab under Resources/Effect into a name-keyed table, and Play spawns a copy at a
 * given position with the prefab's own rotation; Init must run once before Play, and prefab names
 * must be unique or Add throws.
 */
using UnityEngine;
using System.Collections.Generic;

public class Effect {
	private static Dictionary<string,GameObject> effectDic=new Dictionary<string, GameObject>();

	public static void Init(){
		GameObject[] effects=Resources.LoadAll<GameObject>("Effect");
		for(int i=0;i<effects.Length;i++){
			effectDic.Add(effects[i].name,effects[i]);
		}
	}

	public static void Play(string name,Vector3 pos){
		GameObject effect=effectDic[name];
		Object.Instantiate(effect,pos,effect.transform.rotation);
	}
}
