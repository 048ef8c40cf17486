/*
 * Builds and draws the end screen with Unity's immediate-mode GUI. Load reads the scale and aspect
 * ratios from QuavilorContext, activates the object, then creates a full-screen background, a
 * content image and two buttons. Their rects come from the screen size and the scaled texture
 * sizes. Each UpdateUI pass redraws them and handles clicks: the return button opens a web page,
 * the back button calls OnScreenCompleted, and Escape quits. UnLoad deactivates the object again.
 */
using UnityEngine;

public class EndScreen : BaseScreen
{

    /// <summary>
    /// Played only after the return button opens the page; it must be assigned, or that click
    /// throws NullReferenceException.
    /// </summary>
    public AudioSource soundButton;

    private ControlImage2D background;
    private ControlImage2D content;

    private ControlImage2D btnReturnWebsite;

    private ControlImage2D btnBack;
    /// <summary>
    /// Both ratios are read on each Load: the screen size cannot be read in a field initializer.
    /// </summary>
    float scaleRatio;
    float aspectRatio;

    public EndScreen()
    {

    }

    void InitSetup()
    {
        this.gameObject.SetActive(true);
    }

    void Reset()
    {
        this.gameObject.SetActive(false);
    }

    void InitBackground()
    {
        background = new ControlImage2D();
        background.Texture = Untils.LoadTexture2D("Textures/EndScreen/background");
        Rect backgroundRect = new Rect(0, 0, Screen.width, Screen.height);
        // The rect already spans the whole screen, so centring leaves it at the origin: on
        // 1280x720, x = 640 - 640 = 0.
        backgroundRect.x = Screen.width / 2f - backgroundRect.width / 2;
        backgroundRect.y = Screen.height / 2f - backgroundRect.height / 2;
        background.Rect = backgroundRect;

    }
    /// <summary>
    /// Size is texture pixels times scaleRatio: a 200x80 texture with ratio 0.5 gives a 100x40 rect
    /// at (xPos, yPos).
    /// </summary>
    Rect GetTextureRect(Texture2D textureCurent, float xPos, float yPos, float scaleRatio)
    {
        return new Rect(xPos, yPos, textureCurent.width * scaleRatio, textureCurent.height * scaleRatio);
    }

    /// <summary>
    /// The order is required: InitContent reads the return button's rect, and InitButtonsPosition
    /// reads content's rect.
    /// </summary>
    void InitAllComponents()
    {
        InitBackground();
        InitButtonReturnWebsite();
        InitButtonBack();
        InitContent(btnReturnWebsite.Rect);
        InitButtonsPosition();
    }
    void InitButtonsPosition()
    {
        // Back keeps its y but moves to content's left edge; return's right edge meets content's
        // xMax (content x 140, width 1000, return width 300 gives x 840).
        btnBack.Rect = new Rect(content.Rect.x, btnBack.Rect.y, btnBack.Rect.width, btnBack.Rect.height);
        btnReturnWebsite.Rect = new Rect(content.Rect.xMax - btnReturnWebsite.Rect.width, btnReturnWebsite.Rect.y, btnReturnWebsite.Rect.width, btnReturnWebsite.Rect.height);

    }
    void InitContent(Rect rectReturn)
    {
        // Content's top is the return button's height times 2 when aspectRatio is below 0.71, and
        // times 1 otherwise (height 60 gives y 120 or 60).
        float rateRatio = 2;
        if (aspectRatio >= 0.71f)
        {
            rateRatio = 1;
        }
        content = new ControlImage2D();
        content.Texture = Untils.LoadTexture2D("Textures/EndScreen/content");
        Rect rect = GetTextureRect(content.Texture, 0, 0, scaleRatio);
        rect.x = Screen.width / 2f - rect.width / 2;
        rect.y = rectReturn.height * rateRatio;
        content.Rect = rect;
    }
    void InitButtonReturnWebsite()
    {
        btnReturnWebsite = new ControlImage2D();
        btnReturnWebsite.Texture = Untils.LoadTexture2D("Textures/EndScreen/btnReturn");
        Rect rect = GetTextureRect(btnReturnWebsite.Texture, 0, 0, scaleRatio);
        rect.x = Screen.width / 2f - rect.width / 2;
        // Leaves one button height free below: screen height 720 and button height 60 give y 600,
        // bottom at 660.
        rect.y = Screen.height - rect.height * 2;
        btnReturnWebsite.Rect = rect;
    }
    void InitButtonBack()
    {
        btnBack = new ControlImage2D();
        btnBack.Texture = Untils.LoadTexture2D("Textures/EndScreen/btnBack");
        // Sized from btnReturnWebsite.Texture, so InitButtonReturnWebsite has to run first.
        Rect rect = GetTextureRect(btnReturnWebsite.Texture, 0, 0, scaleRatio);
        rect.x = Screen.width / 2f - rect.width / 2;
        rect.y = Screen.height - rect.height * 2;
        btnBack.Rect = rect;
    }
    /// <summary>
    /// Later draws cover earlier ones, so content ends up over both buttons wherever they overlap.
    /// </summary>
    void DrawAllComponent()
    {
        DrawBackground();
        DrawButtonReturn();
        DrawButtonBack();
        DrawContent();
    }

    void DrawContent()
    {
        GUI.DrawTexture(content.Rect, content.Texture);
    }

    void DrawButtonReturn()
    {
        if (GUI.Button(btnReturnWebsite.Rect, btnReturnWebsite.Texture, GUIStyle.none))
        {
            Application.OpenURL(QuavilorContext.Current.WebQuavilor);
            soundButton.Play();
        }
    }
    void DrawButtonBack()
    {
        if (GUI.Button(btnBack.Rect, btnBack.Texture, GUIStyle.none))
        {
            OnScreenCompleted();
        }
    }
    void DrawBackground()
    {
        GUI.DrawTexture(background.Rect, background.Texture);
    }

    /// <summary>
    /// The ratios must be read before InitAllComponents, since every texture rect is scaled by
    /// them.
    /// </summary>
    public override void Load()
    {
        base.Load();
        scaleRatio = QuavilorContext.Current.GetScaleRatio();
        aspectRatio = QuavilorContext.Current.GetAspectRatio();
        InitSetup();
        InitAllComponents();
        IsShowing = true;
        OnLoaded();
    }

    public override void UnLoad()
    {
        base.UnLoad();
        Reset();
        IsShowing = false;
        OnUnLoaded();
    }

    protected override void UpdateUI()
    {
        base.UpdateUI();
        DrawAllComponent();
        AddEventButtonEscape();
    }

    /// <summary>
    /// Escape quits the whole application rather than returning to a previous screen.
    /// </summary>
    void AddEventButtonEscape()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

}
