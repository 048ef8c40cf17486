using System;
using System.IO;
using PromoService;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new engine world with the example's scene and a promo service stand-in in a new folder,
/// driven by the example's own input lines; the first frame has run.
/// </summary>
public sealed class World : IDisposable
{
  public readonly string Folder = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N"));
  public readonly PromoServiceHost Service;
  public readonly Scene Scene;

  public World()
  {
    EngineHost.Reset(1080, 1920, Folder);
    Directory.CreateDirectory(Folder);
    QuavilorContext.Current.IsFreeModelClicked = false;
    QuavilorContext.Current.ImagesScreenShot = null;
    Service = new PromoServiceHost(Path.Combine(Folder, "promo"));
    Scene = Scene.Build(Service.Url);
    EngineHost.RunFrame();
  }

  public static void Empty(int width, int height)
  {
    EngineHost.Reset(width, height, Path.GetTempPath());
  }

  public void Do(params string[] lines)
  {
    foreach (var line in lines) Program.Run(Scene, line);
  }

  /// <summary>From the guide: Skip, Capture, then the view's Upload.</summary>
  public void ToUpload() { Do("click 940 1670", "click 540 1720", "click 540 1820"); }

  /// <summary>From the guide to the registration screen: ToUpload, then the upload's Next.</summary>
  public void ToRegistration()
  {
    ToUpload();
    Do("click 540 1670");
  }

  /// <summary>On the registration screen: types into each empty row that is given, then Send.</summary>
  public void Register(params string[] fields)
  {
    var rows = new[] { 550, 700, 850 };
    for (int i = 0; i < fields.Length; i++) Do("click 540 " + rows[i], "type " + fields[i]);
    Do("click 540 1050");
  }

  public bool Printed(string line) { return EngineHost.Printed.Contains(line); }

  /// <summary>A 2x2 picture on the screen: red, green at the bottom; blue, white at the top.</summary>
  public static void ShowPicture()
  {
    var picture = new Texture2D(2, 2);
    picture.SetPixel(0, 0, new Color(1, 0, 0));
    picture.SetPixel(1, 0, new Color(0, 1, 0));
    picture.SetPixel(0, 1, new Color(0, 0, 1));
    picture.SetPixel(1, 1, new Color(1, 1, 1));
    EngineHost.ScreenPicture = picture;
  }

  public static void SameColor(Color expected, Color actual)
  {
    Assert.True(Math.Abs(expected.r - actual.r) + Math.Abs(expected.g - actual.g) + Math.Abs(expected.b - actual.b) < 0.2f,
      string.Format("expected {0} {1} {2}, got {3} {4} {5}", expected.r, expected.g, expected.b, actual.r, actual.g, actual.b));
  }

  public static void Near(Vector3 expected, Vector3 actual)
  {
    Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", got " + actual);
  }

  public static void NearAngles(Vector3 expectedEuler, Quaternion actual) { NearAngles(Quaternion.Euler(expectedEuler), actual); }

  public static void NearAngles(Quaternion expected, Quaternion actual)
  {
    Near(expected * Vector3.forward, actual * Vector3.forward);
    Near(expected * Vector3.up, actual * Vector3.up);
  }

  public void Dispose()
  {
    Service.Dispose();
    Directory.Delete(Folder, true);
  }
}
