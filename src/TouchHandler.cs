/*
 * Handles TouchScript pan, scale and rotate gestures on this object, which stands in for
 * QuavilorTV. Gesture events set the isPanning, isScaling and isRotate flags, and each
 * StateChanged event with state Changed stamps a time. Update pushes a change to the TV only when
 * that stamp differs from the last one applied. Each gesture starts by syncing this object to the
 * TV. While no gesture runs, this object follows the TV.
 */
using System;
using TouchScript.Gestures;
using TouchScript.Gestures.Simple;
using TouchScript.Layers;
using UnityEngine;

public class TouchHandler : MonoBehaviour
{
	public Transform QuavilorTV;
	public Transform TVPosition;
	public bool EnableRotation = true;

	private SimplePanGesture panGesture;
	private ScaleGesture scaleGesture;
	private RotateGesture rotateGesture;

	private bool isPanning;
	private bool isScaling;
	private bool isRotate;
	private DateTime panChangeTime;
	private DateTime lastPanChangeTime;
	private DateTime scaleChangeTime;
	private DateTime lastScaleChangeTime;
	private DateTime rotateChangeTime;
	private DateTime lastRotateChangeTime;

	private void Start()
	{

	}

	private void Update()
	{
    // The rotate gesture's projection is set every frame. It uses a global plane with normal Z
    // when IsFreeModelClicked is set, and otherwise this object's local plane with normal Y.
    if (QuavilorContext.Current.IsFreeModelClicked)
    {
      rotateGesture.Projection = TouchScript.Gestures.Simple.Transform2DGestureBase.ProjectionType.Global;
      rotateGesture.ProjectionNormal = new Vector3(0, 0, 1);
    }
    else
    {
      rotateGesture.Projection = TouchScript.Gestures.Simple.Transform2DGestureBase.ProjectionType.Local;
      rotateGesture.ProjectionNormal = new Vector3(0, 1, 0);
    }

    if (QuavilorTV != null)
    {
			// When idle and under the same parent as the TV, this object copies the TV's pose each
			// frame, so the next gesture starts from where the TV is.
			if (!isPanning && !isRotate && !isScaling && transform.parent == QuavilorTV.parent)
			{
				// sync transform
        transform.position = QuavilorTV.position;
        transform.rotation = QuavilorTV.rotation;
				transform.localScale = QuavilorTV.localScale;
			}
			
			// Comparing the last applied stamp with the newest Changed stamp means each pan change
			// is added to the TV at most once, however many frames pass.
			if (isPanning && lastPanChangeTime != panChangeTime)
			{
				var transform2D = GetComponent<QuavilorTVTransform2D>();
				// With more than one touch, spanning is turned off and lastPanChangeTime is not
				// updated. The same change can then still be applied on a later one-touch frame.
				if (Input.touchCount == 1)
				{
					transform2D.EnableSpanning = true;
					QuavilorTV.position += panGesture.WorldDeltaPosition;
					lastPanChangeTime = panChangeTime;
				}
				else
				{
					transform2D.EnableSpanning = false;
				}
			}

			if (isScaling && lastScaleChangeTime != scaleChangeTime)
			{
				// The TV is moved under this object's parent for a moment so that localScale is
				// copied in the same parent space. The scale is copied, not added.
				var oldParent = QuavilorTV.parent;
				QuavilorTV.parent = transform.parent;
				QuavilorTV.localScale = transform.localScale;
				QuavilorTV.parent = oldParent;
				lastScaleChangeTime = scaleChangeTime;
			}

      if (EnableRotation && isRotate && lastRotateChangeTime != rotateChangeTime)
      {
        if (QuavilorContext.Current.IsFreeModelClicked)
        {
          // The x tilt is clamped: values from 45 to 180 snap to 45, values from 180 to 315 snap
          // to 315, and others are kept. The y and z angles are fixed at 180 and 90. For example,
          // x = 60 gives (45, 180, 90) on both objects.
          float rotationMax = 360 - 45;
          float rotationMin = 45;
          float rotationY = transform.localEulerAngles.x;
          if (rotationY > rotationMin && rotationY <= 180)
          {
            QuavilorTV.localEulerAngles = new Vector3(rotationMin, 180, 90);
            transform.localEulerAngles = new Vector3(rotationMin, 180, 90);
          }
          else if (rotationY < rotationMax && rotationY > 180)
          {
            QuavilorTV.localEulerAngles = new Vector3(rotationMax, 180, 90);
            transform.localEulerAngles = new Vector3(rotationMax, 180, 90);
          }
          else
          {
            QuavilorTV.localEulerAngles = new Vector3(transform.localEulerAngles.x, 180, 90);
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, 180, 90);
          }
        }
        else
        {
          // Outside free-model mode, the TV simply takes this object's world rotation.
          QuavilorTV.rotation = transform.rotation;
        }
        lastRotateChangeTime = rotateChangeTime;
        // A TouchController step is applied once; only a rotate gesture in progress keeps isRotate.
        isRotate = rotateGesture.State == Gesture.GestureState.Began || rotateGesture.State == Gesture.GestureState.Changed;
      }
		}
  }

	private GUIStyle GetGuiStyleTextfield()
	{
		GUIStyle style = GUIStyle.none;
		style.alignment = TextAnchor.MiddleLeft;
		style.normal.textColor = Color.black;
		style.fontSize = 17;
		style.richText = true;
		return style;
	}

	private void OnEnable()
	{
    // QuavilorTV must be assigned before enable, and the gesture components must be on this
    // object. Handlers are added here and never removed, so each re-enable adds another set.
    transform.rotation = QuavilorTV.rotation;

    panGesture = GetComponent<SimplePanGesture>();
		panGesture.PanStarted += OnPanStarted;
		panGesture.Panned += PanGestureOnPanned;
		panGesture.PanCompleted += PanGestureOnPanCompleted;
		panGesture.StateChanged += PanGestureOnStateChanged;

		scaleGesture = GetComponent<ScaleGesture>();
		scaleGesture.ScaleStarted += ScaleGestureOnScaleStarted;
		scaleGesture.Scaled += ScaleGestureOnScaled;
		scaleGesture.ScaleCompleted += ScaleGestureOnScaleCompleted;
		scaleGesture.StateChanged += ScaleGestureOnStateChanged;

		rotateGesture = GetComponent<RotateGesture>();
		rotateGesture.RotateStarted += rotateGesture_RotateStarted;
		rotateGesture.Rotated += rotateGesture_Rotated;
		rotateGesture.RotateCompleted += rotateGesture_RotateCompleted;
		rotateGesture.StateChanged += rotateGesture_StateChanged;

    TouchController controller = GetComponent<TouchController>();
    if (controller != null)
    {
      // Each rotation step from TouchController counts as a rotate gesture until it is applied.
      controller.Rotated += (sender, args) =>
        {
          isRotate = true;
          rotateChangeTime = DateTime.Now;
        };
    }
  }

  /// <summary>
  /// Only the Changed state stamps the time, and that stamp is what lets Update apply a rotation.
  /// </summary>
  void rotateGesture_StateChanged(object sender, GestureStateChangeEventArgs e)
  {
    if (e.State == Gesture.GestureState.Changed)
    {
      rotateChangeTime = DateTime.Now;
    }
  }

  void rotateGesture_RotateCompleted(object sender, EventArgs e)
  {
    isRotate = false;
  }

  void rotateGesture_Rotated(object sender, EventArgs e)
  {
    isRotate = true;
  }

  /// <summary>
  /// Starting a rotation syncs this object to the TV first, so the gesture works from the TV's
  /// pose.
  /// </summary>
  void rotateGesture_RotateStarted(object sender, EventArgs e)
  {
    if (QuavilorTV != null)
    {
      isRotate = true;
      ResetToQuavilorTV();
    }
  }

  private void ScaleGestureOnStateChanged(object sender, GestureStateChangeEventArgs e)
  {
    if (e.State == Gesture.GestureState.Changed)
    {
      scaleChangeTime = DateTime.Now;
    }
  }

  private void ScaleGestureOnScaleCompleted(object sender, EventArgs eventArgs)
  {
    isScaling = false;
  }

  private void ScaleGestureOnScaled(object sender, EventArgs eventArgs)
  {
    isScaling = true;
  }

  private void ScaleGestureOnScaleStarted(object sender, EventArgs eventArgs)
  {
    if (QuavilorTV != null)
    {
      isScaling = true;
      ResetToQuavilorTV();
    }
  }

	private void PanGestureOnStateChanged(object sender, GestureStateChangeEventArgs args)
	{
		if (args.State == Gesture.GestureState.Changed)
		{
			panChangeTime = DateTime.Now;
		}
	}

	/// <summary>
	/// Clearing these flags stops Update from pushing pan or scale to the TV from a gesture that
	/// was cut off.
	/// </summary>
	private void OnDisable()
	{
		isPanning = false;
		isScaling = false;
	}


	private void PanGestureOnPanCompleted(object sender, EventArgs eventArgs)
	{
		isPanning = false;
	}

	private void PanGestureOnPanned(object sender, EventArgs eventArgs)
	{
		isPanning = true;
	}

	private void OnPanStarted(object sender, EventArgs args)
	{
		if (QuavilorTV != null)
		{
			isPanning = true;
			ResetToQuavilorTV();
		}
  }

  /// <summary>
  /// Sync this transform to the TV's position, rotation and scale.
  /// </summary>
  void ResetToQuavilorTV()
  {
    transform.position = QuavilorTV.position;
    transform.rotation = QuavilorTV.rotation;

    // The same temporary reparenting as in Update gives localScale the meaning of the TV's parent
    // space.
    var parent = transform.parent;
    transform.parent = QuavilorTV.parent;
    transform.localScale = QuavilorTV.localScale;
    transform.parent = parent;
  }
}
