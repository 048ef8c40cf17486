using System;
using UnityEngine;

/// <summary>
/// Rotate/Transform script is attached to each object to help the object can be translate and rotate.
/// This script requires Collider component.
/// </summary>
public class TouchController : MonoBehaviour
{

  /// <summary>
  /// Mask layer
  /// </summary>
  private const int MASK_LAYER = 1 << 8;        //256
  /// <summary>
  /// Mask layer to detect plane for rotating.
  /// </summary>
  private const int MASK_PLANE_LAYER = 1 << 9;  //512
  /// <summary>
  /// Mask layer for touch input.
  /// </summary>
  private const int MASK_TOUCH_LAYER = 1 << 10; //1024
  /// <summary>
  /// All mask layers.
  /// </summary>
  private const int ALL_MASK_LAYERS = MASK_LAYER | MASK_PLANE_LAYER;

  /// <summary>
  /// Mouse button indices as used by Input.GetMouseButton: 0 is the left button, 1 the right.
  /// </summary>
  private const int LEFT_BUTTON = 0;
  private const int RIGHT_BUTTON = 1;

  /// <summary>
  /// Index of first finger touch.
  /// </summary>
  private const int FIRST_TOUCH = 0;
  /// <summary>
  /// Index of second finger touch.
  /// </summary>
  private const int SECOND_TOUCH = 1;

  /// <summary>
  /// 1 finger touches device use move transform if on virtual target object.
  /// </summary>
  private const int TOUCHS_TO_MOVE = 1;
  /// <summary>
  /// 2 fingers touches device use rotate if on virtual target object.
  /// </summary>
  private const int TOUCHS_TO_ROTATE = 2;

  /// <summary>
  /// Rotating rate.
  /// </summary>
  private const float ROTATION_RATE = 5f;

  /// <summary>
  /// This camera use for raycasting object, default is Main camera.
  /// </summary>
  public Camera HitCamera;

  /// <summary>
  /// Raised before a move starts; a handler sets IsCancel to true to stop the move for this press
  /// or touch.
  /// </summary>
  public class BeforeTouchEventArgs : EventArgs
  {
    public BeforeTouchEventArgs(Vector2 touchPosition)
    {
      TouchPosition = touchPosition;
    }
    public Vector2 TouchPosition { get; set; }
    public bool IsCancel { get; set; }
  }
  /// <summary>
  /// Only OnBeforeTouch raises this, and only after a press or touch has already hit this object's
  /// MASK_LAYER collider.
  /// </summary>
  public event EventHandler<BeforeTouchEventArgs> BeforeTouch;
  /// <summary>
  /// Raised after every rotation step that is applied, so listeners such as TouchHandler can copy
  /// the new rotation.
  /// </summary>
  public event EventHandler<System.EventArgs> Rotated;

  /// <summary>
  /// Speed of rotating.
  /// </summary>
  public float Speed = 0.1f;

  /// <summary>
  /// Mouse delta between rotate frames. It is written in MouseRotateObject and not read.
  /// </summary>
  private Vector3 delta = Vector3.zero;
  private Vector3 lastPos = Vector3.zero;

  /// <summary>
  /// Original position of object on target image, respective to the center of target image.
  /// </summary>
  private Nullable<Vector3> movingDeltaPosition;

  /// <summary>
  /// GameObject that stores bound size data.
  /// </summary>
  public GameObject TargetGameObject;

  private bool isTouchObject;

  public bool DisableRotate;

  private Bounds bounds;

  private bool isMovingObject;
  private bool isRotatingObject;

  /// <summary>
  /// Keeps its value while Input.touchCount is neither 1 nor 2, so with 0 or 3 touches the last
  /// mode is reused.
  /// </summary>
  private bool isOneTouch; //True if one touch, false if two touches.

  void Start()
  {
    bounds = GetBoundGameobject();
    isMovingObject = false;
  }

  void Update()
  {
    // Only the two-finger rotate path runs each frame. ProcessTouch and ProcessMouse are not
    // called from anywhere in this class.
    if (Input.touchCount == TOUCHS_TO_ROTATE)
    {
      TouchRotateObject();
    }
  }

  private void ProcessTouch()
  {
    Debug.Log("=========== Processing touch ===========");
    if (Input.touchCount == TOUCHS_TO_MOVE)
    {
      isOneTouch = true;
    }
    else if (Input.touchCount == TOUCHS_TO_ROTATE)
    {
      isOneTouch = false;
    }

    if (isOneTouch)
    {
      Debug.Log("process MOVE");
      ///Moving case
      TouchMoveObject();
    }
    else
    {
      Debug.Log("process ROTATE");
      /// Rotating case
      TouchRotateObject();
    }
  }

  private void TouchMoveObject()
  {
    Touch touch = Input.GetTouch(FIRST_TOUCH);
    if (touch.phase == TouchPhase.Began)
    {
      // The moving state is decided once, when the touch begins. A finger that starts off the
      // object never drags it, even if it slides onto it later.
      isMovingObject = IsHitChildLayer(touch.position, MASK_LAYER);
      if (isMovingObject)
      {
        bool isCancel = OnBeforeTouch(touch.position);
        // A canceled BeforeTouch stops the whole drag, because Moved checks isMovingObject and not
        // the hit test.
        isMovingObject = !isCancel;
      }
    }
    else if (touch.phase == TouchPhase.Moved)
    {
      if (isMovingObject)
      {
        MoveObject(transform, touch.position);
      }
    }
    else if (touch.phase == TouchPhase.Ended)
    {
      // Clearing the stored offset lets the next drag record a new one.
      movingDeltaPosition = null;
    }
  }

  private void TouchRotateObject()
  {
    if (Input.touchCount != TOUCHS_TO_ROTATE)
    {
      return;
    }

    // Only the second finger drives rotation; the first finger's motion is ignored while rotating.
    Touch touch = Input.GetTouch(SECOND_TOUCH);
    if (touch.phase == TouchPhase.Began)
    {
      // A second finger that begins off the rotation plane leaves this gesture unrotated until
      // both fingers lift.
      isRotatingObject = IsHitChildLayer(touch.position, MASK_PLANE_LAYER);
      Debug.Log("is HITTING rotation plane : " + isRotatingObject);
    }
    else if (touch.phase == TouchPhase.Moved)
    {
      if (isRotatingObject)
      {
        float dtX = touch.deltaPosition.x;
        float dtY = touch.deltaPosition.y;

        RotateObject(transform, touch.position, dtX, dtY);
      }
    }
    else if (touch.phase == TouchPhase.Ended)
    {
      isRotatingObject = false;
    }
  }

  private void ProcessMouse()
  {
    if (Input.GetMouseButton(LEFT_BUTTON))
    {
      MouseMoveObject();
    }
    if (Input.GetMouseButtonUp(LEFT_BUTTON))
    {
      isMovingObject = false;
      movingDeltaPosition = null;
    }
    if (Input.GetMouseButton(RIGHT_BUTTON))
    {
      MouseRotateObject();
    }
    if (Input.GetMouseButtonUp(RIGHT_BUTTON))
    {
      isRotatingObject = false;
    }
  }

  private void MouseMoveObject()
  {
    Debug.Log("left down");
    // The hit test runs again every frame the button is held, so the drag stops as soon as the
    // cursor leaves the object.
    isMovingObject = IsHitChildLayer(Input.mousePosition, MASK_LAYER);
    if (isMovingObject)
    {
      Debug.Log("hit child");
      // Y is flipped to top-left origin for handlers, but MoveObject gets the raw bottom-left
      // mousePosition.
      bool isCanceled = OnBeforeTouch(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
      if (!isCanceled)
      {
        Debug.Log("not cancel, start move");
        MoveObject(transform, Input.mousePosition);
      }
    }
    else
    {
      Debug.Log("not hit any thing");
    }
  }

  private void MouseRotateObject()
  {
    // lastPos is set to the current position here, so the delta computed below is always zero.
    lastPos = Input.mousePosition;
    // Hits on either the object layer or the plane layer count, while the touch path accepts only
    // the plane layer.
    isRotatingObject = IsHitChildLayer(Input.mousePosition, ALL_MASK_LAYERS);
    if (isRotatingObject)
    {
      float dtX = Input.GetAxis("Mouse X") * Speed;
      float dtY = Input.GetAxis("Mouse Y") * Speed;
      RotateObject(transform, Input.mousePosition, dtX, dtY);
      delta = Input.mousePosition - lastPos;
      lastPos = Input.mousePosition;
    }
  }

  private void MoveObject(Transform holder, Vector3 inputPoint)
  {
    if (holder == null)
    {
      throw new Exception("Holder object cannot be null.");
    }
    ///Raycast from mouse to a hit point.
    Nullable<RaycastHit> hit = GetRaycastHit(inputPoint, MASK_PLANE_LAYER);
    /// If hitting surface exists, move to hit point.
    if (hit.HasValue)
    {
      RaycastHit value = hit.Value;
      ///Save original position of object on target, respective to the center of target.
      if (!movingDeltaPosition.HasValue)
      {
        // Recorded only on the first hit of a drag. The object is still snapped to the hit point,
        // so this offset is not applied to its position.
        movingDeltaPosition = holder.position - value.point;
      }
      holder.position = value.point;
    }
  }

  /// <summary>
  /// Rotate object by finger touches.
  /// </summary>
  /// <param name="holder">Parent tranform of the object.</param>
  /// <param name="pointInput">Screen touch input.</param>
  /// <param name="dtX">Delta touch movement in X axis.</param>
  /// <param name="dtY">Delta touch movement in Y axis.</param>
  private void RotateObject(Transform holder, Vector3 pointInput, float dtX, float dtY)
  {
    if (holder == null)
    {
      throw new Exception("Holder object cannot be null.");
    }
    /// Get bound of object and its center.
    bounds = GetBoundGameobject();
    // A zero-size collider has no usable center, so no rotation happens.
    if (bounds.size.magnitude <= 0)
    {
      return;
    }
    Vector3 center = bounds.center;
    /// Case of device orientation type, we need to do calculation for rotaion correctly in device case.
    float delta = 0;
		// The orientation is fixed, so only the LandscapeLeft case runs and delta is always dtY.
		DeviceOrientation orientation = DeviceOrientation.LandscapeLeft;
    switch (orientation)
    {
      case DeviceOrientation.LandscapeLeft:
        delta = dtY;
        break;
      case DeviceOrientation.LandscapeRight:
        delta = -dtY;
        break;
      case DeviceOrientation.Portrait:
        delta = dtX;
        break;
      case DeviceOrientation.PortraitUpsideDown:
        delta = -dtX;
        break;
    }
    Debug.Log("========holder.up * Speed======" + holder.up * Speed);
    /// Faking rotation, cause rotate object onlly one single edge (yield).
    holder.RotateAround(center, holder.up * Speed, delta);

    OnRotated();
  }

  void OnRotated()
  {
    if (Rotated != null)
    {
      Rotated(this, EventArgs.Empty);
    }
  }

  /// <summary>
  /// Make 360 -> 0 besmooth without jump.
  /// </summary>
  /// <param name="holder">Object's parent transform to do limitation.</param>
  private void LimitRotateObject(Transform holder)
  {
    // Clamps x tilt to within 45 degrees of zero in either direction, for example 60 becomes 45
    // and 300 becomes 315, and forces y and z to 180 and 90.
    float rotationMax = 360 - 45;
    float rotationMin = 45;
    float rotationY = holder.localEulerAngles.x;
    if (rotationY > rotationMin && rotationY <= 180)
      holder.localEulerAngles = new Vector3(rotationMin, 180, 90);
    else if (rotationY < rotationMax && rotationY > 180)
      holder.localEulerAngles = new Vector3(rotationMax, 180, 90);
    else
      holder.localEulerAngles = new Vector3(holder.localEulerAngles.x, 180, 90);
  }

  private void DrawDebugTranfrormOfTV(Transform holder)
  {
    GUI.Label(new Rect(Screen.width - 300, 0, 200, 100), holder.rotation.ToString());
  }

  private bool OnBeforeTouch(Vector2 touchPosition)
  {
    if (BeforeTouch != null)
    {
      BeforeTouchEventArgs args = new BeforeTouchEventArgs(touchPosition);
      BeforeTouch(this, args);
      // A handler sets IsCancel on the shared args object, and it is read back after all handlers
      // run.
      return args.IsCancel;
    }
    return false;
  }

  /// Get transform object from pointinput.
  private Transform GetTransformFromPointInput(Vector3 pointInput, Int32 layer)
  {
    Nullable<RaycastHit> hit = GetRaycastHit(pointInput, layer);
    return hit.HasValue ? hit.Value.transform : null;
  }

  private bool IsHitChildLayer(Vector3 inputPoint, int layer)
  {
    /// Get transform object from point input.
    Transform hitTransform = GetTransformFromPointInput(inputPoint, layer);
    /// If hit, lets check parent-child relation.
    if (hitTransform != null
      && IsChildObject(transform, hitTransform))
    {
      return true;
    }
    return false;
  }

  /// Create a Ray from pointInput, then return result of Raycast with input is the created Ray, layer and out parameter RaycastHit.
  private Nullable<RaycastHit> GetRaycastHit(Vector3 pointInput, Int32 layer)
  {
    /// Use dedicated camera if there is. Otherwise, use main camera.
    Camera hitCamera = HitCamera != null ? HitCamera : Camera.main;

    Ray ray = hitCamera.ScreenPointToRay(pointInput);
    RaycastHit hit;
    if (Physics.Raycast(ray, out hit, Mathf.Infinity, layer))
    {
      return hit;
    }
    return null;
  }

  /// Recursive to get top level parent of object.
  private bool IsChildObject(Transform parent, Transform child)
  {
    if (child == null)
    {
      throw new Exception("Child object cannot be null");
    }
    if (parent == null)
    {
      return false;
    }
    // Walks up the child's chain of parents; a hit on this object or any descendant counts.
    if (child == parent || child.parent == parent)
    {
      return true;
    }
    return child.parent != null && IsChildObject(parent, child.parent);
  }

  private Bounds GetBoundGameobject()
  {
    // TargetGameObject must be assigned; the bounds come from its collider in world space.
    Collider collider = TargetGameObject.GetComponent<Collider>();
    if (collider == null)
    {
      collider = TargetGameObject.AddComponent<BoxCollider>();
    }
    // Also updates the bounds field as a side effect.
    return bounds = collider.bounds;
  }
}
