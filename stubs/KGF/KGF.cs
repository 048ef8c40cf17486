// Stand-in for the KGF toolkit's custom GUI: KGFObject, KGFICustomGUI, and on the host side a
// panel that draws each custom GUI on its object (header, icon) and calls its Render.
using UnityEngine;

namespace KGFUtils.Settings
{
  /// <summary>Holds the namespace that FileManager imports; nothing in it is called.</summary>
  internal static class KGFSettingsNamespace { }
}

public class KGFObject : MonoBehaviour { }

public interface KGFICustomGUI
{
  string GetName();
  string GetHeaderName();
  Texture2D GetIcon();
  void Render();
}

/// <summary>Host side: the panel of the custom GUIs on its object.</summary>
public class KGFCustomGUIPanel : MonoBehaviour
{
  void OnGUI()
  {
    float y = 0;
    foreach (var gui in GetComponents<KGFICustomGUI>())
    {
      var header = new Rect(0, y, 300, 30);
      if (gui.GetIcon() != null) GUI.DrawTexture(new Rect(0, y, 30, 30), gui.GetIcon());
      GUI.Label(header, gui.GetHeaderName());
      gui.Render();
      y += header.height;
    }
  }
}
