/*
 * Builds the zone scene on StartUp. It instantiates a zone prefab under the scenario object, picks
 * the main camera and camera-spot holder, starts the player and parents a character prefab to the
 * first spawn point. Once the fade-out ends, focus goes to the player, camera triggers switch the
 * active spot, and two buttons request other scenes through the master.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZoneCore : MonoBehaviour {
	public Camera					mainCamera;
	GameObject 						cameraHolder;
	GameObject 						currentCameraHolder;

	GameObject 						masterObj;
	GameObject 						playerObj;
	GameObject 						scenarioObj;

	public void StartUp(Dictionary<string,object> objParams){
		masterObj=GameObject.Find(DefineValues.labelMasterObject);

		// scenarioObj must be found before LoadZone, because the new zone is parented to it.
		scenarioObj=GameObject.Find(DefineValues.labelScenario);
		LoadZone("zonetest_a");

		playerObj=GameObject.Find(DefineValues.labelNavPlayerObject);
		if(playerObj){
			playerObj.SendMessage("StartUp");
		}

		GameObject pm=Instantiate(Resources.Load("character/charactertest_a", typeof(GameObject)))as GameObject;
		if(playerObj){
			// The spawn point is looked up as a child path under the player object with the suffix
			// 0.
			GameObject pSpawn=GameObject.Find(playerObj.name+"/"+DefineValues.labelNavPlayerPos+"0");
			pm.transform.parent=pSpawn.transform;
		}
		Debug.Log(Application.loadedLevelName+": Startup");
	}

	public void fadeOutFinished(){
		masterObj.SendMessage("setFocus",playerObj);
	}
	
	public void gotFocus(){
	}

	public void SwapCamera(string _camName){
		// Nothing happens if the zone has no camera-spot holder. Otherwise the old spot gets
		// CameraOff before the new one gets CameraOn with the main camera.
		if(cameraHolder){
			if(currentCameraHolder){
				currentCameraHolder.SendMessage("CameraOff");
			}
			currentCameraHolder=GameObject.Find(cameraHolder.name+"/"+_camName);
			currentCameraHolder.SendMessage("CameraOn",mainCamera);
			playerObj.SendMessage("SwapCamera");
		}

	}
	public void CamTriggerEnter(string _camName){
		// Swaps only when the entered spot differs from the active one or no spot is active yet,
		// so re-entering the current trigger does nothing.
		if(currentCameraHolder && currentCameraHolder.name!=_camName){
			SwapCamera(_camName);
		}else if(!currentCameraHolder){
			SwapCamera(_camName);
		}
	}

	
	void LoadZone(string _zoneName){
		GameObject zone=Instantiate(Resources.Load("zone/"+_zoneName, typeof(GameObject)))as GameObject;
		// Instantiate appends "(Clone)", which is 7 characters, so "zonetest_a(Clone)" becomes
		// "zonetest_a" and the camspots path lookup below works.
		zone.name=zone.name.Substring(0,zone.name.Length-7);

		Camera[] cameras=Camera.allCameras;
		// If several cameras carry the label, the last one listed wins; if none do, mainCamera
		// keeps its inspector value.
		foreach(Camera cam in cameras){
			if(cam.transform.gameObject.name==DefineValues.labelCameraObject){
				mainCamera=cam;
			}
		}
		cameraHolder=GameObject.Find(zone.name+"/"+DefineValues.labelCamspots);

		zone.transform.parent=scenarioObj.transform;
	}


	public void inputLeft(){
		Debug.Log("inputLeft");
	}
	public void inputRight(){
		Debug.Log("inputRight");
	}
	public void inputUp(){
		Debug.Log("inputUp");
	}
	public void inputDown(){
		Debug.Log("inputDown");
	}

	void OnGUI(){
		if( GUI.Button(new Rect(10, 10, 100, 30),"TITLE")){
			GoToScene(DefineValues.sceneIndexTitle);
		}
		if( GUI.Button(new Rect(10, 50, 100, 30),"BATTLE")){
			GoToScene(DefineValues.sceneIndexBattle);
		}
	}
	void GoToScene(int index){
		Dictionary<string,object> parameter=new Dictionary<string, object>();
		parameter["scene"]=index;
		masterObj.SendMessage("GoToScene",parameter);
	}
}
