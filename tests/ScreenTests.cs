/*
 * End-to-end screen-flow tests that drive World with the example's input lines (clicks at screen
 * points, key presses and key-driven runs through Program.RunAll). Each test checks which screen
 * shows, what was drawn and what was printed, such as analytics hits, OpenURL lines and the quit.
 * The points follow World's helpers: (940, 1670) is the guide's Skip, (540, 1720) is Capture,
 * (540, 1820) is the view's Upload, (540, 1670) is the upload's Next and (540, 1050) is Send.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests
{
  [Fact]
  public void StartDrawsTheGuideStartsTheSessionAndLogsEachScreenChange()
  {
    using (var w = new World())
    {
      Assert.True(w.Scene.Guide.IsShowing);
      Assert.Contains(EngineHost.Draws, d => d.Name == "Textures/GuideScreen/background");
      Assert.True(w.Printed("Analytics: session started"));
      // Skip and then Capture each change the screen, and each change logs a screen-view hit.
      w.Do("click 940 1670", "click 540 1720");
      Assert.True(w.Printed("Analytics hit: screen view ScanningScreen"));
      Assert.True(w.Printed("Analytics hit: screen view ViewScreen"));
    }
  }

  [Fact]
  public void KGFPanelShowsTheCustomGUIHeader()
  {
    using (var w = new World())
    {
      Assert.Contains(EngineHost.Draws, d => d.Kind == "label" && d.Name == "Custom GUI Tutorial");
    }
  }

  [Fact]
  public void CaptureLoadsTheViewWithTheScreensPicture()
  {
    using (var w = new World())
    {
      World.ShowPicture();
      w.Do("click 940 1670", "click 540 1720");
      Assert.True(w.Scene.View.IsShowing);
      var shot = QuavilorContext.Current.ImagesScreenShot;
      Assert.Equal(1080, shot.width);
      Assert.Equal(1920, shot.height);
      // The 2x2 picture is stretched to 1080x1920: red at the bottom-left, green at the
      // bottom-right and white at the top-right.
      World.SameColor(new Color(1, 0, 0), shot.GetPixel(0, 0));
      World.SameColor(new Color(0, 1, 0), shot.GetPixel(1079, 0));
      World.SameColor(new Color(1, 1, 1), shot.GetPixel(1079, 1919));
    }
  }

  [Fact]
  public void ScanningInfoAndEscapeGoToTheGuide()
  {
    using (var w = new World())
    {
      // On scanning, (980, 1720) is the info button and leads back to the guide. Escape on
      // scanning also returns to the guide and does not quit.
      w.Do("click 940 1670", "click 980 1720");
      Assert.True(w.Scene.Guide.IsShowing);
      Assert.False(w.Scene.Scanning.IsShowing);
      w.Do("click 940 1670", "key escape");
      Assert.True(w.Scene.Guide.IsShowing);
      Assert.False(EngineHost.QuitCalled);
    }
  }

  [Fact]
  public void ViewBackEscapeInfoAndUpload()
  {
    using (var w = new World())
    {
      // On the view, (140, 1820) goes back to scanning, Escape also returns to scanning, and (940,
      // 1820) opens the guide.
      w.Do("click 940 1670", "click 540 1720", "click 140 1820");
      Assert.True(w.Scene.Scanning.IsShowing);
      w.Do("click 540 1720", "key escape");
      Assert.True(w.Scene.Scanning.IsShowing);
      w.Do("click 540 1720", "click 940 1820");
      Assert.True(w.Scene.Guide.IsShowing);
      w.ToUpload();
      Assert.True(w.Scene.Upload.IsShowing);
      Assert.False(w.Scene.View.IsShowing);
    }
  }

  [Fact]
  public void UploadBackInfoAndNextStoringTheStoryAndTheTurnedShot()
  {
    using (var w = new World())
    {
      World.ShowPicture();
      w.ToUpload();
      // On the upload screen, (140, 1670) goes back to scanning, and (940, 1670) opens the guide.
      w.Do("click 140 1670");
      Assert.True(w.Scene.Scanning.IsShowing);
      w.Do("click 540 1720", "click 540 1820", "click 940 1670");
      Assert.True(w.Scene.Guide.IsShowing);
      w.ToUpload();
      // The text line begins with a space and is appended to the story's starting text. Next then
      // moves to registration.
      w.Do("click 540 1300", "type  at home", "click 540 1670");
      Assert.True(w.Scene.Registration.IsShowing);
      Assert.Equal("Chia sẻ của bạn at home", QuavilorContext.Current.ShareStory);
      var image = new Texture2D(1, 1);
      image.LoadImage(Convert.FromBase64String(QuavilorContext.Current.Image));
      // The stored image is the shot turned a quarter, as in RotateTexture2D. White from the
      // shot's top-right (1079, 1919) lands at (0, 1079), and red from (0, 0) lands at (1919, 0).
      Assert.Equal(1920, image.width);
      Assert.Equal(1080, image.height);
      World.SameColor(new Color(1, 1, 1), image.GetPixel(0, 1079));
      World.SameColor(new Color(1, 0, 0), image.GetPixel(1919, 0));
    }
  }

  [Fact]
  public void EndReturnOpensTheWebsiteBackLoadsScanningAndEscapeQuits()
  {
    using (var w = new World())
    {
      w.ToRegistration();
      w.Register("Ann", "ann@mail.example", "0123");
      Assert.True(w.Scene.End.IsShowing);
      // On the end screen, (790, 1770) opens the website and (240, 1770) returns to scanning
      // instead of the guide.
      w.Do("click 790 1770");
      Assert.True(w.Printed("OpenURL " + QuavilorContext.Current.WebQuavilor));
      w.Do("click 240 1770");
      Assert.True(w.Scene.Scanning.IsShowing);
      Assert.False(w.Scene.Guide.IsShowing);
      // Capture, Upload, Next and Send reach the end screen again with no typing, because the
      // fields are prefilled from the entry saved before.
      w.Do("click 540 1720", "click 540 1820", "click 540 1670", "click 540 1050");
      Assert.True(w.Scene.End.IsShowing);
      Program.RunAll(w.Scene, new StringReader("key escape\nclick 240 1770"));
      Assert.True(EngineHost.QuitCalled);
      // Escape on the end screen quits. The session stop is still the last printed line, so the
      // click after it printed nothing.
      Assert.Equal("Analytics: session stopped", EngineHost.Printed.Last());
    }
  }

  [Fact]
  public void EscapeOnTheGuideQuits()
  {
    using (var w = new World())
    {
      // Escape on the guide quits and stops the analytics session.
      Program.RunAll(w.Scene, new StringReader("key escape"));
      Assert.True(EngineHost.QuitCalled);
      Assert.True(w.Printed("Analytics: session stopped"));
    }
  }
}
