/*
 * Tests for the guide's paging and link, the quarter-turn screenshot helper, screen layouts at two
 * aspect ratios and the rotatable GUI item. These tests reset the engine to an empty world of a
 * given size instead of building the full scene. LoadGuide builds a bare GuideScreen with its
 * sound source, subscribes the completion callback and runs one frame. Click posts a click and
 * runs frames. Drawn searches the recorded draws for a guide texture path.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GuideAndLayoutTests
{
  static GuideScreen LoadGuide(System.Action onCompleted, int width = 1080, int height = 1920)
  {
    World.Empty(width, height);
    var go = new GameObject("GuideScreen");
    var guide = go.AddComponent<GuideScreen>();
    guide.soundButton = go.AddComponent<AudioSource>();
    guide.ScreenCompleted += onCompleted;
    guide.Load();
    EngineHost.RunFrame();
    return guide;
  }

  static void Click(float x, float y)
  {
    EngineHost.Click(x, y);
    // Two frames run after each click, and callers assert on the draws recorded by then.
    EngineHost.RunFrame();
    EngineHost.RunFrame();
  }

  static bool Drawn(string name) { return EngineHost.Draws.Any(d => d.Name == "Textures/GuideScreen/" + name); }

  [Fact]
  public void NextPagesToFourWhereThamGiaReplacesNextAndSkip()
  {
    int completed = 0;
    var guide = LoadGuide(() => completed++);
    // Each pass starts on page - 1, where Next and Skip show and Thâm Gia does not. The click at
    // (540, 1670) is Next, which should bring up that page's content and icon. For example, the
    // first pass moves from page 1 to page 2.
    for (int page = 2; page <= 4; page++)
    {
      Assert.True(Drawn("btnNext") && Drawn("btnSkip") && !Drawn("btnThamGia"));
      Click(540, 1670);
      Assert.True(Drawn("Contents/contentPage" + page) && Drawn("Icons/iconPage" + page));
    }
    // On page 4 Thâm Gia takes the place of both buttons, and the same point now completes the
    // guide once and deactivates its object.
    Assert.True(Drawn("btnThamGia") && !Drawn("btnNext") && !Drawn("btnSkip"));
    Click(540, 1670);
    Assert.Equal(1, completed);
    Assert.False(guide.gameObject.activeSelf);

    // A reload starts again at page 1 with Skip. The point (940, 1670) is Skip, and it raises
    // ScreenCompleted too, so the count reaches 2.
    guide.Load();
    EngineHost.RunFrame();
    Assert.True(Drawn("Contents/contentPage1") && Drawn("btnSkip"));
    Click(940, 1670);
    Assert.Equal(2, completed);
  }

  [Fact]
  public void PageTwoLinkOpensCurvedUHDTV()
  {
    LoadGuide(() => { });
    // The point (540, 1250) opens nothing on page 1, but it opens the link after Next has moved to
    // page 2.
    Click(540, 1250);
    Assert.DoesNotContain("OpenURL " + QuavilorContext.Current.CurvedUHDTV, EngineHost.Printed);
    Click(540, 1670);
    Click(540, 1250);
    Assert.Contains("OpenURL " + QuavilorContext.Current.CurvedUHDTV, EngineHost.Printed);
  }

  [Fact]
  public void RotateTexture2DTurnsAQuarterCounterClockwise()
  {
    World.Empty(1080, 1920);
    // Red holds x (0, 0.5 or 1) and green holds y, so each pixel can be told apart after the turn.
    var shot = new Texture2D(3, 2);
    for (int x = 0; x < 3; x++)
      for (int y = 0; y < 2; y++)
        shot.SetPixel(x, y, new Color(x / 2f, y, 0));
    var turned = Untils.RotateTexture2D(shot);
    Assert.Equal(2, turned.width);
    Assert.Equal(3, turned.height);
    // The corner checks pin the mapping (x, y) to (1 - y, x), which is (height - 1 - y, x). For
    // example, the top-right pixel (2, 1) moves to (0, 2).
    World.SameColor(shot.GetPixel(2, 1), turned.GetPixel(0, 2));
    World.SameColor(shot.GetPixel(0, 1), turned.GetPixel(0, 0));
    World.SameColor(shot.GetPixel(0, 0), turned.GetPixel(1, 0));
    World.SameColor(shot.GetPixel(2, 0), turned.GetPixel(1, 2));
  }

  [Theory]
  [InlineData(1080, 1920, 300, 200, 1770)]
  [InlineData(1536, 2048, 156.44f, 142.22f, 1877.33f)]
  public void LayoutsFollowTheAspectRatio(int width, int height, float guideContentY, float endContentY, float viewUploadY)
  {
    LoadGuide(() => { }, width, height);
    Assert.Equal(guideContentY, EngineHost.Draws.First(d => d.Name == "Textures/GuideScreen/Contents/contentPage1").Rect.y, 1);
    var end = new GameObject("EndScreen").AddComponent<EndScreen>();
    var view = new GameObject("ViewScreen").AddComponent<ViewScreen>();
    end.Load();
    // Init is called before Load on the view, and one frame then draws all three screens.
    view.Init();
    view.Load();
    EngineHost.RunFrame();
    Assert.Equal(endContentY, EngineHost.Draws.First(d => d.Name == "Textures/EndScreen/content").Rect.y, 1);
    Assert.Equal(viewUploadY, EngineHost.Draws.First(d => d.Name == "Textures/ViewScreen/btnUpload").Rect.y, 1);
  }

  [Fact]
  public void RotatableGuiItemDrawsTurnedAboutItsCentreAndRestoresTheMatrix()
  {
    World.Empty(1080, 1920);
    var item = new GameObject("Item").AddComponent<RotatableGuiItem>();
    item.transform.localPosition = new Vector3(10, 20, 0);
    item.texture = new Texture2D(1, 1) { name = "turned" };
    item.size = new Vector2(128, 64);
    item.angle = 30;
    // A second item with no angle is drawn after the turned one.
    new GameObject("After").AddComponent<RotatableGuiItem>().texture = new Texture2D(1, 1) { name = "after" };
    EngineHost.RunFrame();
    var turned = EngineHost.Draws[0];
    Assert.Equal(new Rect(10, 20, 128, 64), turned.Rect);
    Assert.Equal(30, turned.Rotation, 3);
    // (74, 52) is the rect's centre, (10 + 128/2, 20 + 64/2), and the matrix leaves it fixed. The
    // drawn rect stays unturned.
    World.Near(new Vector3(74, 52, 0), turned.Matrix.MultiplyPoint(new Vector3(74, 52, 0)));
    // Rotation 0 here shows that the first item's turn does not carry over to the next draw.
    Assert.Equal(0, EngineHost.Draws[1].Rotation, 3);
  }
}
