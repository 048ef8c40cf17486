using System;
using System.Globalization;
using System.IO;
using PromoService;
using UnityEngine;

/// <summary>
/// Starts the app as the Unity host would: builds the scene, starts the promo service stand-in,
/// then runs a frame for each input line until the input ends or the app quits.
/// Options: --size WIDTHxHEIGHT, --picture FILE (what the screen shows), --data FOLDER.
/// </summary>
public static class Program
{
  public static int Main(string[] args)
  {
    int width = 1080, height = 1920;
    string picture = null, data = Path.Combine(Environment.CurrentDirectory, "example-data");
    for (int i = 0; i + 1 < args.Length; i += 2)
    {
      if (args[i] == "--size")
      {
        var size = args[i + 1].Split('x');
        width = int.Parse(size[0]);
        height = int.Parse(size[1]);
      }
      else if (args[i] == "--picture") picture = args[i + 1];
      else if (args[i] == "--data") data = args[i + 1];
      else
      {
        Console.Error.WriteLine("usage: Example.exe [--size WIDTHxHEIGHT] [--picture FILE] [--data FOLDER]");
        return 2;
      }
    }
    Directory.CreateDirectory(data);
    EngineHost.Printing += Console.WriteLine;
    EngineHost.Reset(width, height, data);
    Console.WriteLine("Persistent data: " + data);
    if (picture != null)
    {
      EngineHost.ScreenPicture = new Texture2D(1, 1);
      EngineHost.ScreenPicture.LoadImage(File.ReadAllBytes(picture));
    }
    using (var service = new PromoServiceHost(Path.Combine(data, "promo-service")))
    {
      Console.WriteLine("Promo service: " + service.Url);
      var scene = Scene.Build(service.Url);
      EngineHost.RunFrame();
      RunAll(scene, Console.In);
    }
    return 0;
  }

  /// <summary>Runs the lines until they end or the app quits, then sends OnApplicationQuit.</summary>
  public static void RunAll(Scene scene, TextReader input)
  {
    string line;
    while (!EngineHost.QuitCalled && (line = input.ReadLine()) != null)
    {
      Run(scene, line.Trim());
    }
    EngineHost.SendApplicationQuit();
  }

  /// <summary>click X Y | key NAME | type TEXT | touch ID PHASE X Y [DX DY] | track found|lost |
  /// tilt X Y Z | frame [N] | draw | quit. Touch lines gather until the next frame.</summary>
  public static void Run(Scene scene, string line)
  {
    var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0 || words[0].StartsWith("#")) return;
    Func<int, float> number = i => float.Parse(words[i], CultureInfo.InvariantCulture);
    int frames = 1;
    switch (words[0])
    {
      case "click": EngineHost.Click(number(1), number(2)); break;
      case "key": EngineHost.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
      case "type": EngineHost.Type(line.Substring(line.IndexOf(' ') + 1)); break;
      case "touch":
        EngineHost.Touch(int.Parse(words[1]), (TouchPhase)Enum.Parse(typeof(TouchPhase), words[2], true),
          new Vector2(number(3), number(4)), words.Length > 6 ? new Vector2(number(5), number(6)) : new Vector2(0, 0));
        return;
      case "track":
        scene.ARTarget.SetStatus(words[1] == "found" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
        break;
      case "tilt": EngineHost.Tilt(Quaternion.Euler(number(1), number(2), number(3))); break;
      case "frame": frames = words.Length > 1 ? int.Parse(words[1]) : 1; break;
      case "draw":
        EngineHost.Draws.ForEach(d => Console.WriteLine("Drew " + d));
        Transform tv = scene.QuavilorTV;
        Console.WriteLine("QuavilorTV parent {0} position {1} rotation {2} scale {3}", tv.parent.name, tv.position, tv.rotation.eulerAngles, tv.localScale);
        return;
      case "quit": Application.Quit(); return;
      default: Console.WriteLine("Unknown command: " + line); return;
    }
    for (int i = 0; i < frames; i++) EngineHost.RunFrame();
  }
}
