/*
 * Shows the credits with the app name and version, and scrolls them slowly once a three-second
 * hold at the top ends. A touch on the list pauses the auto-scroll while the finger is down, and
 * also ends the initial hold. Tapping the logo five times with a matching player name turns on
 * cheats and raises the CheatActivated event. It then either just closes or also sets the saved
 * level from digits in that name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using DG.Tweening;

namespace Windows.AllScene
{
    public class WCredits : WindowBase
    {
		public TextMeshProUGUI versionText;
		public ScrollRect scrollRect;

		bool isTouching = false;
		/// <summary>
		/// Stays false for the first three seconds, or until the first touch, so the list starts at
		/// the top.
		/// </summary>
		bool opened = false;

        void Start()
		{
			versionText.text = Application.productName + " v " + Application.version;

		}

		public override void OnWindowOpen()
		{
			// The true argument makes the delay run on unscaled time, so it still fires while the
			// game is paused.
			DOVirtual.DelayedCall(3, () => {
				opened = true;
			}, true);
		}



		void Update() 
		{
			if(isTouching) return;
			if(!opened)
			{
				scrollRect.verticalNormalizedPosition = 1f;
				return;
			}

			// The scroll moves by deltaTime/10 per frame, about ten seconds from top to bottom at
			// normal time scale.
			if(scrollRect.verticalNormalizedPosition > 0)
				scrollRect.verticalNormalizedPosition -= Time.deltaTime / 10f;
		}

		public void onTouchBegan(BaseEventData e)
		{
			isTouching = true;
			// Touching also ends the initial hold, so auto-scroll resumes from wherever the player
			// leaves the list.
			opened = true;
		}
		public void onTouchEnded(BaseEventData e)
		{
			isTouching = false;
		}


		public void OnButtonClick(string btnName)
		{
			SoundManager.PlaySFX("button_click");

			switch (btnName)
			{
				case "close":
					Core.Instance.windowManager.CloseActiveWindow();
				break;
			}
		}
        
        public delegate void CheatActivateEvent();
        public static event CheatActivateEvent CheatActivated;

        private int cheatTouchCount = 0;
		public void OnLogoCheatTouch()
		{
            // Only player names that contain a fixed marker string count taps.
            if (!SaveManager.playerData.publicData.playerName.Contains("ElveVan"))
                return;

		    cheatTouchCount++;

            if (cheatTouchCount == 5)
            {
                // The counter resets after firing, so every further five taps triggers again.
                cheatTouchCount = 0;

                Settings.cheatActivate = true;
                if (CheatActivated != null)
                    CheatActivated();

                // One exact name only enables cheats and closes the window, without changing the
                // level.
                if (SaveManager.playerData.publicData.playerName == "ElveVanlOl")
                {
                    Core.Instance.windowManager.CloseActiveWindow();
                    return;
                }

                // The characters from index 9 onward are parsed as a level number. A failed parse
                // leaves 0, so currentLevelPlayed becomes -1. A parsed 12 stores 11.
                string valueInString = SaveManager.playerData.publicData.playerName.Substring(9);

                int value = 0;
                int.TryParse(valueInString, out value);

                SaveManager.playerData.publicData.currentLevelPlayed = value - 1;
                SaveManager.SaveGame();
                // The new level is also uploaded to the backend under the player's public data.
                FirebaseBackend.FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object> { { "public/b", SaveManager.playerData.publicData.currentLevelPlayed } });
                Core.Instance.windowManager.CloseActiveWindow();
            }
		}
		
	}

}
