/*
 * Persistent master controller. It survives scene loads, finds or creates the input object once
 * and tracks which object has focus. It forwards focus and input-mode calls to the InputManager,
 * and after each level load it sends StartUp with a parameter dictionary to the scene's main
 * object.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterCore : MonoBehaviour {
	
	GameObject 						focusObject;
	public GameObject 				inputObject;
	GameObject 						inputObj;
	InputManager					inputCore;

	void Awake(){
		DontDestroyOnLoad(gameObject.transform.gameObject);
		
		// An input object already found by name is reused, and only a newly created instance gets
		// StartUp. inputCore is set only when inputObject is assigned, and setFocus and the
		// dispatcher methods need it.
		if(inputObject){
			inputObj=GameObject.Find(DefineValues.labelInputObject);
			if(!inputObj){
				inputObj=Instantiate(inputObject)as GameObject;
				inputCore=inputObj.GetComponent<InputManager>();
				inputObj.name=DefineValues.labelInputObject;
				inputCore.StartUp(gameObject);
			}else{
				inputCore=inputObj.GetComponent<InputManager>();
			}
		}
	}
	
	/// <summary>
	/// The old focus gets loseFocus before the field is replaced, and input is retargeted before
	/// the new object's gotFocus runs. BattleCore's gotFocus, for one, immediately sends guiMode
	/// and unlockInput back here.
	/// </summary>
	public void setFocus(GameObject _go){
		loseFocus(focusObject);
		focusObject=_go;
		inputCore.setFocus(focusObject);
		focusObject.SendMessage("gotFocus",null,SendMessageOptions.DontRequireReceiver);
	}
	void loseFocus(GameObject _go){
		if(_go){
			_go.SendMessage("loseFocus",null,SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnLevelWasLoaded(int level){
		Dictionary<string,object> objParams=new Dictionary<string, object>();
		objParams["master"]=gameObject;
		Dictionary<string,object> objVals=new Dictionary<string, object>();

		// Every case only breaks, so every level gets the same parameters: "master" is this object
		// and "data" is an empty dictionary. Only unlisted indexes log a message.
		switch(level){
			case 0:
				break;
			case DefineValues.sceneIndexTitle:
				break;
			case 2:
				break;
			case DefineValues.sceneIndexZone:
				break;
			case DefineValues.sceneIndexBattle:
				break;
			case 5:
				break;
			default:
				Debug.Log("Undefined scene loaded "+level);
				break;
		}
		objParams["data"]=objVals;
		GameObject go=GameObject.Find(DefineValues.labelMainObject);
		if(go){
			go.SendMessage("StartUp",objParams,SendMessageOptions.DontRequireReceiver);
		}
	}

	public void StartGameplay(){
		// The scene comes from MasterProgress, where ResetGameValues sets it to the zone index. It
		// is sent as GoToScene to this same object, and MasterFadeInFadeOut defines such a
		// receiver.
		int scene=gameObject.GetComponent<MasterProgress>().cScene;
		Dictionary<string,object> objParams=new Dictionary<string, object>();
		objParams["scene"]=scene;
		gameObject.SendMessage("GoToScene",objParams);
	}
	
	#region input dispatcher ////////////////////////////
	public void unlockInput(){
		inputCore.unlockInput();
	}
	public void lockInput(){
		inputCore.lockInput();
	}
	public void guiMode(){
		inputCore.guiMode();
	}
	public void navMode(){
		inputCore.navMode();
	}
	public void setInputMode(string _value){
		// Only these two mode names are forwarded; any other string is ignored.
		if(_value=="navMode" || _value=="guiMode"){
			inputObj.SendMessage(_value);
		}
	}
	#endregion ///////////////////////////////////////////

}
