/*
 * Draws a full-screen colour overlay that fades to opaque and back, and it persists across scene
 * loads. fadeIn applies options from a dictionary, then starts the tween at once. In spinner mode
 * it first captures a frame snapshot, which is drawn rotating and growing under the overlay.
 * Update advances alpha and OnGUI draws it. At full opacity the original parameters are sent to
 * scope as fadeInCallback. fadeOut then reverses the fade and sends fadeOutCallback at zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FadeInFadeOutCore : MonoBehaviour {
  public GameObject scope;
  private Dictionary<string, object> cbParameters;
  private float fIntroDuration;
  private float fOutroDuration;
  private float fCurrentDuration;
  private float fRotationSpeed = .75f;
  private float fAlpha;
  private float fAngle;
  private float fW, fH;
  private bool blnTweenDone, blnIntroDone, blnOutroDone;
  private bool blnStartTween;
  private bool blnSpinner;
  private bool blnSnapReady;
  private float fSpinnerScreenSize = 5.75f;
  private Color solidColor;
  private Rect solidRect;
  private Texture2D solidTexture;
  private Texture2D snap;
  private Vector2 pivot;

  //	SETUP -///////////////////////////////

  private void Awake() {
    // Kept alive across scene loads so the overlay can stay over a scene change and still send its
    // callbacks.
    DontDestroyOnLoad( transform.gameObject );
    this.gameObject.name = DefineValues.labelFadeInOut;

    solidColor = DefineValues.fadeColor;
    fIntroDuration = DefineValues.fadeDuration;
    fOutroDuration = DefineValues.fadeDuration;
    // This 1x1 texture is refilled with solidColor in ResetValues and stretched over solidRect to
    // draw the overlay.
    solidTexture = new Texture2D( 1, 1 );
  }

  public void fadeIn( Dictionary<string, object> _parameters ) {
    cbParameters = _parameters;
    fAlpha = 0;
    blnIntroDone = false;
    // Options are applied before ResetValues so the chosen colour is written into the texture and
    // the spinner branch sees blnSpinner.
    OverWriteValues( cbParameters );
    ResetValues();
  }

  public void fadeOut() {
    blnIntroDone = true;
    fAlpha = 1;
    ResetValues();
  }

  private void OnGUI() {
    if ( blnStartTween ) {
      GUI.depth = -1;

      if ( !blnTweenDone && !blnIntroDone ) {
        if ( blnSnapReady ) {
          solidRect = new Rect(( Screen.width - fW ) / 2, ( Screen.height - fH ) / 2, fW, fH );
          // RotateAroundPivot changes GUI.matrix, so the overlay drawn after the snapshot is
          // rotated by the same angle.
          GUIUtility.RotateAroundPivot( fAngle, pivot );
          // The angle grows once per OnGUI call rather than per second, so the spin rate follows
          // the GUI event rate.
          fAngle += fRotationSpeed;
          GUI.DrawTexture( solidRect, snap );
        }
      }

      solidColor.a = fAlpha;
      GUI.color = solidColor;
      GUI.DrawTexture( solidRect, solidTexture );
    }
  }

  private void Update() {
    if ( blnStartTween ) {
      fCurrentDuration += Time.deltaTime;	//	Time elapsed

      if ( !blnTweenDone && !blnIntroDone ) {
        if ( blnSnapReady ) {
          // The snapshot grows from screen size to 5.75 times it over the intro; Lerp clamps once
          // the ratio passes 1.
          fW = Mathf.Lerp( Screen.width, Screen.width * fSpinnerScreenSize, ( fCurrentDuration / fIntroDuration ) );
          fH = Mathf.Lerp( Screen.height, Screen.height * fSpinnerScreenSize, ( fCurrentDuration / fIntroDuration ) );
        }

        // Example: with the default 0.4 s duration, 0.2 s in gives alpha 0.5; Lerp clamps at 1, so
        // the equality test below is reached.
        fAlpha = System.Math.Min( Mathf.Lerp( 0, 1, fCurrentDuration / fIntroDuration ), 1 );

        if ( fAlpha == 1 ) {
          blnTweenDone = true;
          blnIntroDone = true;

          // The same dictionary given to fadeIn is passed back, so callers can carry data through
          // the fade.
          scope.SendMessage( "fadeInCallback", cbParameters, SendMessageOptions.DontRequireReceiver );
        }
      }

      if ( !blnTweenDone && blnIntroDone && !blnOutroDone ) {
        // fadeOut reset fCurrentDuration, so alpha falls from 1 to 0 over fOutroDuration.
        fAlpha = Mathf.Lerp( 1, 0, fCurrentDuration / fOutroDuration );
        if ( fAlpha == 0 ) {
          blnTweenDone = true;
          scope.SendMessage( "fadeOutCallback" );
        }
      }
    }
  }

  //	METHODS -///////////////////////////

  /*	Function:	OverWriteValues
      Description:	Method for overwriting values passed in as parameters through instantiate function.
      Parameters:
          initParams - Dictionary parameter. A dictionary is used to pass in multiple values.			*/
  private void OverWriteValues( Dictionary<string, object> initParams ) {
    if ( initParams.ContainsKey( "scope" ) )
      scope = initParams[ "scope" ] as GameObject;

    if ( initParams.ContainsKey( "spinner" ) )
      blnSpinner = (bool)initParams[ "spinner" ];

    // The spinner colour and duration apply only when a scene key is also present; explicit color
    // and fadeInSpeed keys below override them.
    if ( initParams.ContainsKey( "scene" ) && blnSpinner ) {
      solidColor = DefineValues.spinColor;
      fIntroDuration = DefineValues.spinDuration;
    }

    if ( initParams.ContainsKey( "color" ) ) {
      solidColor = ( Color )initParams[ "color" ];
    }
    if ( initParams.ContainsKey( "fadeInSpeed" ) ) {
      fIntroDuration = ( float )initParams[ "fadeInSpeed" ];
    }
    if ( initParams.ContainsKey( "fadeOutSpeed" ) ) {
      fOutroDuration = ( float )initParams[ "fadeOutSpeed" ];
    }
  }

  private void ResetValues() {
    //	RESET START DURATION
    fCurrentDuration = 0;
    // The overlay starts full screen; in spinner mode OnGUI replaces this rect with the growing
    // snapshot rect.
    solidRect = new Rect( 0f, 0f, Screen.width, Screen.height );
    solidTexture.SetPixel( 0, 0, solidColor );
    solidTexture.Apply();
    blnTweenDone = false;

    //	START
    if ( !blnIntroDone && blnSpinner == true )
      StartCoroutine( SetSnapShot() );
    else {
      // Plain fades and every fade-out start at once, while the spinner intro waits for
      // SetSnapShot to set this flag.
      blnStartTween = true;
    }
  }

  IEnumerator SetSnapShot() {	//	Snapshot During  EOF (performed after all render/gui is drawn)
    // Waiting for end of frame lets ReadPixels copy the fully rendered frame, GUI included.
    yield return new WaitForEndOfFrame();
    Rect r = GameViewHelper.GetRect();
    fW = Screen.width; fH = Screen.height; fAngle = 0; pivot = new Vector2( Screen.width / 2, Screen.height / 2 );
    // The previous snapshot texture is destroyed before a new one replaces it.
    if ( snap )
      Destroy( snap );
    snap = new Texture2D( Screen.width, Screen.height, TextureFormat.RGB24, false );
    snap.ReadPixels( new Rect( r.x, r.y, Screen.width, Screen.height ), 0, 0 );
    snap.Apply();
    blnSnapReady = true;
    blnStartTween = true;
  }
}

public static class GameViewHelper {
  public static Rect GetRect() {
    return new Rect( 0, 0, Screen.width, Screen.height );
  }
}
