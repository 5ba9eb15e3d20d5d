// Stand-in for the Unity engine: objects, components and messages as the scripts use them.
// Not Unity's own code; Engine.cs holds the frame loop that drives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

  public class Object {
    public string name;
    internal bool destroyed;

    // As in Unity, a destroyed object is false and equals null.
    public static implicit operator bool( Object o ) => !ReferenceEquals( o, null ) && !o.destroyed;
    public static bool operator ==( Object a, Object b ) => ReferenceEquals( a, b ) || ( !a && !b );
    public static bool operator !=( Object a, Object b ) => !( a == b );
    public override bool Equals( object o ) => base.Equals( o );
    public override int GetHashCode() => base.GetHashCode();

    public static Object Instantiate( Object original ) {
      Transform t = ( ( GameObject )original ).transform;
      return Instantiate( original, t.position, t.rotation );
    }

    public static Object Instantiate( Object original, Vector3 position, Quaternion rotation ) {
      // Only GameObjects can be copied here, and a component throws InvalidCastException; Unity's
      // Instantiate also accepts a component and copies its whole GameObject.
      GameObject copy = ( ( GameObject )original ).Copy( null );
      copy.name += "(Clone)";
      copy.transform.position = position;
      copy.transform.rotation = rotation;
      Engine.Awake( copy.Tree() );
      return copy;
    }

    public static void Destroy( Object o ) {
      // Destruction happens at once in this stub, whereas Unity delays it until after the current
      // Update loop.
      if ( o is GameObject go ) {
        go.transform.parent = null;
        foreach ( GameObject g in go.Tree().ToArray() ) {
          g.destroyed = true;
          g.components.ForEach( c => c.destroyed = true );
          Engine.objects.Remove( g );
        }
      }
      else if ( o is Component c ) {
        c.destroyed = true;
        c.gameObject.components.Remove( c );
      }
    }

    public static void DontDestroyOnLoad( Object o ) => ( ( GameObject )o ).kept = true;

    public static Object[] FindObjectsOfType( Type type ) => Array.FindAll( Engine.Scene(), type.IsInstanceOfType );
  }

  public class GameObject : Object {
    public Transform transform;
    internal List<Component> components = new List<Component>();
    internal bool kept, asset;

    public GameObject( string name ) {
      this.name = name;
      transform = new Transform { gameObject = this };
      Engine.objects.Add( this );
    }

    public GameObject gameObject => this;

    public T AddComponent<T>() where T : Component, new() {
      // The new component gets no Awake here, whereas Unity calls Awake during AddComponent on an
      // active object; here its first call comes from the next Engine.Step.
      T c = new T { gameObject = this };
      components.Add( c );
      return c;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    // Calls the method on every MonoBehaviour here, with the value as its one parameter or with none.
    public void SendMessage( string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver ) {
      bool received = false;
      foreach ( Component c in components.ToArray() )
        received |= c is MonoBehaviour && c && Engine.Call( c, methodName, value );
      if ( !received && options == SendMessageOptions.RequireReceiver )
        Debug.Log( "SendMessage " + methodName + " has no receiver!" );
    }

    // A live scene object by name, or a path a/b/c walked down from an object named a.
    public static GameObject Find( string name ) {
      string[] path = name.Split( '/' );
      foreach ( GameObject top in Engine.Scene().Where( o => o.name == path[ 0 ] ) ) {
        GameObject found = top;
        foreach ( string part in path.Skip( 1 ) )
          found = found?.transform.children.Select( t => t.gameObject ).FirstOrDefault( g => g.name == part );
        if ( found )
          return found;
      }
      return null;
    }

    internal IEnumerable<GameObject> Tree() => transform.children.SelectMany( t => t.gameObject.Tree() ).Prepend( this );

    internal GameObject Root() => transform.parent == null ? this : transform.parent.gameObject.Root();

    internal GameObject Copy( Transform parent ) {
      GameObject copy = new GameObject( name );
      copy.transform.position = transform.position;
      copy.transform.rotation = transform.rotation;
      copy.transform.parent = parent;
      foreach ( Component c in components ) {
        // References between objects in the copied tree keep pointing at the originals here,
        // whereas Unity's Instantiate points them at the copies.
        Component k = c.Clone();
        k.gameObject = copy;
        copy.components.Add( k );
      }
      foreach ( Transform child in transform.children )
        child.gameObject.Copy( copy.transform );
      return copy;
    }
  }

  public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    // Fields are copied as they are, so prefab references stay.
    internal Component Clone() => ( Component )MemberwiseClone();
  }

  public class MonoBehaviour : Component {
    internal bool started;
    public void StartCoroutine( IEnumerator routine ) => Engine.StartCoroutine( this, routine );
  }

  // World values only: moving a parent moves its children by as much, turning it turns none.
  public class Transform : Component {
    internal List<Transform> children = new List<Transform>();
    Transform parentTransform;
    Vector3 worldPosition;
    public Quaternion rotation = Quaternion.identity;

    public Vector3 position {
      get => worldPosition;
      set {
        children.ForEach( child => child.position += value - worldPosition );
        worldPosition = value;
      }
    }

    public Transform parent {
      get => parentTransform;
      set {
        parentTransform?.children.Remove( this );
        parentTransform = value;
        value?.children.Add( this );
      }
    }

    public Vector3 up => TransformDirection( Vector3.up );
    public Vector3 TransformDirection( Vector3 direction ) => Quaternion.Rotate( rotation, direction );
    public Vector3 TransformDirection( float x, float y, float z ) => TransformDirection( new Vector3( x, y, z ) );
  }

  public class Camera : Component {
    public static Camera[] allCameras => Engine.Scene().Select( o => o.GetComponent<Camera>() ).Where( c => c ).ToArray();
  }

  public class Collider : Component { }

  // Stands on a flat ground at y = 0; there are no other colliders.
  public class CharacterController : Collider {
    public bool isGrounded { get; private set; }

    public void Move( Vector3 motion ) {
      Vector3 p = transform.position + motion;
      isGrounded = p.y <= 0;
      if ( isGrounded )
        p.y = 0;
      transform.position = p;
    }
  }

  public struct RaycastHit {
    public Vector3 normal;
  }

  public static class Physics {
    // Hits only the flat ground at y = 0, whatever the layer mask.
    public static bool Raycast( Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask ) {
      direction.Normalize();
      hit = new RaycastHit { normal = Vector3.up };
      return direction.y < 0 && origin.y >= 0 && origin.y / -direction.y <= maxDistance;
    }
  }

  public class YieldInstruction { }
  public class WaitForEndOfFrame : YieldInstruction { }
  public class AsyncOperation : YieldInstruction {
    public bool isDone { get; internal set; }
  }
}
