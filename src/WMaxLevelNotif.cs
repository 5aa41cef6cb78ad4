/*
 * Shows the max-level notice with a "don't show again" tick box. Ok closes the window and then
 * triggers the decor scene's play action. When the box is ticked, closing saves the opt-out both
 * locally and to the backend.
 */
using System.Collections.Generic;
using FirebaseBackend;
using UnityEngine.UI;

public class WMaxLevelNotif : WindowBase
{
    public Image checkIcon;
    
    /// <summary>
    /// Starts false each time the window opens; only a true value is ever written, so unticking
    /// never clears a saved opt-out.
    /// </summary>
    private bool disableChecked;

	void Start ()
    {
        UpdateView();
	}

    private void UpdateView()
    {
        this.checkIcon.gameObject.SetActive(this.disableChecked);
    }

    public void OnButtonClick(string btnName)
    {
        switch (btnName)
        {
            case "ok":
                {
                    Core.Instance.windowManager.CloseActiveWindow(true, () =>
                    {
                        // Runs after the window has closed, sending the same "play" action as the
                        // decor scene's own button.
                        FindObjectOfType<DecorSceneController>().OnButtonClicked("play");
                    });
                }
                break;

            case "check":
                {
                    this.disableChecked = !this.disableChecked;
                    UpdateView();
                }
                break;

            default:
                break;
        }
    }

    public override void OnWindowClosed()
    {
        if (disableChecked)
        {
            SaveManager.playerData.privateData.dontShowMaxLevelNotif = true;
            // Pushes the flag to the backend and then saves locally.
            FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object>()
            {
                { "private/be", SaveManager.playerData.privateData.dontShowMaxLevelNotif }
            }, null);
            SaveManager.SaveGame();
        }
    }
}
