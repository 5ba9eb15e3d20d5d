/*
 * Ensures a master object exists in any scene by instantiating the prefab under the shared name
 * when none is found, then destroys its own object.
 */
using UnityEngine;

public class MasterInit : MonoBehaviour {	//	FORCES ALL TO BE LOADED FROM WHATEVER SCENE

  public GameObject masterObject;

  private void Awake() {
    if ( masterObject ) {
      GameObject go = GameObject.Find( DefineValues.labelMasterObject );
      if ( !go ) {
        go = ( GameObject )Object.Instantiate( masterObject );
        go.name = DefineValues.labelMasterObject;
      }
    }

    Destroy( this.gameObject );
  }
}
