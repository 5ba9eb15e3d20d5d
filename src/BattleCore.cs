/*
 * Scene controller that fetches the master object on StartUp, asks it for focus once the fade-out
 * ends, then switches input to gui mode and unlocks it when focus arrives. Two on-screen buttons
 * request other scenes through the master.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleCore : MonoBehaviour {
	
	GameObject 						masterObj;

	public void StartUp(Dictionary<string,object> objParams){
		// masterObj stays null until StartUp runs, and fadeOutFinished and the buttons all rely on
		// it.
		masterObj=GameObject.Find(DefineValues.labelMasterObject);
		Debug.Log(Application.loadedLevelName+": Startup");
	}
	
	public void fadeOutFinished(){
		masterObj.SendMessage("setFocus",gameObject);
	}
	
	public void gotFocus(){
		masterObj.SendMessage("guiMode");
		masterObj.SendMessage("unlockInput");
	}
	
	void OnGUI(){
		if( GUI.Button(new Rect(10, 10, 100, 30),"TITLE")){
			GoToScene(DefineValues.sceneIndexTitle);
		}
		if( GUI.Button(new Rect(10, 50, 100, 30),"ZONE")){
			GoToScene(DefineValues.sceneIndexZone);
		}
	}
	void GoToScene(int index){
		Dictionary<string,object> parameter=new Dictionary<string, object>();
		// The index is boxed under "scene", and MasterFadeInFadeOut.GoToScene unboxes it with an
		// int cast.
		parameter["scene"]=index;
		masterObj.SendMessage("GoToScene",parameter);
	}
}
