/*
 * Shows a captured screenshot in the middle of the screen with three image buttons near the
 * bottom: upload in the center, back to its left and info to its right. The pressed button decides
 * which screen comes next. Init must run before any drawing, because it reads the scale and aspect
 * ratios and builds the buttons. Upload is built first, since back and info are placed from its
 * rect. Load turns the object back on, resets the choice to Upload and rebuilds the screenshot
 * control. Each GUI pass of UpdateUI draws everything and treats Escape like the back button. A
 * press plays a sound, records the choice and calls OnScreenCompleted, and GetNextScreen then
 * turns that choice into a screen.
 */
using UnityEngine;

public class ViewScreen : BaseScreen
{
    public AudioSource soundButton;
    public ScanningScreen scanningScreen;
    public GuideScreen guideScreen;

    private ControlImage2D textureScreenShot;

    private ControlImage2D btnBack;
    private ControlImage2D btnUpload;
    private ControlImage2D btnInfo;

    private ActiveScreen currentScreen;

    /// <summary>
    /// Read once in Init: the screen size cannot be read in a field initializer.
    /// </summary>
    private float scaleRatio;
    private float aspectRatio;

    /// <summary>
    /// The screenshot is drawn at its own pixel size (scale 1) and centered, so a 640x480 image on
    /// a 1280x720 screen lands at x=320, y=120.
    /// </summary>
    private void InitScreenShot(Texture2D screenshot)
    {
        textureScreenShot = new ControlImage2D();
        textureScreenShot.Texture = screenshot;
        Rect rectScreenShot = GetTextureRect(textureScreenShot.Texture, 0, 0, 1);
        rectScreenShot.x = Screen.width / 2f - rectScreenShot.width / 2;
        rectScreenShot.y = Screen.height / 2f - rectScreenShot.height / 2;
        textureScreenShot.Rect = rectScreenShot;
    }

    public override void Init()
    {
        scaleRatio = QuavilorContext.Current.GetScaleRatio();
        aspectRatio = QuavilorContext.Current.GetAspectRatio();
        InitScense();
    }

    void InitScense()
    {
        InitButtonUpload();
        InitButtonBack(btnUpload.Rect);
        InitButtonInfo(btnUpload.Rect);
    }

    void InitButtonUpload()
    {
        // The gap below the button is its height times space, so wider aspect ratios put it nearer
        // the bottom: a 100-pixel-high button on a 720-pixel screen gets y=570 with 1.5 but y=600
        // with 1.2.
        float space = 1.5f;
        if (aspectRatio >= 0.71f)
        {
            space = 1.2f;
        }
        btnUpload = new ControlImage2D();
        btnUpload.Texture = Untils.LoadTexture2D("Textures/ViewScreen/btnUpload");
        Rect rect = GetTextureRect(btnUpload.Texture, 0, 0, scaleRatio);
        rect.x = Screen.width / 2f - rect.width / 2;
        rect.y = Screen.height - rect.height * space;
        btnUpload.Rect = rect;
    }

    void InitButtonInfo(Rect rectBtnUpload)
    {
        btnInfo = new ControlImage2D();
        btnInfo.Texture = Untils.LoadTexture2D("Textures/ViewScreen/btnInfo");
        Rect rectNewButton = GetTextureRect(btnInfo.Texture, 0, 0, scaleRatio);
        // The left edge sits one info-width past upload's right edge, so the gap equals the
        // button's own width, and y centers it on upload's vertical middle.
        rectNewButton.x = rectBtnUpload.x + rectBtnUpload.width + rectNewButton.width;
        rectNewButton.y = rectBtnUpload.y + rectBtnUpload.height / 2 - rectNewButton.height / 2;
        btnInfo.Rect = rectNewButton;
    }

    void InitButtonBack(Rect rectBtnUpload)
    {
        btnBack = new ControlImage2D();
        btnBack.Texture = Untils.LoadTexture2D("Textures/ViewScreen/btnBack");
        Rect rectNewButton = GetTextureRect(btnBack.Texture, 0, 0, scaleRatio);
        // x is upload.x minus twice the width, so back's right edge ends one back-width short of
        // upload's left edge.
        rectNewButton.x = rectBtnUpload.x - rectNewButton.width * 2;
        rectNewButton.y = rectBtnUpload.y + rectBtnUpload.height / 2 - rectNewButton.height / 2;
        btnBack.Rect = rectNewButton;
    }

    /// <summary>
    /// The scaleRatio parameter hides the field of the same name, so the screenshot passes 1 while
    /// the buttons pass the field.
    /// </summary>
    Rect GetTextureRect(Texture2D textureCurent, float xPos, float yPos, float scaleRatio)
    {
        return new Rect(xPos, yPos, textureCurent.width * scaleRatio, textureCurent.height * scaleRatio);
    }

    void ResetDefault()
    {
        gameObject.SetActive(true);
        // Upload is the default choice, so GetNextScreen returns null unless info, back or Escape
        // changes it.
        currentScreen = ActiveScreen.Upload;
        //update image screenshot
        if (QuavilorContext.Current.ImagesScreenShot != null)
        {
            InitScreenShot(QuavilorContext.Current.ImagesScreenShot);
        }
    }

    public override void Load()
    {
        base.Load();
        ResetDefault();
        IsShowing = true;
        OnLoaded();
    }

    public override void UnLoad()
    {
        base.UnLoad();
        gameObject.SetActive(false);
        IsShowing = false;
        OnUnLoaded();
    }

    protected override void UpdateUI()
    {
        base.UpdateUI();
        DrawAllComponents();
        // Escape takes the same path as the back button, so both lead to the scanning screen.
        AddEventButtonEscape();
    }

    void DrawAllComponents()
    {
        DrawScreenshot();
        DrawButtonUpload();
        DrawButtonBack();
        DrawButtonInfo();
    }

    void DrawButtonInfo()
    {
        if (GUI.Button(btnInfo.Rect, btnInfo.Texture, GUIStyle.none))
        {
            OnCompletAndNextScreen(ActiveScreen.Guide);
        }
    }

    void DrawButtonBack()
    {
        if (GUI.Button(btnBack.Rect, btnBack.Texture, GUIStyle.none))
        {
            OnCompletAndNextScreen(ActiveScreen.Scan);
        }
    }

    void DrawButtonUpload()
    {
        if (GUI.Button(btnUpload.Rect, btnUpload.Texture, GUIStyle.none))
        {
            OnCompletAndNextScreen(ActiveScreen.Upload);
        }
    }

    void OnCompletAndNextScreen(ActiveScreen screen)
    {
        // currentScreen is set before OnScreenCompleted so that any later GetNextScreen call reads
        // the new choice.
        soundButton.Play();
        currentScreen = screen;
        OnScreenCompleted();
    }

    void DrawScreenshot()
    {
        // Drawing is skipped until Load has found a screenshot.
        if (textureScreenShot != null)
        {
            GUI.DrawTexture(textureScreenShot.Rect, textureScreenShot.Texture);
        }
    }

    public override BaseScreen GetNextScreen()
    {
        switch (currentScreen)
        {
            case ActiveScreen.Guide:
                return guideScreen;
            case ActiveScreen.Scan:
                return scanningScreen;
            // Upload, and any value not listed, yields null.
            case ActiveScreen.Upload:
                return null;
        }
        return null;
    }

    void AddEventButtonEscape()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnCompletAndNextScreen(ActiveScreen.Scan);
        }
    }
}
