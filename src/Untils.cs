using System.IO;
using UnityEngine;

public class Untils
{
    public static Texture2D LoadTexture2D(string path)
    {
        return Resources.Load(path) as Texture2D;
    }

    public static string GetFilePathFromDevice(string fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    /// <summary>
    /// A new texture turned a quarter turn counter-clockwise as seen, as UploadScreen draws the
    /// shot at -90 degrees: width and height swap and the top-right corner becomes the top-left.
    /// </summary>
    public static Texture2D RotateTexture2D(Texture2D texture)
    {
        Texture2D rotated = new Texture2D(texture.height, texture.width);
        for (int y = 0; y < texture.height; y++)
        {
            for (int x = 0; x < texture.width; x++)
            {
                rotated.SetPixel(texture.height - 1 - y, x, texture.GetPixel(x, y));
            }
        }
        rotated.Apply();
        return rotated;
    }
}
