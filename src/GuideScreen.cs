/*
 * Shows a four-page guide with Unity's immediate-mode GUI. Load reads the scale and aspect ratios
 * and resets paging through InitSetup. It then builds a background, the next, skip and ThamGia
 * buttons, and a dictionary mapping PageCurrent 1–4 to a page with one content image and one icon.
 * Each UpdateUI pass draws the current page and either next and skip or, once page 4 is reached,
 * only ThamGia. On Page2 an invisible button over the content's bottom opens a URL. Skip and
 * ThamGia deactivate the object and call OnScreenCompleted.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuideScreen : BaseScreen
{

    public AudioSource soundButton;

    private ControlImage2D background;
    private ControlImage2D btnNext;
    private ControlImage2D btnSkip;
    private ControlImage2D btnThamGia;
    /// <summary>
    /// Keys are the values 1 to 4 cast to PageCurrent; DrawContent indexes it with pageCurrent, so
    /// any other value throws KeyNotFoundException.
    /// </summary>
    private Dictionary<PageCurrent, ViewDatePage> AllDatePage;
    private PageCurrent pageCurrent;
    /// <summary>
    /// Becomes true when page 4 is reached and stays so until InitSetup, hiding next and skip from
    /// then on.
    /// </summary>
    bool isActiveBtnThamGia;

    float scaleRatio;
    float aspectRatio;

    /// <summary>
    /// One-based page counter kept in step with pageCurrent by ActivePageCurrent; 1 means Page1.
    /// </summary>
    int countClick = 1;

    public GuideScreen()
    {

    }

    void InitAllComponents()
    {
        InitBackground();
        InitButton();
        InitAllContent();
    }

    /// <summary>
    /// Next must be created first, since skip and ThamGia are placed from its rect; InitAllContent
    /// later reads it too.
    /// </summary>
    void InitButton()
    {
        InitButtonNext(background.Rect);
        InitButtonSkip(btnNext.Rect);
        InitButtonThamGia(btnNext.Rect);
    }
    void InitButtonThamGia(Rect rectBtnNext)
    {
        btnThamGia = new ControlImage2D();
        btnThamGia.Texture = Untils.LoadTexture2D("Textures/GuideScreen/btnThamGia");
        Rect rect = GetTextureRect(btnThamGia.Texture, 0, 0, scaleRatio);
        // Centres ThamGia on the next button at the same y, so it takes the slot next leaves when
        // hidden.
        rect.x = rectBtnNext.x + rectBtnNext.width / 2 - rect.width / 2;
        rect.y = rectBtnNext.y;
        btnThamGia.Rect = rect;
    }

    void InitButtonNext(Rect backgroundRect)
    {
        btnNext = new ControlImage2D();
        btnNext.Texture = Untils.LoadTexture2D("Textures/GuideScreen/btnNext");
        Rect rect = GetTextureRect(btnNext.Texture, 0, 0, scaleRatio);
        // Because the background starts at x 0, (x + width) / 2 is its centre: on 1280 wide with a
        // 100 button, x = 640 - 50 = 590.
        rect.x = (backgroundRect.x + backgroundRect.width) / 2 - rect.width / 2;
        // Screen height 720 and button height 50 give y = 720 - 150 = 570.
        rect.y = Screen.height - rect.height * 3;
        btnNext.Rect = rect;
    }

    void InitButtonSkip(Rect rectNext)
    {
        btnSkip = new ControlImage2D();
        btnSkip.Texture = Untils.LoadTexture2D("Textures/GuideScreen/btnSkip");
        Rect rect = GetTextureRect(btnSkip.Texture, 0, 0, scaleRatio);
        // Skip sits one skip-width right of next's right edge: next at 590 width 100 ends at 690,
        // and an 80-wide skip starts at 770.
        rect.x = rectNext.x + rectNext.width + rect.width;
        rect.y = rectNext.y + rectNext.height / 2 - rect.height / 2;
        btnSkip.Rect = rect;
    }

    void InitAllContent()
    {
        AllDatePage = new Dictionary<PageCurrent, ViewDatePage>();
        // Each of the four pages gets a list holding exactly one ContentsPage; the list is filled
        // after Add, which works because the page keeps a reference to it.
        for (int i = 1; i <= 4; i++)
        {
            PageCurrent id = (PageCurrent)i;
            List<ContentsPage> listContent = new List<ContentsPage>();
            ViewDatePage page = new ViewDatePage()
            {
                IdPage = id,
                Contents = listContent,
            };
            AllDatePage.Add(id, page);
            listContent.Add(GetContentOfPage(id));

        }
    }

    ContentsPage GetContentOfPage(PageCurrent pageId)
    {
        ControlImage2D content = GetContent(pageId, background.Rect, btnNext.Rect);
        ControlImage2D icon = GetIconPage(pageId, background.Rect);
        return new ContentsPage()
        {
            Content = content,
            IconPage = icon
        };
    }

    private ControlImage2D GetIconPage(PageCurrent pageId, Rect backgroundRect)
    {
        ControlImage2D controlIcon = new ControlImage2D();
        controlIcon.Texture = Untils.LoadTexture2D(GenerateTexturePath("Icons", "icon", pageId));
        Rect rect = GetTextureRect(controlIcon.Texture, 0, 0, scaleRatio);
        rect.x = (backgroundRect.x + backgroundRect.width) / 2 - rect.width / 2;
        // Icon top is the background height minus three icon heights.
        rect.y = backgroundRect.height - rect.height * 3;
        controlIcon.Rect = rect;
        return controlIcon;
    }

    ControlImage2D GetContent(PageCurrent pageId, Rect backgroundRect, Rect rectBtnNext)
    {
        // Content's top is the next button's height times 3 when aspectRatio is below 0.71, else
        // times 1.1 (height 50 gives 150 or 55).
        float rateRatio = 3;
        if (aspectRatio >= 0.71f)
        {
            rateRatio = 1.1F;
        }
        ControlImage2D controlContent = new ControlImage2D();
        controlContent.Texture = Untils.LoadTexture2D(GenerateTexturePath("Contents", "content", pageId));
        Rect rect = GetTextureRect(controlContent.Texture, 0, 0, scaleRatio);
        rect.x = (backgroundRect.x + backgroundRect.width) / 2 - rect.width / 2;
        rect.y = rectBtnNext.height * rateRatio;
        controlContent.Rect = rect;
        return controlContent;

    }
    void InitBackground()
    {
        background = new ControlImage2D();
        background.Texture = Untils.LoadTexture2D("Textures/GuideScreen/background");
        Rect backgroundRect = new Rect(0, 0, Screen.width, Screen.height);
        backgroundRect.x = Screen.width / 2f - backgroundRect.width / 2;
        backgroundRect.y = Screen.height / 2f - backgroundRect.height / 2;
        background.Rect = backgroundRect;

    }
    #region DRAW UI
    void DrawBackground()
    {
        GUI.DrawTexture(background.Rect, background.Texture);
    }
    void DrawContent(PageCurrent idPageCurrent)
    {
        ViewDatePage viewPage = this.AllDatePage[idPageCurrent];
        // The icon is drawn after the content, so it appears on top where they overlap.
        foreach (var item in viewPage.Contents)
        {
            GUI.DrawTexture(item.Content.Rect, item.Content.Texture);
            GUI.DrawTexture(item.IconPage.Rect, item.IconPage.Texture);
        }
    }

    void DrawButtonNext()
    {
        if (GUI.Button(btnNext.Rect, btnNext.Texture, GUIStyle.none))
        {
            soundButton.Play();
            countClick++;
            // The clamp keeps the counter inside the switch cases; reaching 4 also hides next
            // through isActiveBtnThamGia.
            if (countClick >= 4)
            {
                countClick = 4;
            }
            ActivePageCurrent(countClick);

        }
    }
    void DrawButtonHyperLink()
    {
        // The clickable strip is Page2's content width and the next button's height, flush with
        // the content's bottom; empty text and GUIStyle.none leave it invisible.
        Rect rectContent = AllDatePage[PageCurrent.Page2].Contents[0].Content.Rect;
        Rect rect = new Rect();
        rect.width = rectContent.width;
        rect.height = btnNext.Rect.height;
        rect.x = rectContent.x;
        rect.y = rectContent.y + rectContent.height - rect.height;
        if (GUI.Button(rect, string.Empty, GUIStyle.none))
        {
            Application.OpenURL(QuavilorContext.Current.CurvedUHDTV);
        }
    }

    /// <summary>
    /// Values outside 1 to 4 leave pageCurrent unchanged.
    /// </summary>
    void ActivePageCurrent(int countClick)
    {
        switch (countClick)
        {
            case 1:
                pageCurrent = PageCurrent.Page1;
                break;
            case 2:
                pageCurrent = PageCurrent.Page2;
                break;
            case 3:
                pageCurrent = PageCurrent.Page3;
                break;
            case 4:
                isActiveBtnThamGia = true;
                pageCurrent = PageCurrent.Page4;
                break;
        }
    }
    void UnloadScreen()
    {
        Reset();
        OnScreenCompleted();
    }

    void Reset()
    {
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Returns the paging state to Page1 with next and skip visible, so every Load starts the guide
    /// over.
    /// </summary>
    void InitSetup()
    {
        isActiveBtnThamGia = false;
        this.gameObject.SetActive(true);
        countClick = 1;
        pageCurrent = PageCurrent.Page1;
    }


    void DrawButtonSkip()
    {
        if (GUI.Button(btnSkip.Rect, btnSkip.Texture, GUIStyle.none))
        {
            soundButton.Play();
            UnloadScreen();
        }
    }

    /// <summary>
    /// Exactly one of the two button sets is drawn in each pass, chosen by isActiveBtnThamGia.
    /// </summary>
    void DrawButton()
    {
        if (isActiveBtnThamGia)
        {
            DrawButtonThamGia();
        }
        else
        {
            DrawButtonNext();
            DrawButtonSkip();
        }


    }

    void DrawButtonThamGia()
    {
        if (GUI.Button(btnThamGia.Rect, btnThamGia.Texture, GUIStyle.none))
        {
            soundButton.Play();
            UnloadScreen();

        }
    }

    #endregion

    #region  FUNCTIONS

    /// <summary>
    /// PageCurrent.Page2 with "Contents" and "content" gives
    /// "Textures/GuideScreen/Contents/contentPage2", since an enum formats as its name.
    /// </summary>
    string GenerateTexturePath(string folderName, string fileName, PageCurrent idPage)
    {
        return string.Format("Textures/GuideScreen/{0}/{1}{2}", folderName, fileName, idPage);
    }

    Rect GetTextureRect(Texture2D textureCurent, float xPos, float yPos, float scaleRatio)
    {
        return new Rect(xPos, yPos, textureCurent.width * scaleRatio, textureCurent.height * scaleRatio);
    }

    #endregion

    #region FRAMEWORK
    /// <summary>
    /// The ratios must be read before InitAllComponents, because every rect is scaled by them.
    /// </summary>
    public override void Load()
    {
        base.Load();
        scaleRatio = QuavilorContext.Current.GetScaleRatio();
        aspectRatio = QuavilorContext.Current.GetAspectRatio();
        Debug.Log("==== guide screen load");
        InitSetup();
        InitAllComponents();
        IsShowing = true;
        OnLoaded();
    }

    public override void UnLoad()
    {
        base.UnLoad();
        IsShowing = false;
        OnUnLoaded();
    }

    /// <summary>
    /// The link strip is drawn after the content and buttons, and only on Page2.
    /// </summary>
    protected override void UpdateUI()
    {
        base.UpdateUI();
        DrawBackground();
        DrawContent(pageCurrent);
        DrawButton();
        if (pageCurrent == PageCurrent.Page2)
        {
            DrawButtonHyperLink();
        }
        AddEventButtonEscape();
    }
    void AddEventButtonEscape()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
    #endregion
}
