// Stand-in for the Unity engine's immediate-mode GUI: draws are recorded (a renderer is not
// rebuilt) and buttons and text fields answer the host's clicks and typed text.
using System;

namespace UnityEngine
{
  public static class GUI
  {
    static Matrix4x4 current = Matrix4x4.identity;
    public static Matrix4x4 matrix { get { return current; } set { current = value; } }

    public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }

    public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
    {
      // This only records the draw, and it ignores scaleMode, where Unity renders the image scaled
      // by that mode.
      EngineHost.Record("texture", image == null ? null : image.name, position);
    }

    public static bool Button(Rect position, Texture image, GUIStyle style)
    {
      EngineHost.Record("button", image == null ? null : image.name, position);
      return EngineHost.TakeClick(position);
    }

    public static bool Button(Rect position, string text, GUIStyle style)
    {
      EngineHost.Record("button", text, position);
      return EngineHost.TakeClick(position);
    }

    /// <summary>
    /// The style is ignored in this stub, and typed text is only appended at the end, unlike Unity,
    /// which edits at the cursor.
    /// </summary>
    public static string TextArea(Rect position, string text, GUIStyle style) { return EngineHost.Edit("textarea", position, text); }

    public static string TextField(Rect position, string text, GUIStyle style) { return EngineHost.Edit("textfield", position, text); }

    public static void Label(Rect position, string text) { EngineHost.Record("label", text, position); }
  }

  public static class GUIUtility
  {
    /// <summary>Turns what is drawn next by angle degrees (clockwise on screen) about pivot.</summary>
    public static void RotateAroundPivot(float angle, Vector2 pivot)
    {
      GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.identity, Vector3.one)
        * Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(angle, Vector3.forward), Vector3.one)
        * Matrix4x4.TRS(-(Vector3)pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
    }
  }

  public class GUIStyleState
  {
    public Color textColor;
  }

  public class GUIStyle
  {
    public static GUIStyle none { get { return new GUIStyle(); } }
    public TextAnchor alignment;
    public GUIStyleState normal = new GUIStyleState();
    public int fontSize;
    public bool richText, wordWrap;
    public TextClipping clipping;
  }

  public enum TextAnchor { UpperLeft, MiddleLeft }
  public enum TextClipping { Overflow, Clip }
  public enum ScaleMode { StretchToFill }
}
