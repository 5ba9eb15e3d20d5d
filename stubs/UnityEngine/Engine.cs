// Stand-in for the Unity engine: the frame loop that a host (the player program, the tests) drives,
// and the engine services the scripts call. Not Unity's own code; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
  public static class Engine {
    /// <summary>
    /// Every frame advances Time.time by exactly frameTime, and Reset sets Time.deltaTime to it
    /// once; in Unity both follow the real length of each frame.
    /// </summary>
    public const float frameTime = .02f;
    public static bool quit;
    internal static List<GameObject> objects = new List<GameObject>();
    static List<(string name, Action build)> scenes = new List<(string, Action)>();
    static List<Routine> routines = new List<Routine>();
    static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
    static AsyncOperation pendingLoad;
    static int pendingLevel, frame;

    class Routine {
      public MonoBehaviour owner;
      public IEnumerator body;
      public object wait;
      public int frame;
    }

    public static void Reset() {
      objects.Clear(); scenes.Clear(); routines.Clear(); Resources.assets.Clear(); Input.Reset();
      pendingLoad = null; frame = 0; quit = false;
      Time.time = 0; Time.deltaTime = frameTime;
      Screen.width = 1024; Screen.height = 768; Screen.fullScreen = false;
      Screen.currentResolution = new Resolution { width = 1920, height = 1080 };
      GUI.items.Clear(); GUI.clicked = null;
    }

    public static void AddScene( string name, Action build ) => scenes.Add( ( name, build ) );

    // Marks an object made by the host as a prefab: out of the scene until Instantiate copies it.
    public static GameObject Asset( GameObject prefab ) {
      prefab.asset = true;
      return prefab;
    }

    // The first scene gets Awake but no OnLevelWasLoaded.
    public static void LoadFirst( int index ) {
      int first = objects.Count;
      Application.loadedLevelName = scenes[ index ].name;
      scenes[ index ].build();
      Awake( objects.GetRange( first, objects.Count - first ) );
    }

    static void Load( int index ) {
      foreach ( GameObject o in Scene() )
        if ( o.transform.parent == null && !o.kept )
          Object.Destroy( o );
      LoadFirst( index );
      foreach ( MonoBehaviour b in Behaviours() )
        if ( b )
          Call( b, "OnLevelWasLoaded", index );
    }

    internal static AsyncOperation LoadLevelAsync( int index ) {
      pendingLevel = index;
      return pendingLoad = new AsyncOperation();
    }

    public static void Step() {
      frame++;
      Time.time += frameTime;
      MonoBehaviour[] live = Behaviours();
      foreach ( MonoBehaviour b in live )
        if ( b && !b.started ) {
          b.started = true;
          Call( b, "Start", null );
        }
      foreach ( MonoBehaviour b in live )
        if ( b )
          Call( b, "Update", null );
      Resume( r => ( r.wait == null && r.frame < frame ) || ( r.wait is AsyncOperation a && a.isDone ) );
      if ( pendingLoad != null ) {
        AsyncOperation load = pendingLoad;
        pendingLoad = null;
        Load( pendingLevel );
        load.isDone = true;
      }
      GUI.items.Clear();
      foreach ( MonoBehaviour b in Behaviours() )
        if ( b ) {
          GUI.color = Color.white;
          GUI.rotation = 0;
          Call( b, "OnGUI", null );
        }
      GUI.clicked = null;
      Resume( r => r.wait is WaitForEndOfFrame );
      Input.EndFrame();
    }

    internal static GameObject[] Scene() => objects.Where( o => !o.Root().asset ).ToArray();

    static MonoBehaviour[] Behaviours() => Scene().SelectMany( o => o.components ).OfType<MonoBehaviour>().ToArray();

    internal static void Awake( IEnumerable<GameObject> list ) {
      foreach ( Component c in list.SelectMany( o => o.components ).ToArray() )
        if ( c )
          Call( c, "Awake", null );
    }

    internal static void StartCoroutine( MonoBehaviour owner, IEnumerator body ) {
      Routine r = new Routine { owner = owner, body = body };
      routines.Add( r );
      Advance( r );
    }

    static void Resume( Func<Routine, bool> ready ) {
      foreach ( Routine r in routines.ToArray() )
        if ( !r.owner )
          routines.Remove( r );
        else if ( ready( r ) )
          Advance( r );
    }

    static void Advance( Routine r ) {
      r.frame = frame;
      if ( r.body.MoveNext() )
        r.wait = r.body.Current;
      else
        routines.Remove( r );
    }

    // Calls a method by name, public or not, with the value as its one parameter or with none.
    internal static bool Call( Component c, string name, object value ) {
      (Type, string) key = ( c.GetType(), name );
      if ( !methods.TryGetValue( key, out MethodInfo m ) )
        methods[ key ] = m = key.Item1.GetMethod( name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
      if ( m == null )
        return false;
      m.Invoke( c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null );
      return true;
    }
  }

  public static class Application {
    public static string dataPath = ".";
    public static string loadedLevelName;
    public static AsyncOperation LoadLevelAsync( int index ) => Engine.LoadLevelAsync( index );
    public static void Quit() => Engine.quit = true;
  }

  public static class Time {
    public static float time, deltaTime;
  }

  public static class Debug {
    public static void Log( object message ) => Console.WriteLine( message ?? "Null" );
  }

  public static class Resources {
    public static Dictionary<string, Object> assets = new Dictionary<string, Object>();
    public static Object Load( string path, Type type ) => assets.TryGetValue( path, out Object o ) && type.IsInstanceOfType( o ) ? o : null;
  }

  public struct Resolution {
    public int width, height;
  }

  public static class Screen {
    public static int width, height;
    public static bool fullScreen;
    public static Resolution currentResolution;

    public static void SetResolution( int width, int height, bool fullscreen ) {
      // The new size and mode take effect at once in this stub, whereas Unity switches resolution
      // only when the current frame ends.
      Screen.width = width;
      Screen.height = height;
      fullScreen = fullscreen;
    }
  }

  // Buttons and axes are set by the host; Down and Up hold for the first frame after a change.
  public static class Input {
    static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
    static Dictionary<string, float> axes = new Dictionary<string, float>();

    public static void SetButton( string button, bool down ) {
      if ( down )
        held.Add( button );
      else
        held.Remove( button );
    }
    public static void SetAxis( string axis, float value ) => axes[ axis ] = value;

    /// <summary>
    /// A button or axis the host never set reads as released or 0 here, whereas Unity throws an
    /// ArgumentException for one that is missing from its input settings.
    /// </summary>
    public static bool GetButton( string button ) => held.Contains( button );
    public static bool GetButtonDown( string button ) => held.Contains( button ) && !before.Contains( button );
    public static bool GetButtonUp( string button ) => !held.Contains( button ) && before.Contains( button );
    /// <summary>
    /// GetAxis returns the raw value in this stub, whereas Unity smooths keyboard and joystick axes
    /// toward their target over several frames.
    /// </summary>
    public static float GetAxis( string axis ) => GetAxisRaw( axis );
    public static float GetAxisRaw( string axis ) => axes.GetValueOrDefault( axis );

    internal static void EndFrame() => before = new HashSet<string>( held );
    internal static void Reset() { held.Clear(); before.Clear(); axes.Clear(); }
  }
}
