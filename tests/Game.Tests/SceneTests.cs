using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is static, so the scene tests run one at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

public class SceneTests {
  /// <summary>
  /// Restores the console in finally, so a command that throws still leaves output going to the
  /// runner; carriage returns are dropped so that expected strings can use \n on any platform.
  /// </summary>
  static string Capture( Action run ) {
    TextWriter console = Console.Out;
    StringWriter output = new StringWriter();
    Console.SetOut( output );
    try {
      run();
    }
    finally {
      Console.SetOut( console );
    }
    return output.ToString().Replace( "\r", "" );
  }

  // Runs player commands and returns what they printed.
  static string Play( params string[] commands ) => Capture( () => Array.ForEach( commands, Player.Run ) );

  static GameObject Master => GameObject.Find( "obj_master" );
  static InputManager InputCore => GameObject.Find( "obj_input" ).GetComponent<InputManager>();
  /// <summary>
  /// GetField returns null for a name that is not a private instance field, so a misspelt name
  /// fails with NullReferenceException.
  /// </summary>
  static object Field( object o, string name ) => o.GetType().GetField( name, BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( o );
  static GameObject Focus => ( GameObject )Field( InputCore, "focusObject" );
  static Vector3 PlayerAt => GameObject.Find( "obj_player" ).transform.position;

  /// <summary>
  /// One second is 50 frames of .02 s, enough to reach the title; the START click takes effect in
  /// the next frame, and 1.5 s covers the fade into the zone.
  /// </summary>
  static void InZone() {
    Player.Boot( 0 );
    Play( "wait 1", "click START", "wait 1.5" );
  }

  [Fact]
  public void BootMakesOneMasterAndFadesToTheTitle() {
    Player.Boot( 0 );
    // After 0.2 s, or 10 frames, the opening fade is still running: the regex wants a black 1x1
    // texture stretched over the 1024x768 screen that Engine.Reset sets, with alpha printed as
    // 0.xx, so strictly between 0 and 1.
    string fading = Play( "wait 0.2", "look" );
    Assert.Contains( "System Check", fading );
    Assert.Matches( "gui Texture \"1x1\" \\[0, 0, 1024 x 768\\] rgba\\(0, 0, 0, 0\\.\\d+\\)", fading );

    Assert.Contains( "title: Startup", Play( "wait 0.8" ) );
    Assert.Equal( "title", Application.loadedLevelName );
    // By now the title has loaded, and the test expects exactly one master and one input object,
    // with the fade overlay gone.
    string[] names = Object.FindObjectsOfType( typeof( GameObject ) ).Select( o => o.name ).ToArray();
    Assert.Single( names, "obj_master" );
    Assert.Single( names, "obj_input" );
    Assert.DoesNotContain( "obj_fadeInOut", names );
    Assert.NotNull( Focus.GetComponent<TitleCore>() );
    Assert.Equal( "gui", InputCore.inputType );

    // A master made while the input object lives on takes that input object over.
    Object.Destroy( Master );
    // LoadLevelAsync only records the level; the title reloads inside the first Step of wait 0.1.
    Application.LoadLevelAsync( DefineValues.sceneIndexTitle );
    Play( "wait 0.1" );
    // SendMessage reaches setFocus even if it is not public, because Engine.Call also looks up
    // non-public methods.
    Master.SendMessage( "setFocus", GameObject.Find( "obj_main" ) );
    Assert.Equal( GameObject.Find( "obj_main" ), Focus );
  }

  [Fact]
  public void TitleStartFadesIntoTheZoneWithThePlayerInFocus() {
    InZone();
    Assert.Equal( "zone", Application.loadedLevelName );
    Assert.Equal( "zonetest_a", Master.GetComponent<MasterProgress>().cZone );
    // The zone copy is expected under obj_scenario, and the character copy under the player's
    // pos_0 with Instantiate's (Clone) suffix.
    Assert.NotNull( GameObject.Find( "obj_scenario/zonetest_a" ) );
    Assert.NotNull( GameObject.Find( "obj_player/pos_0/charactertest_a(Clone)" ) );
    Assert.Equal( GameObject.Find( "obj_player" ), Focus );
    Assert.Equal( "nav", InputCore.inputType );
    Assert.False( InputCore.isLocked );
    Assert.Contains( "gui Label \"Start\"", Play( "look" ) );
  }

  [Fact]
  public void ZonePlayerRunsWalksAndTogglesTheOverlay() {
    InZone();
    // Holding the forward axis for 50 frames should carry the player from the origin to about 4
    // units along z.
    Play( "axis YaxisKb 1", "wait 1" );
    Assert.InRange( PlayerAt.z, 3.9f, 4.1f );
    // Another second with ButtonB held adds only about 2 more, and the overlay marks the held B
    // and Up in red while Dn stays white.
    string look = Play( "press ButtonB", "wait 1", "look" );
    Assert.InRange( PlayerAt.z, 5.9f, 6.1f );
    Assert.Equal( 0, PlayerAt.x, 3 );
    Assert.Contains( "gui Label \"B\" [250, 225, 25 x 25] rgba(1, 0, 0, 1)", look );
    Assert.Contains( "gui Label \"Up\" [50, 200, 25 x 25] rgba(1, 0, 0, 1)", look );
    Assert.Contains( "gui Label \"Dn\" [50, 250, 25 x 25] rgba(1, 1, 1, 1)", look );

    // Releasing both inputs and waiting 0.1 s lets the player come to rest before its z is stored.
    Play( "axis YaxisKb 0", "release ButtonB", "wait 0.1" );
    float stopped = PlayerAt.z;
    // A fresh ButtonStart press hides every label, and the player stays where it stopped.
    Assert.DoesNotContain( "gui Label", Play( "press ButtonStart", "wait 0.5", "look" ) );
    Assert.Equal( stopped, PlayerAt.z );
    // GetButtonDown holds only for the first frame after a change, so Start must be released and
    // pressed again before the overlay comes back with its A label.
    Assert.Contains( "gui Label \"A\"", Play( "release ButtonStart", "wait 0.1", "press ButtonStart", "wait 0.1", "look" ) );
  }

  [Fact]
  public void BattleComesThroughTheSpinnerAndLeavesThroughThePlainFade() {
    InZone();
    // 0.6 s after the BATTLE click, the regex wants a white 1024x768 texture drawn wider than 1024
    // (group 1) and turned by a positive angle (group 2), plus a partly transparent white 1x1
    // texture with a rotation.
    string spinning = Play( "click BATTLE", "wait 0.6", "look" );
    Match snap = Regex.Match( spinning, "gui Texture \"1024x768\" \\[[-\\d.]+, [-\\d.]+, ([\\d.]+) x [\\d.]+\\] rgba\\(1, 1, 1, 1\\) rotation ([\\d.]+)" );
    Assert.True( snap.Success, spinning );
    Assert.True( float.Parse( snap.Groups[ 1 ].Value ) > 1024 && float.Parse( snap.Groups[ 2 ].Value ) > 0 );
    Assert.Matches( "gui Texture \"1x1\" .* rgba\\(1, 1, 1, 0\\.\\d+\\) rotation [1-9]", spinning );

    Assert.Contains( "battle: Startup", Play( "wait 1.2" ) );
    Assert.NotNull( Focus.GetComponent<BattleCore>() );
    Assert.Equal( "gui", InputCore.inputType );
    Assert.False( InputCore.isLocked );

    // Leaving the battle shows a black 1x1 overlay with rotation 0 instead of the spinner.
    Assert.Matches( "gui Texture \"1x1\" .* rgba\\(0, 0, 0, 0\\.\\d+\\) rotation 0", Play( "click ZONE", "wait 0.2", "look" ) );
    Assert.Contains( "zone: Startup", Play( "wait 1" ) );
    // From the zone into a battle and on to the title, then from the title into the zone and back:
    // each route is expected to end at title Startup.
    Assert.Contains( "title: Startup", Play( "click BATTLE", "wait 2", "click TITLE", "wait 1" ) );
    Play( "click START", "wait 1.5" );
    Assert.Contains( "title: Startup", Play( "click TITLE", "wait 1" ) );
    Assert.Equal( "title", Application.loadedLevelName );
  }

  [Fact]
  public void TitleExitAppEndsTheRun() {
    TextReader keyboard = Console.In;
    // The click only sets the clicked text; the button fires during the first frame of wait 0.1,
    // Quit sets Engine.quit, and both the wait loop and Main's read loop stop there, so look is
    // never run and no button is printed.
    Console.SetIn( new StringReader( "wait 1\nclick EXIT APP\nwait 0.1\nlook\n" ) );
    try {
      Assert.DoesNotContain( "gui Button", Capture( () => Player.Main( new string[ 0 ] ) ) );
    }
    finally {
      Console.SetIn( keyboard );
    }
    Assert.True( Engine.quit );
  }

  [Fact]
  public void SettingsPanelAppliesPresetsAndWritesTheConfig() {
    // Index 2 is the third scene that Boot registers, loadsave.
    Player.Boot( 2 );
    string look = Play( "wait 0.1", "look" );
    // The labels show the desktop's 1920x1080 and the 1024x768 window that Engine.Reset sets.
    foreach ( string size in new[] { "1920", "1080", "1024", "768" } )
      Assert.Contains( "gui Label \"" + size + "\"", look );

    Play( "click 1280x720", "wait 0.1", "click FullScreen", "wait 0.1" );
    Assert.Equal( ( 1280, 720, true ), ( Screen.width, Screen.height, Screen.fullScreen ) );
    Assert.Contains( "gui Button \"Windowed\"", Play( "look" ) );

    string config = Path.Combine( Application.dataPath, "config.txt" );
    // With the file deleted, the Load Config click is expected to leave the current settings in
    // it, with quality 1 for 1280x720.
    File.Delete( config );
    Play( "click Load Config", "wait 0.1" );
    Assert.Equal( "width1280|height720|quality=1|fullscreenTrue", File.ReadAllText( config ).Trim() );
    // Choosing 800x600 and saving rewrites the file with quality 0, and loading again prints the
    // saved line.
    Play( "click 800x600", "wait 0.1", "click Save Config", "wait 0.1" );
    Assert.Equal( "width800|height600|quality=0|fullscreenTrue", File.ReadAllText( config ).Trim() );
    Assert.Contains( "width800|height600|quality=0|fullscreenTrue", Play( "click Load Config", "wait 0.1" ) );

    Play( "click Exit App", "wait 0.1" );
    Assert.True( Engine.quit );
  }

  [Fact]
  public void SettingsPanelRefusesWhatAPortraitDesktopCannotShow() {
    Player.Boot( 2 );
    // A portrait desktop, 1080 wide and 1920 tall: the 1920x1080 preset and full screen are
    // expected to leave the Reset values of 1024x768 windowed, while 800x600 still applies.
    Screen.currentResolution = new Resolution { width = 1080, height = 1920 };
    Play( "wait 0.1", "click 1920x1080", "wait 0.1", "click FullScreen", "wait 0.1" );
    Assert.Equal( ( 1024, 768, false ), ( Screen.width, Screen.height, Screen.fullScreen ) );
    Assert.Contains( "gui Button \"FullScreen\"", Play( "look" ) );
    Play( "click 800x600", "wait 0.1" );
    Assert.Equal( 800, Screen.width );
  }

  [Fact]
  public void LoadAssetsRunsItsOwnFadeUnlessTheMasterIsFading() {
    Player.Boot( 0 );
    Play( "wait 1" );
    // A component added after boot gets no Awake from AddComponent; the wait 0.1 runs the frame in
    // which Step first calls its Start.
    LoadLotaAsset loader = new GameObject( "obj_loader" ).AddComponent<LoadLotaAsset>();
    loader.fadeInFadeOut = Player.fade;
    Play( "wait 0.1" );
    Dictionary<string, object> scope = new Dictionary<string, object> { [ "scope" ] = loader.gameObject };
    // In the title, with the master idle, LoadAssets prints nothing at once; a black fade is
    // showing 0.2 s later, both messages arrive within the next second, and then the overlay is
    // gone.
    Assert.Equal( "", Capture( () => loader.LoadAssets( scope ) ) );
    Assert.Matches( "rgba\\(0, 0, 0, 0\\.\\d+\\)", Play( "wait 0.2", "look" ) );
    Assert.Equal( "load stuff\ninternal load ready\n", Play( "wait 1" ) );
    Assert.Null( GameObject.Find( "obj_fadeInOut" ) );

    // 0.1 s after START the master is fading toward the zone, and LoadAssets prints both lines at
    // once.
    Play( "click START", "wait 0.1" );
    Assert.Equal( "load stuff\ninternal load ready\n", Capture( () => loader.LoadAssets( scope ) ) );

    // With no master in the scene, the loader runs its own fade.
    Player.Boot( 0 );
    Object.Destroy( Master );
    loader = new GameObject( "obj_loader" ).AddComponent<LoadLotaAsset>();
    loader.fadeInFadeOut = Player.fade;
    Play( "wait 0.1" );
    scope[ "scope" ] = loader.gameObject;
    loader.LoadAssets( scope );
    Assert.Equal( "load stuff\ninternal load ready\n", Play( "wait 1" ) );

    // An overlay that has faded in and out fades in again.
    FadeInFadeOutCore overlay = ( ( GameObject )Object.Instantiate( Player.fade ) ).GetComponent<FadeInFadeOutCore>();
    // Instantiate gives a fresh copy of the fade prefab; fadeOut prints only the ready line, and a
    // second fadeIn on the same overlay prints both lines again.
    overlay.fadeIn( scope );
    Play( "wait 1" );
    overlay.fadeOut();
    Assert.Equal( "internal load ready\n", Play( "wait 1" ) );
    overlay.fadeIn( scope );
    Assert.Equal( "load stuff\ninternal load ready\n", Play( "wait 1" ) );
  }

  [Fact]
  public void SetInputModeForwardsOnlyTheTwoModes() {
    Player.Boot( 0 );
    Play( "wait 1" );
    MasterCore core = Master.GetComponent<MasterCore>();
    // setInputMode is expected to pass on navMode and guiMode only, so after unlockInput the input
    // is still locked.
    core.setInputMode( "navMode" );
    Assert.Equal( "nav", InputCore.inputType );
    core.setInputMode( "unlockInput" );
    Assert.True( InputCore.isLocked );
    core.setInputMode( "guiMode" );
    Assert.Equal( "gui", InputCore.inputType );
  }

  [Fact]
  public void GuiModeStepsAHeldAxisSlowlyThenFast() {
    InZone();
    Master.SendMessage( "setFocus", GameObject.Find( "obj_main" ) );
    Master.SendMessage( "guiMode" );
    Master.SendMessage( "unlockInput" );
    // The anchors with Multiline count only whole output lines that match name, so a longer line
    // that starts with it does not count.
    int Steps( string name, params string[] commands ) => Regex.Matches( Play( commands ), "^" + name + "$", RegexOptions.Multiline ).Count;

    // Over consecutive windows ending at 0.7, 1.0, 1.6, 2.3 and 2.8 s of one held axis, the
    // expected counts are 1, 1, 1, 1 and 3: a first step, slow repeats, then faster ones.
    Assert.Equal( 1, Steps( "inputRight", "axis XaxisKb 1", "wait 0.7" ) );
    Assert.Equal( 1, Steps( "inputRight", "wait 0.3" ) );
    Assert.Equal( 1, Steps( "inputRight", "wait 0.6" ) );
    Assert.Equal( 1, Steps( "inputRight", "wait 0.7" ) );
    Assert.Equal( 3, Steps( "inputRight", "wait 0.5" ) );
    Assert.Equal( 1, Steps( "inputDown", "axis XaxisKb 0", "axis YaxisKb -1", "wait 0.1" ) );
    // Axis values of 0.3 and -0.35 are expected to give no step at all in a whole second.
    Assert.Equal( 0, Steps( "input\\w+", "axis YaxisKb 0", "wait 0.1", "axis YaxisKb 0.3", "axis XaxisKb -0.35", "wait 1" ) );
    Master.SendMessage( "lockInput" );
    // While the input is locked, even a fully held axis gives no step.
    Assert.Equal( 0, Steps( "input\\w+", "axis YaxisKb 1", "wait 1" ) );
  }

  [Fact]
  public void CameraTriggersHandTheCameraToTheirSpot() {
    InZone();
    Transform camera = GameObject.Find( "obj_camera" ).transform;
    // Exact equality holds because CameraHolder.Update copies the marker's position onto the
    // camera unchanged.
    void At( float x, float y, float z ) => Assert.Equal( ( x, y, z ), ( camera.position.x, camera.position.y, camera.position.z ) );
    void Facing( float x, float y, float z ) {
      // TransformDirection(0, 0, 1) is the camera's forward; the expected direction is normalized
      // and compared within 1e-3.
      Vector3 forward = camera.TransformDirection( 0, 0, 1 ), expected = new Vector3( x, y, z );
      expected.Normalize();
      Assert.True( ( forward - expected ).magnitude < 1e-3f, forward.ToString() );
    }

    // enter sends OnTriggerEnter to obj_player, the one object with a CharacterController; the
    // pivot sits at the origin, so the camera at (0, 5, -10) looks along (0, -5, 10).
    Play( "enter zonetest_a/obj_camspots/cam_a/trigger", "wait 0.1" );
    At( 0, 5, -10 );
    Facing( 0, -5, 10 );
    // With the camera facing +z, forward input is expected to move the player about 4 units along
    // z and none along x.
    Play( "axis YaxisKb 1", "wait 1", "axis YaxisKb 0", "wait 0.1" );
    Assert.InRange( PlayerAt.z, 3.9f, 4.1f );
    Assert.Equal( 0, PlayerAt.x, 3 );

    // Entering the same trigger again leaves the camera where it is.
    Play( "enter zonetest_a/obj_camspots/cam_a/trigger", "wait 0.1" );
    At( 0, 5, -10 );
    // cam_b at (10, 5, 0) looks at the origin along (-10, -5, 0).
    Play( "enter zonetest_a/obj_camspots/cam_b/trigger", "wait 0.1" );
    At( 10, 5, 0 );
    Facing( -10, -5, 0 );
    // Find matches the first name of a path against any scene object, not only roots, so this path
    // can start at obj_camspots; the old spot is expected to hold no camera.
    Assert.Null( Field( GameObject.Find( "obj_camspots/cam_a" ).GetComponent<CameraHolder>(), "heldCamera" ) );
    // With the camera now facing -x, the same forward input should carry the player about 4 units
    // toward -x.
    Play( "axis YaxisKb 1", "wait 1" );
    Assert.InRange( PlayerAt.x, -4.1f, -3.9f );
  }
}
