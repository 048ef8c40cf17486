/*
 * Builds in code the object tree that the example runs: five screens, the scanning rig with its
 * cameras, TV, AR target and touch proxy, a KGF panel, and the GameManager. Build wires every
 * inspector field across these objects and only then activates the eight roots, in the order in
 * which they were made. Root, Screen and Child are the only helpers it uses. The Scene it returns
 * gives Program handles for commands such as track and draw.
 */
using TouchScript.Gestures;
using TouchScript.Gestures.Simple;
using UnityEngine;

/// <summary>
/// The scene that Unity would load, built in code: each root stays inactive until its components
/// and inspector fields are set. Roots are made in the order in which their OnGUI runs.
/// </summary>
public class Scene
{
  public GameManager GameManager;
  public GuideScreen Guide;
  public ScanningScreen Scanning;
  public ViewScreen View;
  public UploadScreen Upload;
  public RegistrationScreen Registration;
  public EndScreen End;
  /// <summary>
  /// SensorCamera carries the ARSensor and a TVPosition 10 units ahead of it; TouchProxy, also 10
  /// units ahead of it, carries the gestures and the Plane.
  /// </summary>
  public Transform QuavilorTV, SensorCamera, TouchProxy;
  public GameObject Plane;
  /// <summary>
  /// Program's track command sets this target's status.
  /// </summary>
  public TrackableBehaviour ARTarget;

  /// <summary>
  /// Gives a Scene whose screens are wired to each other and to GameManager; serviceUrl goes only
  /// to RegistrationScreen, where an empty value leaves WEBSERVICE_CI's own address in use.
  /// </summary>
  public static Scene Build(string serviceUrl)
  {
    var scene = new Scene();
    // The manager root is made first so that it is activated first, but its GameManager is added
    // only after every screen it references exists.
    var manager = Root("GameManager");
    scene.Guide = Screen<GuideScreen>("GuideScreen");
    // Screen already added the AudioSource, so GetComponent finds it here.
    scene.Guide.soundButton = scene.Guide.GetComponent<AudioSource>();

    scene.Scanning = Screen<ScanningScreen>("ScanningScreen");
    Transform root = scene.Scanning.transform;
    scene.SensorCamera = Child("SensorCamera", root, Vector3.zero).transform;
    scene.SensorCamera.gameObject.AddComponent<Camera>();
    scene.SensorCamera.gameObject.AddComponent<ARSensor>();
    // This TVPosition is 10 units in front of the sensor camera; the ARTarget gets its own, 1 unit
    // above the target.
    Child("TVPosition", scene.SensorCamera, new Vector3(0, 0, 10));
    scene.QuavilorTV = Child("QuavilorTV", root, Vector3.zero).transform;
    // Model is the child of the TV that TouchController targets below.
    var model = Child("Model", scene.QuavilorTV, Vector3.zero);
    model.layer = 8;
    model.AddComponent<BoxCollider>().size = new Vector3(2, 0.2f, 1.2f);
    // The target sits 10 units along z from the scanning root, the same offset that the proxy has
    // from the sensor camera.
    var target = Child("ARTarget", root, new Vector3(0, 0, 10));
    scene.ARTarget = target.AddComponent<TrackableBehaviour>();
    target.AddComponent<ARTrackableEventHandler>();
    Child("TVPosition", target.transform, new Vector3(0, 1, 0));
    var arCamera = Child("ARCamera", root, Vector3.zero);
    arCamera.AddComponent<Camera>();
    arCamera.AddComponent<QCARBehaviour>();

    // The proxy shares the TV's parent while the TV is frozen, and the plane behind the TV is its child.
    var proxy = Child("TouchProxy", scene.SensorCamera, new Vector3(0, 0, 10));
    scene.TouchProxy = proxy.transform;
    // The plane is 2 units behind the proxy along z, so 10 - 2 = 8 units ahead of the sensor
    // camera.
    scene.Plane = Child("Plane", scene.TouchProxy, new Vector3(0, 0, -2));
    scene.Plane.layer = 9;
    scene.Plane.AddComponent<BoxCollider>().size = new Vector3(4, 4, 0.1f);
    // The gestures come first, so that their changes are read in the same frame.
    proxy.AddComponent<SimplePanGesture>();
    proxy.AddComponent<ScaleGesture>();
    proxy.AddComponent<RotateGesture>();
    // Its OnEnable looks up the pan, scale and rotate gestures on this same object, so the proxy
    // must carry all three.
    proxy.AddComponent<QuavilorTVTransform2D>();
    // TouchController acts on the TV's model, while TouchHandler gets the TV transform itself.
    proxy.AddComponent<TouchController>().TargetGameObject = model;
    proxy.AddComponent<TouchHandler>().QuavilorTV = scene.QuavilorTV;
    scene.Scanning.soundButton = scene.Scanning.GetComponent<AudioSource>();
    scene.Scanning.guideScreen = scene.Guide;
    // The plane handed over here is a grandchild of the sensor camera, under the proxy.
    scene.Scanning.planInSensorCamera = scene.Plane;

    scene.View = Screen<ViewScreen>("ViewScreen");
    scene.View.soundButton = scene.View.GetComponent<AudioSource>();
    scene.View.scanningScreen = scene.Scanning;
    scene.View.guideScreen = scene.Guide;
    scene.Upload = Screen<UploadScreen>("UploadScreen");
    scene.Upload.soundButton = scene.Upload.GetComponent<AudioSource>();
    scene.Upload.scanningScreen = scene.Scanning;
    scene.Upload.guideScreen = scene.Guide;
    scene.Registration = Screen<RegistrationScreen>("RegistrationScreen");
    scene.Registration.soundButton = scene.Registration.GetComponent<AudioSource>();
    // Only the registration screen gets the service address.
    scene.Registration.serviceUrl = serviceUrl;
    scene.End = Screen<EndScreen>("EndScreen");
    scene.End.soundButton = scene.End.GetComponent<AudioSource>();

    var panel = Root("KGFCustomGUI");
    panel.AddComponent<KGFCustomGUIPanel>();
    panel.AddComponent<KGFCustomGUITutorial>();

    // Added last, once every screen field it takes can be filled.
    scene.GameManager = manager.AddComponent<GameManager>();
    scene.GameManager.googleAnalytics = manager.AddComponent<GoogleAnalyticsV3>();
    scene.GameManager.guideScreen = scene.Guide;
    scene.GameManager.scanningScreen = scene.Scanning;
    scene.GameManager.viewScreen = scene.View;
    scene.GameManager.uploadScreen = scene.Upload;
    scene.GameManager.registrationScreen = scene.Registration;
    scene.GameManager.endScreen = scene.End;

    // The scanning rig (sensor camera, TV, target, AR camera and proxy) goes live with its root,
    // root.gameObject, the third in this list.
    foreach (var go in new[] { manager, scene.Guide.gameObject, root.gameObject, scene.View.gameObject,
      scene.Upload.gameObject, scene.Registration.gameObject, scene.End.gameObject, panel })
    {
      go.SetActive(true);
    }
    return scene;
  }

  /// <summary>
  /// Inactive from the start, so nothing under it runs until Build's final SetActive.
  /// </summary>
  static GameObject Root(string name)
  {
    var go = new GameObject(name);
    go.SetActive(false);
    return go;
  }

  /// <summary>
  /// Each screen is its own inactive root with an AudioSource, which Build then hands to the
  /// screen's soundButton.
  /// </summary>
  static T Screen<T>(string name) where T : BaseScreen
  {
    var go = Root(name);
    go.AddComponent<AudioSource>();
    return go.AddComponent<T>();
  }

  /// <summary>
  /// Sets the parent before localPosition, so the offset is taken in the parent's space; the child
  /// is not deactivated and simply follows its root.
  /// </summary>
  static GameObject Child(string name, Transform parent, Vector3 localPosition)
  {
    var go = new GameObject(name);
    go.transform.parent = parent;
    go.transform.localPosition = localPosition;
    return go;
  }
}
