using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Polls buttons and three axis sources every frame and forwards them to focusObject by
/// SendMessage. It does nothing while locked, which is the start state, or while there is no focus.
/// </summary>
public class InputManager : MonoBehaviour {

  private GameObject focusObject;	//	Focus on a GameObject to be targeted for user input.
  private bool bolXaxisDown;		//	BOOL - If a user has lifted the finger off of the specified axis or button
  private bool bolYaxisDown;		//	BOOL - If a user has lifted the finger off of the specified axis or button
  private float xAxisSpeedChange;	//	FLOAT (time) - A delay counter for changing speed
  private float xAxisNextTic;		//	FLOAT (time) - A timed method by how long an axis or button has been held.
  private bool xAxisSpeedOn;		//	BOOL - A user has held a direction long enough to trigger a speed change.
  private float yAxisSpeedChange;	//	FLOAT (time) - A delay counter for changing speed
  private float yAxisNextTic;			//	FLOAT (time) - A delay to only trigger a button hold once.
  private bool yAxisSpeedOn;			//	BOOL - A user has held a direction long enough to trigger a speed change.

  public bool isLocked = true;		//	BOOL - Stop all button Input.

  //	These values we would check to see if any movement was made by the thumbstick or
  //	if something else is interfering with our input.
  public string inputType = "gui";
  public float floatTolerance = .35f;
  public float holdTime = 1.5f;
  public float slowDeferred = .75f;
  public float fastDeferred = .15f;

  private void Awake () {
    DontDestroyOnLoad(transform.gameObject);
  }

  public void StartUp (GameObject _go) {
    Dictionary<string, object> temp = new Dictionary<string, object>();
    temp.Add ("type", "input");
    temp.Add ("val", gameObject);
  }

  /*	UPDATE METHODS	*/

	void Update () {
    if ( !isLocked && focusObject != null ) {

      //	CONTROLLER
      if ( Input.GetButtonDown( "ButtonStart" ) ) {
        // Down and Up messages fire once, on their frames. Hold messages fire every frame while
        // held, including the Down frame. Start and A have no hold message.
        focusObject.SendMessage ("inputStartDown", null, SendMessageOptions.DontRequireReceiver);
      }
      if ( Input.GetButtonUp( "ButtonStart" ) ) {
        focusObject.SendMessage ("inputStartUp", null, SendMessageOptions.DontRequireReceiver);
      }
      if ( Input.GetButtonDown( "ButtonSelect" ) ) {
        focusObject.SendMessage ("inputSelectDown", null, SendMessageOptions.DontRequireReceiver);
      }
      if ( Input.GetButtonUp( "ButtonSelect" ) ) {
        focusObject.SendMessage ("inputSelectUp", null, SendMessageOptions.DontRequireReceiver);
      }
      if (Input.GetButton("ButtonSelect")) {
        focusObject.SendMessage ("inputSelectHold", null, SendMessageOptions.DontRequireReceiver);
      }
      if ( Input.GetButtonDown( "ButtonA" ) ) {
        focusObject.SendMessage ("inputAdown", null, SendMessageOptions.DontRequireReceiver);
      }
      if ( Input.GetButtonUp( "ButtonA" ) ) {
        focusObject.SendMessage ("inputAup", null, SendMessageOptions.DontRequireReceiver);
      }
      if ( Input.GetButtonDown( "ButtonB" ) ) {
        focusObject.SendMessage ("inputBdown", null, SendMessageOptions.DontRequireReceiver);
      }
      if ( Input.GetButtonUp( "ButtonB" ) ) {
        focusObject.SendMessage ("inputBup", null, SendMessageOptions.DontRequireReceiver);
      }
      if ( Input.GetButton("ButtonB") ) {
        focusObject.SendMessage ("inputBhold", null, SendMessageOptions.DontRequireReceiver);
      }
      if ( Input.GetButtonDown( "ButtonY" ) ) {
        focusObject.SendMessage ("inputYdown", null, SendMessageOptions.DontRequireReceiver);
      }
      if ( Input.GetButtonUp( "ButtonY" ) ) {
        focusObject.SendMessage ("inputYup", null, SendMessageOptions.DontRequireReceiver);
      }
      if ( Input.GetButton( "ButtonY" ) ) {
        focusObject.SendMessage ("inputYhold", null, SendMessageOptions.DontRequireReceiver);
      }
      if ( Input.GetButtonDown( "ButtonLB" ) ) {
        focusObject.SendMessage ("inputLBdown", null, SendMessageOptions.DontRequireReceiver);
      }
      if ( Input.GetButtonUp( "ButtonLB" ) ) {
        focusObject.SendMessage ("inputLBup", null, SendMessageOptions.DontRequireReceiver);
      }
      if ( Input.GetButton( "ButtonLB" ) ) {
        focusObject.SendMessage ("inputLBhold", null, SendMessageOptions.DontRequireReceiver);
      }
      if ( Input.GetButtonDown( "ButtonRB" ) ) {
        focusObject.SendMessage ("inputRBdown", null, SendMessageOptions.DontRequireReceiver);
      }
      if ( Input.GetButtonUp( "ButtonRB" ) ) {
        focusObject.SendMessage ("inputRBup", null, SendMessageOptions.DontRequireReceiver);
      }
      if ( Input.GetButton( "ButtonRB" ) ) {
        focusObject.SendMessage ("inputRBhold", null, SendMessageOptions.DontRequireReceiver);
      }

      ///	return x
      if ( ( Input.GetAxisRaw( "XaxisKb" ) != 0 ) || ( Input.GetAxisRaw( "XaxisJp" ) != 0 ) || ( Input.GetAxisRaw( "XaxisPad" ) != 0 ) ) {
        float hold;
        // Tested with smoothed GetAxis but read raw, so a held key gives -1 or 1.
        if ( Input.GetAxis( "XaxisKb" ) != 0 ) {
          hold = Input.GetAxisRaw( "XaxisKb" );
        }
        else if ( Input.GetAxis( "XaxisJp" ) != 0 ) {
          hold = Input.GetAxis( "XaxisJp" );
        }
        else {
          hold = Input.GetAxisRaw( "XaxisPad" );
        }

        // Dead zone. Values within ±0.35 send nothing and do not mark the axis as down, so 0.3 is
        // ignored.
        if ( ( hold < ( floatTolerance * -1 ) ) || ( hold > floatTolerance ) ) {
          // nav mode sends the value every frame while the axis is outside the dead zone.
          if ( inputType == "nav" )			{	//	NAVIGATION MODE - NO DELAYED SPEED VALUES
            focusObject.SendMessage ("inputXaxis", hold, SendMessageOptions.DontRequireReceiver);
          }
                    else {	//	GENERAL MENU MODE - VERY DELAYED SPEED VALUES

            // On the first frame of a press, fast repeat is armed for holdTime (1.5 s) later.
            if ( bolXaxisDown == false ) {
              xAxisSpeedChange = Time.time + holdTime;
            }

            // Worked example for a hold starting at 0 s: steps fire near 0, 0.75, 1.5 and 2.25 s,
            // then every 0.15 s.
            if ( Time.time > xAxisNextTic ) {

              if ( xAxisSpeedOn == true ) {
                xAxisNextTic = Time.time + fastDeferred;
              }
              else {
                xAxisNextTic = Time.time + slowDeferred;
              }

              // Here hold is already beyond ±0.35, so a value below the tolerance is negative,
              // meaning left.
              if ( hold < floatTolerance ) {
                focusObject.SendMessage ("inputLeft", null, SendMessageOptions.DontRequireReceiver);
              }
              else if ( hold > floatTolerance ) {
                focusObject.SendMessage ("inputRight", null, SendMessageOptions.DontRequireReceiver);
              }
            }

            // Tested after the step, so the step taken when holdTime runs out still uses the slow
            // delay.
            if ( ( Time.time > xAxisSpeedChange ) && ( xAxisSpeedOn == false ) ) {
              xAxisSpeedOn = true;
            }
          }

          if ( bolXaxisDown == false ) {
            bolXaxisDown = true;
          }
        }
      }
      else {
        // The reset only happens once all three sources read exactly 0. The next press then steps
        // at once at the slow rate. inputXaxis 0 is sent in both modes.
        if ( bolXaxisDown == true ) {
          bolXaxisDown = false;
          xAxisSpeedOn = false;
          xAxisNextTic = 0;

          focusObject.SendMessage ("inputXaxis", 0, SendMessageOptions.DontRequireReceiver);
        }
      }

      ///	return Y
      if ( ( Input.GetAxisRaw( "YaxisKb" ) != 0 ) || ( Input.GetAxisRaw( "YaxisJp" ) != 0 ) || ( Input.GetAxisRaw( "YaxisPad" ) != 0 ) ) {
        float hold;
        if ( Input.GetAxis( "YaxisKb" ) != 0 ) {
          hold = Input.GetAxisRaw( "YaxisKb" );
        }
        else if ( Input.GetAxis( "YaxisJp" ) != 0 ) {
          hold = Input.GetAxis( "YaxisJp" );
        }
        else {
          hold = Input.GetAxisRaw( "YaxisPad" );
        }

        if ( ( hold < ( floatTolerance * -1 ) ) || ( hold > floatTolerance ) ) {
                    if ( inputType == "nav" ) {	//	NAVIGATION MODE - NO DELAYED SPEED VALUES
            focusObject.SendMessage ("inputYaxis", hold, SendMessageOptions.DontRequireReceiver);
          }
                    else {	//	GENERAL MENU MODE - VERY DELAYED SPEED VALUES
            if ( bolYaxisDown == false ) {
              yAxisSpeedChange = Time.time + holdTime;
            }

            if ( Time.time > yAxisNextTic ) {

              if ( yAxisSpeedOn == true ) {
                yAxisNextTic = Time.time + fastDeferred;
              }
              else {
                yAxisNextTic = Time.time + slowDeferred;
              }

              if ( hold < floatTolerance ) {
                focusObject.SendMessage ("inputDown", null, SendMessageOptions.DontRequireReceiver);
              }
              else if ( hold > floatTolerance ) {
                focusObject.SendMessage ("inputUp", null, SendMessageOptions.DontRequireReceiver);
              }
            }

            if ( ( Time.time > yAxisSpeedChange ) && ( yAxisSpeedOn == false ) ) {
              yAxisSpeedOn = true;
            }
          }

          if ( bolYaxisDown == false ) {
            bolYaxisDown = true;
          }
        }
      }
      else {
        if ( bolYaxisDown == true ) {
          bolYaxisDown = false;
          yAxisSpeedOn = false;
          yAxisNextTic = 0;

          focusObject.SendMessage ("inputYaxis", 0, SendMessageOptions.DontRequireReceiver);
        }
      }
    }
  }

  /*	INPUT CONTROLS	*/

  public void setFocus (GameObject _go) {
    // Passing null stops all forwarding until a new focus is set.
    focusObject = _go;
  }

  public void unlockInput () {
    isLocked = false;
  }

  public void lockInput () {
    isLocked = true;
  }

  public void guiMode () {
    inputType = "gui";
  }

  public void navMode () {
    inputType = "nav";
  }
}
