// Stands in for the Unity player: builds the objects that the editor's scenes and prefabs would
// hold (blank placeholders for art), runs the frames on the engine stand-in and takes typed
// commands. Not Unity's own code.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Player {
  public static GameObject fade;
  static GameObject master;

  public static void Main( string[] args ) {
    Boot( args.Length > 0 ? int.Parse( args[ 0 ] ) : 0 );
    string line;
    while ( !Engine.quit && ( line = Console.ReadLine() ) != null )
      Run( line );
  }

  public static void Boot( int scene ) {
    Engine.Reset();
    Application.dataPath = Directory.CreateDirectory( "Data" ).FullName;
    GameObject input = Prefab( "input" );
    input.AddComponent<InputManager>();
    fade = Prefab( "fade" );
    fade.AddComponent<FadeInFadeOutCore>();
    GameObject chart = Prefab( "chart" );
    master = Prefab( "master" );
    master.AddComponent<MasterCore>().inputObject = input;
    master.AddComponent<MasterProgress>();
    master.AddComponent<MasterFadeInFadeOut>().FadeInFadeOut = fade;
    GameObject zone = Prefab( "zonetest_a" );
    GameObject camspots = Child( zone, "obj_camspots", Vector3.zero );
    CamSpot( camspots, "cam_a", new Vector3( 0, 5, -10 ), Vector3.zero );
    CamSpot( camspots, "cam_b", new Vector3( 10, 5, 0 ), Vector3.zero );
    Resources.assets[ "zone/zonetest_a" ] = zone;
    Resources.assets[ "character/charactertest_a" ] = Prefab( "charactertest_a" );

    Engine.AddScene( "init", () => Scene<InitCore>( "obj_main" ) );
    Engine.AddScene( "title", () => Scene<TitleCore>( "obj_main" ) );
    Engine.AddScene( "loadsave", () => Scene<LoadSaveSystem>( "obj_loadsave" ) );
    Engine.AddScene( "zone", () => Zone( chart ) );
    Engine.AddScene( "battle", () => Scene<BattleCore>( "obj_main" ) );
    Engine.LoadFirst( scene );
  }

  static GameObject Prefab( string name ) => Engine.Asset( new GameObject( name ) );

  static GameObject Child( GameObject parent, string name, Vector3 position ) {
    GameObject child = new GameObject( name );
    child.transform.position = position;
    child.transform.parent = parent.transform;
    return child;
  }

  // A camera spot: its marker, the pivot the camera faces there, and the trigger that hands it over.
  static void CamSpot( GameObject camspots, string name, Vector3 marker, Vector3 pivot ) {
    GameObject spot = Child( camspots, name, Vector3.zero );
    spot.AddComponent<CameraHolder>();
    Child( Child( spot, "cam_holder", marker ), "cam_marker", marker );
    Child( Child( spot, "pivot_holder", pivot ), "pivot_marker", pivot );
    // Adds a bare Collider, which Unity would not allow because Collider is abstract; here it is
    // what the enter command looks for on the trigger object.
    Child( spot, "trigger", new Vector3( marker.x, 0, marker.z ) ).AddComponent<Collider>();
  }

  // Every scene holds a MasterInit beside its own script.
  static void Scene<T>( string name ) where T : Component, new() {
    new GameObject( "obj_init" ).AddComponent<MasterInit>().masterObject = master;
    new GameObject( name ).AddComponent<T>();
  }

  static void Zone( GameObject chart ) {
    Scene<ZoneCore>( "obj_main" );
    new GameObject( "obj_scenario" );
    new GameObject( "obj_camera" ).AddComponent<Camera>();
    GameObject player = new GameObject( "obj_player" );
    player.AddComponent<ZonePlayer>().chartPlane = chart;
    player.AddComponent<InputManagetTest>();
    player.AddComponent<CharacterController>();
    Child( player, "pos_0", Vector3.zero );
  }

  public static void Run( string line ) {
    string[] words = line.Trim().Split( ' ', 2 );
    string arg = words.Length > 1 ? words[ 1 ].Trim() : "";
    switch ( words[ 0 ] ) {
      case "":
        break;
      case "wait":
        for ( int frames = ( int )Math.Round( Number( arg ) / Engine.frameTime ); frames > 0 && !Engine.quit; frames-- )
          Engine.Step();
        break;
      case "click":
        GUI.clicked = arg;
        break;
      case "press":
      case "release":
        Input.SetButton( arg, words[ 0 ] == "press" );
        break;
      case "axis":
        string[] axis = arg.Split( ' ' );
        Input.SetAxis( axis[ 0 ], Number( axis[ 1 ] ) );
        break;
      case "enter":
        // Unlike Unity, where physics raises OnTriggerEnter when colliders overlap, this command
        // sends it on demand, only to objects holding a CharacterController and wherever they
        // stand; a name that finds no object or no Collider just prints a message.
        Collider trigger = GameObject.Find( arg )?.GetComponent<Collider>();
        if ( trigger == null )
          Console.WriteLine( "No trigger collider at " + arg );
        else
          foreach ( GameObject o in Object.FindObjectsOfType( typeof( GameObject ) ) )
            if ( o.GetComponent<CharacterController>() )
              o.SendMessage( "OnTriggerEnter", trigger, SendMessageOptions.DontRequireReceiver );
        break;
      case "look":
        foreach ( GUI.Item i in GUI.items )
          Console.WriteLine( $"gui {i.kind} \"{i.text}\" {i.rect} {i.color} rotation {i.rotation:0.##}" );
        foreach ( GameObject o in Object.FindObjectsOfType( typeof( GameObject ) ) )
          Console.WriteLine( $"object {Path( o )} at {o.transform.position}" );
        break;
      default:
        Console.WriteLine( "Unknown command: " + line );
        break;
    }
  }

  static float Number( string text ) => float.Parse( text, CultureInfo.InvariantCulture );

  static string Path( GameObject o ) => o.transform.parent == null ? o.name : Path( o.transform.parent.gameObject ) + "/" + o.name;
}
