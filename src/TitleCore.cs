using UnityEngine;
using System.Collections.Generic;

public class TitleCore : MonoBehaviour {
	
	GameObject 						masterObj;

	public void StartUp(Dictionary<string,object> objParams){
		masterObj=GameObject.Find(DefineValues.labelMasterObject);
		Debug.Log(Application.loadedLevelName+": Startup");
	}

	public void fadeOutFinished(){
		masterObj.SendMessage("setFocus",gameObject);
	}

	public void gotFocus(){
		masterObj.SendMessage("guiMode");
	}


	// Update is called once per frame
	void Update () {
		
	}

	void OnGUI(){
		if( GUI.Button(new Rect(10, 10, 100, 30),"START")){
			masterObj.SendMessage("ResetGameValues");
			masterObj.SendMessage("StartGameplay");
		}

#if UNITY_EDITOR
		#else
		if( GUI.Button(new Rect(10, Screen.height-40, 100, 30),"EXIT APP")){

				Application.Quit();
			
		}
		#endif
	}
}
