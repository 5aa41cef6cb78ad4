/*
 * Sends the player to an external page and grants a one-time reward when the app comes back to the
 * foreground. Tapping "go" opens the page and locks further clicks. The next resume closes the
 * window, then adds 10 gems, saves and uploads the liked flag, and refreshes the decor scene view
 * if that controller is present.
 */
using UnityEngine;

public class WJoinPage : MonoBehaviour 
{
	bool hasGoneToPage = false;
	/// <summary>
	/// Set by "go" and not cleared in this class, so every later click, "close" included, is
	/// ignored.
	/// </summary>
	bool blockClick = false;
	public void OnButtonClicked(string btnName)
	{
		if(blockClick) return;
		
		switch(btnName)
		{
			case "close":
				Core.Instance.windowManager.CloseActiveWindow();
			break;
			case "go":
				blockClick = true;
				hasGoneToPage = true;
				Application.OpenURL("https://www.facebook.com/ExampleDecorPage/");
			break;
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// pauseStatus false means the app resumed. Requiring hasGoneToPage ties the reward to a
		// resume that follows "go".
		if(!pauseStatus && hasGoneToPage)
		{
			// Reset first so that a later resume cannot grant the reward again.
			hasGoneToPage = false;
			Core.Instance.windowManager.CloseActiveWindow(closedAction: () =>
			{
				Core.Instance.gemsManager.Add(10, true);
				SaveManager.playerData.privateData.hasLikedPage = true;
				SaveManager.SaveGame();
				// Uploads the same liked flag to the backend under the player's private data.
				FirebaseBackend.FirebaseManager.Instance.UpdatePlayerData(new System.Collections.Generic.Dictionary<string, object> { { "private/au", SaveManager.playerData.privateData.hasLikedPage } });
				DecorSceneController controller = GameObject.FindGameObjectWithTag("GameController").GetComponent<DecorSceneController>();
				if(controller != null)
					controller.UpdateView();

            });
		}
	}
}
