/*
 * Runs an in-game debug menu. Start copies Settings flags into the toggles and hides the panel
 * outside debug builds or when the setting is off. It also sizes the overlay text to fill the
 * panel and parks it one panel-width to the left. OnButtonClick sends button names to panel
 * tweens, coin and star grants, level completion and a rank refresh. Appended log lines collect in
 * one StringBuilder that is trimmed toward a character cap and shown page by page.
 */
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DebugPanelController : MonoBehaviour {

	public PanelController debugPanelPC;
	public PanelController overlayDebugTextPC;
	public TextMeshProUGUI overlayDebugText;
	/// <summary>
	/// Created in Awake and shared by the append and display methods; trimming always removes from
	/// the front, so the newest lines survive.
	/// </summary>
	private StringBuilder debugText;
	

	public PanelController fpsCounterPC;

	public Toggle tutorialToggle;
	public Toggle unlockFeaturesToggle;
	public Toggle testIapAndAdsToggle;
	public TMP_Dropdown addItemDropdown;
	public TMP_InputField addItemInput;
	
	/// <summary>
	/// While the overlay is hidden, appends trim to exactly this cap; while it is shown, a whole
	/// first page is dropped instead.
	/// </summary>
	private int debugTextMaxCharacterCount = 20000;

	private static Dictionary<string, int> dlg;

	private void Awake() {
		debugText = new StringBuilder();
	}

	private void Start() {
		tutorialToggle.isOn = Settings.showTutorials;
		unlockFeaturesToggle.isOn = Settings.unlockAllFeatures;
		testIapAndAdsToggle.isOn = Settings.testIapAndAds;
		// Seeds the input with option 0's default amount before the panel may deactivate itself
		// below.
		OnAddItemFilterChanged(0);
		if (!Debug.isDebugBuild || !Settings.showDebugPanel) {
			gameObject.SetActive(false);
		}
			
		var rect = GetComponent<RectTransform>();
		overlayDebugText.GetComponent<RectTransform>().sizeDelta = new Vector2(rect.rect.width, rect.rect.height);
		// Hide distance and the starting x offset both use the panel width, so the two agree.
		overlayDebugTextPC.hideDistance = (int) rect.rect.width;
		overlayDebugText.rectTransform.anchoredPosition = new Vector2(-rect.rect.width, overlayDebugText.rectTransform.anchoredPosition.y);
		overlayDebugText.gameObject.SetActive(false);
	}

	public void OnButtonClick(string btnName) {
		SoundManager.PlaySFX("button_click");
		switch (btnName) {
			case "close":
				debugPanelPC.TweenOut();
				break;
			case "toggle":
				// Taps are ignored mid-tween, so a second tap cannot start an opposing tween.
				if (debugPanelPC.isTweening == true) {
					return;
				}

				if (debugPanelPC.tweenedIn == false) {
					debugPanelPC.TweenIn();
				}
				else {
					debugPanelPC.TweenOut();
				}
			
				break;
			case "fps":
				if (debugPanelPC.isTweening == true) {
					return;
				}
				
				// The debug menu closes before the FPS counter is toggled.
				debugPanelPC.TweenOut();
				if (fpsCounterPC.tweenedIn == false) {
					fpsCounterPC.TweenIn();	
				}
				else {
					fpsCounterPC.TweenOut();
				}
				break;
			case "debug_text":
				// This checks the overlay's own tween state, not the debug menu's.
				if (overlayDebugTextPC.isTweening == true) {
					return;
				}
				
				debugPanelPC.TweenOut();
				if (overlayDebugTextPC.tweenedIn == false) {
					overlayDebugTextPC.TweenIn();
					// Appends only refresh the display while the overlay is active, so the
					// buffered text is pushed here when it opens.
					SetOverlayDebugText();
				}
				else {
					overlayDebugTextPC.TweenOut();
				}
				break;
			case "add":
				// Matches on the visible label of the selected option; labels other than Money or
				// Star do nothing.
				switch (addItemDropdown.options[addItemDropdown.value].text)
				{
					case "Money":
						// Parse throws on empty or non-numeric input; the default 1000 adds a
						// thousand coins.
						double totalNumber = double.Parse(addItemInput.text);
						Singleton<Core>.Instance.coinsManager.Add(totalNumber);
						break;
					case "Star":
						int intValue = int.Parse(addItemInput.text);
						LevelStar.Instance.IncreaseCounter(intValue);
                        // The counter rises whether or not this lookup succeeds; only the
                        // animation needs a GameController-tagged object with a
                        // DecorSceneController.
                        GameObject goCamera = GameObject.FindGameObjectWithTag("GameController");
                        if (goCamera != null)
                        {
                            DecorSceneController decorSceneController = goCamera.GetComponent<DecorSceneController>();
                            if (decorSceneController != null)
                            {
                                GameObject starAnim = GameObject.Instantiate(Resources.Load<GameObject>("Effects/EarnStarAnim"), Vector3.one, Quaternion.identity, decorSceneController.uiCanvas.transform);
                                // Flies the star from the play button to the star box, then pulses
                                // the box to 1.2 scale over 0.2s and back over 0.1s.
                                LevelStar.Instance.ShowStarAnim(starAnim, decorSceneController.playButton.transform, decorSceneController.starBoxGO.transform, () =>
                                {
                                    decorSceneController.starBoxGO.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f).OnComplete(() =>
                                    {
                                        decorSceneController.starBoxGO.transform.DOScale(Vector3.one, 0.1f);
                                    });
                                });
                                // Runs right away, not after the animation finishes.
                                decorSceneController.UpdateView();
                            }
                        }
                        break;
				}
				break;
			case "level_complete":
				// Completion happens only while the scene at build index 0 is active.
				if (SceneManager.GetActiveScene().buildIndex == 0) {
					SessionInfo.current.rule.Complete();
				} 
				break;
			case "decrease_timer":
				break;
			case "update_rank":
				FirebaseBackend.FirebaseManager.Instance.ForceUpdateRank();
				break;
		}
	}

	/// <summary>
	/// Re-enables the input and fills in a default amount for the chosen label: 1000 for Money, 100
	/// for Star, empty otherwise.
	/// </summary>
	public void OnAddItemFilterChanged(int idx) {
		var text = addItemDropdown.options[idx].text;
		addItemInput.interactable = true;
		switch (text)
		{
			case "Money":
				addItemInput.text = "1000";
				break;
			case "Star":
				addItemInput.text = "100";
				break;
			default:
				addItemInput.text = string.Empty;
				break;
		}
	}

	public void AppendOverlayDebugText(string text) {
		debugText.AppendLine(text);

		int charCount = debugText.Length;
		// Example: at 20050 characters while hidden, the oldest 50 are removed.
		if (overlayDebugText.isActiveAndEnabled == false && charCount > debugTextMaxCharacterCount) {
			debugText.Remove(0, charCount - debugTextMaxCharacterCount);
		}
		
		// refresh debug text if it's opened
		if (overlayDebugText.isActiveAndEnabled == true) {
			SetOverlayDebugText();
		}
	}

	private void SetOverlayDebugText() {
		int charCount = debugText.Length;
		// Drops the whole first page, measured from TextMeshPro's previous layout, rather than
		// trimming to the exact cap.
		if (charCount > debugTextMaxCharacterCount) {
			debugText.Remove(0, overlayDebugText.textInfo.pageInfo[0].lastCharacterIndex + 1);
		}
		overlayDebugText.text = debugText.ToString();
		// Only a reader already on the last page is moved on: a forced layout updates pageCount so
		// the view follows the newest text, and any other page stays where it is.
		if (overlayDebugText.pageToDisplay == overlayDebugText.textInfo.pageCount) {
			overlayDebugText.ForceMeshUpdate();
			overlayDebugText.pageToDisplay = overlayDebugText.textInfo.pageCount;
		}
	}

	public void OverlayDebugTextNextPage() {
		// Pages count from 1 up to pageCount, so paging stops at the last page.
		if (overlayDebugText.pageToDisplay < overlayDebugText.textInfo.pageCount) {
			overlayDebugText.pageToDisplay++;
		}
	}
	
	public void OverlayDebugTextPrevPage() {
		if (overlayDebugText.pageToDisplay > 1) {
			overlayDebugText.pageToDisplay--;
		}
	}

	public void OnTutorialToggleChanged(bool enable) {
		// Each toggle handler closes the menu before writing its setting.
		debugPanelPC.TweenOut();
		Settings.showTutorials = enable;
		if (enable == false) {
		}
	}

	public void OnUnlockFeaturesToggleChanged(bool enable) {
		debugPanelPC.TweenOut();
		Settings.unlockAllFeatures = enable;
	}
	
	public void OnTestIapAndAdsToggleChanged(bool enable) {
		debugPanelPC.TweenOut();
		Settings.testIapAndAds = enable;
	}
	
	/// <summary>
	/// Reactivates the panel, including after Start has hidden it.
	/// </summary>
	public void ShowPanelController() {
		gameObject.SetActive(true);
	}
}
