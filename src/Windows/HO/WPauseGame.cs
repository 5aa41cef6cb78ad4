/*
 * Runs the in-game pause menu: resume, go back to the map, report a problem, and audio and display
 * toggles. Each toggle flips a flag in the saved player data, saves, refreshes its check mark and
 * then applies the setting. The fullscreen and cursor toggles are shown and synced only in desktop
 * mode. The map option waits for any progress-loss notice to close before opening the give-up
 * window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Windows.HO
{
    public class WPauseGame : MonoBehaviour
    {
        public GameObject fullscreen, customCursor;
        public Image musicCheck, soundCheck, fullscreenCheck, customCursorCheck;   
        
        void Start()
        {
            // Outside desktop mode the fullscreen and cursor options are hidden and their check
            // marks are never refreshed.
            if (Core.Instance.desktopMode)
            {
                fullscreen.SetActive(true);
                customCursor.SetActive(true);

                UpdateFullScreenBtn();
                UpdateCursorBtn();
            }
            else
            {
                fullscreen.SetActive(false);
                customCursor.SetActive(false);
            }

            UpdateMusicBtn();
            UpdateSoundBtn();
        }
    
        public void OnButtonClick(string btnName)
        {
            SoundManager.PlaySFX("button_click");

            switch (btnName)
            {
                case "resume":
                    MonoBehaviourAssistant<SessionAssistant>.main.Continue();
                    break;

                case "map":
                    StartCoroutine(MapCor());
                    break;

                case "music":
                    SaveManager.playerData.muteMusic = !SaveManager.playerData.muteMusic;
                    SaveManager.SaveGame();

                    UpdateMusicBtn();

                    SoundManager.MuteMusic(SaveManager.playerData.muteMusic);
                    // The audio assistant is refreshed after SoundManager so that it reads the new
                    // mute state.
                    MonoBehaviourAssistant<AudioAssistant>.main.UpdateMuteStatus();
                    break;

                case "sound":
                    SaveManager.playerData.muteSound = !SaveManager.playerData.muteSound;
                    SaveManager.SaveGame();
                    
                    UpdateSoundBtn();

                    SoundManager.MuteSFX(SaveManager.playerData.muteSound);
                    MonoBehaviourAssistant<AudioAssistant>.main.UpdateMuteStatus();
                    break;

                case "fullscreen":
                    SaveManager.playerData.isWindowed = !SaveManager.playerData.isWindowed;
                    SaveManager.SaveGame();

                    UpdateFullScreenBtn();

                    // The saved flag means windowed, so the value is inverted to get fullscreen.
                    Utilities.setFullScreen(!SaveManager.playerData.isWindowed);
                    break;
                
                case "cursor":
                    SaveManager.playerData.disableCustomCursor = !SaveManager.playerData.disableCustomCursor;
                    SaveManager.SaveGame();

                    UpdateCursorBtn();
                    Core.Instance.UpdateCursor();
                    break;

                case "reportProblem":
                    Core.Instance.ReportProblem();
                    break;
            }
        }
        
        private System.Collections.IEnumerator MapCor()
        {
            // CheckProgressLoseInfo may show a progress-loss window. The loop waits a frame at a
            // time until it is no longer showing.
            Content.GetPrefab<LevelRule>().CheckProgressLoseInfo();
            while (MonoBehaviourAssistant<SessionAssistant>.main.ProgressLoseWindow.IsShowing)
                yield return null;
            Core.Instance.windowManager.ShowWindow("Game/WGiveUp");
        }

        public void UpdateMusicBtn()
        {
            // Each check mark is visible when its feature is on, the inverse of the stored mute or
            // disable flag.
            musicCheck.gameObject.SetActive(!SaveManager.playerData.muteMusic);
        }

        public void UpdateSoundBtn()
        {
            soundCheck.gameObject.SetActive(!SaveManager.playerData.muteSound);
        }   

        public void UpdateFullScreenBtn()
        {
            fullscreenCheck.gameObject.SetActive(!SaveManager.playerData.isWindowed);
        } 

        public void UpdateCursorBtn()
        {
            customCursorCheck.gameObject.SetActive(!SaveManager.playerData.disableCustomCursor);
        }
    }
}
