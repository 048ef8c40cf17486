// Host-side controls of the Unity engine stand-in, for the example and the tests (Unity itself
// has no such class): the frame loop, the input of the next frame, the screen's picture, what the
// last frame drew and what the engine printed. The world is static: one at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  public class DrawRecord
  {
    public string Kind, Name;
    public Rect Rect;
    /// <summary>The GUI matrix that the draw was made under.</summary>
    public Matrix4x4 Matrix;
    /// <summary>The turn of that matrix in degrees, clockwise on screen.</summary>
    public float Rotation { get { return (float)(Math.Atan2(Matrix[1, 0], Matrix[0, 0]) * 180 / Math.PI); } }
    public override string ToString() { return string.Format("{0} {1} {2} rotation {3:F1}", Kind, Name, Rect, Rotation); }
  }

  public static class EngineHost
  {
    internal static readonly List<Component> components = new List<Component>();
    internal static List<Touch> touches = new List<Touch>();
    internal static List<KeyCode> keys = new List<KeyCode>();
    static List<Touch> nextTouches = new List<Touch>();
    static List<KeyCode> nextKeys = new List<KeyCode>();
    static Vector2? click, nextClick;
    static string typed, nextTyped;
    static Rect? focused;
    static List<Coroutine> waiting = new List<Coroutine>(), endOfFrame = new List<Coroutine>();

    public static readonly List<DrawRecord> Draws = new List<DrawRecord>();
    public static readonly List<string> Printed = new List<string>();
    public static bool QuitCalled { get; internal set; }
    /// <summary>What the screen shows: Texture2D.ReadPixels reads it, stretched to the screen.</summary>
    public static Texture2D ScreenPicture { get; set; }

    /// <summary>An empty world with a screen of that size and that persistent data folder.</summary>
    public static void Reset(int width, int height, string persistentDataPath)
    {
      components.Clear();
      touches.Clear(); nextTouches.Clear(); keys.Clear(); nextKeys.Clear();
      click = nextClick = null;
      typed = nextTyped = null;
      focused = null;
      waiting.Clear(); endOfFrame.Clear();
      Draws.Clear(); Printed.Clear();
      QuitCalled = false;
      ScreenPicture = null;
      GUI.matrix = Matrix4x4.identity;
      Input.gyro.attitude = Quaternion.identity;
      Screen.width = width;
      Screen.height = height;
      Application.persistentDataPath = persistentDataPath;
    }

    public static event Action<string> Printing;

    public static void Print(string line)
    {
      Printed.Add(line);
      if (Printing != null) Printing(line);
    }

    /// <summary>A click at a GUI point (top-left origin) for the next frame.</summary>
    public static void Click(float x, float y) { nextClick = new Vector2(x, y); }
    public static void KeyDown(KeyCode key) { nextKeys.Add(key); }
    /// <summary>Text typed into the focused text field in the next frame.</summary>
    public static void Type(string text) { nextTyped = text; }
    /// <summary>Adds a touch (screen pixels, bottom-left origin) to the next frame.</summary>
    public static void Touch(int fingerId, TouchPhase phase, Vector2 position, Vector2 delta)
    {
      nextTouches.Add(new Touch { fingerId = fingerId, phase = phase, position = position, deltaPosition = delta });
    }
    public static void Tilt(Quaternion attitude) { Input.gyro.attitude = attitude; }

    /// <summary>Start where due, Update, coroutines, OnGUI, then end-of-frame coroutines.</summary>
    public static void RunFrame()
    {
      Time.time += Time.deltaTime;
      touches = nextTouches; keys = nextKeys; click = nextClick; typed = nextTyped;
      nextTouches = new List<Touch>(); nextKeys = new List<KeyCode>(); nextClick = null; nextTyped = null;
      foreach (var b in Running())
      {
        if (!b.started && b.isActiveAndEnabled)
        {
          b.started = true;
          Send(b, "Start");
        }
      }
      foreach (var b in Running().Where(b => b.started)) Update(b, "Update");
      var due = waiting.Where(c => !(c.routine.Current is WaitForSeconds) || ((WaitForSeconds)c.routine.Current).until <= Time.time).ToList();
      waiting.RemoveAll(due.Contains);
      due.ForEach(Step);
      Draws.Clear();
      GUI.matrix = Matrix4x4.identity;
      foreach (var b in Running()) Update(b, "OnGUI");
      var ends = endOfFrame.ToList();
      endOfFrame.Clear();
      ends.ForEach(Step);
    }

    /// <summary>Sends OnApplicationQuit to every behaviour.</summary>
    public static void SendApplicationQuit()
    {
      foreach (var b in components.OfType<MonoBehaviour>().ToList()) Send(b, "OnApplicationQuit");
    }

    static void Update(Behaviour behaviour, string message)
    {
      if (behaviour.isActiveAndEnabled) Send(behaviour, message);
    }

    static List<MonoBehaviour> Running() { return components.OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToList(); }

    internal static void Send(Behaviour behaviour, string message)
    {
      for (System.Type type = behaviour.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
      {
        var method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
        if (method == null) continue;
        try
        {
          method.Invoke(behaviour, null);
        }
        catch (TargetInvocationException e)
        {
          Print("Exception: " + e.InnerException);
        }
        return;
      }
    }

    internal static void Step(Coroutine coroutine)
    {
      if (!coroutine.routine.MoveNext()) return;
      (coroutine.routine.Current is WaitForEndOfFrame ? endOfFrame : waiting).Add(coroutine);
    }

    internal static void Record(string kind, string name, Rect rect)
    {
      Draws.Add(new DrawRecord { Kind = kind, Name = name, Rect = rect, Matrix = GUI.matrix });
    }

    internal static bool TakeClick(Rect rect)
    {
      if (click == null || !rect.Contains(click.Value)) return false;
      click = null;
      return true;
    }

    internal static string Edit(string kind, Rect rect, string text)
    {
      if (TakeClick(rect)) focused = rect;
      if (focused.Equals(rect) && typed != null)
      {
        text += typed;
        typed = null;
      }
      Record(kind, text, rect);
      return text;
    }
  }
}
