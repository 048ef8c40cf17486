/*
 * Pairs a texture with the screen rect it is drawn in; RegistrationScreen builds one per control
 * and draws it from OnGUI.
 */
using UnityEngine;

public class ControlImage2D
{
    public Texture2D Texture { get; set; }
    public Rect Rect { get; set; }
}
