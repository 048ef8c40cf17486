using UnityEngine;

[ExecuteInEditMode]
public class RotatableGuiItem : MonoBehaviour
{

    public Texture2D texture;
    
    public Vector2 size = new Vector2(128, 128);

    public float angle = 0f;

    /// <summary>
    /// Screen size here is read when the field is initialized, but Start overwrites it from
    /// localPosition.
    /// </summary>
    Vector2 pos = new Vector2(Screen.width / 2f, Screen.height / 2f);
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
        // The pivot is the rect center; for example pos (10,20) with size 128 gives (74,84).
        pivot = new Vector2(rect.xMin + rect.width * 0.5f, rect.yMin + rect.height * 0.5f);
    }

    void OnGUI()
    {
        if (Application.isEditor)
            UpdateSettings();
        Matrix4x4 matrix = GUI.matrix;
        GUIUtility.RotateAroundPivot(angle, pivot);
        GUI.DrawTexture(rect, texture);
        // Restores the GUI matrix so the rotation does not affect later GUI drawing.
        GUI.matrix = matrix;
    }
}
