using UnityEngine;
using System.Collections.Generic;

public class MasterProgress : MonoBehaviour {

	#region gameplay values
	public int 						gameMainChapter 	/* main story chapter we're on */;
	public Dictionary<string,object>gameSubQuests		/* we cant determine how many there are */;
	//current values
	public int						cScene							/* current scene we are */;
	public string					cZone							/* current zone we are */;
	public string					cBattle							/* current battle we are */;
	public string					cCutscene						/* current cutscene we are */;
	public Vector3					cPosition						/* player's position */;
	#endregion
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// New-game values. cScene is the scene index StartGameplay passes to GoToScene, and cPosition
	/// starts 2 units up.
	/// </summary>
	public void ResetGameValues(){
		gameMainChapter=1;
		gameSubQuests=new Dictionary<string,object>();

		cScene=DefineValues.sceneIndexZone;
		cZone="zonetest_a";
		cPosition=new Vector3(0,2,0);
	}
}
