/*
 * Draws a texture with IMGUI, rotated by angle degrees about the centre of a size-wide rect whose
 * top-left corner is the transform's local x and y.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RotatableGuiItem : MonoBehaviour
{

    public Texture2D texture;
    
    public Vector2 size = new Vector2(128, 128);

    public float angle = 0f;

    /// <summary>
    /// Set in Start from localPosition; the screen size cannot be read in a field initializer.
    /// </summary>
    Vector2 pos;
    Rect rect;

    Vector2 pivot;

    void Start()
    {
        UpdateSettings();
    }

    void UpdateSettings()
    {
        pos = new Vector2(transform.localPosition.x, transform.localPosition.y);
        rect = new Rect(pos.x, pos.y, size.x, size.y);
        // Pivot is the rect centre: pos (10, 20) with size 128×128 gives pivot (74, 84).
        pivot = new Vector2(rect.xMin + rect.width * 0.5f, rect.yMin + rect.height * 0.5f);
    }

    void OnGUI()
    {
        if (Application.isEditor)
            UpdateSettings();
        // Restoring the saved matrix keeps the rotation from affecting later GUI calls.
        Matrix4x4 matrix = GUI.matrix;
        GUIUtility.RotateAroundPivot(angle, pivot);
        GUI.DrawTexture(rect, texture);
        GUI.matrix = matrix;
    }
}
