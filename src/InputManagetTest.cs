/*
 * Draws a debug overlay of controller buttons and tints each label by a per-button value. A value
 * of 1 draws it white and 0 draws it red. Input callbacks set these values, and turnOnInputTestGui
 * resets them all to 1 before showing the overlay.
 */
using UnityEngine;

public class InputManagetTest : MonoBehaviour {
	public bool 					showGui=false;
	
	void OnGUI(){
		
		if(showGui==true){
			
			// GUI.color is shared state, so each label sets it before drawing and restores white
			// afterwards. This keeps one tint from leaking into the next label.
			GUI.color =new Color(1,aVal,aVal,1);
			GUI.Label(new Rect(225,250,25,25), "A");
			GUI.color =Color.white;
			
			GUI.color =new Color(1,bVal,bVal,1);
			GUI.Label(new Rect(250,225,25,25), "B");
			GUI.color =Color.white;
			
			GUI.color =new Color(1,yVal,yVal,1);
			GUI.Label(new Rect(225,200,25,25), "Y");
			GUI.color =Color.white;
			
			GUI.color =new Color(1,stVal,stVal,1);
			GUI.Label(new Rect(150,225,40,25), "Start");
			GUI.color =Color.white;
			
			GUI.color =new Color(1,seVal,seVal,1);
			GUI.Label(new Rect(100,225,40,25), "Select");
			GUI.color =Color.white;
			
			GUI.color =new Color(1,lbVal,lbVal,1);
			GUI.Label(new Rect(50,150,25,25), "LB");
			GUI.color =Color.white;
			
			GUI.color =new Color(1,rbVal,rbVal,1);
			GUI.Label(new Rect(225,150,25,25), "RB");
			GUI.color =Color.white;
			
			GUI.color =new Color(1,upVal,upVal,1);
			GUI.Label(new Rect(50,200,25,25), "Up");
			GUI.color =Color.white;
			
			GUI.color =new Color(1,dnVal,dnVal,1);
			GUI.Label(new Rect(50,250,25,25), "Dn");
			GUI.color =Color.white;
			
			GUI.color =new Color(1,ltVal,ltVal,1);
			GUI.Label(new Rect(25,225,25,25), "Lt");
			GUI.color =Color.white;
			
			GUI.color =new Color(1,rtVal,rtVal,1);
			GUI.Label(new Rect(75,225,25,25), "Rt");
			GUI.color =Color.white;
		}
	}

	
	/// <summary>
	/// Each value ranges from 1 (released, white) to 0 (pressed, red) and starts at 1, so no button
	/// looks pressed at first.
	/// </summary>
	float 							yVal=1;
	float 							aVal=1;
	float 							bVal=1;
	float 							stVal=1;
	float 							seVal=1;
	float 							lbVal=1;
	float 							rbVal=1;
	float 							upVal=1;
	float 							dnVal=1;
	float 							ltVal=1;
	float 							rtVal=1;
	
	#region button functions
	public void inputYup(){
		yVal=1;
	}
	public void inputYdown(){
		yVal=0;
	}
	public void inputAup(){
		aVal=1;
	}
	public void inputAdown(){
		aVal=0;
	}
	public void inputBup(){
		bVal=1;
	}
	public void inputBdown(){
		bVal=0;
	}
	public void inputStartDown(){
		stVal=0;
	}
	public void inputStartUp(){
		stVal=1;
	}
	public void inputSelectDown(){
		seVal=0;
	}
	public void inputSelectUp(){
		seVal=1;
	}
	public void inputLBdown(){
		lbVal=0;
	}
	public void inputLBup(){
		lbVal=1;
	}
	public void inputRBdown(){
		rbVal=0;
	}
	public void inputRBup(){
		rbVal=1;
	}
	
	/// <summary>
	/// A digital direction marks its side pressed and clears the opposite side. There is no release
	/// call, so a side stays red until the opposite direction or an axis call resets it.
	/// </summary>
	public void inputLeft(){
		rtVal=1;
		ltVal=0;
	}
	public void inputRight(){
		ltVal=1;
		rtVal=0;
	}
	public void inputUp(){
		dnVal=1;
		upVal=0;
	}
	public void inputDown(){
		upVal=1;
		dnVal=0;
	}
	
	/// <summary>
	/// Both sides are reset to 1 first, so val=0 shows neither side pressed. For |val| up to 1 the
	/// tint is 1-|val|; for example, val=0.75 gives rtVal 0.25 and val=-1 gives ltVal 0.
	/// </summary>
	public void inputXaxis(float val){
		rtVal=1;
		ltVal=1;
		if(val>0){
			rtVal=Mathf.Abs(Mathf.Abs(val)-1);
		}else if(val<0){
			ltVal=Mathf.Abs(Mathf.Abs(val)-1);
		}
	}
	/// <summary>
	/// Uses the same mapping as inputXaxis: positive values tint Up and negative values tint Dn.
	/// </summary>
	public void inputYaxis(float val){
		upVal=1;
		dnVal=1;
		if(val>0){
			upVal=Mathf.Abs(Mathf.Abs(val)-1);
		}else if(val<0){
			dnVal=Mathf.Abs(Mathf.Abs(val)-1);
		}
	}
	
	#endregion
	
	#region gui calls
	/// <summary>
	/// Clears every value before showing the overlay, so any press recorded while it was hidden
	/// does not appear.
	/// </summary>
	public void turnOnInputTestGui(){
		yVal=1;
		aVal=1;
		bVal=1;
		stVal=1;
		seVal=1;
		lbVal=1;
		rbVal=1;
		upVal=1;
		dnVal=1;
		ltVal=1;
		rtVal=1;
		showGui=true;
	}
	
	public void turnOffInputTestGui(){
		showGui=false;
	}
	#endregion
}
