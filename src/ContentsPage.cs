/// <summary>
/// Pairs a page's content image with its page icon, each a texture with its rect.
/// </summary>
public class ContentsPage
{
    public ControlImage2D Content { get; set; }
    public ControlImage2D IconPage { get; set; }
}
