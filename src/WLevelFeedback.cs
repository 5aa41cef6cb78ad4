/*
 * Handles the thumbs up and thumbs down buttons of the level feedback window. Each vote logs an
 * analytics event whose name combines the vote with the level kind: challenging, regular, level of
 * the day, or weekly event. The event's "af_level" value is that kind's current level index. A
 * thumbs up closes the window and, once it has closed, shows a thank-you tooltip over the play
 * field. A thumbs down first calls ReportFeedback, which opens a prefilled support email
 * describing the player's progress, and then closes the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Lean.Localization;

public class WLevelFeedback : MonoBehaviour {

	void Start () {
		
	}
	
	public void OnButtonClicked (string btnName)
    {
        switch (btnName)
        {
            case "up":

                // Normal levels split by HasPassedNormalLeveling: past the regular track the
                // challenging level index is logged, otherwise the regular level index.
                if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.Normal)
                {
                    if (LevelData.Instance.HasPassedNormalLeveling)
                    {
                        string eventName = "Thumbs Up Challenging";
                        Dictionary<string, object> valuePairs = new Dictionary<string, object>
                    {
                        { "af_level", SaveManager.playerData.privateData.currentChallengingLevel }
                    };
                        WrapperClass.LogEvent(eventName, valuePairs);
                    }
                    else
                    {
                        string eventName = "Thumbs Up Level";
                        Dictionary<string, object> valuePairs = new Dictionary<string, object>
                    {
                        { "af_level", SaveManager.playerData.publicData.currentLevelPlayed }
                    };
                        WrapperClass.LogEvent(eventName, valuePairs);
                    }
                }
                else if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.LevelOfTheDay)
                {
                    string eventName = "Thumbs Up LOTD";
                    Dictionary<string, object> valuePairs = new Dictionary<string, object>
                    {
                        { "af_level", LevelOfTheDay.Instance.currentLevelElement }
                    };
                    WrapperClass.LogEvent(eventName, valuePairs);
                }
                else
                {
                    // This final branch covers weekly event levels and any other level type,
                    // reading the active weekly event's current level.
                    string eventName = "Thumbs Up WeeklyEvent";
                    Dictionary<string, object> valuePairs = new Dictionary<string, object>
                    {
                        { "af_level", WeeklyEvent.Instance.currentActiveEvent.CurrentLevel }
                    };
                    WrapperClass.LogEvent(eventName, valuePairs);
                }

                // The tooltip is shown from the close callback, so it appears after the window has
                // closed, placed at the screen point of the field area's transform position.
                Core.Instance.windowManager.CloseActiveWindow(closedAction: () =>
                {
                    Core.Instance.tooltipManager.ShowGotSomethingText(LeanLocalization.GetTranslationText("thanks_for_feedback"),
                        Core.Instance.cameraMain.WorldToScreenPoint(FieldArea.main.gameObject.transform.position), Color.white);
                });

                break;
            case "down":

                // Same event choice as for a thumbs up, using the "Thumbs Down" names.
                if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.Normal)
                {
                    if (LevelData.Instance.HasPassedNormalLeveling)
                    {
                        string eventName = "Thumbs Down Challenging";
                        Dictionary<string, object> valuePairs = new Dictionary<string, object>
                    {
                        { "af_level", SaveManager.playerData.privateData.currentChallengingLevel }
                    };
                        WrapperClass.LogEvent(eventName, valuePairs);
                    }
                    else
                    {
                        string eventName = "Thumbs Down Level";
                        Dictionary<string, object> valuePairs = new Dictionary<string, object>
                    {
                        { "af_level", SaveManager.playerData.publicData.currentLevelPlayed }
                    };
                        WrapperClass.LogEvent(eventName, valuePairs);
                    }
                }
                else if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.LevelOfTheDay)
                {
                    string eventName = "Thumbs Down LOTD";
                    Dictionary<string, object> valuePairs = new Dictionary<string, object>
                    {
                        { "af_level", LevelOfTheDay.Instance.currentLevelElement }
                    };
                    WrapperClass.LogEvent(eventName, valuePairs);
                }
                else
                {
                    string eventName = "Thumbs Down WeeklyEvent";
                    Dictionary<string, object> valuePairs = new Dictionary<string, object>
                    {
                        { "af_level", WeeklyEvent.Instance.currentActiveEvent.CurrentLevel }
                    };
                    WrapperClass.LogEvent(eventName, valuePairs);
                }

                // The email is opened before the window closes; this path shows no thank-you
                // tooltip.
                ReportFeedback();
                Core.Instance.windowManager.CloseActiveWindow();
                break;
        }
    }

    /// <summary>
    /// Builds a plain-text report of the player's state, opens it as a mailto link, and then writes
    /// the body to the log.
    /// </summary>
    public void ReportFeedback ()
    {
        string furniturePurchased = string.Empty;
        // One count per unlocked-decor entry, from GetBoughtDecorCount(i), joined by commas with
        // no trailing comma; three entries might give "2,0,5".
        for (int i = 0; i < SaveManager.playerData.privateData.decorItemUnlocked.Count; i++)
        {
            if (i > 0)
                furniturePurchased += ",";
            furniturePurchased += string.Empty + Core.Instance.decorManager.GetBoughtDecorCount(i);
        }

        string boostersHeadstart = string.Empty;
        // The current amulet entries are joined the same way.
        for (int i = 0; i < SaveManager.playerData.privateData.currentAmulet.Count; i++)
        {
            if (i > 0)
                boostersHeadstart += ",";
            boostersHeadstart += string.Empty + SaveManager.playerData.privateData.currentAmulet[i];
        }

        string teamFeedback = string.Empty;
        // Stored level indices are reported plus one. The retry count in parentheses comes from
        // the counter matching the level kind: a regular level stored as 41 with 3 consecutive
        // fails gives "Current Level (Retries): 42 (3)".
        if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.Normal)
        {
            if (LevelData.Instance.HasPassedNormalLeveling)
                teamFeedback = "Current Challenge (Retries): " + (SaveManager.playerData.privateData.currentChallengingLevel + 1) + " (" + SaveManager.playerData.consecutiveFailCount + ")";
            else
                teamFeedback = "Current Level (Retries): " + (SaveManager.playerData.publicData.currentLevelPlayed + 1) + " (" + SaveManager.playerData.consecutiveFailCount + ")";
        }
        else if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.LevelOfTheDay)
        {
            teamFeedback = "LOTD Level (Retries): " + (LevelOfTheDay.Instance.currentLevelElement + 1) + " (" + SaveManager.playerData.privateData.levelofthedayLoseCounter + ")";
        }
        else
        {
            // Weekly event retries are read from the per-stage fail list at the current stage
            // index.
            teamFeedback = "Current Stage (Retries): " + (WeeklyEvent.Instance.currentActiveEvent.CurrentLevel + 1) + " (" + SaveManager.playerData.weeklyEventFailCount[WeeklyEvent.Instance.currentActiveEvent.CurrentLevel] + ")";
        }

        // The subject joins the player name, fixed text and the level label shown on the field.
        string subject = SaveManager.playerData.publicData.playerName +"'s Feedback for HD - Makeover Blast "+ MonoBehaviourAssistant<FieldAssistant>.main.levelText.text;

        // The body starts with a divider telling the player to write above it. The player ID line
        // appears only when the backend is initialized and a user is logged in, and underscores in
        // the room name become spaces.
        string body = "PLEASE DO NOT WRITE BELOW THIS LINE" +
            "\n----------------------------------------------" +
            "\nPlayer Name: " + SaveManager.playerData.publicData.playerName +
            ((FirebaseBackend.FirebaseManager.IsInitialized && FirebaseBackend.FirebaseManager.Instance.Auth.IsLoggedIn) ? "\nPlayer ID: " + FirebaseBackend.FirebaseManager.Instance.Auth.GetFirebaseUser().UserId : string.Empty) +
            "\n" + teamFeedback +
            "\nDecor Room: " + ClientRoomData.Instance.AllRows.Find(x => x._RoomIdx == SaveManager.playerData.publicData.currentRoom)._Room.Replace("_", " ") +
            "\nFurniture Purchased: " + furniturePurchased +
            "\nBoosters and Headstart Boosters: " + boostersHeadstart +
            "\nCurrent Gem: " + SaveManager.playerData.privateData.totalGems +
            "\nCurrent Money: " + SaveManager.playerData.privateData.totalCoins +
            "\nApp version: " + Application.version;

        // Subject and body are URI-escaped before being appended as mailto query parameters;
        // Application.OpenURL hands the link to the platform's default handler.
        Application.OpenURL("mailto:support@studio.example?cc=support@publisher.example&subject=" + Uri.EscapeUriString(subject) + "&body=" + Uri.EscapeUriString(body));
        // The same body is also logged, so the report can be read in the console.
        Debug.Log(body);
    }
}
