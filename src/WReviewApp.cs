/*
 * Rating prompt window. The player picks a star count, and submitting either opens the store page
 * (four or five stars) or opens a support email draft (three or fewer). In both cases the app is
 * then marked as reviewed locally and on the server. A checkbox lets the player opt out; if it is
 * ticked when the window closes, the same reviewed flag is set and stored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WReviewApp : WindowBase
{
    private int currentStarCount = 5;
    public Image checkIcon;
    public List<GameObject> stars = new List<GameObject>(5);
    private bool disableChecked;
    private const string subject = "Home Designer Makeover Blast - Rating ";
    private const string messageBody = "Our aim is to provide the best for our players. Please tell us what you dislike from our game. We would also be very pleased if you also provide us improvements and features we can add to this game.";

    private void Start()
    {
        UpdateView();
    }

    private void UpdateView()
    {
        checkIcon.gameObject.SetActive(disableChecked);
    }

    /// <summary>
    /// Recolours only the stars between the old and new counts, so the stars must start out
    /// matching currentStarCount, which is five lit. Going from 5 to 2 blackens stars[4], stars[3]
    /// and stars[2]; going from 2 to 4 whitens stars[2] and stars[3]. starCount must lie between 0
    /// and stars.Count.
    /// </summary>
    public void RenderStar(int starCount)
    {
        if (currentStarCount > starCount)
        {
            for (int i = currentStarCount; i > starCount; i--)
            {
                stars[i - 1].GetComponent<Image>().color = Color.black;
            }
        }
        else
        {
            for (int i = currentStarCount + 1; i <= starCount; i++)
            {
                stars[i - 1].GetComponent<Image>().color = Color.white;
            }
        }

        currentStarCount = starCount;
    }

    public int GetCurrentStar()
    {
        return currentStarCount;
    }

    public void OnButtonClick(string message)
    {
        SoundManager.PlaySFX("button_click");
        switch (message)
        {
            case "submit":
                if(GetCurrentStar() > 3)
                {
                    Application.OpenURL("market://details?id=" + Application.identifier);
                }
                else
                {
                    string mail;
                    mail = "mailto:support@homedesigner-studio.example?subject=" + subject + GetCurrentStar() + "★" + "&body=" + messageBody;
                    Application.OpenURL(mail);
                }
                SaveManager.playerData.privateData.appReviewed = true;
                SaveManager.SaveGame(true, false, true);
                // The reviewed flag is written both to the local save and to the server under
                // private/am.
                var keyValuePair =
                        new Dictionary<string, object> {
                            {"private/am",SaveManager.playerData.privateData.appReviewed}
                        };
                FirebaseBackend.FirebaseManager.Instance.UpdatePlayerData(keyValuePair);
                GetComponent<WindowController>().CloseWindow();
                break;
            case "check":
                disableChecked = !disableChecked;
                UpdateView();
                break;
        }
    }

    public override void OnWindowClosed()
    {
        // Only the opt-out checkbox matters here; a submit has already set and saved the flag
        // before the window closes.
        if(disableChecked == true)
        {
            SaveManager.playerData.privateData.appReviewed = true;
            var keyValuePair =
                    new Dictionary<string, object> {
                            {"private/am",SaveManager.playerData.privateData.appReviewed}
                    };
            FirebaseBackend.FirebaseManager.Instance.UpdatePlayerData(keyValuePair);
            SaveManager.SaveGame(true, false, true);
        }
    }
}
