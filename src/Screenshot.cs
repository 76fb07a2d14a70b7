using UnityEngine;
using System;

/// <summary>
/// A C# class with static functions that helps developer with 
/// screenshots in Unity 3D game engine.
/// </summary>
public static class Screenshot
{
    /// <summary>
    /// Saves under Application.persistentDataPath, e.g. imageName "shot" gives
    /// "&lt;persistentDataPath&gt;/shot.png"; an existing file of that name is overwritten.
    /// </summary>
    public static string CaptureAndSaveToDisk(string imageName)
    {
        string savePath = Application.persistentDataPath + "/";
        
        byte[] imageData = Capture();
        
        // Simply write bytes to disk. Use Application.persistentDataPath to get a permanent
        // path. E.g. on mobile platforms there is no persistent read/write access, you need
        // to get the path from Application class.

        string filePath = StoreToDisk(imageData, savePath, imageName);

        return filePath;
    }


    public static byte[] Capture()
    {
        return Capture(Screen.width, Screen.height);
    }

    public static byte[] Capture(Camera camera)
    {
        return Capture(Screen.width, Screen.height, camera);
    }

    /// <summary>
    /// Falls back to Camera.main when no camera is passed. The size need not match the screen; the
    /// camera renders into a texture of exactly width x height.
    /// </summary>
    public static byte[] Capture(int width, int height, Camera camera = null, TextureFormat format = TextureFormat.RGB24)
    {
        Camera cam = (camera != null) ? camera : Camera.main;

        return CaptureScreen(width, height, cam, format);
    }

    /// <summary>
    /// The returned texture holds the decoded PNG; the 1x1 starting size is replaced by the image
    /// size on load.
    /// </summary>
    public static Texture2D CaptureAndGetTexture()
    {
        byte[] imageData = Screenshot.Capture();
        return Screenshot.ByteArrayToTexture(imageData, TextureFormat.ARGB32);
    }

    /// <summary>
    /// Order matters: the camera must render into the render texture, and that texture must be
    /// RenderTexture.active, before ReadPixels, which reads from the active render texture.
    /// </summary>
    private static byte[] CaptureScreen(
        int width,
        int height,
        Camera camera,
        TextureFormat textureFormat)
    {
        RenderTexture renderTexture = new RenderTexture(width, height, 24);   // 24 bit depth (stencil)
        renderTexture.antiAliasing = 8;                                     // 8x AA to have smooth screenshot
        renderTexture.filterMode = FilterMode.Trilinear;
        renderTexture.format = RenderTextureFormat.Default;
        renderTexture.autoGenerateMips = false;
        renderTexture.useMipMap = false;
        camera.targetTexture = renderTexture;

        Texture2D rtScreenshot = new Texture2D(width, height, textureFormat, false);
        camera.Render();                        // Force-render to apply render texture and data
        RenderTexture.active = renderTexture;   // From texture buffer
        rtScreenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        // Both are reset before destroying the render texture so neither the camera nor the active
        // slot keeps pointing at a destroyed object.
        camera.targetTexture = null;            // Resume to regular render buffer, to avoid problems. 
        RenderTexture.active = null;            // Resume to regular render buffer, to avoid problems. 

        // NOTE : Render texture needs to be deleted or un-assigned to things. Otherwise we'll get high memory
        //        consumption!!!
        UnityEngine.Object.Destroy(renderTexture);

        // Encode texture to Png
        byte[] bytes = rtScreenshot.EncodeToPNG();

        // Delete Texture2D, because otherwise we'll get high memory consumption!
        UnityEngine.Object.Destroy(rtScreenshot);

        return bytes;
    }

    private static string StoreToDisk(byte[] imageData, string savePath, string imageName)
    {
        // Save extensions. Give save name first
        string extension = ".png";
        string saveExtension = imageName + extension;

        // Finally save it (raw bytes saved, simply write to disk)
        string filePath = savePath + saveExtension;
        System.IO.File.WriteAllBytes(filePath, imageData);
        return filePath;
    }

    #region Texture Manipulation Helper Methods

    public static Texture2D ByteArrayToTexture(byte[] imageData, TextureFormat textureFormat = TextureFormat.ARGB32, bool mipmap = false)
    {
        // The 1x1 size is only a placeholder; LoadImage resizes the texture to the image.
        Texture2D texture = new Texture2D(1, 1, textureFormat, mipmap);
        texture.LoadImage(imageData);

        return texture;
    }

    public static Sprite ConvertBytesToSprite(byte[] bytes)
    {
        Sprite sprite;

        // Moving the byte array into a texture
        var texture = new Texture2D(1, 1);
        texture.LoadImage(bytes);

        // The rect spans the whole loaded texture and the pivot is its centre.
        sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

        return sprite;
    }
    #endregion
}
