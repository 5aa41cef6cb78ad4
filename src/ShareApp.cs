using UnityEngine;

/// <summary>
/// Hands a text, and optionally an image file, to the platform's share sheet. This player has
/// none, so the share goes to the log.
/// </summary>
public class ShareApp : MonoBehaviour
{
    public void ShareText(string subject, string text)
    {
        Debug.Log("Share: " + subject + "\n" + text);
    }

    public void ShareImage(string imagePath, string subject, string text)
    {
        Debug.Log("Share: " + subject + "\n" + text + "\n" + imagePath);
    }
}
