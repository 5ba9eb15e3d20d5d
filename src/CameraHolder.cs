using UnityEngine;

/// <summary>
/// A camera spot in a zone. While it holds the camera it keeps it at its marker, facing its pivot.
/// </summary>
public class CameraHolder : MonoBehaviour {
	
	Camera							heldCamera;
	Transform						camMarker;
	Transform						pivotMarker;

	public void CameraOn(Camera _camera){
		heldCamera=_camera;
		camMarker=GameObject.Find(gameObject.name+"/"+DefineValues.labelCamHolder+"/"+DefineValues.labelCamMarker).transform;
		pivotMarker=GameObject.Find(gameObject.name+"/"+DefineValues.labelPivotHolder+"/"+DefineValues.labelPivotMarker).transform;
	}

	public void CameraOff(){
		heldCamera=null;
	}

	void Update(){
		if(heldCamera){
			heldCamera.transform.position=camMarker.position;
			heldCamera.transform.rotation=Quaternion.LookRotation(pivotMarker.position-camMarker.position);
		}
	}
}
