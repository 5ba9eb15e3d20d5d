/*
 * At start it reads the desktop and window resolution. On each GUI pass it lays out labels and
 * buttons. A press updates the stored width, height, quality or fullscreen flag and applies them
 * through SetResolutionAndMode. Load Config echoes config.txt line by line to the log and writes a
 * new file if reading throws; Save Config overwrites the file. Fullscreen is refused when the
 * desktop is taller than it is wide.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Test panel. It shows the desktop and game resolutions, toggles fullscreen, applies preset
/// resolutions and writes a config file in the data folder.
/// </summary>
public class LoadSaveSystem : MonoBehaviour {
  private string configFileName = "config.txt";
  private string configFileFullPath = string.Empty;
  /// <summary>
  /// The intPc fields hold the desktop size captured at start. The intGame fields and quality are
  /// what the next SetResolutionAndMode call and the next save use.
  /// </summary>
  private int intPcWidth, intPcHeight, intGameWidth, intGameHeight, quality;
  private bool blnFullScreen = false;
  private string strToggle = "FullScreen";
  private string strError = "Error Log:";
  private string output = string.Empty;


  private void Start() {
    // The config lives in the folder given by Application.dataPath, and load and save both use
    // this path.
    configFileFullPath = Application.dataPath + "/" + configFileName;
    startUpResolution();
  }

  private void OnGUI() {
    GUI.Label( new Rect( 350, 10, 250, 50 ), strError );
    GUI.Label( new Rect( 350, 80, 800, 200 ), output );

    //- Screen Info
    GUI.Label( new Rect( 10, 10, 100, 25 ), "PC Width:" );
    // These labels read Screen live on each pass rather than the cached fields, so they reflect a
    // resolution change once it has taken effect.
    GUI.Label( new Rect( 10, 45, 100, 25 ), Screen.currentResolution.width.ToString() );
    GUI.Label( new Rect( 10, 80, 100, 25 ), "PC Height:" );
    GUI.Label( new Rect( 10, 115, 100, 25 ), Screen.currentResolution.height.ToString() );

    GUI.Label( new Rect( 200, 10, 100, 25 ), "Game Width:" );
    GUI.Label( new Rect( 200, 45, 100, 25 ), Screen.width.ToString() );
    GUI.Label( new Rect( 200, 80, 100, 25 ), "Game Height:" );
    GUI.Label( new Rect( 200, 115, 100, 25 ), Screen.height.ToString() );

    if ( GUI.Button( new Rect( Screen.width - 110, 10, 100, 25 ), strToggle ) ) {
      bool blnShowError = false;

      //	TOGGLE BETWEEN SCREEN MODES
      blnFullScreen = !blnFullScreen;
      // On a portrait desktop the toggle is flipped back and no resolution call is made; the
      // caption stays "FullScreen".
      if ( ( intPcHeight > intPcWidth ) && ( blnFullScreen == true ) ) {
        blnFullScreen = false;
        blnShowError = true;
      }

      // The caption names the mode the next press will switch to.
      if ( blnFullScreen == true ) {
        strToggle = "Windowed";
      }
      else {
        strToggle = "FullScreen";
      }
      if ( blnShowError == false ) {
        SetResolutionAndMode();
      }
    }

    //  CONFIG
    if ( GUI.Button( new Rect( Screen.width - 110, 45, 100, 25 ), "Load Config" ) ) {
      loadFile();
    }
    if ( GUI.Button( new Rect( Screen.width - 110, 80, 100, 25 ), "Save Config" ) ) {
      saveFile();
    }
    if ( GUI.Button( new Rect( Screen.width - 110, 115, 100, 25 ), "Exit App" ) ) {
      Application.Quit();
    }


    //- RESOLUTION LIST
    if ( GUI.Button( new Rect( 10, 200, 100, 25 ), "800x600" ) ) {
      intGameWidth = 800; intGameHeight = 600; quality = 0;
      SetResolutionAndMode();
    }
    GUI.Label( new Rect( 10, 230, 100, 25 ), "Low Def" );
    GUI.Label( new Rect( 10, 250, 100, 25 ), "4:3" );

    // GUI.Button is evaluated first, and the preset is applied only if the desktop is at least
    // 1024x768; the 800x600 preset has no size check.
    if ( GUI.Button( new Rect( 120, 200, 100, 25 ), "1024x768" ) && ( intPcWidth >= 1024 ) && ( intPcHeight >= 768 ) ) {
      intGameWidth = 1024; intGameHeight = 768; quality = 0;
      SetResolutionAndMode();
    }
    GUI.Label( new Rect( 120, 230, 100, 25 ), "Low Def" );
    GUI.Label( new Rect( 120, 250, 100, 25 ), "4:3" );

    if ( GUI.Button( new Rect( 230, 200, 100, 25 ), "1280x720" ) && ( intPcWidth >= 1280 ) && ( intPcHeight >= 720 ) ) {
      intGameWidth = 1280; intGameHeight = 720; quality = 1;
      SetResolutionAndMode();
    }
    GUI.Label( new Rect( 230, 230, 100, 25 ), "Med Def" );
    GUI.Label( new Rect( 230, 250, 100, 25 ), "16:9" );

    if ( GUI.Button( new Rect( 340, 200, 100, 25 ), "1360x765" ) && ( intPcWidth >= 1360 ) && ( intPcHeight >= 765 ) ) {
      intGameWidth = 1360; intGameHeight = 765; quality = 1;
      SetResolutionAndMode();
    }
    GUI.Label( new Rect( 340, 230, 100, 25 ), "Med Def" );
    GUI.Label( new Rect( 340, 250, 100, 25 ), "16:9" );

    if ( GUI.Button( new Rect( 450, 200, 100, 25 ), "1680x1050" ) && ( intPcWidth >= 1680 ) && ( intPcHeight >= 1050 ) ) {
      intGameWidth = 1680; intGameHeight = 1050; quality = 2;
      SetResolutionAndMode();
    }
    GUI.Label( new Rect( 450, 230, 100, 25 ), "High Def" );
    GUI.Label( new Rect( 450, 250, 100, 25 ), "16:10" );

    if ( GUI.Button( new Rect( 560, 200, 100, 25 ), "1920x1080" ) && ( intPcWidth >= 1920 ) && ( intPcHeight >= 1080 ) ) {
      intGameWidth = 1920; intGameHeight = 1080; quality = 2;
      SetResolutionAndMode();
    }
    GUI.Label( new Rect( 560, 230, 100, 25 ), "High Def" );
    GUI.Label( new Rect( 560, 250, 100, 25 ), "16:9" );
  }

  /// <summary>
  /// Seeds the fields from the current screen so later presets, toggles and saves start from the
  /// real state.
  /// </summary>
  private void startUpResolution() {
    intPcWidth = Screen.currentResolution.width;
    intPcHeight = Screen.currentResolution.height;
    intGameWidth = Screen.width;
    intGameHeight = Screen.height;
    blnFullScreen = Screen.fullScreen;
    if ( blnFullScreen == true )
      strToggle = "Windowed";

    // Example: a 1080x1920 desktop that starts fullscreen is switched to an 800x600 window.
    if ( ( intPcHeight > intPcWidth ) && ( blnFullScreen == true ) ) {
      blnFullScreen = false;
      strToggle = "FullScreen";
      intGameWidth = 800; intGameHeight = 600;
      SetResolutionAndMode();
    }
  }

  private void SetResolutionAndMode() {
    Screen.SetResolution( intGameWidth, intGameHeight, blnFullScreen );
  }

  #region Load/Save

  public void loadFile() {
    StreamReader textReader = null;
    try {
      textReader = new StreamReader( configFileFullPath );
      // The first line is read before peeking, so an empty file logs a single null.
      do {
        Debug.Log( textReader.ReadLine() );
      } while ( textReader.Peek() != -1 );
    }
    catch {
      output = "CONFIG FILE NOT FOUND! Creating new one... | ";
      createFile();
    }
    finally {
      // The null check covers an open that failed, since the reader was never assigned.
      if ( textReader != null )
        textReader.Close();
    }
  }

  private void createFile() {
    StreamWriter sw = new StreamWriter( configFileFullPath );
    sw.WriteLine( getStringValues() );
    sw.Close();
    output = "NEW CONFIG FILE. | ";
  }

  public void saveFile() {
    StreamWriter sw = new StreamWriter( configFileFullPath );
    sw.WriteLine( getStringValues() );
    sw.Close();
    output = "UPDATED CONFIG FILE. | ";
  }

  private string getStringValues() {
    // Example: 1280x720 windowed at quality 1 gives
    // "width1280|height720|quality=1|fullscreenFalse".
    string str = "width" + intGameWidth + "|";
    str += "height" + intGameHeight + "|";
    str += "quality=" + quality + "|";
    str += "fullscreen" + blnFullScreen;
    return str;
  }

  #endregion
}
