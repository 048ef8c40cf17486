/*
 * Runs the AR scanning screen: it tracks a marker, shows a TV model on it, lets the user freeze
 * that model in view and captures the screen before handing off. Init reads the screen ratios,
 * lays out the IMGUI buttons around the capture button and subscribes to the tracker's found and
 * lost events, so it must run before Load, which resets the scene to Ready. Every tracker event
 * and freeze press goes through ProcessState, which reparents the TV, the sensor camera and the AR
 * camera and records the tracker and freeze flags. Those flags decide what later events do.
 * GetNextScreen returns the guide screen after Info or Escape and null after a capture.
 */
using UnityEngine;
using System.Collections;
using TouchScript;
using System;

public class ScanningScreen : BaseScreen 
{
	public AudioSource soundButton;
	public GuideScreen guideScreen;
	public GameObject planInSensorCamera;

	/// <summary>
	/// Read once in Init: the screen size cannot be read in a field initializer.
	/// </summary>
	private float scaleRatio;
	private float aspectRatio;

	private Transform quavilorTV;
	private Transform quavilorTVModel;
	private Transform sensorCamera;
	private Transform arTarget;
	private Transform arCamera;
	private Transform tvPositionInARTarget;
	private Transform tvPositionInSensorCamera;

	private ControlImage2D btnCapture;
	private ControlImage2D btnBack;
	private ControlImage2D btnInfo;
	private ControlImage2D btnFreeze;
	private ControlImage2D btnFreezePress;
	private Texture2D btnCurrentPressed ;
	private ControlImage2D frameImages;
	private GameObject backgroundCamera;

	/// <summary>
	/// Gates all button and frame drawing in UpdateUI; InitScene sets it on Load, and Reset and a
	/// capture clear it.
	/// </summary>
	private bool isShowButton;
	private bool isClickBack =  false;
	/// <summary>
	/// Stays true after the marker is lost, so a freeze is still allowed once the marker has been
	/// seen at least once since the last Reset.
	/// </summary>
	private bool isTrackerFoundBefore  = false;
	private bool isTrackerFound = false;
	private bool isTVFreezing = false;

	/// <summary>
	/// ProcessState keeps both the current and the previous state; the handlers themselves act on
	/// the boolean flags, not on these.
	/// </summary>
	private ScreenState currentState;
	private ScreenState previousState;

	public enum ScreenState
	{
		Ready, TrackerFound, TrackerLost, TVFrezee, TVUnfrezee
	}

	private void InitScene()
	{
		isShowButton = true;
		isClickBack = false;
	}

	private void Reset()
	{
		// Clears all three flags so the next Load starts as if the marker had never been seen.
		isShowButton = false;
		UpdateTrackerStatus (false);
		UpdateTrackerFoundBefore (false);
		UpdateTVFrezingStatus (false);
		// A screen left while frozen comes back unfrozen: button, plan, free-model flag and AR camera.
		btnCurrentPressed = btnFreeze.Texture;
		ShowPlan (false);
		QuavilorContext.Current.IsFreeModelClicked = false;
		ResetARCameraParent ();
		ResetTVModel ();
	}

	private void InitFrameImage(Rect rectButtonCapture)
	{
		// Tall and narrow screens keep ratio 1, while wider ones (aspect at least 0.71) pull the
		// frame up; with a capture button 200 wide the frame top is at 200 or 80.
		float ratio = 1f;
		if(aspectRatio >= 0.71f)
		{
			ratio = 0.4f;
		}
		this.frameImages = new ControlImage2D ();
		this.frameImages.Texture = Untils.LoadTexture2D ("Textures/ScanningScreen/frameImage");
		Rect rectFrameImage = GetTextureRect (this.frameImages.Texture, 0, 0, scaleRatio);
		rectFrameImage.x = Screen.width/ 2f - rectFrameImage.width/2;
		rectFrameImage.y = rectButtonCapture.width * ratio;
		this.frameImages.Rect = rectFrameImage;
		// The frame rect is published to the shared context for other code to read;
		// TakeScreenshotAndComplete itself captures the full screen.
		QuavilorContext.Current.RectFrameScreenShot = frameImages.Rect;
	}

	/// <summary>
	/// The capture button's rect must exist first, because the info, freeze and frame layouts are
	/// placed relative to it. InitARTarget needs the transforms found by InitChildObjectReferences.
	/// </summary>
	void InitAllComponents()
	{
		InitChildObjectReferences();
		InitButtonCapture ();
		InitButtonInfo (btnCapture.Rect);
		InitButtonFreeze (btnCapture.Rect);
		InitFrameImage (btnCapture.Rect);
		InitARTarget();
	}

	void ShowPlan(bool inSensorCamera)
	{
		if(planInSensorCamera != null)
		{
			planInSensorCamera.SetActive (inSensorCamera);
		}
	}

	private void InitChildObjectReferences()
	{
		sensorCamera = transform.FindChild("SensorCamera");
		quavilorTV = transform.FindChild("QuavilorTV");
		quavilorTVModel = quavilorTV.FindChild("Model");
		arTarget = transform.FindChild("ARTarget");
		arCamera = transform.FindChild("ARCamera");
		tvPositionInARTarget = arTarget.FindChild ("TVPosition");
		tvPositionInSensorCamera = sensorCamera.FindChild ("TVPosition");

		ShowPlan (false);
	}

	void InitARTarget()
	{
		var eh = arTarget.GetComponent<ARTrackableEventHandler>();
		// From here on, tracker events arrive asynchronously and drive ProcessState; they are
		// handled even while the TV is frozen.
		eh.TrackingFound += (sender, args) => ProcessState(ScreenState.TrackerFound);
		eh.TrackingLost += (sender, args) => ProcessState(ScreenState.TrackerLost);

		QCARBehaviour qcar = arCamera.GetComponent<QCARBehaviour>();
		qcar.enabled = true;
	}

	/// <summary>
	/// Central dispatcher: every transition records the previous state before running the matching
	/// handler.
	/// </summary>
	void ProcessState(ScreenState state)
	{
		Debug.Log("Process state: " + state.ToString().ToUpperInvariant());
		previousState = currentState;
		currentState = state;

		switch(state)
		{
		case ScreenState.Ready:
			ProcessReady ();
			break;
		case ScreenState.TrackerFound:
			ProcessTrackerFound();
			break;
		case ScreenState.TrackerLost:
			ProcessTrackerLost ();
			break;
		case ScreenState.TVFrezee:
			ProcessTVFrezee ();
			break;
		case ScreenState.TVUnfrezee:
			ProcessTVUnfrezee ();
			break;
		}
	}

	void ProcessReady()
	{
		ResetTVToARTarget ();
		ResetTVModel();
		SetSensorEnable (false);
	}

	void ProcessTrackerFound()
	{
		// While frozen, a found marker does not move anything; only the flags below are updated,
		// so a later unfreeze knows the marker is visible.
		if(!IsTVFreezing ())
		{
			Debug.Log("+======= tracker found : AttachSensorCameraToARCamera");
			ResetTVToARTarget ();
			ResetTVModel();
			SetSensorEnable (false);
			TurnSensorCamera (true);
			ResetARCameraParent();
			// Done after the AR camera is back under the screen root, so the sensor camera snaps
			// to the AR camera's current pose.
			AttachSensorCameraToARCamera();
			EnableRotation (false);
		}
		UpdateTrackerStatus (true);
		UpdateTrackerFoundBefore (true);
	}

	void ProcessTrackerLost()
	{
		// While frozen, the sensor camera stays on and keeps driving the view; otherwise it is
		// switched off and detached.
		if(!IsTVFreezing ())
		{
			SetSensorEnable (false);
			TurnSensorCamera (false);
			ResetSensorCameraParent ();
		}
		// Rotation is allowed whenever the marker is lost, frozen or not, and isTrackerFoundBefore
		// is left set.
		EnableRotation(true);
		UpdateTrackerStatus (false);
	}

	void ProcessTVFrezee()
	{
		// If the marker has never been found since Reset, nothing changes and the frozen flag
		// stays false; DrawButtonFreeze checks that flag afterwards.
		if (IsTrackerFound () || isTrackerFoundBefore) {	
			AttachTVToSensorCamera ();
			ResetSensorCameraParent ();
			TurnSensorCamera (true);
			SetSensorEnable (true);
			// The roles swap: the sensor camera now leads, and the AR camera is parented under it
			// at the same pose.
			AttachARCameraToSensorCamera ();
			EnableRotation (true);
			UpdateTVFrezingStatus (true);
		}
	}

	void ProcessTVUnfrezee()
	{
		QuavilorContext.Current.IsFreeModelClicked = false;
		// With the marker visible the TV goes back onto the AR target as in ProcessTrackerFound.
		// Otherwise it is left floating under the screen root at its current world pose.
		if (IsTrackerFound()) {
			ResetTVToARTarget ();
			ResetTVModel ();
			SetSensorEnable (false);
			ResetARCameraParent ();
			AttachSensorCameraToARCamera ();
			EnableRotation (false);
		} else {
			FloatingTV ();
			EnableRotation (true);
		}
		UpdateTVFrezingStatus (false);
	}
	void ResetTVToARTarget()
	{
		quavilorTV.parent = arTarget;
		quavilorTV.position = tvPositionInARTarget.position;
		quavilorTV.rotation = tvPositionInARTarget.rotation;
		quavilorTV.localScale = tvPositionInARTarget.localScale;
	}

	void AttachTVToSensorCamera()
	{
		quavilorTV.parent = sensorCamera;
		// Only the local rotation is forced; the TV keeps its world position from the moment of
		// freezing.
		quavilorTV.localEulerAngles = new Vector3(0, 180, 90);
		QuavilorContext.Current.IsFreeModelClicked = true;
	}

	void FloatingTV()
	{
		quavilorTV.parent = this.transform;
	}

	void ResetTVModel()
	{
		quavilorTVModel.localPosition = Vector3.zero;
		quavilorTVModel.localRotation = Quaternion.identity;
	}

	void InitModelTouchControl()
	{
		TouchController touchController = this.quavilorTV.GetComponent<TouchController> ();
		if(touchController != null)
		{
			touchController.BeforeTouch += (sender, args) => {
				args.IsCancel = btnFreeze.Rect.Contains(args.TouchPosition);
			};
		}
	}

	void SetSensorEnable(bool enable)
	{
		ARSensor sensorAR = sensorCamera.GetComponent<ARSensor>();
		if (enable) 
		{
			sensorAR.EnableSensorDetection();
		}
		else
		{
			sensorAR.DisableSensorDetection();
		}
	}

	void TurnSensorCamera(bool on)
	{
		TurnCamera (sensorCamera, on);
	}

	void TurnCamera(Transform cam, bool on)
	{
		Camera camera = cam.GetComponent<Camera> ();
		if (camera != null) {
			camera.enabled = on;
		}
	}

	void AttachSensorCameraToARCamera()
	{
		// The pose is copied before parenting, so the sensor camera ends with zero local offset
		// under the AR camera.
		sensorCamera.position = arCamera.position;
		sensorCamera.rotation = arCamera.rotation;
		sensorCamera.parent = arCamera;
	}

	void ResetSensorCameraParent()
	{
		// When the screen object is inactive the camera keeps its current parent.
		if (gameObject.activeSelf) {
			sensorCamera.parent = this.transform;
		}
	}

	void AttachARCameraToSensorCamera()
	{
		// AR TS Camera attach to sensor camera
		Debug.Log ("AttachARCameraToSensorCamera");
		arCamera.position = sensorCamera.position;
		arCamera.rotation = sensorCamera.rotation;
		arCamera.parent = sensorCamera;
	}

	void ResetARCameraParent()
	{
		if(gameObject.activeSelf)
		{
			arCamera.parent = transform;
		}
	}

	void UpdateTrackerStatus(bool found)
	{
		isTrackerFound = found;
	}

	void UpdateTrackerFoundBefore(bool found)
	{
		isTrackerFoundBefore = found;
	}


	bool IsTrackerFound()
	{
		return isTrackerFound;
	}

	void UpdateTVFrezingStatus(bool frezing)
	{
		isTVFreezing = frezing;
	}

	bool IsTVFreezing()
	{
		return isTVFreezing;
	}

	void EnableRotation(bool enable)
	{
		// Uses the first TouchHandler found on this object or its children; a missing handler only
		// logs a warning.
		TouchHandler touchHandler = gameObject.transform.GetComponentInChildren<TouchHandler> ();
		if (touchHandler != null) {
			touchHandler.EnableRotation = enable;
		} else {
			Debug.LogWarning("==== CANNOT FIND TOUCH HANDLER");
		}
	}

	protected override void OnUpdate()
	{
		base.OnUpdate ();
		if(IsTrackerFound())
		{
		}
	}

	void InitButtonInfo(Rect rectButtonCapture)
	{
		this.btnInfo = new ControlImage2D ();
		this.btnInfo.Texture = Untils.LoadTexture2D ("Textures/ScanningScreen/btnInfo");
		Rect rectInfo = GetTextureRect (this.btnInfo.Texture, 0, 0, scaleRatio);
		// The info button sits one fifth of its own width past a gap of one info-button width,
		// right of capture, vertically centred on it.
		rectInfo.x = rectButtonCapture.x + rectButtonCapture.width +( rectInfo.width * 1.2f);
		rectInfo.y = rectButtonCapture.y + rectButtonCapture.height/2 - rectInfo.height/2;
		this.btnInfo.Rect = rectInfo;
		
	}

	void InitButtonBack(Rect rectButtonCapture)
	{
		this.btnBack = new ControlImage2D ();
		this.btnBack.Texture = Untils.LoadTexture2D ("Textures/ScanningScreen/btnBack");
		Rect recBtnBack = GetTextureRect (this.btnBack.Texture, 0, 0, scaleRatio);
		recBtnBack.x = rectButtonCapture.x - recBtnBack.width*2.5f;
		recBtnBack.y = rectButtonCapture.y + rectButtonCapture.height/2 - recBtnBack.height/2;
		this.btnBack.Rect = recBtnBack;
	}
	
	void InitButtonFreeze(Rect btnCapturRect)
	{
		this.btnFreeze = new ControlImage2D ();
		this.btnFreeze.Texture = Untils.LoadTexture2D ("Textures/ScanningScreen/btnFreeze");
		// The freeze button's texture is swapped between these two textures to show the frozen
		// state.
		this.btnCurrentPressed = btnFreeze.Texture;

		this.btnFreezePress = new ControlImage2D ();
		this.btnFreezePress.Texture = Untils.LoadTexture2D ("Textures/ScanningScreen/btnFreezePressed");

		Rect rectFreeze = GetTextureRect (this.btnFreeze.Texture, 0, 0, scaleRatio);
		// Right edge lands one freeze-button width left of the capture button.
		rectFreeze.x = btnCapturRect.x - rectFreeze.width*2f;
		rectFreeze.y = btnCapturRect.y + btnCapturRect.height/2 - rectFreeze.height/2;
		this.btnFreeze.Rect = rectFreeze;
	}

	void InitButtonCapture()
	{
		// The bottom margin depends on the aspect: for a screen 1920 high and a button 200 high,
		// ratio 1.5 gives y = 1620 and leaves 100 pixels below the button.
		float ratio = 1.5f;
		if (aspectRatio >= 0.71f) {
			ratio = 1.2f;
		}

		this.btnCapture = new ControlImage2D ();
		this.btnCapture.Texture = Untils.LoadTexture2D ("Textures/ScanningScreen/btnCapture");
		Rect rectCapTure = GetTextureRect (this.btnCapture.Texture, 0, 0, scaleRatio);
		rectCapTure.x = Screen.width / 2f - rectCapTure.width / 2;
		rectCapTure.y = Screen.height - rectCapTure.height * ratio;
		this.btnCapture.Rect = rectCapTure;
	}

	/// <summary>
	/// Sizes a texture by the shared scale ratio; a 100x50 texture at 1.5 gives a 150x75 rect at
	/// the given position.
	/// </summary>
	Rect GetTextureRect(Texture2D textureCurent, float xPos, float yPos, float scaleRatio)
	{
		return new Rect (xPos, yPos, textureCurent.width * scaleRatio, textureCurent.height * scaleRatio);
	}

	void DrawButtonCapture()
	{
		if (GUI.Button (btnCapture.Rect, btnCapture.Texture, GUIStyle.none)) {
			soundButton.Play ();
			// The buttons are no longer drawn in later UI passes, before the capture runs at the
			// end of the frame.
			isShowButton = false;
			StartCoroutine (TakeScreenshotAndComplete ());
		}
	}

	void EnableCaptureCamera(bool on)
	{
		CamptureCamera camera = backgroundCamera.GetComponent<CamptureCamera>();
		if (camera != null) {
			camera.enabled = on;
		}
	}

	IEnumerator DisableAllButton()
	{
		yield return new WaitForSeconds(0.4F);
		isShowButton = false;
	}

	void DrawButtonFreeze()
	{
		if (GUI.Button (btnFreeze.Rect, btnCurrentPressed, GUIStyle.none)) {
			if(!IsTVFreezing ())
			{
				Debug.Log ("frezee button PRESSED ====>>>>>>>");
				ProcessState(ScreenState.TVFrezee);
				// A freeze refused before the marker was ever found leaves the button and plan as they are.
				if (IsTVFreezing ()) {
					btnCurrentPressed = btnFreezePress.Texture;
					ShowPlan (true);
				}
			}
			else
			{
				Debug.Log ("frezee button RELEASED  <<<<<<<========");
				ProcessState(ScreenState.TVUnfrezee);
				btnCurrentPressed = btnFreeze.Texture;
				ShowPlan (false);
			}
		}
	}

	void InitDrawAllButton()
	{
		DrawButtonCapture ();
		DrawButtonFreeze ();
		DrawButtonInfo ();
		DrawFrameImage ();
	}

	void DrawButtonInfo()
	{
		if (GUI.Button (btnInfo.Rect, btnInfo.Texture, GUIStyle.none)) {
			soundButton.Play ();
			BackScreenGuide ();
		}
	}

	void BackScreenGuide()
	{
		// GetNextScreen returns the guide screen only while this flag is set, so it is set before
		// completion is signalled.
		isClickBack = true;
		OnScreenCompleted ();
	}

	void DrawButtonBack()
	{
		if (GUI.Button (btnBack.Rect, btnBack.Texture, GUIStyle.none)) {
		}
	}

	void DrawFrameImage()
	{
		GUI.DrawTexture (frameImages.Rect, frameImages.Texture);
	}

	IEnumerator TakeScreenshotAndCompleteRender()
	{
		yield return new WaitForSeconds(0.5F);
		OnScreenCompleted ();
	}

	IEnumerator TakeScreenshotAndComplete()
	{
		// ReadPixels copies the current render target, so the capture waits until the frame has
		// finished rendering.
		yield return new WaitForEndOfFrame ();
		Rect rectFullScreen = new Rect (0, 0, Screen.width, Screen.height);
		TakeScreenShot (rectFullScreen);
		OnScreenCompleted ();
	}

	void TakeScreenShot(Rect rectFrameImage)
	{
		int width = (int)rectFrameImage.width;
		int height = (int)(rectFrameImage.height);
		// GUI rects have their origin at the top left, and ReadPixels at the bottom left. On a
		// screen 1920 high, a rect at y 100 and 500 high reads from y = 1920 - 600 = 1320.
		Rect rect = new Rect (rectFrameImage.x, (Screen.height - (height + rectFrameImage.y)), width, height);
		Texture2D screenShot = new Texture2D (width, height, TextureFormat.RGB24, false);
		screenShot.ReadPixels (rect, 0, 0);
		screenShot.Apply ();
		// The captured texture is handed to the next screen through the shared context;
		// UploadScreen reads it there.
		QuavilorContext.Current.ImagesScreenShot = screenShot;
	}

	public override void Init ()
	{
		scaleRatio = QuavilorContext.Current.GetScaleRatio();
		aspectRatio = QuavilorContext.Current.GetAspectRatio();
		InitAllComponents ();
	}

	public override void Load ()
	{
		base.Load ();
		InitScene ();
		// Ready re-parents the TV to the AR target and turns sensor detection off, so every visit
		// starts unfrozen.
		ProcessState (ScreenState.Ready);
		IsShowing = true;
		OnLoaded ();
	}

	public override void UnLoad ()
	{
		base.UnLoad ();
		IsShowing = false;
		Reset ();
		OnUnLoaded ();
	}

	protected override void UpdateUI ()
	{
		base.UpdateUI ();
		if (isShowButton) {
			InitDrawAllButton ();
		}
		// Escape is checked on every UI pass, even while the buttons are hidden.
		AddEventButtonEscape ();
	}

	public override BaseScreen GetNextScreen ()
	{
		if(isClickBack)
		{
			return guideScreen;
		}
		return null;
	}

	private void AddEventButtonEscape() 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			BackScreenGuide ();
		}
	}
}
