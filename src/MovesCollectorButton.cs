/*
 * Shows the event-panel button for the active moves-collector event and refreshes it every second
 * through a looping DOTween call. Its visibility, countdown text and completed look therefore
 * follow the clock and the saved claim flag. Clicking it closes the overlay that is open in the
 * main game scene and opens the WMovesCollector window.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class MovesCollectorButton : EventPanelButton
{
	public enum ButtonStatus
	{
		Ready = 0,
		NotAvailable,
		NotReady,
	}

	public ButtonStatus Status { get; set; }
	GameObject window;

	public RectTransform icon;
	public Image cooldowntextBG;
	public TextMeshProUGUI cooldownText;
	DecorSceneController decorSceneController;

	/// <summary>
	/// Starts hidden; UpdateView then decides visibility, and UpdateTime keeps calling it.
	/// </summary>
	void Awake()
	{
		var gameController = GameObject.FindGameObjectWithTag("GameController");

		if (gameController != null)
		{
			decorSceneController = gameController.GetComponent<DecorSceneController>();
		}

		gameObject.SetActive(false);

		UpdateView();
		UpdateTime();
	}

	void UpdateTime()
	{
		// Loops forever once per second on unscaled time; the id lets OnDestroy kill it.
		DOVirtual.DelayedCall(1.0f, () => UpdateView()).SetLoops(-1).SetId("movescollectorbutton_updateview")
		.SetUpdate(true);
	}

	public override void UpdateView()
	{
		if (!MovesCollector.Instance.Initialized)
		{
			return;
		}
		// Clears the previous tick's tweens so the looping punch and scale animations are
		// restarted rather than stacked.
		DOTween.Kill(icon.transform);
		DOTween.Kill(cooldowntextBG.transform);
		cooldowntextBG.transform.localScale = Vector3.one;
		// If current level isn't a normal level or there are no current event or current event has expired.. do not show the button..
		if (LevelData.Instance.CurrentLevelType != GameDetails.LevelType.Normal || !MovesCollector.Instance.IsAnyEventAvailable() ||
				MovesCollector.Instance.currentActiveEvent.HasExpired())
		{
			Status = ButtonStatus.NotAvailable;
			gameObject.SetActive(false);
			return;
		}

		Status = ButtonStatus.Ready;
		// && binds tighter than ||, so the button shows when the event is unlocked and incomplete,
		// or whenever the reward is unclaimed, even below the unlock level.
		gameObject.SetActive(MovesCollector.Instance.HasUnlocked() && !MovesCollector.Instance.IsComplete() || !SaveManager.playerData.privateData.movesCollectorClaim);

		if (MovesCollector.Instance.currentActiveEvent.IsReady())
		{
			var timeLeft = MovesCollector.Instance.currentActiveEvent.GetEventTimeLeft();
			cooldownText.text = Core.Instance.cooldownManager.GetCooldownTextFromTimeLeft(timeLeft, true);

			if (MovesCollector.Instance.IsComplete() && !SaveManager.playerData.privateData.movesCollectorClaim)
			{
				if (SceneManager.GetActiveScene().buildIndex == (int)Scenes.MainGame)
				{
					icon.transform.DOPunchRotation(new Vector3(0, 0, 5), 0.8f, 5, 1f).SetLoops(-1, LoopType.Restart);

					// UI changes
					cooldowntextBG.sprite = Core.Instance.windowAtlas["green_bg"];
					cooldownText.color = Color.black;
					Utilities.TweenPunchScaleButton(cooldowntextBG.transform);
					cooldownText.text = Utilities.GetTranslationText("complete", "Complete");

				}
				else if (SceneManager.GetActiveScene().buildIndex == (int)Scenes.Decor && !Core.Instance.windowManager.IsWindowCurrentlyActive("WMovesCollector"))
				{
					Core.Instance.windowManager.ShowWindow(string.Format("Decor/WMovesCollector"), new WMovesCollector.WMovesCollectorData()
					{
						showWindowOnClosed = true,
					});
				}
			}
			else
			{

				icon.transform.rotation = Quaternion.identity;
				cooldownText.color = Color.white;
				cooldowntextBG.sprite = Core.Instance.windowAtlas["bg_count"];
			}

		}
		else
		{
			Status = ButtonStatus.NotReady;
			// Hidden while the event's Status is NotReady, that is before its start time.
			gameObject.SetActive(MovesCollector.Instance.currentActiveEvent.Status == EventStatus.NotReady ? false : true);
		}
	}

	void OnDestroy()
	{
		DOTween.Kill("movescollectorbutton_updateview");
	}

	public void OnButtonClick()
	{
		if (!MovesCollector.Instance.Initialized)
		{
			return;
		}

		EventPanel.Instance.TweenOutItem();

		// In the main game only one overlay is closed, in this priority: the active window, then
		// the whoopeeWednesdayManager prefab, then the mondayFundayManager prefab.
		if (SceneManager.GetActiveScene().buildIndex == (int)Scenes.MainGame)
		{
			if (Core.Instance.windowManager.currentActiveWindow != null)
			{
				Core.Instance.windowManager.CloseActiveWindow(true);
			}
			else if (Core.Instance.whoopeeWednesdayManager.activePrefab != null)
			{
				Core.Instance.whoopeeWednesdayManager.activePrefab.CloseThis();
			}
			else if (Core.Instance.mondayFundayManager.activePrefab != null)
			{
				Core.Instance.mondayFundayManager.activePrefab.CloseThis();
			}
		}
		Core.Instance.windowManager.ShowWindow(string.Format("Decor/WMovesCollector"), new WMovesCollector.WMovesCollectorData()
		{
			showWindowOnClosed = true
		});

	}
}
