using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Captures the screen. TakeScreenshot keeps the capture and names its file; SaveScreenshot writes
/// it there as PNG.
/// </summary>
public class Screenshot : MonoBehaviour
{
    Texture2D lastTexture;
    string lastPath;

    public Texture2D GetTexture2dFromScreen()
    {
        Texture2D texture = new Texture2D(Screen.width, Screen.height);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();
        return texture;
    }

    /// <summary>
    /// Captures at the end of the frame, then passes the path the capture will be saved to.
    /// </summary>
    public void TakeScreenshot(Action<string> onTaken)
    {
        StartCoroutine(TakeScreenshotCor(onTaken));
    }

    IEnumerator TakeScreenshotCor(Action<string> onTaken)
    {
        yield return new WaitForEndOfFrame();
        ClearLastScreenshotTextureData();
        lastTexture = GetTexture2dFromScreen();
        lastPath = Path.Combine(Application.persistentDataPath, "Screenshot_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png");
        onTaken?.Invoke(lastPath);
    }

    public void SaveScreenshot(Action onSaved = null)
    {
        File.WriteAllBytes(lastPath, lastTexture.EncodeToPNG());
        onSaved?.Invoke();
    }

    public Sprite GetLastScreenshotSprite()
    {
        return Sprite.Create(lastTexture, new Rect(0, 0, lastTexture.width, lastTexture.height), new Vector2(0.5f, 0.5f));
    }

    public void ClearLastScreenshotTextureData()
    {
        if (lastTexture != null) Destroy(lastTexture);
        lastTexture = null;
    }
}
