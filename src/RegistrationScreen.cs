using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registration form: full name, email and phone, prefilled from the last saved entry. Send
/// registers the entry, with the share story and the shot, at the promotion's service, then saves
/// it and completes the screen.
/// </summary>
public class RegistrationScreen : BaseScreen
{
    public AudioSource soundButton;

    /// <summary>
    /// When set, the address of the promotion's service in place of WEBSERVICE_CI's own.
    /// </summary>
    public string serviceUrl;

    private ControlImage2D background;
    private ControlImage2D btnSend;
    private ControlImage2D textFullName;
    private ControlImage2D textEmail;
    private ControlImage2D textPhone;
    private GUIStyle style;

    private string fullName;
    private string email;
    private string phone;
    private List<UserInfoRegister> userInfos;

    float scaleRatio;
    float aspectRatio;

    void InitSetup()
    {
        this.gameObject.SetActive(true);
        userInfos = FileManager.Current.ReadFile();
        UserInfoRegister lastUser = null;
        if (userInfos != null && userInfos.Count > 0)
        {
            lastUser = userInfos[userInfos.Count - 1];
        }
        fullName = lastUser == null ? string.Empty : lastUser.FullName;
        email = lastUser == null ? string.Empty : lastUser.Email;
        phone = lastUser == null ? string.Empty : lastUser.Phone;
    }

    void Reset()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The order matters: each row is placed under the one before it, and Send under the last.
    /// </summary>
    void InitAllComponents()
    {
        InitBackground();
        float ratio = 5f;
        // Wider screens start the form higher, as the other screens do.
        if (aspectRatio >= 0.71f)
        {
            ratio = 2f;
        }
        textFullName = InitTextField(null, ratio);
        textEmail = InitTextField(textFullName.Rect, 1.5f);
        textPhone = InitTextField(textEmail.Rect, 1.5f);
        InitButtonSend(textPhone.Rect);
        style = new GUIStyle()
        {
            alignment = TextAnchor.MiddleLeft,
            normal = {
                textColor = Color.black
            },
            fontSize = 17
        };
    }

    void InitBackground()
    {
        background = new ControlImage2D();
        background.Texture = Untils.LoadTexture2D("Textures/RegistrationScreen/background");
        background.Rect = new Rect(0, 0, Screen.width, Screen.height);
    }

    ControlImage2D InitTextField(Rect? rectAbove, float space)
    {
        ControlImage2D textField = new ControlImage2D();
        textField.Texture = Untils.LoadTexture2D("Textures/RegistrationScreen/textField");
        Rect rect = GetTextureRect(textField.Texture, 0, 0, scaleRatio);
        rect.x = Screen.width / 2f - rect.width / 2;
        // The first row starts a number of row heights from the top; the others keep that many row
        // heights from the top of the row above.
        rect.y = rectAbove.HasValue ? rectAbove.Value.y + rect.height * space : rect.height * space;
        textField.Rect = rect;
        return textField;
    }

    void InitButtonSend(Rect rectAbove)
    {
        btnSend = new ControlImage2D();
        btnSend.Texture = Untils.LoadTexture2D("Textures/RegistrationScreen/btnSend");
        Rect rect = GetTextureRect(btnSend.Texture, 0, 0, scaleRatio);
        rect.x = Screen.width / 2f - rect.width / 2;
        rect.y = rectAbove.y + rectAbove.height * 2;
        btnSend.Rect = rect;
    }

    Rect GetTextureRect(Texture2D textureCurent, float xPos, float yPos, float scaleRatio)
    {
        return new Rect(xPos, yPos, textureCurent.width * scaleRatio, textureCurent.height * scaleRatio);
    }

    void DrawAllComponents()
    {
        GUI.DrawTexture(background.Rect, background.Texture);
        fullName = DrawTextField(textFullName, fullName);
        email = DrawTextField(textEmail, email);
        phone = DrawTextField(textPhone, phone);
        DrawButtonSend();
    }

    string DrawTextField(ControlImage2D textField, string text)
    {
        GUI.DrawTexture(textField.Rect, textField.Texture);
        return GUI.TextField(textField.Rect, text, style);
    }

    void DrawButtonSend()
    {
        if (GUI.Button(btnSend.Rect, btnSend.Texture, GUIStyle.none))
        {
            soundButton.Play();
            SendRegistration();
        }
    }

    /// <summary>
    /// With a field empty nothing is sent. When the service fails the error is logged and the
    /// screen stays, so that Send can be pressed again.
    /// </summary>
    void SendRegistration()
    {
        if (string.IsNullOrEmpty(fullName) || string.IsNullOrEmpty(email) || string.IsNullOrEmpty(phone))
        {
            return;
        }
        UserInfoRegister userInfo = new UserInfoRegister()
        {
            FullName = fullName,
            Email = email,
            Phone = phone,
            ShareStory = QuavilorContext.Current.ShareStory,
            Image = QuavilorContext.Current.Image
        };
        try
        {
            using (WEBSERVICE_CI service = new WEBSERVICE_CI())
            {
                if (!string.IsNullOrEmpty(serviceUrl))
                {
                    service.Url = serviceUrl;
                }
                string id = service.register(GenericSerializer<UserInfoRegister>.SerializeToString(userInfo));
                Debug.Log("==== registered, id " + id);
            }
        }
        catch (Exception e)
        {
            Debug.Log("==== register error: " + e.Message);
            return;
        }
        List<UserInfoRegister> users = userInfos ?? new List<UserInfoRegister>();
        users.Add(userInfo);
        FileManager.Current.WriteFile(users);
        OnScreenCompleted();
    }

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
        IsShowing = false;
        Reset();
        OnUnLoaded();
    }

    protected override void UpdateUI()
    {
        base.UpdateUI();
        DrawAllComponents();
    }
}
