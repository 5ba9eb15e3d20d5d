/*
 * On Start it finds the master object and, if there is one, asks it to focus this object; when
 * focus arrives it logs a check and requests the title scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class InitCore : MonoBehaviour {
	
	GameObject 						masterObj;
	
	// Use this for initialization
	void Start () {
		masterObj=GameObject.Find(DefineValues.labelMasterObject);
		if(masterObj){
			masterObj.SendMessage("setFocus",gameObject);
		}
	}
	
	public void gotFocus(){
		Debug.Log("System Check: Load/Save/Check system configuration...");
		Dictionary<string,object> param=new Dictionary<string,object>();
		param["scene"]=DefineValues.sceneIndexTitle;
		masterObj.SendMessage("GoToScene",param);
	}

}
