/*
 * Tests for AR tracking, freezing and touch gestures on the scanning screen. Scanning builds a
 * World and presses the guide's Skip before running the given lines, and the caller disposes it.
 * In those lines, "track found/lost" drives the target, "click 140 1720" toggles freeze, "tilt"
 * turns the sensor camera and "touch" lines feed finger phases, positions and deltas. While
 * parented to ARTarget, the TV is expected at OnTarget. RotationOn reads the touch handler on the
 * proxy.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TrackingTests
{
  static readonly Vector3 OnTarget = new Vector3(0, 1, 10);

  static World Scanning(params string[] lines)
  {
    var w = new World();
    w.Do("click 940 1670");
    w.Do(lines);
    return w;
  }

  static bool RotationOn(World w) { return w.Scene.TouchProxy.GetComponent<TouchHandler>().EnableRotation; }

  [Fact]
  public void FoundPutsTheTVOnTheTargetAndLostTurnsRotationOn()
  {
    using (var w = Scanning("track found"))
    {
      // When the target is found, the TV sits on it unturned with touch rotation off. Losing the
      // target turns rotation on.
      Assert.Equal("ARTarget", w.Scene.QuavilorTV.parent.name);
      World.Near(OnTarget, w.Scene.QuavilorTV.position);
      World.NearAngles(Vector3.zero, w.Scene.QuavilorTV.rotation);
      Assert.False(RotationOn(w));
      w.Do("track lost");
      Assert.True(RotationOn(w));
    }
  }

  [Fact]
  public void FreezeBeforeAnyFindLeavesTheTV()
  {
    // Freezing with no target found leaves the TV on ARTarget, does not set the free-model flag,
    // keeps the freeze button drawn and keeps the plane hidden.
    using (var w = Scanning("click 140 1720"))
    {
      Assert.Equal("ARTarget", w.Scene.QuavilorTV.parent.name);
      World.Near(OnTarget, w.Scene.QuavilorTV.position);
      Assert.False(QuavilorContext.Current.IsFreeModelClicked);
      w.Do("frame");
      Assert.Contains(EngineHost.Draws, d => d.Name == "Textures/ScanningScreen/btnFreeze");
      Assert.False(w.Scene.Plane.activeSelf);
    }
  }

  [Fact]
  public void LeavingWhileFrozenComesBackUnfrozen()
  {
    using (var w = Scanning("track found", "click 140 1720", "click 540 1720", "click 140 1820", "frame"))
    {
      Assert.True(w.Scene.Scanning.IsShowing);
      Assert.Contains(EngineHost.Draws, d => d.Name == "Textures/ScanningScreen/btnFreeze");
      Assert.False(w.Scene.Plane.activeSelf);
      Assert.False(QuavilorContext.Current.IsFreeModelClicked);
      Assert.Equal("ScanningScreen", w.Scene.Scanning.transform.FindChild("ARCamera").parent.name);
    }
  }

  [Fact]
  public void FreezePinsTheTVToTheSensorCameraWhichFollowsTheTilt()
  {
    using (var w = Scanning("track found", "click 140 1720"))
    {
      // Freezing pins the TV under SensorCamera with local rotation (0, 180, 90) and shows the
      // plane.
      Assert.Equal("SensorCamera", w.Scene.QuavilorTV.parent.name);
      World.NearAngles(new Vector3(0, 180, 90), w.Scene.QuavilorTV.localRotation);
      Assert.True(QuavilorContext.Current.IsFreeModelClicked);
      Assert.True(w.Scene.Plane.activeSelf);
      w.Do("tilt 20 0 0");
      // A 20° tilt of the camera is composed in front of the TV's local turn.
      World.NearAngles(Quaternion.Euler(20, 0, 0) * Quaternion.Euler(0, 180, 90), w.Scene.QuavilorTV.rotation);
    }
  }

  [Fact]
  public void UnfreezeReturnsToTheTargetWhenFoundElseFloats()
  {
    using (var w = Scanning("track found", "click 140 1720", "tilt 20 0 0", "click 140 1720"))
    {
      // Unfreezing while the target is found puts the TV back at OnTarget and hides the plane.
      Assert.Equal("ARTarget", w.Scene.QuavilorTV.parent.name);
      World.Near(OnTarget, w.Scene.QuavilorTV.position);
      Assert.False(w.Scene.Plane.activeSelf);
      // Freezing, losing the target and then unfreezing leaves the TV floating under
      // ScanningScreen.
      w.Do("click 140 1720", "track lost", "click 140 1720");
      Assert.Equal("ScanningScreen", w.Scene.QuavilorTV.parent.name);
    }
  }

  [Fact]
  public void TrackableStatusesGiveFoundOrLost()
  {
    World.Empty(1080, 1920);
    var target = new GameObject("Target");
    var trackable = target.AddComponent<TrackableBehaviour>();
    var handler = target.AddComponent<ARTrackableEventHandler>();
    var heard = new List<string>();
    handler.TrackingFound += (s, e) => heard.Add("found");
    handler.TrackingLost += (s, e) => heard.Add("lost");
    EngineHost.RunFrame();
    // The statuses are set in enum order. UNKNOWN, UNDEFINED and NOT_FOUND each count as lost, and
    // DETECTED, TRACKED and EXTENDED_TRACKED each count as found.
    foreach (TrackableBehaviour.Status status in System.Enum.GetValues(typeof(TrackableBehaviour.Status)))
    {
      trackable.SetStatus(status);
    }
    Assert.Equal(new[] { "lost", "lost", "lost", "found", "found", "found" }, heard);
  }

  /// <summary>Two fingers down, the second at secondY, then both moved up by dy.</summary>
  static void TwoFingerMove(World w, float secondY, float dy)
  {
    // Both fingers begin and one frame runs. Both then move by dy in y, with a delta of (0, dy),
    // and two frames run.
    w.Do("touch 0 began 540 700", "touch 1 began 540 " + secondY, "frame",
      "touch 0 moved 540 " + (700 + dy) + " 0 " + dy, "touch 1 moved 540 " + (secondY + dy) + " 0 " + dy, "frame", "frame");
  }

  [Fact]
  public void TwoFingerTurnStartingOnThePlaneTurnsTheTV()
  {
    using (var w = Scanning("track found", "click 140 1720"))
    {
      // A second finger at y 1800 leaves the turn unchanged.
      TwoFingerMove(w, 1800, 20);
      World.NearAngles(new Vector3(0, 180, 90), w.Scene.QuavilorTV.localRotation);
      Vector3 centre = w.Scene.QuavilorTV.position;
      TwoFingerMove(w, 960, 20);
      // At y 960 a 20-pixel move turns the proxy to 340°, which is -20°, about its unchanged
      // centre, and the TV follows it.
      World.NearAngles(new Vector3(340, 180, 90), w.Scene.TouchProxy.localRotation);
      World.Near(centre, w.Scene.TouchProxy.position);
      World.NearAngles(new Vector3(340, 180, 90), w.Scene.QuavilorTV.localRotation);
      // Once the turn is applied the proxy follows the TV again, here through unfreeze and freeze.
      w.Do("click 140 1720", "click 140 1720", "frame");
      // After the unfreeze and refreeze, the proxy is back at the TV's (0, 180, 90).
      World.NearAngles(new Vector3(0, 180, 90), w.Scene.TouchProxy.localRotation);
      // A plane beside the proxy, not under it, turns nothing.
      w.Scene.Plane.transform.parent = w.Scene.SensorCamera;
      TwoFingerMove(w, 960, 20);
      World.NearAngles(new Vector3(0, 180, 90), w.Scene.QuavilorTV.localRotation);
    }
  }

  [Fact]
  public void FreeModelTiltIsClampedTo45Degrees()
  {
    using (var w = Scanning("track found", "click 140 1720"))
    {
      // A 60-pixel move would give -60°, but the turn stops at 315°, which is -45°.
      TwoFingerMove(w, 960, 60);
      World.NearAngles(new Vector3(315, 180, 90), w.Scene.QuavilorTV.localRotation);
    }
  }

  [Fact]
  public void OneFingerPansTheFrozenTVAndTwoDoNot()
  {
    using (var w = Scanning("track found", "click 140 1720"))
    {
      Vector3 start = w.Scene.QuavilorTV.position;
      w.Do("touch 0 began 540 960", "frame", "touch 0 moved 540 1056 0 96", "frame", "frame");
      // A one-finger move of 96 pixels up moves the frozen TV 0.5 units up in world y.
      World.Near(start + new Vector3(0, 0.5f, 0), w.Scene.QuavilorTV.position);
      TwoFingerMove(w, 1800, 96);
      // The same move made with two fingers leaves the position unchanged.
      World.Near(start + new Vector3(0, 0.5f, 0), w.Scene.QuavilorTV.position);
    }
  }

  [Fact]
  public void PinchScalesTheTV()
  {
    using (var w = Scanning("track found"))
    {
      // The fingers start 300 pixels apart and end 450 apart, and the scale matches the ratio 450
      // / 300 = 1.5 on each axis.
      w.Do("touch 0 began 540 800", "touch 1 began 540 1100", "frame",
        "touch 0 stationary 540 800", "touch 1 moved 540 1250 0 150", "frame");
      World.Near(new Vector3(1.5f, 1.5f, 1.5f), w.Scene.QuavilorTV.localScale);
    }
  }
}
