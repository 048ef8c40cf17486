using UnityEngine;

public class GameManager : MonoBehaviour
{
  public IScreen currentScreen;
  public GuideScreen guideScreen;
  public ScanningScreen scanningScreen;
  public ViewScreen viewScreen;
  public UploadScreen uploadScreen;
  public RegistrationScreen registrationScreen;
  public EndScreen endScreen;

  public GoogleAnalyticsV3 googleAnalytics;

  void Init()
  {
    // Set AntiAliasing for mobile.
    QualitySettings.antiAliasing = 8;

    // Chain screens.
    InitScreen(guideScreen, scanningScreen);
    InitScreen(scanningScreen, viewScreen);
    InitScreen(viewScreen, uploadScreen);
    InitScreen(uploadScreen, registrationScreen);
    InitScreen(registrationScreen, endScreen);
    // The chain loops: after the end screen the app returns to scanning, and the guide screen is
    // skipped.
    InitScreen(endScreen, scanningScreen);

    if (currentScreen == null)
    {
      currentScreen = guideScreen;
    }
    currentScreen.Load();
  }

  void InitScreen(BaseScreen screen, BaseScreen nextScreen)
  {
    // Wait when screen is completed then unload screen.
    screen.ScreenCompleted += screen.UnLoad;

    // Wait when screen is UNLOADED then init next screen and do unloading this screen.
    // GetNextScreen will hold low order rather than nextScreen (if available).
    screen.UnLoaded += () =>
    {
      Debug.Log("Screen unloaded, load next screen");
      // A non-null GetNextScreen result overrides the fixed successor.
      BaseScreen tmpScreen = screen.GetNextScreen();
      if (tmpScreen == null)
      {
        tmpScreen = nextScreen;
      }
      // Load next screen.
      tmpScreen.Load();

      /// Tracking screen.
      if (googleAnalytics != null)
      {
        Debug.Log("Tracking screen: " + tmpScreen.name);
        googleAnalytics.LogScreen(tmpScreen.name);
        googleAnalytics.DispatchHits();
      }
    };

    // Init screen.
    screen.Init();
  }

  void Start()
  {
    if (googleAnalytics != null)
    {
      googleAnalytics.StartSession();
    }

    Init();
  }

  void Update()
  {
   
  }

  void OnApplicationQuit()
  {
    if (googleAnalytics != null)
    {
      googleAnalytics.StopSession();
    }
  }
}
