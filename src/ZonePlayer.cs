/*
 * Moves a CharacterController player relative to a "chart" transform that follows the ground slope
 * and the camera's yaw. StartUp must run before Update does anything; it finds the scene objects,
 * clones the chart prefab and reads the input tolerance. Axis and button values arrive through the
 * input methods and are applied on the next Update. gotFocus and loseFocus toggle the master
 * object's input lock, and SwapCamera freezes chart yaw while the player is moving.
 */
using UnityEngine;

public class ZonePlayer : MonoBehaviour
{
	private GameObject masterObj;
	private GameObject mainObj;
	private ZoneCore zoneCore;
	private Camera mainCamera;
	private bool lockRotation;
	private bool isWalking;
	public float walkSpeed = 2f;
	public float runSpeed = 4f;
	public float gravity = 20f;
	private float axisTolerance;

	
	private Vector3 moveDirection = Vector3.zero;
	private Vector3 vertical;
	private Vector3 horizontal;
	
	private float xAxis;
	private float yAxis;
	
	public GameObject chartPlane;
	private Transform chart;
	private GameObject MeshHolder;
	private bool playerReady;
	
	public bool showInputGUI;
	
	public void StartUp(){
		
		masterObj = GameObject.Find(DefineValues.labelMasterObject);
		mainObj = GameObject.Find(DefineValues.labelMainObject);
		zoneCore = mainObj.GetComponent<ZoneCore>();
		mainCamera = zoneCore.mainCamera;
		chartPlane = Instantiate(chartPlane) as GameObject;
		chartPlane.name = "Directional Chart";
		chartPlane.transform.parent = mainObj.transform;
		chart = chartPlane.transform;
		
		GameObject inputMan = GameObject.Find(DefineValues.labelInputObject);
		InputManager script = inputMan.GetComponent<InputManager>();
		axisTolerance = script.floatTolerance;
		// Halved before use, so an input tolerance of 0.2 becomes a threshold of 0.1 on each
		// movement component.
		axisTolerance /= 2;
		
		// The mesh holder is looked up by path as this object's child whose name ends in "0".
		MeshHolder = GameObject.Find(this.gameObject.name+"/"+DefineValues.labelNavPlayerPos+"0");
		playerReady = true; 
	}
	
	public void gotFocus(){ 
		masterObj.SendMessage("navMode");
		masterObj.SendMessage("unlockInput");
		
		
		this.gameObject.SendMessage("turnOnInputTestGui");
		showInputGUI = true;
	}

	public void loseFocus(){
		xAxis = 0f;
		yAxis = 0f;
		this.gameObject.SendMessage("turnOffInputTestGui");
		masterObj.SendMessage("lockInput");
	}
	
	private void Update() {
		
		if(playerReady){
			
			RaycastHit hit; 
			int layerMask = 1 << 8;
			// The ray ignores layer 8 and hits every other layer.
			layerMask = ~layerMask;
			if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.down), out hit, 10.0f,layerMask)) {
				chart.position = transform.position;
				// This tilts the chart so its up axis matches the ground normal while keeping its
				// current heading.
				chart.rotation = Quaternion.FromToRotation(chart.up, hit.normal) * chart.rotation;
				
				if(!lockRotation){
					// Only the yaw is taken from the camera, so forward input follows the camera's
					// view.
					chart.rotation = Quaternion.Euler(chart.rotation.eulerAngles.x, mainCamera.gameObject.transform.rotation.eulerAngles.y ,chart.rotation.eulerAngles.z);
				}
			}
			
			// The vertical and horizontal vectors still hold the previous frame's values, because
			// they are recomputed further down.
			if(Mathf.Abs(vertical.x) < axisTolerance && Mathf.Abs(vertical.z) < axisTolerance && Mathf.Abs(horizontal.x) < axisTolerance && Mathf.Abs(horizontal.z) < axisTolerance){
				lockRotation = false;
			} else {
				Quaternion tmp = Quaternion.LookRotation(moveDirection);
				MeshHolder.transform.rotation = Quaternion.RotateTowards(MeshHolder.transform.rotation, tmp, 1000*Time.deltaTime);
				
				// This step strips pitch and roll, so the mesh only turns about the y axis.
				MeshHolder.transform.rotation = Quaternion.Euler(0, MeshHolder.transform.rotation.eulerAngles.y, 0);
				
			}
			
			CharacterController controller = GetComponent<CharacterController>();
			// Direction is rebuilt only while grounded; in the air the old direction is kept and
			// gravity keeps accumulating.
			if (controller.isGrounded && mainCamera) {
				
				Vector3 forward = chart.TransformDirection(0, 0, 1);
				Vector3 right = chart.TransformDirection( 1, 0, 0);
			
				vertical = (forward*yAxis);
				horizontal = (right*xAxis);
				
				moveDirection = transform.TransformDirection(vertical + horizontal);

				if (moveDirection.magnitude > 1)
					moveDirection.Normalize();
				
				if(isWalking){
					moveDirection *= walkSpeed;
				} else {
					moveDirection *= runSpeed;
				}
			}
			
			moveDirection.y -= gravity * Time.deltaTime;
			controller.Move(moveDirection * Time.deltaTime);
		}
	}
	
	public void SwapCamera(){
		if(Mathf.Abs(vertical.x) >= axisTolerance || Mathf.Abs(vertical.z) >= axisTolerance || Mathf.Abs(horizontal.x) >= axisTolerance || Mathf.Abs(horizontal.z) >= axisTolerance ){
			lockRotation = true;
		}
	}
	
	public void inputXaxis(float val){
		xAxis = val;
	}
	
	public void inputYaxis(float val){
		yAxis = val;
	}
	
	public void inputBup(){
		isWalking = false;
	}
	
	public void inputBdown(){
		isWalking = true;
	}
	
	private void OnTriggerEnter(Collider camTrigger){
		if(playerReady){
			// The name sent is that of the trigger collider's parent object.
			mainObj.SendMessage("CamTriggerEnter",camTrigger.gameObject.transform.parent.gameObject.name);
		}

	}
	
	public void inputStartDown(){
		showInputGUI = !showInputGUI;
		if(showInputGUI)
		this.gameObject.SendMessage("turnOnInputTestGui");
		else
		this.gameObject.SendMessage("turnOffInputTestGui");
	}
}
