/*
 * Shows a just-taken screenshot with options to save it to the device or share it with an
 * invitation link. InitWithData fills the room title, file path and photo, starts fetching an
 * invite URL when none is cached and the player is signed in, and shows the share button only when
 * signed in. Save and share go through Android write-storage permission checks. Granting
 * permission resumes the action on the main thread, and both actions end by switching the save
 * button to its saved state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using FirebaseBackend;

namespace Windows.Decor
{
	public class WScreenshotSaved : WindowBase
	{
		public TextMeshProUGUI titleText, descText;
		public GameObject btnShare;
		public Button btnSave;
		public Image photo;
		public string path;
		Action closeAction;

		public override void InitWithData(object data)
		{
			ScreenshotData _data = (ScreenshotData)data;
			// The invite URL is cached in a static field, so it is fetched at most once while
			// empty and reused by later windows.
			if (string.IsNullOrEmpty(FirebaseManager.inviteURL) && FirebaseManager.IsInitialized && FirebaseManager.Instance.Auth.IsLoggedIn)
			{
				FirebaseManager.Instance.GenerateInvitationURI((string generatedURL) =>
				{
					Debug.Log(generatedURL);
					FirebaseManager.inviteURL = generatedURL;
				});
			}
			// The current room's name is passed lowercased as the first argument and with
			// underscores turned into spaces as the second.
			titleText.text = Utilities.GetTranslationText(
				ClientRoomData.Instance.AllRows.Find(x => x._RoomIdx == SaveManager.playerData.publicData.currentRoom)._Room.ToLower(),
				ClientRoomData.Instance.AllRows.Find(x => x._RoomIdx == SaveManager.playerData.publicData.currentRoom)._Room.Replace("_", " ")
			);
			closeAction = _data.closedAction;
			path = _data.filePath;
			descText.text = Lean.Localization.LeanLocalization.GetTranslationText("screenshot_path") + "\n" + path;
			btnSave.GetComponentInChildren<TextMeshProUGUI>().text = Lean.Localization.LeanLocalization.GetTranslationText("save");
			photo.sprite = _data.sprite;
			// Sharing depends on the invite link, so the button is only shown when the backend is
			// initialized and logged in.
			btnShare.SetActive(FirebaseManager.IsInitialized && FirebaseManager.Instance.Auth.IsLoggedIn);
		}

		public void OnButtonClick(string btnName)
		{
			SoundManager.PlaySFX("button_click");
			switch (btnName)
			{
				case "ok":
					AskWritePermission();
					break;
				case "close":
					Core.Instance.windowManager.CloseActiveWindow(true);
					break;
				case "share":
					// Sharing saves first, then shares the file at path with the app name and the
					// message plus invite link; a missing link is generated before the save.
					if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
					{
						string message = Lean.Localization.LeanLocalization.GetTranslationText("screenshot_share_message");
						if (string.IsNullOrEmpty(FirebaseManager.inviteURL))
						{
							FirebaseManager.Instance.GenerateInvitationURI((string generatedURL) =>
							{
								Debug.Log(generatedURL);
								FirebaseManager.inviteURL = generatedURL;
								Core.Instance.screenshot.SaveScreenshot(() =>
								{
									GetComponent<ShareApp>().ShareImage(path, Application.productName, message + "\n" + FirebaseManager.inviteURL);
								});
								SaveComplete();
							});
						}
						else
						{
							Core.Instance.screenshot.SaveScreenshot(() =>
							{
								GetComponent<ShareApp>().ShareImage(path, Application.productName, message + "\n" + FirebaseManager.inviteURL);
							});
							SaveComplete();
						}
					}
					else
					{
						// After permission is granted the share action is re-entered through the
						// main-thread dispatcher, and the retry then takes the permitted branch.
						UniAndroidPermission.RequestPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE,
							() =>
							{
								UnityMainThreadDispatcher.Instance().Enqueue((() => { OnButtonClick("share"); }));
							}
						);
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Marks the save button red with the saved text and disables it so the same shot is not
		/// saved again from it.
		/// </summary>
		void SaveComplete()
		{
			btnSave.image.sprite = Core.Instance.windowAtlas["red_button"];
			btnSave.GetComponentInChildren<TextMeshProUGUI>().text = Lean.Localization.LeanLocalization.GetTranslationText("saved");
			btnSave.interactable = false;
		}

		public void AskWritePermission()
		{
			// Only Android needs the runtime storage permission; other platforms save directly.
			if (Application.platform == RuntimePlatform.Android) // Check device platform
			{
				if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE)) // Check the permission state
				{
					Core.Instance.screenshot.SaveScreenshot();
					SaveComplete();
				}
				else
					UniAndroidPermission.RequestPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE, OnGranted, OnDeny, OnDenyAndNeverAskAgain);
			}
			else
			{
				Core.Instance.screenshot.SaveScreenshot();
				SaveComplete();
			}
		}

		/// <summary>
		/// The save starts inside the permission callback, while the button update is queued to the
		/// main thread.
		/// </summary>
		void OnGranted()
		{
			Debug.Log("PERMISSION GRANTED");
			Core.Instance.screenshot.SaveScreenshot();
			UnityMainThreadDispatcher.Instance().Enqueue((() =>
			{
				SaveComplete();
			}));
		}
		/// <summary>
		/// Denial only logs, leaving the save button active so the player can try again.
		/// </summary>
		void OnDeny()
		{
			Debug.Log("PERMISSION DENIED");
		}
		void OnDenyAndNeverAskAgain()
		{
			Debug.Log("PERMISSION DENIED & DONT ASK AGAIN");
		}
		/// <summary>
		/// Runs the caller's close action, then releases the stored screenshot texture.
		/// </summary>
		public override void OnWindowClosed()
		{
			if (closeAction != null) closeAction();
			Core.Instance.screenshot.ClearLastScreenshotTextureData();
		}
	}
}
