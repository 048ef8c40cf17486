using UnityEngine;

/// <summary>
/// State shared by the screens: the layout ratios against the 1080-wide design, the freeze mode,
/// the shot and what is sent with the registration.
/// </summary>
public class QuavilorContext
{
    private static QuavilorContext instance;

    public static QuavilorContext Current
    {
        get { return instance ?? (instance = new QuavilorContext()); }
    }

    public string CurvedUHDTV = "http://promo-tv.example/curved-uhd-tv";
    public string WebQuavilor = "http://promo-tv.example/";

    public bool IsFreeModelClicked { get; set; }
    public Rect RectFrameScreenShot { get; set; }
    public Texture2D ImagesScreenShot { get; set; }
    public string ShareStory { get; set; }
    public string Image { get; set; }

    public float GetScaleRatio()
    {
        return Screen.width / 1080f;
    }

    public float GetAspectRatio()
    {
        return Screen.width / (float)Screen.height;
    }
}
