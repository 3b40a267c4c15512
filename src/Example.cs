/*
 * Starts Umeng analytics with an app key and channel when the scene starts, turns on its logging,
 * and draws two GUI buttons that report a level's start and finish.
 */
using UnityEngine;
using Umeng;

public class Example : MonoBehaviour {
	void Start () {
		Umeng.Analytics.StartWithAppKeyAndChannelId("app key", "App Store");
		Umeng.Analytics.SetLogEnabled(true);
	}
	
	void OnGUI () {
		if(GUI.Button(new Rect(150,100, 500, 100), "StartLevel")){
			Umeng.GA.StartLevel("your level name");
		}
		
		if(GUI.Button(new Rect(150,300, 500, 100), "FinishLevel")){
			Umeng.GA.FinishLevel("your level name");
		}
	}
}
