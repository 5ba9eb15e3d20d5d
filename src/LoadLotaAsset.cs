using UnityEngine;
using System.Collections.Generic;

public class LoadLotaAsset : MonoBehaviour {
	public GameObject				fadeInFadeOut;
	GameObject						fadeInOutInstance;
	FadeInFadeOutCore				fadeInOutCore;
	MasterFadeInFadeOut				fadeInOutMaster;

	// Use this for initialization
	void Start () {
		GameObject master=GameObject.Find(DefineValues.labelMasterObject);
		if(master){
			fadeInOutMaster=master.GetComponent<MasterFadeInFadeOut>();
		}
	}

	public void LoadAssets(Dictionary<string,object> objParams){

		// Runs its own fade only when neither the master (if any) nor this object is fading; otherwise
		// loads straight away.
		if((!fadeInOutMaster || !fadeInOutMaster.FadeInFadeOutExist()) && fadeInOutInstance==null){

			//start a fadein here if there is a lot of stuff in here to see
			fadeInOutInstance=Instantiate(fadeInFadeOut,new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			fadeInOutCore=fadeInOutInstance.GetComponent<FadeInFadeOutCore>();
			fadeInOutCore.fadeIn(objParams);
		}else{
			//you can skip the fadeintoload
			Load();
		}
	}
	
	void fadeInCallback(){
		Load();
	}

	#region LOAD ASSET
	/// <summary>
	/// With its own fade, LoadReady waits for fadeOutCallback; without one it runs here.
	/// </summary>
	void Load(){
		Debug.Log("load stuff");
		if(fadeInOutInstance!=null){
			fadeInOutCore.fadeOut();
		}else{
			LoadReady();
		}
	}
	#endregion
	
	public void fadeOutCallback(){
		Destroy(fadeInOutInstance);
		fadeInOutInstance=null;
		LoadReady();
	}
	
	void LoadReady(){
		Debug.Log("internal load ready");
	}
}
