// Stand-in for TouchScript: gestures recognised from the engine's touches each frame. A gesture
// begins at its first change, changes while its fingers move, and ends when they lift.
using System;
using UnityEngine;

namespace TouchScript
{
  /// <summary>Holds the namespace that ScanningScreen imports.</summary>
  internal static class TouchScriptNamespace { }
}

namespace TouchScript.Layers
{
  /// <summary>Holds the namespace that TouchHandler imports.</summary>
  internal static class LayersNamespace { }
}

namespace TouchScript.Gestures
{
  public class GestureStateChangeEventArgs : EventArgs
  {
    public GestureStateChangeEventArgs(Gesture.GestureState state) { State = state; }
    public Gesture.GestureState State { get; private set; }
  }

  public abstract class Gesture : MonoBehaviour
  {
    public enum GestureState { Possible, Began, Changed, Ended }

    public GestureState State { get; private set; }
    public event EventHandler<GestureStateChangeEventArgs> StateChanged;

    protected abstract int MinTouches { get; }
    /// <summary>Reads this frame's move of the touches; true when it changes the gesture.</summary>
    protected abstract bool Recognize(Vector2[] previous, Vector2[] current);
    protected abstract void Raise(GestureState state);

    void Update()
    {
      int count = Input.touchCount;
      bool lifted = count < MinTouches;
      var previous = new Vector2[count];
      var current = new Vector2[count];
      for (int i = 0; i < count; i++)
      {
        Touch touch = Input.GetTouch(i);
        lifted |= touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
        current[i] = touch.position;
        previous[i] = touch.phase == TouchPhase.Moved ? touch.position - touch.deltaPosition : touch.position;
      }
      if (lifted)
      {
        if (State != GestureState.Possible) SetState(GestureState.Ended);
        State = GestureState.Possible;
      }
      else if (Recognize(previous, current))
      {
        if (State == GestureState.Possible) SetState(GestureState.Began);
        SetState(GestureState.Changed);
      }
    }

    void SetState(GestureState state)
    {
      State = state;
      Raise(state);
      if (StateChanged != null) StateChanged(this, new GestureStateChangeEventArgs(state));
    }

    protected static void Fire(EventHandler<EventArgs> handler, object sender)
    {
      if (handler != null) handler(sender, EventArgs.Empty);
    }
  }

  /// <summary>Two fingers: the change of their distance as a scale factor.</summary>
  public class ScaleGesture : Simple.Transform2DGestureBase
  {
    public event EventHandler<EventArgs> ScaleStarted, Scaled, ScaleCompleted;
    public float LocalDeltaScale { get; private set; }
    protected override int MinTouches { get { return 2; } }

    protected override bool Recognize(Vector2[] previous, Vector2[] current)
    {
      LocalDeltaScale = (current[1] - current[0]).magnitude / (previous[1] - previous[0]).magnitude;
      return Math.Abs(LocalDeltaScale - 1) > 1e-5f;
    }

    protected override void Raise(GestureState state)
    {
      Fire(state == GestureState.Began ? ScaleStarted : state == GestureState.Changed ? Scaled : ScaleCompleted, this);
    }
  }

  /// <summary>Two fingers: the change of their angle in degrees (anticlockwise on screen).</summary>
  public class RotateGesture : Simple.Transform2DGestureBase
  {
    public event EventHandler<EventArgs> RotateStarted, Rotated, RotateCompleted;
    public float DeltaRotation { get; private set; }
    protected override int MinTouches { get { return 2; } }

    /// <summary>The world axis of the turn: ProjectionNormal, in the object's space when Local.</summary>
    public Vector3 WorldRotationAxis
    {
      get { return Projection == ProjectionType.Local ? transform.rotation * ProjectionNormal : ProjectionNormal; }
    }

    protected override bool Recognize(Vector2[] previous, Vector2[] current)
    {
      Vector2 before = previous[1] - previous[0], after = current[1] - current[0];
      double angle = (Math.Atan2(after.y, after.x) - Math.Atan2(before.y, before.x)) * 180 / Math.PI;
      DeltaRotation = (float)((angle + 540) % 360 - 180);
      return Math.Abs(DeltaRotation) > 1e-3f;
    }

    protected override void Raise(GestureState state)
    {
      Fire(state == GestureState.Began ? RotateStarted : state == GestureState.Changed ? Rotated : RotateCompleted, this);
    }
  }
}

namespace TouchScript.Gestures.Simple
{
  public abstract class Transform2DGestureBase : Gesture
  {
    public enum ProjectionType { Local, Global }
    public ProjectionType Projection { get; set; }
    public Vector3 ProjectionNormal { get; set; } = Vector3.forward;
  }

  /// <summary>One or more fingers: the first finger's move, in world units through the main camera's rays.</summary>
  public class SimplePanGesture : Transform2DGestureBase
  {
    public event EventHandler<EventArgs> PanStarted, Panned, PanCompleted;
    public Vector3 WorldDeltaPosition { get; private set; }
    protected override int MinTouches { get { return 1; } }

    protected override bool Recognize(Vector2[] previous, Vector2[] current)
    {
      Camera camera = Camera.main;
      WorldDeltaPosition = camera.ScreenPointToRay(current[0]).origin - camera.ScreenPointToRay(previous[0]).origin;
      return WorldDeltaPosition != Vector3.zero;
    }

    protected override void Raise(GestureState state)
    {
      Fire(state == GestureState.Began ? PanStarted : state == GestureState.Changed ? Panned : PanCompleted, this);
    }
  }
}
