// Stand-in for the Unity engine: the maths types the scripts call, not Unity's own code.
// Rotations hand on to System.Numerics.
using System;
using N = System.Numerics;

namespace UnityEngine {
  public struct Vector2 {
    public float x, y;
    public Vector2( float x, float y ) { this.x = x; this.y = y; }
  }

  public struct Vector3 {
    public float x, y, z;
    public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new Vector3( 0, 0, 0 );
    public static Vector3 down => new Vector3( 0, -1, 0 );
    internal static Vector3 up => new Vector3( 0, 1, 0 );
    public float magnitude => ( ( N.Vector3 )this ).Length();
    public void Normalize() { this = magnitude > 1e-5f ? this * ( 1 / magnitude ) : zero; }
    public static Vector3 operator +( Vector3 a, Vector3 b ) => ( N.Vector3 )a + ( N.Vector3 )b;
    public static Vector3 operator -( Vector3 a, Vector3 b ) => ( N.Vector3 )a - ( N.Vector3 )b;
    public static Vector3 operator *( Vector3 a, float f ) => ( N.Vector3 )a * f;
    public static Vector3 operator *( float f, Vector3 a ) => ( N.Vector3 )a * f;
    public static implicit operator N.Vector3( Vector3 v ) => new N.Vector3( v.x, v.y, v.z );
    public static implicit operator Vector3( N.Vector3 v ) => new Vector3( v.X, v.Y, v.Z );
    public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
  }

  public struct Quaternion {
    public float x, y, z, w;
    const float Deg = 180 / MathF.PI;
    public static Quaternion identity => N.Quaternion.Identity;
    // Unity's Euler(x, y, z) turns z, then x, then y: Numerics' yaw, pitch, roll.
    public static Quaternion Euler( float x, float y, float z ) => N.Quaternion.CreateFromYawPitchRoll( y / Deg, x / Deg, z / Deg );
    public Vector3 eulerAngles {
      get {
        float ex = MathF.Asin( Math.Clamp( 2 * ( w * x - y * z ), -1, 1 ) );
        float ey = MathF.Atan2( 2 * ( w * y + x * z ), 1 - 2 * ( x * x + y * y ) );
        float ez = MathF.Atan2( 2 * ( w * z + x * y ), 1 - 2 * ( x * x + z * z ) );
        return new Vector3( Wrap( ex * Deg ), Wrap( ey * Deg ), Wrap( ez * Deg ) );
      }
    }
    static float Wrap( float degrees ) => ( degrees % 360 + 360 ) % 360;
    public static Quaternion operator *( Quaternion a, Quaternion b ) => ( N.Quaternion )a * ( N.Quaternion )b;
    internal static Vector3 Rotate( Quaternion q, Vector3 v ) => N.Vector3.Transform( v, q );

    public static Quaternion FromToRotation( Vector3 from, Vector3 to ) {
      N.Vector3 f = N.Vector3.Normalize( from ), t = N.Vector3.Normalize( to ), axis = N.Vector3.Cross( f, t );
      float angle = MathF.Acos( Math.Clamp( N.Vector3.Dot( f, t ), -1, 1 ) );
      if ( axis.Length() < 1e-6f )
        axis = angle < 1e-3f ? N.Vector3.UnitX : N.Vector3.Cross( f, MathF.Abs( f.X ) < .9f ? N.Vector3.UnitX : N.Vector3.UnitY );
      return N.Quaternion.CreateFromAxisAngle( N.Vector3.Normalize( axis ), angle );
    }

    public static Quaternion LookRotation( Vector3 forward ) {
      if ( forward.magnitude < 1e-5f )
        return identity;
      N.Vector3 z = N.Vector3.Normalize( forward ), x = N.Vector3.Cross( N.Vector3.UnitY, z );
      x = x.Length() < 1e-5f ? N.Vector3.UnitX : N.Vector3.Normalize( x );
      N.Vector3 y = N.Vector3.Cross( z, x );
      return N.Quaternion.CreateFromRotationMatrix( new N.Matrix4x4( x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1 ) );
    }

    public static Quaternion RotateTowards( Quaternion from, Quaternion to, float maxDegreesDelta ) {
      float angle = 2 * MathF.Acos( Math.Min( MathF.Abs( N.Quaternion.Dot( from, to ) ), 1 ) ) * Deg;
      return angle < 1e-3f ? to : N.Quaternion.Slerp( from, to, Math.Min( 1, maxDegreesDelta / angle ) );
    }

    public static implicit operator N.Quaternion( Quaternion q ) => new N.Quaternion( q.x, q.y, q.z, q.w );
    public static implicit operator Quaternion( N.Quaternion q ) => new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W };
  }

  public static class Mathf {
    public static float Clamp01( float value ) => Math.Clamp( value, 0f, 1f );
    public static float Lerp( float a, float b, float t ) => a + ( b - a ) * Clamp01( t );
    public static float Abs( float f ) => Math.Abs( f );
  }

  public struct Color {
    public float r, g, b, a;
    public Color( float r, float g, float b, float a ) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color black => new Color( 0, 0, 0, 1 );
    public static Color white => new Color( 1, 1, 1, 1 );
    /// <summary>
    /// Prints rgba(1, 1, 1, 1) with at most two decimals, whereas Unity's Color.ToString gives
    /// RGBA(1.000, 1.000, 1.000, 1.000).
    /// </summary>
    public override string ToString() => $"rgba({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
  }

  public struct Rect {
    public float x, y, width, height;
    public Rect( float x, float y, float width, float height ) { this.x = x; this.y = y; this.width = width; this.height = height; }
    /// <summary>
    /// Prints [x, y, width x height] with at most one decimal, whereas Unity's Rect.ToString gives
    /// (x:0.00, y:0.00, width:0.00, height:0.00).
    /// </summary>
    public override string ToString() => $"[{x:0.#}, {y:0.#}, {width:0.#} x {height:0.#}]";
  }
}
