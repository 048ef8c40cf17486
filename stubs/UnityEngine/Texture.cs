// Stand-in for the Unity engine's textures and Resources folder: real pixels, with PNG and JPEG
// through System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
  public class Texture : Object
  {
    public virtual int width { get; protected set; }
    public virtual int height { get; protected set; }
  }

  public enum TextureFormat { RGB24 }

  /// <summary>Pixels in rows from the bottom, four bytes each (r, g, b, a).</summary>
  public class Texture2D : Texture
  {
    byte[] pixels;

    public Texture2D(int width, int height) { Resize(width, height); }
    /// <summary>
    /// Format and mipmap are ignored: every texture keeps four bytes with alpha, where Unity's
    /// RGB24 has none.
    /// </summary>
    public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

    void Resize(int w, int h)
    {
      width = w;
      height = h;
      pixels = new byte[w * h * 4];
    }

    public Color GetPixel(int x, int y)
    {
      // Coordinates outside the texture clamp to the edge here, while Unity follows the wrap mode,
      // which repeats by default.
      int i = Index(x, y);
      return new Color(pixels[i] / 255f, pixels[i + 1] / 255f, pixels[i + 2] / 255f, pixels[i + 3] / 255f);
    }

    public void SetPixel(int x, int y, Color color)
    {
      int i = Index(x, y);
      pixels[i] = Byte(color.r);
      pixels[i + 1] = Byte(color.g);
      pixels[i + 2] = Byte(color.b);
      pixels[i + 3] = Byte(color.a);
    }

    int Index(int x, int y) { return (Math.Max(0, Math.Min(height - 1, y)) * width + Math.Max(0, Math.Min(width - 1, x))) * 4; }
    static byte Byte(float f) { return (byte)Math.Round(Math.Max(0, Math.Min(1, f)) * 255); }

    /// <summary>Reads the screen's picture (bottom-left origin) into this texture at (destX, destY).</summary>
    public void ReadPixels(Rect source, int destX, int destY)
    {
      Texture2D screen = EngineHost.ScreenPicture;
      for (int y = 0; y < (int)source.height; y++)
        for (int x = 0; x < (int)source.width; x++)
        {
          Color c = Color.black;
          if (screen != null)
          {
            c = screen.GetPixel((int)((source.x + x) * screen.width / Screen.width), (int)((source.y + y) * screen.height / Screen.height));
          }
          SetPixel(destX + x, destY + y, c);
        }
    }

    /// <summary>
    /// Does nothing here, while Unity uploads the changed pixels to the graphics card.
    /// </summary>
    public void Apply() { }

    public bool LoadImage(byte[] data)
    {
      // Bad data throws here, while Unity's LoadImage returns false.
      using (var bitmap = new Bitmap(new MemoryStream(data)))
      {
        Resize(bitmap.Width, bitmap.Height);
        var bits = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
        var bgra = new byte[width * height * 4];
        for (int row = 0; row < height; row++)
          Marshal.Copy(bits.Scan0 + row * bits.Stride, bgra, row * width * 4, width * 4);
        bitmap.UnlockBits(bits);
        pixels = Turn(bgra, false);
      }
      return true;
    }

    /// <summary>
    /// Between rows from the bottom in r, g, b, a and System.Drawing's rows from the top in b, g,
    /// r, a: the same swap both ways. Opaque sets every alpha to 255.
    /// </summary>
    byte[] Turn(byte[] from, bool opaque)
    {
      var to = new byte[from.Length];
      for (int y = 0; y < height; y++)
        for (int x = 0; x < width; x++)
        {
          int i = (y * width + x) * 4, j = ((height - 1 - y) * width + x) * 4;
          to[j] = from[i + 2];
          to[j + 1] = from[i + 1];
          to[j + 2] = from[i];
          to[j + 3] = opaque ? (byte)255 : from[i + 3];
        }
      return to;
    }

    public byte[] EncodeToJPG()
    {
      using (var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb))
      {
        var bgra = Turn(pixels, true);
        var bits = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
        for (int row = 0; row < height; row++)
          Marshal.Copy(bgra, row * width * 4, bits.Scan0 + row * bits.Stride, width * 4);
        bitmap.UnlockBits(bits);
        var stream = new MemoryStream();
        bitmap.Save(stream, ImageFormat.Jpeg);
        return stream.ToArray();
      }
    }
  }

  public static class Resources
  {
    static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

    /// <summary>The PNG at Resources/path.png beside the program, or null.</summary>
    public static Object Load(string path)
    {
      Object asset;
      if (!loaded.TryGetValue(path, out asset))
      {
        string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", path + ".png");
        if (File.Exists(file))
        {
          var texture = new Texture2D(1, 1) { name = path };
          texture.LoadImage(File.ReadAllBytes(file));
          asset = texture;
        }
        loaded[path] = asset;
      }
      return asset;
    }
  }
}
