/// <summary>
/// One registration entry, saved by FileManager and sent as XML to the promotion's service.
/// </summary>
public class UserInfoRegister
{
    public string FullName { get; set; }
    public string Email { get; set; }
    public string Phone { get; set; }
    public string ShareStory { get; set; }
    /// <summary>The shot as a base64 JPG.</summary>
    public string Image { get; set; }
}
