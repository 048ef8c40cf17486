// Stand-in for the Unity engine's input: what the host gives for the current frame.
namespace UnityEngine
{
  public static class Input
  {
    public static int touchCount { get { return EngineHost.touches.Count; } }
    public static Touch GetTouch(int index) { return EngineHost.touches[index]; }
    public static bool GetKeyDown(KeyCode key) { return EngineHost.keys.Contains(key); }
    /// <summary>
    /// Mouse and axes are fixed here (zero, false, zero), where Unity reads the real devices.
    /// </summary>
    public static Vector3 mousePosition { get { return Vector3.zero; } }
    public static bool GetMouseButton(int button) { return false; }
    public static bool GetMouseButtonUp(int button) { return false; }
    public static float GetAxis(string axisName) { return 0; }
    public static Gyroscope gyro { get; } = new Gyroscope();
  }

  public class Gyroscope
  {
    public Quaternion attitude { get; internal set; } = Quaternion.identity;
  }

  public struct Touch
  {
    public int fingerId;
    public TouchPhase phase;
    /// <summary>Screen pixels, bottom-left origin.</summary>
    public Vector2 position, deltaPosition;
  }

  public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
  public enum KeyCode { None, Escape }
  public enum DeviceOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }
}
