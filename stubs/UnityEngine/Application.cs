// Stand-in for the Unity engine's application, log, screen, quality and time settings.
namespace UnityEngine
{
  public static class Application
  {
    public static string persistentDataPath { get; internal set; }
    public static bool isEditor { get { return false; } }
    public static void OpenURL(string url) { EngineHost.Print("OpenURL " + url); }

    public static void Quit()
    {
      EngineHost.QuitCalled = true;
      EngineHost.Print("Application.Quit");
    }
  }

  public static class Debug
  {
    public static void Log(object message) { EngineHost.Print("Log: " + message); }
    public static void LogWarning(object message) { EngineHost.Print("Warning: " + message); }
  }

  public static class Screen
  {
    public static int width { get; internal set; }
    public static int height { get; internal set; }
  }

  public static class QualitySettings
  {
    public static int antiAliasing { get; set; }
  }

  public static class Time
  {
    public static float time { get; internal set; }
    /// <summary>
    /// A fixed 1/30 second in this stub, where Unity gives the measured length of the last frame.
    /// </summary>
    public static float deltaTime { get { return 1 / 30f; } }
  }
}
