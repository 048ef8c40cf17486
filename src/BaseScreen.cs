using System;
using UnityEngine;

/// <summary>
/// Base of every screen. GameManager chains the screens through ScreenCompleted and UnLoaded.
/// </summary>
public class BaseScreen : MonoBehaviour, IScreen
{
    public event Action ScreenCompleted;
    public event Action Loaded;
    public event Action UnLoaded;

    public bool IsShowing { get; protected set; }

    public virtual void Init()
    {
    }

    public virtual void Load()
    {
    }

    public virtual void UnLoad()
    {
    }

    /// <summary>
    /// A screen that returns null here goes on to the successor that GameManager gave it.
    /// </summary>
    public virtual BaseScreen GetNextScreen()
    {
        return null;
    }

    protected virtual void UpdateUI()
    {
    }

    protected virtual void OnUpdate()
    {
    }

    protected void OnScreenCompleted()
    {
        if (ScreenCompleted != null)
        {
            ScreenCompleted();
        }
    }

    protected void OnLoaded()
    {
        if (Loaded != null)
        {
            Loaded();
        }
    }

    protected void OnUnLoaded()
    {
        if (UnLoaded != null)
        {
            UnLoaded();
        }
    }

    void OnGUI()
    {
        if (IsShowing)
        {
            UpdateUI();
        }
    }

    void Update()
    {
        OnUpdate();
    }
}
