/*
 * Shows the captured screenshot rotated by angle degrees inside a popup, with a share-story text
 * area and Next, Back and Info buttons. Load rebuilds every control from the screen ratios and
 * from the screenshot stored in QuavilorContext, so each visit shows the latest capture. Each
 * button calls EndScreen, which records a target in currentScreen, and GetNextScreen maps that
 * target to the scanning screen, the guide screen or null. Next also writes the story text and a
 * Base64 JPEG of the rotated screenshot into the shared context first.
 */
using UnityEngine;

public class UploadScreen : BaseScreen 
{
	public AudioSource soundButton;
	public ScanningScreen scanningScreen;
	public GuideScreen guideScreen;

	private ControlImage2D textureScreenShot;
	private ControlImage2D btnNext;
	private ControlImage2D btnBack;
	private ControlImage2D btnInfo;
	private ControlImage2D background;
	private ControlImage2D popup;
	private ControlImage2D title;
	private Rect recttextShare;
	private GUIStyle style;
	private Vector2 pivot;

	private ActiveScreen currentScreen;
	private float scaleRatio;
	private float aspectRatio;
	/// <summary>
	/// Edited by the text area on every draw and copied into the context when Next is pressed.
	/// </summary>
	private string shareStory = "Chia sẻ của bạn";

	/// <summary>
	/// Degrees passed to GUIUtility.RotateAroundPivot when the screenshot is drawn; the popup and
	/// text layout assume a quarter turn.
	/// </summary>
	public float angle = -90;

	private void InitSetup()
	{
		currentScreen = ActiveScreen.Registration;
		this.gameObject.SetActive (true);
	}

	private void Reset()
	{
		// Deactivating the object stops further UpdateUI drawing until InitSetup activates it
		// again on Load.
		this.gameObject.SetActive (false);
	}

	void InitBackground()
	{
		this.background = new ControlImage2D ();
		this.background.Texture = Untils.LoadTexture2D ("Textures/UploadScreen/background");
		Rect rectBackground = new Rect (0, 0, Screen.width, Screen.height);
		rectBackground.x = Screen.width / 2f - rectBackground.width / 2;
		rectBackground.y = Screen.height / 2f - rectBackground.height / 2;
		this.background.Rect = rectBackground;
	}

	void InitTittle()
	{
		// The title's top sits 5 title heights down on narrow screens and 2 on wider ones (aspect
		// at least 0.71).
		float ratio = 5f;
		if(aspectRatio >= 0.71f)
		{
			ratio = 2f;
		}
		this.title = new ControlImage2D ();
		this.title.Texture = Untils.LoadTexture2D ("Textures/UploadScreen/title");
		Rect rectTitle = GetTextureRect (this.title.Texture, 0, 0, scaleRatio);
		rectTitle.x = Screen.width / 2f - rectTitle.width / 2;
		rectTitle.y =rectTitle.height * ratio;
		this.title.Rect = rectTitle;
	}

	void InitPopup(Rect rectScreenshot, Rect rectTittle)
	{
		float margin = 20;
		float captionHeight = rectTittle.height * 5;
		this.popup = new ControlImage2D ();
		this.popup.Texture = Untils.LoadTexture2D ("Textures/UploadScreen/popup");

		Rect rectPopup = new Rect ();
		// Width and height are swapped because the screenshot is drawn turned a quarter. A 540x960
		// shot with a 40-high title gives a caption of 200 and a popup 980 wide and 740 high.
		rectPopup.width = rectScreenshot.height + margin;
		rectPopup.height = rectScreenshot.width + captionHeight;
		rectPopup.x = rectScreenshot.x + rectScreenshot.width/2 - rectPopup.width/2;
		rectPopup.y = rectScreenshot.y + rectScreenshot.height / 2 - rectPopup.height / 2 + captionHeight/2 - margin/2;
		popup.Rect = rectPopup;
	}

	void InitScreenShot(Texture2D screenshot, Rect recTittle)
	{
		textureScreenShot = new ControlImage2D ();
		textureScreenShot.Texture = screenshot;
		// A fixed scale of 0.5 is used here, not scaleRatio, so a 1080x1920 capture becomes
		// 540x960.
		Rect rectScreenShot = GetTextureRect (this.textureScreenShot.Texture, 0, 0, 0.5f);
		rectScreenShot.x = recTittle.x + recTittle.width / 2 - rectScreenShot.width/2;
		rectScreenShot.y = recTittle.y;
		textureScreenShot.Rect = rectScreenShot;

		// The centre of the unrotated rect, so the quarter turn in DrawScreenShot keeps the image
		// centred where it was laid out.
		pivot = new Vector2(textureScreenShot.Rect.xMin + textureScreenShot.Rect.width * 0.5f,
		                                  textureScreenShot.Rect.yMin + textureScreenShot.Rect.height * 0.5f);
	}

	void InitButtonNext()
	{
		this.btnNext = new ControlImage2D ();
		this.btnNext.Texture = Untils.LoadTexture2D ("Textures/UploadScreen/btnNext");
		Rect rectbtnNext = GetTextureRect (this.btnNext.Texture, 0, 0, scaleRatio);
		rectbtnNext.x = Screen.width / 2f - rectbtnNext.width / 2;
		rectbtnNext.y = Screen.height - rectbtnNext.height * 3;
		this.btnNext.Rect = rectbtnNext;
	}
	
	void InitButtonInfo(Rect rectBtnNext)
	{
		this.btnInfo = new ControlImage2D ();
		this.btnInfo.Texture = Untils.LoadTexture2D ("Textures/UploadScreen/btnInfo");
		Rect rectInfo = GetTextureRect (this.btnInfo.Texture, 0, 0, scaleRatio);
		rectInfo.x = rectBtnNext.x + rectBtnNext.width + rectInfo.width;
		rectInfo.y = rectBtnNext.y + rectBtnNext.height/2 - rectInfo.height/2;
		this.btnInfo.Rect = rectInfo;

	}

	void InitButtonBack(Rect rectNext)
	{
		this.btnBack = new ControlImage2D ();
		this.btnBack.Texture = Untils.LoadTexture2D ("Textures/UploadScreen/btnBack");
		Rect recBtnBack = GetTextureRect (this.btnBack.Texture, 0, 0, scaleRatio);
		recBtnBack.x = rectNext.x - recBtnBack.width*2;
		recBtnBack.y = rectNext.y + rectNext.height/2 - recBtnBack.height/2;
		this.btnBack.Rect = recBtnBack;
		
	}
	
	void DrawBackground()
	{
		GUI.DrawTexture (background.Rect, background.Texture, ScaleMode.StretchToFill);
	}

	void DrawTittle()
	{
		GUI.DrawTexture (title.Rect, title.Texture);
	}

	void DrawPopup()
	{
		GUI.DrawTexture (popup.Rect , popup.Texture);
	}

	void DrawScreenShot()
	{
		// The GUI matrix is saved and restored so that only the screenshot is rotated, not the
		// controls drawn after it.
		Matrix4x4 cachedMatrix = GUI.matrix;
		GUIUtility.RotateAroundPivot(angle, pivot);
		GUI.DrawTexture (textureScreenShot.Rect, textureScreenShot.Texture);
		GUI.matrix = cachedMatrix;
	}

	void DrawButtonNext()
	{
		if (GUI.Button (btnNext.Rect, btnNext.Texture, GUIStyle.none)) {
			SetDataScreenUpload();
			EndScreen(ActiveScreen.Registration);
		}
	}

	void DrawButtonBack()
	{
		if (GUI.Button (btnBack.Rect, btnBack.Texture, GUIStyle.none)) {
			EndScreen (ActiveScreen.Scan);
		}
	}

	void EndScreen(ActiveScreen current)
	{
		soundButton.Play ();
		currentScreen = current;
		OnScreenCompleted ();
	}

	void DrawButtonInfo()
	{
		if (GUI.Button (btnInfo.Rect, btnInfo.Texture, GUIStyle.none)) {
			EndScreen (ActiveScreen.Guide);
		}
	}

	void SetDataScreenUpload()
	{
		QuavilorContext.Current.ShareStory = shareStory;
		Texture2D rotateTexture = Untils.RotateTexture2D(textureScreenShot.Texture);
		// The texture is passed through Untils.RotateTexture2D before JPEG encoding, so the stored
		// image is not the one drawn with angle.
		QuavilorContext.Current.Image = ConvertTexture2dToBase64 (rotateTexture);
	}

	string ConvertTexture2dToBase64(Texture2D screenshot)
	{
		return System.Convert.ToBase64String (screenshot.EncodeToJPG());
	}

	Rect GetTextureRect(Texture2D textureCurent, float xPos, float yPos, float scaleRatio)
	{
		return new Rect (xPos, yPos, textureCurent.width * scaleRatio, textureCurent.height * scaleRatio);
	}

	void InitAllComponents()
	{
		InitBackground ();
		InitTittle ();
		// The title rect must exist first: the screenshot, popup and text area are all placed from
		// it, and the buttons from btnNext.
		InitScreenShot (QuavilorContext.Current.ImagesScreenShot, this.title.Rect);
		InitPopup (this.textureScreenShot.Rect, this.title.Rect);
		InitButtonNext ();
		InitButtonBack (btnNext.Rect);
		InitTextShare (textureScreenShot.Rect, title.Rect);
		InitButtonInfo (btnNext.Rect);
	}

	void DrawShareStory()
	{
		shareStory = GUI.TextArea (recttextShare, shareStory, style);
	}

	void InitTextShare(Rect rectScreenshot, Rect rectTittleRect)
	{
		style = GetGuiStyleTextArea ();
		recttextShare = new Rect ();
		recttextShare.width = rectScreenshot.height;
		recttextShare.height = rectTittleRect.height * 3;
		recttextShare.x = rectScreenshot.x + rectScreenshot.width / 2 - recttextShare.width / 2;
		// Placed below the turned image: with the shot at y 100, 540 wide, and a 40-high title,
		// the text area starts at 100 + 540 + 160 = 800.
		recttextShare.y = rectScreenshot.y + rectScreenshot.width + rectTittleRect.height * 4;
	}

	GUIStyle GetGuiStyleTextArea()
	{
		return new GUIStyle () {
			alignment = TextAnchor.UpperLeft,
			normal = {
				textColor = Color.gray
			},
            fontSize = 17,
			richText = true,
			wordWrap = true ,
			clipping = TextClipping.Clip
		};
	}

	void DrawAllComponents()
	{
		// Draw order is layering order, so the background and popup go first and the screenshot
		// lies on top of the popup.
		DrawBackground ();
		DrawTittle ();
		DrawPopup ();
		DrawScreenShot ();
		DrawButtonNext ();
		DrawButtonBack ();
		DrawShareStory ();
		DrawButtonInfo ();
	}

	public override void Load ()
	{
		base.Load ();
		// The ratios are read before InitAllComponents because every layout step uses them.
		scaleRatio = QuavilorContext.Current.GetScaleRatio();
		aspectRatio = QuavilorContext.Current.GetAspectRatio();
		InitSetup ();
		InitAllComponents ();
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
		DrawAllComponents ();
		AddEventButtonEscape ();
	}

	public override BaseScreen GetNextScreen ()
	{
		switch(currentScreen)
		{
		case ActiveScreen.Guide:
			return guideScreen;
		case ActiveScreen.Scan:
			return scanningScreen;
		case ActiveScreen.Registration:
			// Registration, set by Next and by InitSetup, returns no next screen.
			return null;
		}
		return null;
	}

	private void AddEventButtonEscape() 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape behaves like Back and returns to the scanning screen.
			EndScreen(ActiveScreen.Scan);
		}
	}
}
