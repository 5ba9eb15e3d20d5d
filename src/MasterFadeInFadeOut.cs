/*
 * Runs scene changes behind a fade. GoToScene locks input and spawns a fade object, and the
 * fade-in callback loads the scene asynchronously and then starts the fade-out. The fade-out
 * callback destroys the fade object and notifies every root object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MasterFadeInFadeOut : MonoBehaviour {
	public GameObject 				FadeInFadeOut;
	GameObject 						FadeInFadeOutInstance;

	public void GoToScene(Dictionary<string,object> _params){
		// A non-null instance marks a fade in progress, so requests made during one are dropped.
		if(FadeInFadeOutInstance==null){
			//call a lock input in master first
			gameObject.SendMessage("lockInput");

			if((int)_params["scene"]==DefineValues.sceneIndexBattle){
				_params["spinner"]=true;
			}
			_params["scope"]=gameObject;
			FadeInFadeOutInstance=Instantiate(FadeInFadeOut,new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			FadeInFadeOutInstance.SendMessage("fadeIn",_params);
		}
	}

	public void fadeInCallback(Dictionary<string,object> _parameters){
		StartCoroutine(SceneLoader((int)_parameters["scene"]));
	}

	#region SceneLoader
	IEnumerator SceneLoader(int index){
		AsyncOperation async = Application.LoadLevelAsync(index);
		yield return async;
		FadeInFadeOutInstance.SendMessage("fadeOut");
	}
	#endregion

	public void fadeOutCallback(){
		Destroy(FadeInFadeOutInstance);
		FadeInFadeOutInstance=null;
		
		// Only root objects get fadeOutFinished, and scene cores such as BattleCore then ask the
		// master for focus.
		GameObject[] go=FindObjectsOfType(typeof(GameObject))as GameObject[];
		foreach(GameObject o in go){
			//remove children in this resulting loop since we're just looking for copies of objects
			//on the root directory of the scene
			if(o && o.transform.parent==null){
				o.gameObject.SendMessage("fadeOutFinished",null,SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	public bool FadeInFadeOutExist(){
		bool exist=false;
		if(FadeInFadeOutInstance!=null){
			exist=true;
		}
		return exist;
	}
}
