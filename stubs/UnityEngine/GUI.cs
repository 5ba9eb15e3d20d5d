// Stand-in for the Unity engine: immediate-mode GUI and textures. Not Unity's own code; nothing is
// drawn: each item is recorded for the frame so the host can print what the frame showed.
using System.Collections.Generic;

namespace UnityEngine {
  public static class GUI {
    public record Item( string kind, string text, Rect rect, Color color, float rotation );

    public static List<Item> items = new List<Item>();
    // The text of the button the host clicked; the next frame's Button with that text returns true.
    public static string clicked;
    public static Color color = Color.white;
    public static int depth;
    internal static float rotation;

    public static bool Button( Rect position, string text ) {
      Draw( "Button", text, position );
      bool hit = text == clicked;
      if ( hit )
        clicked = null;
      return hit;
    }

    public static void Label( Rect position, string text ) => Draw( "Label", text, position );

    public static void DrawTexture( Rect position, Texture image ) => Draw( "Texture", image.width + "x" + image.height, position );

    static void Draw( string kind, string text, Rect position ) => items.Add( new Item( kind, text, position, color, rotation ) );
  }

  public static class GUIUtility {
    public static void RotateAroundPivot( float angle, Vector2 pivotPoint ) => GUI.rotation += angle;
  }

  public class Texture : Object {
    public int width, height;
  }

  public enum TextureFormat { RGB24 }

  public class Texture2D : Texture {
    public Texture2D( int width, int height ) {
      this.width = width;
      this.height = height;
    }
    public Texture2D( int width, int height, TextureFormat format, bool mipChain ) : this( width, height ) { }
    public void SetPixel( int x, int y, Color color ) { }
    public void Apply() { }
    public void ReadPixels( Rect source, int destX, int destY ) { }
  }
}
